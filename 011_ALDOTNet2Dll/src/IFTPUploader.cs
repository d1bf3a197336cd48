/*
 * Gives COM clients file transfer, either as a single-file upload or as a batch flow. In the batch
 * flow, files are first queued through static ProgressForm methods and later uploaded or
 * downloaded together. A silent batch call hands the queued _Preparedfiles straight to
 * FTPUploader; otherwise a ProgressForm is shown, modal or not, and its TransferSuccessful flag
 * decides the result. Transfer methods return 1 for success and 0 otherwise. The queue and
 * download folder are static, so the Prepare and SetDownloadFolder calls must come before the
 * batch call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommonUtils;

namespace ALDOTNet2Dll
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("902958BF-8125-4A68-87CC-7BD8B73AA741")]
    public interface IFTPUploader
    {
        int Upload(string file, string serverAddr, string username, string passw, bool modal);
        void PrepareFileForUpload(string file);
        void PrepareFileForDownload(string file);
        void SetDownloadFolder(string path);

        int UploadPreparedFiles(string serverAddr, string username, string passw, string protocol, bool modal, bool silent);
        int DownloadPreparedFiles(string serverAddr, string username, string passw, string protocol, bool modal, bool silent);
    }

    [Guid("902958BF-8125-4A68-87CC-7BD8B73AA741")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FTPUploaderClass : IFTPUploader
    {
        public int Upload(string file, string serverAddr, string username, string passw, bool modal)
        {
            // Stores the handle from GetModuleHandle(null) in JaldaraXP before any form is built;
            // the upload paths set it, but the download path does not.
            JaldaraXP.JaldaRaModule = CommonUtils.Interop.GetModuleHandle(null);
            var form = new FTPUploader.ProgressForm(file, serverAddr, username, passw, false, true);
            // ShowDialog blocks until the window closes, so the flag is read after it ends; Show
            // returns at once, so messages are pumped until the window closes before the flag is read.
            if (modal)
            {
                form.ShowDialog();
                form.Dispose();
            }
            else
            {
                form.Show();
                while (form.Visible)
                {
                    Application.DoEvents();
                }
            }
            if (form.TransferSuccessful)
            {
                return 1;
            }
            else return 0;
        }
        public int UploadPreparedFiles(string serverAddr, string username, string passw, string protocol, bool modal, bool silent)
        {
            JaldaraXP.JaldaRaModule = CommonUtils.Interop.GetModuleHandle(null);

            // The silent path runs only when something has been queued; if _Preparedfiles is null,
            // the call falls through to the progress window even when silent is true.
            if (silent && FTPUploader.ProgressForm._Preparedfiles != null)
            {
                var res = new FTPUploader.FTPUploader().uploadFiles(serverAddr, username, passw, protocol, FTPUploader.ProgressForm._Preparedfiles, null);
                if (res)
                {
                    return 1;
                }
                else return 0;
            }


            var form = new FTPUploader.ProgressForm(serverAddr, username, passw, protocol, false, true);
            if (modal)
            {
                form.ShowDialog();
                form.Dispose();
            }
            else
            {
                form.Show();
                while (form.Visible)
                {
                    Application.DoEvents();
                }
            }
            if (form.TransferSuccessful)
            {
                return 1;
            }
            else return 0;
        }
        public int DownloadPreparedFiles(string serverAddr, string username, string passw, string protocol, bool modal, bool silent)
        {
            if (silent && FTPUploader.ProgressForm._Preparedfiles != null)
            {
                var res = new FTPUploader.FTPUploader().downloadFiles(serverAddr, username, passw, protocol, FTPUploader.ProgressForm._Preparedfiles, null);
                if (res)
                {
                    return 1;
                }
                else return 0;
            }

            // This is the same construction as the upload batch except for the final argument,
            // which is false here and true in both upload paths.
            var form = new FTPUploader.ProgressForm(serverAddr, username, passw, protocol, false, false);
            if (modal)
            {
                form.ShowDialog();
                form.Dispose();
            }
            else
            {
                form.Show();
                while (form.Visible)
                {
                    Application.DoEvents();
                }
            }
            if (form.TransferSuccessful)
            {
                return 1;
            }
            else return 0;
        }
        public void SetDownloadFolder(string path)
        {
            FTPUploader.ProgressForm.SetDownloadFolder(path);
        }
        public void PrepareFileForUpload(string file)
        {
            FTPUploader.ProgressForm.AddFileForUpload(file);
            
        }
        public void PrepareFileForDownload(string file)
        {
            FTPUploader.ProgressForm.AddFileForDownload(file);
        }

    }
}
