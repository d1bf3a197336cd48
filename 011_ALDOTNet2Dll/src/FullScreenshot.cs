/*
 * Captures every connected monitor into one bitmap and saves it to the given path for COM clients.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace ALDOTNet2Dll
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F879EB2F-0437-4E1C-AB71-9AC4E8176707")]
    public interface IFullScreenshot
    {
        void GetScreensshotOfAllMonitors(string pathForSaving);
    }

    [Guid("5672BF62-D805-4E51-97D2-3197D646E6F9")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FullScreenshot : IFullScreenshot
    {
        public void GetScreensshotOfAllMonitors(string pathForSaving)
        {
            // The virtual screen spans all monitors, so its origin can be negative: with a
            // 1920-wide monitor placed left of the primary, Left is -1920 and Width covers both
            // monitors.
            int _left = SystemInformation.VirtualScreen.Left;
            int _top = SystemInformation.VirtualScreen.Top;
            int _width = SystemInformation.VirtualScreen.Width;
            int _height = SystemInformation.VirtualScreen.Height;
            using (Bitmap _screenBMP = new Bitmap(_width, _height))
            using (Graphics _Gfx = Graphics.FromImage(_screenBMP))
            {
                _Gfx.CopyFromScreen(_left, _top, 0, 0, _screenBMP.Size);
                _screenBMP.Save(pathForSaving);
            }
        }
    }
}
