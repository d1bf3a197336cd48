// Stand-in for the crash-report server that 008 CrashReportUpload sends to: POST crashreport/NAME stores the
// report under its name, GET crashreport/NAME gives it back.
using System.Collections.Concurrent;

namespace WebStandIn
{
    public sealed class CrashReportService : IWebService
    {
        private readonly ConcurrentDictionary<string, byte[]> _reports = new ConcurrentDictionary<string, byte[]>();

        public void Register(WebServer server)
        {
            server.Map("POST", "/crashreport/(?<name>[^/]+)", (context, match) =>
            {
                _reports[match.Groups["name"].Value] = WebServer.ReadBody(context);
                WebServer.Reply(context, 201, "{\"stored\":\"" + match.Groups["name"].Value + "\"}");
            });
            server.Map("GET", "/crashreport/(?<name>[^/]+)", (context, match) =>
            {
                if (_reports.TryGetValue(match.Groups["name"].Value, out byte[] report))
                    WebServer.Reply(context, 200, report, "application/octet-stream");
                else
                    WebServer.Reply(context, 404, "{\"error\":\"no such report\"}");
            });
        }
    }
}
