/*
 * Sends one text to the DeepL translation service and hands back the raw JSON answer. The free and
 * the paid plan differ only in the host; the settings (environment variables) DEEPL_FREE_API_BASE
 * and DEEPL_API_BASE replace those hosts, e.g. with a stand-in on this machine. Like bSDD_API, the
 * call is synchronous, never throws, and returns true only for a success status.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ZalteRo
{
    public static class Net
    {
        static HttpClient _httpClient = new HttpClient();

        static string ApiBaseUrl(bool bFree)
        {
            return Environment.GetEnvironmentVariable(bFree ? "DEEPL_FREE_API_BASE" : "DEEPL_API_BASE")
                ?? (bFree ? "https://api-free.deepl.com" : "https://api.deepl.com");
        }

        public static bool DeepLTranslate(string text, string targetLang, bool bFree, string apiKey, out string apiResponse)
        {
            System.Threading.Monitor.Enter(bSDD_API.SecurityProtocolLock);
            var oldSecurityProtocol = System.Net.ServicePointManager.SecurityProtocol;

            try
            {
                System.Net.ServicePointManager.SecurityProtocol =
                    System.Net.SecurityProtocolType.Tls12;

                // Construct request
                var request = new HttpRequestMessage(HttpMethod.Post, ApiBaseUrl(bFree).TrimEnd('/') + "/v2/translate");
                request.Headers.Authorization = new AuthenticationHeaderValue("DeepL-Auth-Key", apiKey);
                request.Content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("text", text ?? string.Empty),
                    new KeyValuePair<string, string>("target_lang", targetLang ?? string.Empty)
                });

                var response = _httpClient.SendAsync(request).Result;

                if (response.IsSuccessStatusCode)
                {
                    apiResponse = response.Content.ReadAsStringAsync().Result;
                    return true;
                }
                // As in bSDD_API, an empty answer marks an HTTP failure.
                apiResponse = string.Empty;
                return false;
            }
            catch (Exception ex)
            {
                apiResponse = ex.ToString();
                return false;
            }
            finally
            {
                System.Net.ServicePointManager.SecurityProtocol = oldSecurityProtocol;
                System.Threading.Monitor.Exit(bSDD_API.SecurityProtocolLock);
            }
        }
    }
}
