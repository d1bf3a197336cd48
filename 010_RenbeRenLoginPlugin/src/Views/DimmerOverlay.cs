/*
 * Dims a target window with a borderless, transparent WPF window filled with semi-transparent
 * black, and keeps that window just below the login (owner) window in the Z-order. Show looks up
 * the target window by class name, creates the overlay's handle and sets its native owner to the
 * base handle. It then, at Render priority, places the overlay directly beneath the owner, makes
 * it opaque, raises the owner and starts a 100 ms timer that follows the target's rectangle
 * without touching the Z-order. The owner's minimize and restore are mirrored onto the base
 * window. Closing the overlay by Hide or Dispose runs OnClosed, which stops the timer and unhooks
 * the owner.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using WinFormsScreen = System.Windows.Forms.Screen;
using RenbeRen.LoginPlugin.Utils;

namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>
    /// Dimmer遮罩管理器
    /// 使用独立的PopupWindow实现遮罩，精确控制Z-Order在JaldaRa窗口之上、登录窗口之下
    /// </summary>
    public class DimmerOverlay : IDisposable
    {
        /// <summary>
        /// Null means no overlay exists; Show reuses a non-null one and only repositions it, and
        /// OnClosed resets it so the next Show builds a fresh window.
        /// </summary>
        private Window _overlayWindow;
        private Window _ownerWindow;
        private DispatcherTimer _positionMonitor;
        /// <summary>
        /// Handle found by the "JaldaRa.XP_class" class name at Show; it stays zero when no such
        /// window exists, and then the base and rectangle lookups fall back.
        /// </summary>
        private IntPtr _jaldaraHwnd = IntPtr.Zero;
        /// <summary>
        /// Native owner of the overlay and the window that owner minimize/restore is forwarded to;
        /// chosen by ResolveBaseWindowHandle.
        /// </summary>
        private IntPtr _baseHwnd = IntPtr.Zero;
        private IntPtr _overlayHwnd = IntPtr.Zero;
        /// <summary>
        /// Zero when no owner window was passed or its handle was not yet created at Show;
        /// reordering under the owner then cannot happen.
        /// </summary>
        private IntPtr _ownerHwnd = IntPtr.Zero;
        
        // Win32 constants
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOZORDER = 0x0004;
        /// <summary>
        /// ShowWindow commands used only when mirroring the owner's state onto the base window.
        /// </summary>
        private const int SW_MINIMIZE = 6;
        private const int SW_RESTORE = 9;

        // Win32 API declarations
        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(
            IntPtr hWnd,
            IntPtr hWndInsertAfter,
            int X,
            int Y,
            int cx,
            int cy,
            uint uFlags);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Sequential layout matches the Win32 RECT so GetWindowRect can fill it in screen
        /// coordinates; Left 100 and Right 900 give Width 800.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
            public int Width => Right - Left;
            public int Height => Bottom - Top;
        }

        /// <summary>
        /// 创建并显示遮罩
        /// </summary>
        public void Show(Window ownerWindow = null, double dimOpacity = 0.4)
        {
            // A repeated Show neither rebuilds nor reorders; it only moves and resizes the
            // existing overlay to the current target rectangle.
            if (_overlayWindow != null)
            {
                ApplyPosition();
                return;
            }

            _ownerWindow = ownerWindow;
            _jaldaraHwnd = RenbeRen.LoginPlugin.Utils.Win32Utils.FindWindowByClassName("JaldaRa.XP_class");

            // 创建遮罩窗口
            _overlayWindow = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                Left = -32000,
                Top = -32000,
                Width = 1,
                Height = 1,
                Topmost = false,
                Owner = null,
                ShowActivated = false,
                Opacity = 0
            };

            // 遮罩视觉
            var dimGrid = new Grid
            {
                Background = new SolidColorBrush(Color.FromArgb(
                    (byte)(dimOpacity * 255), 0, 0, 0))
            };
            // Alpha is dimOpacity * 255 cast to byte, so the default 0.4 gives 102; a click on the
            // dimmed area hands activation back to the login window.
            dimGrid.MouseLeftButtonDown += (s, e) =>
            {
                _ownerWindow?.Activate();
            };

            _overlayWindow.Content = dimGrid;

            // Hide only closes the window, so the timer stop and the StateChanged unsubscribe
            // depend on this handler.
            _overlayWindow.Closed += OnClosed;

            var helper = new WindowInteropHelper(_overlayWindow);
            // The HWND is created before Show so the overlay handle and native owner exist before
            // the window first appears.
            helper.EnsureHandle();
            _overlayHwnd = helper.Handle;
            if (_ownerWindow != null) _ownerHwnd = new WindowInteropHelper(_ownerWindow).Handle;
            _baseHwnd = ResolveBaseWindowHandle();
            
            // Set Owner at HWND level to ensure window hierarchy
            // This helps prevent the login window from hiding when the overlay is hidden
            if (_baseHwnd != IntPtr.Zero)
            {
                // Under Win32 ownership an owned window stays above its owner and is hidden while
                // the owner is minimized, so the overlay stays tied to the base window.
                helper.Owner = _baseHwnd;
            }

            if (_ownerWindow != null)
            {
                _ownerWindow.StateChanged += OnOwnerWindowStateChanged;
                // The starting state is recorded so the first StateChanged reacts only to a real
                // change.
                _lastOwnerWindowState = _ownerWindow.WindowState;
            }

            // The window first appears 1x1 at -32000 with opacity 0, so nothing shows until the
            // deferred positioning below.
            _overlayWindow.Show();
            
            // 延迟定位，等待窗口实际渲染完成
            // 否则GetWindowRect能获取到窗口句柄尚未绘制完成时，会让遮罩定位不正确
            _overlayWindow.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => 
            {
                // 确保窗口已创建
                if (_overlayHwnd == IntPtr.Zero || _overlayWindow == null) return; 

                // With reorder set, the overlay goes directly below the owner window before it
                // becomes opaque.
                ApplyPosition(true);
                if (_overlayWindow != null)
                {
                    _overlayWindow.Opacity = 1;
                }
                
                // Do NOT set Owner managed property here, as it doesn't update HWND Z-order dynamically
                
                if (_ownerWindow != null && _ownerWindow.IsVisible)
                {
                    _ownerWindow.Activate();
                    // Switching Topmost on and then off raises the login window to the top of the
                    // normal windows without leaving it topmost.
                    _ownerWindow.Topmost = true;
                    _ownerWindow.Topmost = false;
                    _ownerWindow.Focus();
                }
                    
                // 启动位置监控，持续跟随目标窗口
                StartMonitoring();
            }));
        }

        /// <summary>
        /// Copies the target rectangle onto the overlay. With no usable rectangle, the overlay is
        /// parked at 1x1 off-screen instead of closed. With reorder and an owner handle, the owner
        /// is used as the insert-after window, which puts the overlay right below it. Otherwise
        /// SWP_NOZORDER keeps the current stacking, which is what the timer ticks use.
        /// </summary>
        private void ApplyPosition(bool reorder = false)
        {
            if (_overlayHwnd == IntPtr.Zero) return;

            RECT r;
            if (!TryGetTargetRect(out r))
            {
                SetWindowPos(_overlayHwnd, IntPtr.Zero, -32000, -32000, 1, 1, SWP_NOACTIVATE);
                return;
            }

            const uint SWP_NOZORDER = 0x0004;

            // Ignored by SetWindowPos when SWP_NOZORDER is in the flags.
            IntPtr hwndInsertAfter = IntPtr.Zero;
            uint flags = SWP_NOACTIVATE;

            if (reorder && _ownerHwnd != IntPtr.Zero)
            {
                // 置于Owner窗口之下（紧随Owner之后）
                hwndInsertAfter = _ownerHwnd;
            }
            else
            {
                // 不改变Z序，只更新位置和大小
                flags |= SWP_NOZORDER;
            }

            SetWindowPos(_overlayHwnd, hwndInsertAfter, r.Left, r.Top, r.Width, r.Height, flags);
        }

        /// <summary>
        /// Preference order: the class-name window, then the owner's WPF owner, then the
        /// application's main window, and last the login window itself.
        /// </summary>
        private IntPtr ResolveBaseWindowHandle()
        {
            if (_jaldaraHwnd != IntPtr.Zero) return _jaldaraHwnd;
            if (_ownerWindow?.Owner != null) return new WindowInteropHelper(_ownerWindow.Owner).Handle;
            if (Application.Current?.MainWindow != null) return new WindowInteropHelper(Application.Current.MainWindow).Handle;
            if (_ownerWindow != null) return new WindowInteropHelper(_ownerWindow).Handle; // fallback
            return IntPtr.Zero;
        }

        /// <summary>
        /// The first two candidates count only while visible and not minimized; the owner needs
        /// only a readable rectangle. If the class-name window is minimized and is also the base,
        /// both checks fail and the overlay covers the login window's own rectangle.
        /// </summary>
        private bool TryGetTargetRect(out RECT rect)
        {
            rect = default;
            if (_jaldaraHwnd != IntPtr.Zero && IsWindowVisible(_jaldaraHwnd) && !IsIconic(_jaldaraHwnd) &&
                GetWindowRect(_jaldaraHwnd, out rect))
            {
                return true;
            }
            if (_baseHwnd != IntPtr.Zero && IsWindowVisible(_baseHwnd) && !IsIconic(_baseHwnd) &&
                GetWindowRect(_baseHwnd, out rect))
            {
                return true;
            }
            if (_ownerHwnd != IntPtr.Zero && GetWindowRect(_ownerHwnd, out rect))
            {
                return true;
            }
            return false;
        }

        private void StartMonitoring()
        {
            // The timer runs on the UI dispatcher, so the overlay trails target moves and resizes
            // by up to about 100 ms and never changes its Z-order.
            _positionMonitor = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            _positionMonitor.Tick += (s, e) => ApplyPosition();
            _positionMonitor.Start();
        }
        
        private void OnOwnerWindowStateChanged(object? sender, EventArgs e)
        {
            // Win32 Window Management to prevent overlay cleaning up or disappearing status bar
            // Overlay一定要跟随JaldaRa主窗口
            if (_ownerWindow == null || _baseHwnd == IntPtr.Zero) return;
            
            var state = _ownerWindow.WindowState;
            // Repeated events with an unchanged state are ignored, so each change is forwarded at
            // most once.
            if (state == _lastOwnerWindowState) return;
            _lastOwnerWindowState = state;
            
            if (state == WindowState.Minimized)
            {
                // User wants to minimize -> Call native Minimize on JaldaRa
                ShowWindow(_baseHwnd, SW_MINIMIZE);
            }
            else if (state == WindowState.Normal || state == WindowState.Maximized)
            {
                // If JaldaRa is natively minimized (e.g. restored from taskbar),
                // we must also restore it natively to prevent "Paint" errors.
                // We check IsIconic to avoid un-maximizing it if it's currently maximized.
                if (IsIconic(_baseHwnd))
                {
                    ShowWindow(_baseHwnd, SW_RESTORE);
                }
            }
        }

        private void OnClosed(object? sender, EventArgs e)
        {
            StopMonitoring();
            if (_ownerWindow != null) _ownerWindow.StateChanged -= OnOwnerWindowStateChanged;
            // Clearing both fields lets ApplyPosition return early and lets a later Show create a
            // new overlay.
            _overlayWindow = null;
            _overlayHwnd = IntPtr.Zero;
        }

        private void StopMonitoring()
        {
            _positionMonitor?.Stop();
            _positionMonitor = null;
        }

        /// <summary>
        /// 隐藏遮罩
        /// </summary>
        public void Hide()
        {
            _overlayWindow?.Close();
            _overlayWindow = null;
        }

        /// <summary>
        /// 显示或隐藏
        /// </summary>
        public void SetVisible(bool visible, Window? ownerWindow = null, double dimOpacity = 0.4)
        {
            if (visible)
                Show(ownerWindow, dimOpacity);
            else
                Hide();
        }

        /// <summary>
        /// 是否正在显示
        /// </summary>
        public bool IsVisible => _overlayWindow?.Visibility == Visibility.Visible;

        /// <summary>
        /// 外部调用：强制定位并重新调整Z序
        /// </summary>
        public void ReorderZOrder()
        {
            ApplyPosition(true);
        }

        public void Dispose()
        {
            // Nothing marks the object as disposed, so a later Show can still build a new overlay.
            StopMonitoring();
            Hide();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Null until Show runs with an owner window; OnOwnerWindowStateChanged compares each new
        /// state against it.
        /// </summary>
        private WindowState? _lastOwnerWindowState;
    }
}
