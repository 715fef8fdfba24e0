/*
 * Declares a class with only an empty parameterless constructor and no other members.
 */
using Newtonsoft.Json;
using System.Net.Http;

namespace Cydanor.Business
{
    public class FileUploadRequestHelper
    {
        public FileUploadRequestHelper()
        {
        }
    }

}
