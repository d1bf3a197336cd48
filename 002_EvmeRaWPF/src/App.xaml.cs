/*
 * The program's start. The CAD host runs
 *     EvmeRaWPF.exe <browser type> <input XML> [<result file>]
 * The type is a BrowserType name or number. The input XML is read into the browserData class for the type; the
 * type and the result file from the command line replace the input's own. The map types run in the map progress
 * dialog, every other type in the browser window. A missing or broken input ends the program with exit code 1.
 */
using System;
using System.Windows;
using CefSharp;
using EvmeRa.WPF.Model;
using EvmeRa.WPF.View;
using EvmeRa.WPF.ViewModel;

namespace EvmeRa.WPF
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            BrowserType type;
            browserData data;
            try
            {
                if (e.Args.Length < 2 || !Enum.TryParse(e.Args[0], true, out type) || !Enum.IsDefined(typeof(BrowserType), type))
                    throw new ArgumentException("Usage: EvmeRaWPF.exe <browser type> <input XML> [<result file>]");
                data = BrowserViewModel.createInputDataObject(type, e.Args[1]);
                data.type = (byte)type;
                if (e.Args.Length > 2)
                    data.resultFile = e.Args[2];
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "EvmeRaWPF");
                Shutdown(1);
                return;
            }

            // The map page calls the bridge synchronously, which needs WCF in the browser.
            CefSharpSettings.WcfEnabled = true;
            Cef.Initialize(new CefSettings { CachePath = data.cacheFolder });

            Window window;
            if (type >= BrowserType.GoogleMaps_AskForProjectLocationVersion && type <= BrowserType.GoogleMaps_ConvertZoomToBoundsVersion)
                window = new GoogleMapsProgressDialog(data) { Title = data.title ?? "" };
            else
                window = new BrowserWindow(data);
            MainWindow = window;
            // The dialog hides itself for the zoom-to-bounds type: it then works unseen and closes when done.
            if (window.Visibility != Visibility.Collapsed)
                window.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Cef.Shutdown();
            base.OnExit(e);
        }
    }
}
