/*
 * Tests the HTTP GET and POST handlers and the cloud client against a WebServer started once for
 * the class on a free port. The echo path answers with the method, the path with its query and the
 * body, one per line. Any unknown path counts as a failure, which the handlers turn into an empty
 * string. The cloud test chains the calls: it authenticates, uploads a file, processes it and
 * reads the job back. Each step takes the id it needs out of the previous JSON answer with a
 * regular expression.
 */
using System;
using System.Text.RegularExpressions;
using WebStandIn;
using Xunit;

namespace ALDOTNet2Dll.Tests
{
    public sealed class WebStandInFixture : IDisposable
    {
        /// <summary>
        /// Prefix ends in "/", since the tests append relative paths such as "echo" to it.
        /// </summary>
        public WebServer Server { get; } = WebServer.StartOnFreePort();
        public void Dispose() => Server.Dispose();
    }

    public class WebTests : IClassFixture<WebStandInFixture>
    {
        private readonly string _base;

        public WebTests(WebStandInFixture web) => _base = web.Server.Prefix;

        [Fact]
        public void GetAndPostReturnTheBodyOrEmptyOnFailure()
        {
            // A GET has no body, so the echo ends right after the path line.
            Assert.Equal("GET\n/echo?x=1\n", new HttpGetRequestHandler().MakeGetRequest(_base + "echo?x=1", out bool success));
            Assert.True(success);
            Assert.Equal("", new HttpGetRequestHandler().MakeGetRequest(_base + "nowhere", out success));
            Assert.False(success);

            Assert.Equal("POST\n/echo\na=1&b=2", new HttpPostRequestHandler().MakePostRequest(_base + "echo", "a=1&b=2"));
            Assert.Equal("", new HttpPostRequestHandler().MakePostRequest(_base + "nowhere", "a=1"));
        }

        [Fact]
        public void CloudTokenFileAndJob()
        {
            IALCloud cloud = new ALCloud();
            string api = _base + "opencloud/";
            // Empty credentials yield an empty string rather than an error answer.
            Assert.Equal("", cloud.Authenticate(api, ""));
            // The token is the word characters of the access_token field; an empty match fails the
            // next assertion.
            string token = Regex.Match(cloud.Authenticate(api, "user=me&password=pw"), "\"access_token\":\"(\\w+)\"").Groups[1].Value;
            Assert.NotEqual("", token);

            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "abc");
            // Run through UiThread like the other calls that may open a window.
            string uploaded = UiThread.Run(() => cloud.UploadFile(api, file, token));
            string fileId = Regex.Match(uploaded, "\"id\":\"(\\w+)\"").Groups[1].Value;
            // 3 is the byte count of the "abc" written above.
            Assert.Contains("\"size\":3", uploaded);

            string job = cloud.ProcessFile(api, fileId, token);
            Assert.Contains("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", job); // SHA-256 of "abc"
            string jobId = Regex.Match(job, "\"id\":\"(\\w+)\"").Groups[1].Value;
            // Job info for the new job id comes back identical to the answer of ProcessFile.
            Assert.Equal(job, cloud.GetJobInfo(api, jobId, token));

            // An unknown token or file id makes each cloud call return an empty string.
            Assert.Equal("", cloud.GetJobInfo(api, jobId, "not-a-token"));
            Assert.Equal("", cloud.ProcessFile(api, "no-such-file", token));
            Assert.Equal("", UiThread.Run(() => cloud.UploadFile(api, file, "not-a-token")));
            System.IO.File.Delete(file);
        }
    }
}
