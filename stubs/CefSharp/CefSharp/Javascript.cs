// Stand-in for the CefSharp browser engine (not served): the script calls and the .NET objects bound to the page.
// The stand-in has no script engine: a frame checks that its page defines the called function and reports it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace CefSharp
{
    public partial class BindingOptions
    {
    }

    public partial class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }

    public partial interface IJavascriptObjectRepository
    {
        JavascriptBindingSettings Settings { get; }
        void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null);
    }

    /// <summary>The .NET objects that the page may reach by name.</summary>
    public partial class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            if (_objects.ContainsKey(name))
                throw new ArgumentException("Object already bound: " + name, nameof(name));
            _objects.Add(name, objectToBind);
        }
    }

    public static partial class WebBrowserExtensions
    {
        public static Task<string> GetSourceAsync(this IWebBrowser browser) => browser.GetBrowser().MainFrame.GetSourceAsync();

        public static void ExecuteScriptAsync(this IWebBrowser browser, string script) => browser.GetBrowser().MainFrame.ExecuteJavaScriptAsync(script);

        /// <summary>Runs methodName(args) in the main frame; the arguments are written as script literals.</summary>
        public static void ExecuteScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
            => browser.ExecuteScriptAsync(GetScriptForJavascriptMethodWithArgs(methodName, args));

        private static string GetScriptForJavascriptMethodWithArgs(string methodName, object[] args)
            => methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(ToLiteral)) + ");";

        private static string ToLiteral(object value)
        {
            switch (value)
            {
                case null: return "null";
                case bool b: return b ? "true" : "false";
                case string s: return "'" + s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r") + "'";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return ToLiteral(value.ToString());
            }
        }
    }
}
