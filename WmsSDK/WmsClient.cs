using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace WmsSDK
{
    /// <summary>A request to the WMS server; TResponse is the answer it gets back.</summary>
    public abstract class WmsRequest<TResponse> where TResponse : WmsResponse, new()
    {
    }

    /// <summary>An answer of the WMS server. IsError is set when the server reports an error or cannot be reached.</summary>
    public abstract class WmsResponse
    {
        public bool IsError { get; set; }
        public string message { get; set; }
    }

    public abstract class WmsResponse<T> : WmsResponse
    {
        public T result { get; set; }
    }

    /// <summary>
    /// Posts each request as JSON to serverUrl + the request's class name and reads the JSON answer
    /// {"isError":..,"message":..,"result":..}. Never throws for a failed call: the answer then has IsError set.
    /// </summary>
    public class WmsClient
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" };
        private readonly string serverUrl;

        public WmsClient(string serverUrl)
        {
            this.serverUrl = serverUrl.TrimEnd('/') + "/";
        }

        public TResponse Execute<TResponse>(WmsRequest<TResponse> request) where TResponse : WmsResponse, new()
        {
            try
            {
                using (var web = new WebClient { Encoding = Encoding.UTF8, Proxy = null })
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                    string answer = web.UploadString(serverUrl + request.GetType().Name, JsonConvert.SerializeObject(request, settings));
                    return JsonConvert.DeserializeObject<TResponse>(answer, settings) ?? new TResponse { IsError = true, message = "empty answer" };
                }
            }
            catch (Exception ex) when (ex is WebException || ex is JsonException)
            {
                return new TResponse { IsError = true, message = ex.Message };
            }
        }
    }
}
