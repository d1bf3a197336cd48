// Stand-in for the translation server that 005's ZalteRo.Net.DeepLTranslate posts to: POST v2/translate takes a
// form with one or more `text` and a `target_lang`, and answers each text marked with the target language
// ("[DE] Hello"); the source language is the form's source_lang, else EN. It needs a DeepL-Auth-Key (403 without).
using System;
using System.Linq;
using System.Net;

namespace WebStandIn
{
    public sealed class DeepLService : IWebService
    {
        public void Register(WebServer server)
        {
            server.Map("POST", "/v2/translate", (context, match) =>
            {
                string auth = context.Request.Headers["Authorization"] ?? "";
                if (!auth.StartsWith("DeepL-Auth-Key ") || auth.Trim().Length == "DeepL-Auth-Key".Length)
                {
                    WebServer.Reply(context, 403, "{\"message\":\"Authorization failure, check auth_key\"}");
                    return;
                }
                var form = WebServer.ReadText(context).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(pair => pair.Split(new[] { '=' }, 2))
                    .Select(kv => (Key: WebUtility.UrlDecode(kv[0]), Value: kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : ""))
                    .ToList();
                string target = form.FirstOrDefault(kv => kv.Key == "target_lang").Value;
                string source = form.FirstOrDefault(kv => kv.Key == "source_lang").Value;
                if (string.IsNullOrEmpty(target))
                {
                    WebServer.Reply(context, 400, "{\"message\":\"Value for 'target_lang' not supported.\"}");
                    return;
                }
                var translations = form.Where(kv => kv.Key == "text").Select(kv => JsonXml.Object(
                    JsonXml.String("detected_source_language", string.IsNullOrEmpty(source) ? "EN" : source.ToUpperInvariant()),
                    JsonXml.String("text", "[" + target.ToUpperInvariant() + "] " + kv.Value)));
                JsonXml.Reply(context, JsonXml.Object(JsonXml.Array("translations", translations)));
            });
        }
    }
}
