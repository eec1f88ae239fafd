/*
 * Converts strings to and from Base64 over their UTF-8 bytes, as protected static helpers on a
 * Page base class so that pages deriving from it can call them. base64Encode turns text into UTF-8
 * bytes and then Base64, and base64Decode reverses both steps, so decoding an encoded value gives
 * back the original text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Text;

namespace BrivoMex.Classes
{
    public class Security : Page
    {
        //*******************************************************
        //*************** SECURITY METHODS **********************
        //*******************************************************



        protected static string base64Decode(string encodedData)
        {
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
            System.Text.Decoder utf8Decode = encoder.GetDecoder();

            // Convert.FromBase64String throws for null or for text that is not valid Base64, and
            // nothing here catches it, so callers receive the exception.
            byte[] todecode_byte = Convert.FromBase64String(encodedData);
            // Counting chars first sizes the array exactly for GetChars; for example the three
            // bytes behind "YWJj" give the three chars "abc".
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            return new String(decoded_char);

        }

        protected static string base64Encode(string pwd)
        {
            try
            {
                byte[] password = new byte[pwd.Length];

                password = System.Text.Encoding.UTF8.GetBytes(pwd);

                // For "abc" the UTF-8 bytes 61 62 63 encode to "YWJj".
                return Convert.ToBase64String(password);
            }
            catch (Exception err)
            {
                // Any failure, such as a null pwd, is rethrown with the original as inner
                // exception.
                throw new Exception("ERROR in base64Encode " + err.Message + " " + err.StackTrace, err);
            }

        }

    }
}
