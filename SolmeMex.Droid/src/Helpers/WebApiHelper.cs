/*
 * Sends API calls through one static HttpClient with a 60-second timeout; despite its name, Post
 * sends whichever HttpMethod it is given. It joins the path to AppSettings.ApiUrl, adds a bearer
 * token from LocalData when one is stored, and adds a JSON body when model is not null. Replies,
 * including error statuses, timeouts and request failures, come back as an HttpClientResponse
 * instead of an exception.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;

using SolmeMex.Droid.Constants;

namespace SolmeMex.Droid.Helpers
{
    public class WebApiHelper
    {
        public enum HttpMethod
        {
            Get,
            Post,
            Put
        }

        public class HttpClientResponse
        {
            public bool isOK { get; set; }
            public string Content { get; set; }
            public string StatusCode { get; set; }
        }

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public async Task<HttpClientResponse> Post(string url, object model, HttpMethod method)
        {
            // Joins with exactly one slash: "base/" and "/api/task" give "base/api/task".
            var address = AppSettings.ApiUrl.TrimEnd('/') + "/" + url.TrimStart('/');
            var request = new HttpRequestMessage(ToSystemMethod(method), address);

            var token = LocalData.GetToken();
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            if (model != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            }

            try
            {
                using (var response = await client.SendAsync(request))
                {
                    // Error statuses are returned with their body and isOK false. StatusCode holds
                    // the enum name, e.g. "NotFound".
                    return new HttpClientResponse
                    {
                        isOK = response.IsSuccessStatusCode,
                        Content = await response.Content.ReadAsStringAsync(),
                        StatusCode = response.StatusCode.ToString()
                    };
                }
            }
            catch (TaskCanceledException)
            {
                // The client's timeout surfaces as TaskCanceledException.
                return new HttpClientResponse { isOK = false, Content = "Request timed out", StatusCode = HttpStatusCode.RequestTimeout.ToString() };
            }
            catch (HttpRequestException ex)
            {
                // A failure with no HTTP status, such as no connection, is reported as
                // ServiceUnavailable.
                return new HttpClientResponse { isOK = false, Content = ex.Message, StatusCode = (ex.StatusCode ?? HttpStatusCode.ServiceUnavailable).ToString() };
            }
        }

        private static System.Net.Http.HttpMethod ToSystemMethod(HttpMethod method)
        {
            switch (method)
            {
                case HttpMethod.Post: return System.Net.Http.HttpMethod.Post;
                case HttpMethod.Put: return System.Net.Http.HttpMethod.Put;
                default: return System.Net.Http.HttpMethod.Get;
            }
        }
    }
}
