/*
 * Base page for Forgot and Login1 that converts passwords to and from base64 of their UTF-8 bytes.
 * Stored passwords are kept in the encoded form, so Login1 compares against decoded text and
 * matches rows by re-encoding. Example: "abc" encodes to "YWJj", and "YWJj" decodes back to "abc".
 */
using System;
using System.Text;

namespace RendaLix.Classes
{
    public class Security : System.Web.UI.Page
    {
        //method that encodes strings to base64
        protected static string base64Encode(string pwd)
        {
            try
            {
                // The sized array is replaced by GetBytes' own result. A null pwd throws here and
                // is wrapped below.
                byte[] wordAsBytes = new byte[pwd.Length];
                wordAsBytes = System.Text.Encoding.UTF8.GetBytes(pwd);

                string wordasString = Convert.ToBase64String(wordAsBytes);

                return wordasString;
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new Exception("ERROR in base64Encode " + ex.Message + " " + ex.StackTrace, ex);
            }

        }

        //method that decodes strings from base64
        protected static string base64Decode(string encodedData)
        {
            // create a UTF8 encoding:
            UTF8Encoding utf8Encoder = new UTF8Encoding();

            // create the decoder:
            Decoder utf8Decoder = utf8Encoder.GetDecoder();

            // convert the input string into a byte array:
            byte[] encodedBytes = Convert.FromBase64String(encodedData);

            // allocate the output character array:
            int utf8CharCount = utf8Decoder.GetCharCount(
                encodedBytes, 0, encodedBytes.Length);

            // Sized from the decoder's count. Convert.FromBase64String has already thrown for null
            // or malformed input, which the callers catch.
            char[] utf8Chars = new char[utf8CharCount];

            // decode the bytes into the output array:
            utf8Decoder.GetChars(encodedBytes, 0,
               encodedBytes.Length, utf8Chars, 0);

            //create a string
            string decodedData = new string(utf8Chars);

            //return the decoded string.
            return decodedData;
        }
    }
}
