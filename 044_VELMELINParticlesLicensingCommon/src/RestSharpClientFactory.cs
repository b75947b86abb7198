/*
 * Builds one RestSharp client with a base URL and three default headers, then returns that same
 * instance from every GetRestClient call.
 */
using System;
using System.Net;
using RestSharp;
namespace VELMELIN.Particles.Licensing.CommonUtilities
{
    public sealed class RestSharpClientFactory : IRestSharpClientFactory
    {
        #region Public Members
        public RestSharpClientFactory(string baseUrl, string apiKey, string appVersion, string appType)
        {
            // The client and its headers are created on first access to Value, not when the
            // constructor runs.
            _restClient = new Lazy<IRestClient>(() =>
            {
                RestClient client = new RestClient(baseUrl);
                client.AddDefaultHeader("ApiKey", apiKey);
                client.AddDefaultHeader("AppVersion", appVersion);
                client.AddDefaultHeader("AppType", appType);
                return client;
            });
        }

        public RestSharpClientFactory(string baseUrl, string apiKey, string appVersion, string appType, IWebProxy proxy) :
            this(baseUrl, apiKey, appVersion, appType)
        {
            // Reading Value here builds the client at once, so the proxy is set on the shared
            // instance before any caller receives it.
            _restClient.Value.Proxy = proxy;
        }
        
        public IRestClient GetRestClient()
        {
            return _restClient.Value;
        }
        #endregion
        #region Private Members
        private readonly Lazy<IRestClient> _restClient;
        #endregion
    }
}
