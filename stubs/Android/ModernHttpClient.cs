// Stand-in for ModernHttpClient: the framework's handler, sending a mapped host's requests to
// its address on this machine (the device's hosts setting) over plain http.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android;

namespace ModernHttpClient
{
	public class NativeMessageHandler : HttpClientHandler
	{
		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			request.RequestUri = Device.Current.Map(request.RequestUri) ?? throw new HttpRequestException("host not reached: " + request.RequestUri.Host);
			return base.SendAsync(request, cancellationToken);
		}
	}
}
