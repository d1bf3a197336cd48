// Stand-in for a plain web server that 011 ALDOTNet2Dll's HTTP GET and POST are pointed at: any request to echo
// (or below it) is answered with its method, path and query, and body, one per line.
namespace WebStandIn
{
    public sealed class EchoService : IWebService
    {
        public void Register(WebServer server)
        {
            server.Map("*", "/echo(/.*)?", (context, match) =>
                WebServer.Reply(context, 200, context.Request.HttpMethod + "\n" + context.Request.Url.PathAndQuery + "\n" +
                                              WebServer.ReadText(context), "text/plain"));
        }
    }
}
