using System;
using System.Collections.Generic;
using System.Web;
using RenbeRen.LoginPlugin.Services;

namespace RenbeRen.LoginPlugin.Views.Handlers
{
    /// <summary>
    /// Follows the URLs that a login page navigates to and passes the query and fragment parameters that they
    /// carry (code, state, utoken, ...) to the login window.
    /// </summary>
    internal class ThirdPartyLoginHandler
    {
        private readonly WebLoginWindow? _window;

        public ThirdPartyLoginHandler(WebLoginWindow? window)
        {
            _window = window;
        }

        public void OnUrlChanged(string url)
        {
            var parameters = ExtractUrlParams(url);
            if (_window == null || parameters.Count == 0)
                return;
            LoggingHelper.LogDebug($"[ThirdPartyLoginHandler] URL parameters captured: {string.Join(", ", parameters.Keys)}");
            _window.RaiseUrlParamsCaptured(parameters);
        }

        /// <summary>The parameters of the query and of the fragment ("#a=1&amp;b=2"); for a name in both, the fragment's value.</summary>
        public Dictionary<string, string> ExtractUrlParams(string url)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return result;
            foreach (string part in new[] { uri.Query.TrimStart('?'), uri.Fragment.TrimStart('#') })
            {
                string query = part.Contains("?") ? part.Substring(part.IndexOf('?') + 1) : part;
                var collection = HttpUtility.ParseQueryString(query);
                foreach (string key in collection.AllKeys)
                {
                    if (!string.IsNullOrEmpty(key))
                        result[key] = collection[key];
                }
            }
            return result;
        }
    }
}
