/*
 * Every request sent through this handler gets an X-Client-Language header from
 * AppResources.CurrentLanguage and loses any If-Match header, then goes to the base handler.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Time
{
    public class MyHandlerAndroid : HttpClientHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Add("X-Client-Language", Time.Resx.AppResources.CurrentLanguage);
            request.Headers.Remove("If-Match");
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
