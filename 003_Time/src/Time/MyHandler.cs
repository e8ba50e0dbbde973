/*
 * Tags each outgoing HTTP request with the current app language header and strips any If-Match
 * header before handing it to the base handler.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Time.Resx;

namespace Time
{
    public class MyHandler : HttpClientHandler
    {
        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Add("X-Client-Language", AppResources.CurrentLanguage);
            request.Headers.Remove("If-Match");           
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
