// The tray message of the .NET helpers: a tray icon with a balloon (title, message), shown for delay
// milliseconds; mode is the balloon's icon (0 none, 1 information, 2 warning, 3 error). The icon is removed
// when the time is up.
using System.Drawing;
using System.Windows.Forms;

namespace FTPUploader
{
    public class NotifyIconShower
    {
        public void Show(string title, string msg, int delay, int mode)
        {
            var icon = new NotifyIcon { Icon = SystemIcons.Information, Visible = true };
            icon.ShowBalloonTip(delay, title, msg, (ToolTipIcon)mode);
            var timer = new Timer { Interval = delay > 0 ? delay : 1 };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                icon.Dispose();
            };
            timer.Start();
        }
    }
}
