/*
 * Wraps ALS.Net.Http for COM clients as two objects, one sending POST requests and one sending GET
 * requests, each returning the response body as a string.
 */
using System;
using System.Runtime.InteropServices;

namespace ALDOTNet2Dll
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("701F35D9-2910-42B5-9131-39E533420536")]
    public interface IHttpPostRequestHandler
    {
        string MakePostRequest(string url, string data);
    }

    [Guid("EC433173-2DCE-4FF2-BED6-5EE79F966D9E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class HttpPostRequestHandler : IHttpPostRequestHandler
    {
        public string MakePostRequest(string url, string data)
        {
            string response;
            // A failed POST returns an empty string, so callers cannot tell a failure from an
            // empty response body.
            if (ALS.Net.Http.SendPost(url, data, out response))
            {
                return response;
            }
            else return "";
        }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B2B9D820-D2E0-4062-AF09-9CC0B3B98DD1")]
    public interface IHttpGetRequestHandler
    {
        string MakeGetRequest(string url, out bool success);
    }

    [Guid("D4FC7DBC-87D0-4FE8-8962-08C6828B3966")]
    [ClassInterface(ClassInterfaceType.None)]
    public class HttpGetRequestHandler : IHttpGetRequestHandler
    {
        public string MakeGetRequest(string url, out bool success)
        {
            string response;
            // GET sends an empty data string and reports success through the out flag, so unlike
            // the POST wrapper, an empty body can be told apart from a failure.
            success = ALS.Net.Http.SendGet(url, "", out response);
            if (success)
            {
                return response;
            }
            else return "";
        }
    }
}
