// Stand-in for the CefSharp browser engine (not served): its start and end. There is no browser process to start;
// Initialize prepares the cache folder that the settings name.
using System.IO;

namespace CefSharp
{
    public partial class CefSettings
    {
        public string CachePath { get; set; }
    }

    public static partial class CefSharpSettings
    {
        /// <summary>Lets pages call bound objects synchronously (isAsync: false).</summary>
        public static bool WcfEnabled { get; set; }
    }

    public static partial class Cef
    {
        /// <summary>Null until Initialize is called.</summary>
        public static bool? IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            if (!string.IsNullOrEmpty(settings?.CachePath))
                Directory.CreateDirectory(settings.CachePath);
            IsInitialized = true;
            return true;
        }

        public static void Shutdown() => IsInitialized = false;
    }
}

namespace CefSharp.Web
{
    /// <summary>A piece of HTML to be shown as a page.</summary>
    public partial class HtmlString
    {
        public string Html { get; }

        public HtmlString(string html) => Html = html;

        public override string ToString() => Html;
    }
}
