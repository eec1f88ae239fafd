/*
 * Exposes one WCF operation as an HTTP GET that returns an array of filter values serialised as
 * JSON.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data.SqlClient;

namespace BrivoMex
{
    [ServiceContract]
    public interface IService1
    {
        /// <summary>
        /// Both query-string values bind by name to the method's two string parameters.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "/data?ColumnName={strColumnName}&AlreadySelectedValue={strAlreadySelectedValue}", ResponseFormat = WebMessageFormat.Json)]
        //json serialisation
        FilterValueSet[] GetDistinctValue(String strColumnName, String strAlreadySelectedValue);
    }
}
