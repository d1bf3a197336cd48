/*
 * Lets COM clients show a tray notification: each call builds a new NotifyIconShower and passes
 * the title, message, delay and mode to its Show method unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace ALDOTNet2Dll
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("46B0EBA9-7ED0-463E-A15E-3A6888D43908")]
    public interface INotifyMessageMaker
    {
        void ShowNotifyMessage(string title, string msg, int delay, int mode);
    }

    [Guid("216EB6B2-4A97-4A02-AF1D-633F0F5AE7AE")]
    [ClassInterface(ClassInterfaceType.None)]
    public class NotifyMessageMaker : INotifyMessageMaker
    {
        public void ShowNotifyMessage(string title, string msg, int delay, int mode)
        {
            FTPUploader.NotifyIconShower PopUp = new FTPUploader.NotifyIconShower();
            PopUp.Show(title, msg, delay, mode);
        }
    }
}
