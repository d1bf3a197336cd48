/*
 * Plain property holder with fixed sample values for the designer, mirroring a few
 * BrowserViewModel properties without any services or change notification.
 */
namespace EvmeRa.WPF.ViewModel.DesignModel
{
    public class BrowserDesignModelData
    {
        public BrowserDesignModelData()
        {
            this.BrowserAddress = "";
            this.IsHomeIconVisible = true;
            this.DisplayNavigationBar = true;
            this.HasMultipleDownload = true;
        }

        public string BrowserAddress { get; set; }

        public bool IsHomeIconVisible { get; set; }

        public bool DisplayNavigationBar { get; set; }

        public bool HasMultipleDownload { get; set; }
    }
}
