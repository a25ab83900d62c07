/*
 * Registers one HTTP request factory instance under http_request_factory. The URL-only and
 * URL-with-timeout constructors wrap the URL in an UnconfiguredHttpRequestFactory, and the third
 * takes a ready factory.
 */
using System;
using Brimenex.Servercomm;

namespace Brimenex.Core.Config
{
    public class HttpRequestFactoryRecipe : AbstractConfigRecipe
    {
        public const string HttpRequestFactoryKey = "http_request_factory";

        public HttpRequestFactoryRecipe(string _serverUrl) : this(new UnconfiguredHttpRequestFactory(_serverUrl))
        {
        }

        public HttpRequestFactoryRecipe(string _serverUrl, TimeSpan _timeout) : this(new UnconfiguredHttpRequestFactory(_serverUrl, _timeout))
        {
        }
        
        public HttpRequestFactoryRecipe(IHttpRequestFactory _requestFactory)
        {
            m_container[HttpRequestFactoryKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return _requestFactory;
            });
        }
    }
}
