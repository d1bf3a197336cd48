/*
 * Sets its own log file before anything else, then passes the arguments unchanged to the shared
 * upload handler.
 */
using ALS.IO;
using ALS.Updater;
namespace CrashReportUpload
{
    internal class Program
    {
        static int Main(string[] args)
        {
            // Set our own log file
            Log.SetLogFile("CrashReportUpload");

            // Handle the crash report upload
            UpdaterClass.HandleCrashReportUpload(args);

            // Zero is returned whenever the handler returns, whatever the upload outcome was.
            return 0;
        }
    }
}
