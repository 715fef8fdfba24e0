/*
 * Holds the two service base addresses as settable static properties and offers a generic
 * JSON-to-object helper. The addresses start as copies of the Constants values, taken when this
 * type's static fields initialize. Any later assignment affects every caller in the process.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;

namespace Cydanor.Business
{
    public class ServiceHelper
    {
        private static string _serviceUrl = Constants.BASE_URL;
        public static string ServiceUrl
        {
            get
            {
                return _serviceUrl;
            }
            set
            {
                _serviceUrl = value;
            }
        }

        private static string _serviceBusUrl = Constants.BUS_BASE_URL;

        public static string ServiceBusUrl
        {
            get
            {
                return _serviceBusUrl;
            }
            set
            {
                _serviceBusUrl = value;
            }
        }

        public static T GetResponse<T>(string response)
        {
            T objResponseArray = default(T);
            try
            {
                // Any exception during deserialization is caught, so a failure such as malformed
                // JSON returns default(T), which is null for class types. Callers have to treat
                // null as failure.
                objResponseArray = JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception)
            {

            }
            return objResponseArray;
        }
    }
}
