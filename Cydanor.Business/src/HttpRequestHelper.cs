/*
 * Builds a request for a relative path, sends it on this instance's one HttpClient and hands the
 * reply text to ServiceHelper.GetResponse to parse into T. Both public methods go through GetUrl
 * and SendAsync and differ only in verb and body. The base URL is read from ServiceHelper on every
 * call.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Cydanor.Business
{
    /// <summary>
    /// Sends the repositories' GET and POST requests to ServiceHelper.ServiceUrl, or to
    /// ServiceHelper.ServiceBusUrl for the bus calls, and turns the reply into T through
    /// ServiceHelper.GetResponse. A network failure comes back as status 0 with its message.
    /// </summary>
    public class HttpRequestHelper
    {
        private readonly HttpClient httpClient = new HttpClient();
        private readonly bool isBusService;

        public HttpRequestHelper(bool isBusService)
        {
            this.isBusService = isBusService;
        }

        public Task<T> CreateGetResponse<T>(string relativeUrl)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Get, GetUrl(relativeUrl)));
        }

        public Task<T> CreatePostRequest<T>(string relativeUrl, object body)
        {
            // Only a body that is exactly an empty string is sent empty. Any other value, null
            // included, is serialized to JSON, so a non-empty string is sent as a quoted JSON
            // string.
            var json = body as string == string.Empty ? string.Empty : JsonConvert.SerializeObject(body);
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Post, GetUrl(relativeUrl))
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            });
        }

        private string GetUrl(string relativeUrl)
        {
            var baseUrl = isBusService ? ServiceHelper.ServiceBusUrl : ServiceHelper.ServiceUrl;
            return baseUrl.TrimEnd('/') + "/" + relativeUrl;
        }

        private async Task<T> SendAsync<T>(HttpRequestMessage request)
        {
            string text;
            try
            {
                var response = await httpClient.SendAsync(request);
                // The body is read whatever the status code, so an error reply still goes to
                // GetResponse.
                text = await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                text = JsonConvert.SerializeObject(new { status = 0, message = ex.Message });
            }
            return ServiceHelper.GetResponse<T>(text);
        }
    }
}
