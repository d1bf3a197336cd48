// Stand-in for the CefSharp browser engine (not served): the start-up settings that the 014 login plug-in client
// passes to Cef.Initialize. There is no browser process: the settings are kept, the cache folder is prepared and,
// when a dependency check is asked for, the browser subprocess that the settings name must exist.
using System.Collections.Generic;
using System.IO;

namespace CefSharp
{
    public enum LogSeverity
    {
        Default,
        Verbose,
        Info,
        Warning,
        Error,
        Fatal,
        Disable
    }

    /// <summary>Called by the browser process; the client passes none.</summary>
    public partial interface IBrowserProcessHandler { }

    /// <summary>Command-line switches for the browser, with or without a value.</summary>
    public partial class CommandLineArgDictionary : Dictionary<string, string>
    {
        public void Add(string name) => Add(name, string.Empty);
    }

    public partial class CefSettings
    {
        public LogSeverity LogSeverity { get; set; }
        public string LogFile { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public CommandLineArgDictionary CefCommandLineArgs { get; } = new CommandLineArgDictionary();
    }

    public static partial class Cef
    {
        public static bool Initialize(CefSettings settings, bool performDependencyCheck, IBrowserProcessHandler browserProcessHandler)
        {
            if (performDependencyCheck && !string.IsNullOrEmpty(settings?.BrowserSubprocessPath) && !File.Exists(settings.BrowserSubprocessPath))
                throw new FileNotFoundException("Browser subprocess not found", settings.BrowserSubprocessPath);
            return Initialize(settings);
        }
    }
}
