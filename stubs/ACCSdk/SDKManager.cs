// Stand-in for Autodesk.SDKManager (not served): the SDK object that the clients of this stand-in share. It holds
// the service's base address, from the setting ACC_API_BASE (e.g. the web stand-in on this machine; default the
// cloud's own address), and sends the REST calls, turning a failed status into the exception its client names.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.SDKManager
{
    public class SDKManager
    {
        private static readonly HttpClient Http = new HttpClient();

        public string BaseAddress { get; }

        internal SDKManager(string baseAddress) => BaseAddress = baseAddress.TrimEnd('/');

        /// <summary>Sends a request to a path under the base address; a status other than 2xx throws fail(response).</summary>
        internal async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, string? accessToken, HttpContent? content,
            Func<HttpResponseMessage, string, Exception> fail, CancellationToken cancellationToken = default, string? region = null)
        {
            var request = new HttpRequestMessage(method, BaseAddress + path) { Content = content };
            if (accessToken != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            if (region != null)
                request.Headers.Add("Region", region);
            HttpResponseMessage response = await Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            if (!response.IsSuccessStatusCode)
                throw fail(response, await response.Content.ReadAsStringAsync(cancellationToken));
            return response;
        }

        internal async Task<string> SendForTextAsync(HttpMethod method, string path, string? accessToken, HttpContent? content,
            Func<HttpResponseMessage, string, Exception> fail, string? region = null)
        {
            using HttpResponseMessage response = await SendAsync(method, path, accessToken, content, fail, default, region);
            return await response.Content.ReadAsStringAsync();
        }

        internal static string Escape(string segment) => Uri.EscapeDataString(segment);
    }

    public class SdkManagerBuilder
    {
        public static SdkManagerBuilder Create() => new SdkManagerBuilder();

        public SDKManager Build() => new SDKManager(Environment.GetEnvironmentVariable("ACC_API_BASE") ?? "https://developer.api.autodesk.com");
    }
}
