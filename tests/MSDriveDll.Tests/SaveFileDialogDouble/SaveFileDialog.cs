// Test double for WPF's Microsoft.Win32.SaveFileDialog (Mono has no WPF): the user accepts the offered file name in
// the offered folder.
using System.IO;

namespace Microsoft.Win32
{
    public abstract class CommonDialog
    {
        public bool? ShowDialog() => RunDialog();
        protected abstract bool RunDialog();
    }

    public abstract class FileDialog : CommonDialog
    {
        public string FileName { get; set; }
        public string InitialDirectory { get; set; }
        public bool AddExtension { get; set; }
        public string Filter { get; set; }
    }

    public sealed class SaveFileDialog : FileDialog
    {
        protected override bool RunDialog()
        {
            FileName = Path.Combine(InitialDirectory, FileName);
            return true;
        }
    }
}
