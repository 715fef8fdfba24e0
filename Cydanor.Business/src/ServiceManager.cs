/*
 * Declares a class that creates one HttpRequestHelper in its constructor and exposes no members.
 * It also declares a plain holder for an error's message and stack trace text.
 */
using System.Diagnostics;
using Cydanor.Business.ServiceCenter;

namespace Cydanor.Business
{
    public class ServiceManager
    {
        private readonly HttpRequestHelper httpRequestHelper;

        public ServiceManager()
        {
            httpRequestHelper = new HttpRequestHelper(false);
        }
    }

    public class ErrorMessage
    {
        public ErrorMessage()
        {
            
        }

        public string Message { get; set; }
        public string StackTrace { get; set; }
    }
}
