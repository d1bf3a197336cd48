/*
 * Records the most recent page address and, when a download finishes, writes that address and the
 * downloaded file's path to the result file as XML, then asks the client to close.
 */
using System.IO;
using System.Xml.Serialization;

namespace EvmeRa.WPF.Model
{
    internal class ALWarehouseBrowserService : BrowserServiceBase
    {
        private string _recentUrl;

        public ALWarehouseBrowserService(browserData inputData, string url) : base(inputData, url)
        {

        }

        public override void OnAddressChanged(string newUrl)
        {
            // Stays null until the first address change arrives, so an early download reports no
            // address.
            _recentUrl = newUrl;
        }

        public override void OnDownloadCompleted(DownloadCompletedEventArgs e, bool multipleDownload)
        {
            var res = new jaldaraWarehouseResult();
            res._downloadedFilePath = e.FullPath;
            res._recentUrl = _recentUrl;

            XmlSerializer writer = new XmlSerializer(typeof(jaldaraWarehouseResult));
            // File.Create replaces any earlier result file.
            using (var stream = File.Create(_resultFilePath))
            {
                writer.Serialize(stream, res);
            }
            CloseApp();
        }
    }
}
