/*
 * Shows a small WPF window that lists files with per-file sync progress, drawn by an embedded
 * Chromium browser from an HTML page built in code. Callers push ProgressData through
 * UpdateProgress, which updates the Close and Minimize buttons, serializes the data to JSON and
 * calls the page's updateProgress script; until the page finishes loading, only the newest data is
 * held and then replayed. The page posts "close" or "minimize" messages back, and closing is
 * refused while any file is still syncing. A 500 ms timer follows an owner window's minimize and
 * restore state and keeps the popup above it in Z-order. A language change rebuilds the page and
 * replays the last data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CefSharp;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin.Resources;
using RenbeRen.LoginPlugin.Utils;
using Forms = System.Windows.Forms;

namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>
    /// Progress popup window with Chromium support.
    /// </summary>
    public partial class ProgressPopupWindow : Window
    {
        /// <summary>
        /// Sent together with SC_SIZE and HTBOTTOM to start the system's own window-sizing loop
        /// from the bottom edge, as OnBottomResizeMouseLeftButtonDown does.
        /// </summary>
        private const uint WM_SYSCOMMAND = 0x0112;
        private const int SC_SIZE = 0xF000;
        /// <summary>
        /// OR-ed into SC_SIZE as 0xF000 | 6 = 0xF006; the low bits of the command pick which edge
        /// the sizing loop drags, here the bottom one.
        /// </summary>
        private const int HTBOTTOM = 6;

        /// <summary>
        /// Stays null until OnWindowLoaded has waited for CEF and built the browser; UpdateProgress
        /// uses a null-conditional call, so data sent before then is only queued.
        /// </summary>
        private ChromiumWebBrowser? _webBrowser;
        /// <summary>
        /// Becomes true when a page load ends and goes back to false when the page is reloaded for
        /// a language change; while false, UpdateProgress stores its data instead of running
        /// script.
        /// </summary>
        private bool _isBrowserLoaded = false;
        /// <summary>
        /// Holds only the most recent update that arrived before the page was ready; each newer one
        /// overwrites it, and the loading-complete handler takes it and clears it.
        /// </summary>
        private ProgressData? _pendingData;
        /// <summary>
        /// Guards the loaded flag together with the pending data, so the check-and-store in
        /// UpdateProgress and the take-and-clear in the loading handler cannot interleave and drop
        /// an update.
        /// </summary>
        private readonly object _pendingLock = new object();
        /// <summary>
        /// Newest data ever received, whether or not the page had loaded; the close guard reads it,
        /// and a language reload replays it.
        /// </summary>
        private ProgressData? _lastData;
        /// <summary>
        /// Zero means no owner is tracked; the monitor tick and EnsurePopupAboveOwner both return
        /// early on zero.
        /// </summary>
        private IntPtr _ownerWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Created on the first non-zero SetTrackedOwnerHandle and set back to null by
        /// CleanupOwnerMonitoring.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer? _ownerStateMonitor;
        /// <summary>
        /// Last owner state string reported by Win32Utils.GetWindowState; the tick compares against
        /// it so the popup is only changed when the owner's state actually changes.
        /// </summary>
        private string _lastOwnerState = "Unknown";
        /// <summary>
        /// Index passed to GetWindowLong to read a window's extended style bits.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        /// <summary>
        /// Extended-style bit that marks a window as topmost; EnsurePopupAboveOwner tests the
        /// owner's style for it.
        /// </summary>
        private const long WS_EX_TOPMOST = 0x00000008L;

        public ProgressPopupWindow()
        {
            InitializeComponent();
            // Showing the popup does not take keyboard focus away from the window the user is
            // working in.
            ShowActivated = false;
            // Initialize WebBrowser when window is loaded
            Loaded += OnWindowLoaded;
            // Wired to a no-op handler, so losing focus leaves the popup open.
            Deactivated += OnWindowDeactivated;
            // Closing stops owner monitoring, drops stored data and unhooks the language event.
            Closed += OnWindowClosed;
            // A static event keeps its subscribers alive, so OnWindowClosed removes this handler
            // again.
            LocalizationManager.LanguageChanged += OnLocalizationLanguageChanged;
            // Sets a localized title before any data arrives, passing "Progress" as the second
            // argument to GetString.
            SetPopupTitle(LocalizationManager.GetString("ProgressPopup.Title", "Progress"));
        }

        /// <summary>
        /// Kept empty on purpose, so deactivation neither closes nor hides the popup.
        /// </summary>
        private void OnWindowDeactivated(object? sender, EventArgs e)
        {
            // Don't close on deactivation.
        }

        /// <summary>
        /// Tracks the Revit main window so the popup stays above it.
        /// </summary>
        public void SetTrackedOwnerHandle(IntPtr ownerHandle)
        {
            // Stored first, so passing zero also makes the tick and EnsurePopupAboveOwner return
            // early even before cleanup runs.
            _ownerWindowHandle = ownerHandle;

            // A zero handle ends tracking: the timer is stopped, unhooked and dropped.
            if (_ownerWindowHandle == IntPtr.Zero)
            {
                CleanupOwnerMonitoring();
                return;
            }

            // The timer is created only once, so repeated calls with new handles reuse it and the
            // Tick handler is never attached twice.
            if (_ownerStateMonitor == null)
            {
                // Polls every 500 ms, so a change in the owner's state can take up to half a
                // second to show on the popup.
                _ownerStateMonitor = new System.Windows.Threading.DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(500)
                };
                _ownerStateMonitor.Tick += OnOwnerStateMonitorTick;
            }

            // Seeds the last-seen state, so the first tick reacts only to a later change and not
            // to the state the popup has just been synced to.
            _lastOwnerState = Win32Utils.GetWindowState(_ownerWindowHandle);
            // Applies the owner's current state at once, without waiting for the first tick.
            SyncWithOwnerState(_lastOwnerState);
            EnsurePopupAboveOwner();
            _ownerStateMonitor.Start();
        }

        /// <summary>
        /// Runs on the dispatcher thread; it acts only on a change, so if the user minimizes the
        /// popup while the owner stays "Normal", later ticks see no change and the popup stays
        /// minimized.
        /// </summary>
        private void OnOwnerStateMonitorTick(object? sender, EventArgs e)
        {
            try
            {
                // Guards against ticks that fire after the handle was reset to zero.
                if (_ownerWindowHandle == IntPtr.Zero)
                {
                    return;
                }

                // Reads the owner's state again on each tick.
                var state = Win32Utils.GetWindowState(_ownerWindowHandle);
                if (state == _lastOwnerState)
                {
                    return;
                }

                // Remembers the new state before syncing, so the same change is applied once only.
                _lastOwnerState = state;
                SyncWithOwnerState(state);
            }
            catch
            {
                // Ignore monitor failures.
            }
        }

        /// <summary>
        /// Mirrors owner state onto the popup: a minimized or hidden owner minimizes it, a normal
        /// or maximized owner restores it and raises it above the owner; any other string, such as
        /// "Unknown", changes nothing.
        /// </summary>
        private void SyncWithOwnerState(string ownerState)
        {
            // Invoke runs the change synchronously on the window's own thread; when called from
            // that thread it runs directly.
            Dispatcher.Invoke(() =>
            {
                switch (ownerState)
                {
                    case "Minimized":
                    case "Hidden":
                        // Assigns only when the state differs, so an already minimized popup gets
                        // no second state change.
                        if (WindowState != WindowState.Minimized)
                        {
                            WindowState = WindowState.Minimized;
                        }
                        break;

                    case "Normal":
                    case "Maximized":
                        // Only a minimized popup is restored; a popup the user maximized is left
                        // alone.
                        if (WindowState == WindowState.Minimized)
                        {
                            WindowState = WindowState.Normal;
                        }
                        // Restoring alone does not order the windows, so the popup is raised above
                        // the owner again.
                        EnsurePopupAboveOwner();
                        break;
                }
            });
        }

        /// <summary>
        /// Puts the popup above the owner window in Z-order without taking focus; it needs both
        /// handles, so it does nothing before the popup's HWND exists or when no owner is tracked.
        /// </summary>
        private void EnsurePopupAboveOwner()
        {
            if (_ownerWindowHandle == IntPtr.Zero)
            {
                return;
            }

            // Handle stays zero until the window has been shown or EnsureHandle has been called,
            // and the Z-order calls below need a real HWND.
            var popupHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            if (popupHandle == IntPtr.Zero)
            {
                return;
            }

            // Reads the owner's extended style to learn whether it sits in the topmost band, which
            // an ordinary HWND_TOP move cannot get above.
            var ownerExStyle = GetWindowLong(_ownerWindowHandle, GWL_EXSTYLE);
            bool ownerIsTopmost = (ownerExStyle & WS_EX_TOPMOST) != 0;

            // Keep popup HWND after the owner in Z-order so it doesn't sit behind Revit.
            if (ownerIsTopmost)
            {
                // Must temporarily use WPF topmost if Revit is topmost,
                // otherwise Revit will overlay the popup.
                Topmost = true;
                // The WPF property ends false after this pair, so the popup does not stay in the
                // topmost band; only the Z-order move made while it was true remains.
                Topmost = false;
            }
            else
            {
                // HWND_TOP with NOSIZE, NOMOVE and NOACTIVATE raises the popup within its band
                // while keeping its size, position and focus; the four zeros are ignored because
                // of those flags.
                Win32Utils.SetWindowPos(
                    popupHandle,
                    Win32Utils.HWND_TOP,
                    0, 0, 0, 0,
                    Win32Utils.SWP_NOSIZE | Win32Utils.SWP_NOMOVE | Win32Utils.SWP_NOACTIVATE);
            }

            // Always strip WPF topmost so it doesn't conflict.
            Win32Utils.RemoveTopmost(popupHandle);
        }

        /// <summary>
        /// Safe to call more than once: the null check makes a second call, for example from a zero
        /// handle and then from Closed, do nothing.
        /// </summary>
        private void CleanupOwnerMonitoring()
        {
            if (_ownerStateMonitor == null)
            {
                return;
            }

            _ownerStateMonitor.Stop();
            // Unhooks the tick handler, so the stopped timer holds no callback into this window.
            _ownerStateMonitor.Tick -= OnOwnerStateMonitorTick;
            // Cleared, so a later SetTrackedOwnerHandle builds a fresh timer.
            _ownerStateMonitor = null;
        }

        /// <summary>
        /// Gives the cursor position in screen device pixels; ShowAtScreenPosition converts it to
        /// WPF units.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);

        /// <summary>
        /// Sequential layout of two 32-bit ints matches the native POINT that GetCursorPos fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// An async void event handler: WPF gets control back at the await, and the continuation
        /// resumes on the UI thread because the await captures the dispatcher's context, so the
        /// browser is created on that thread.
        /// </summary>
        private async void OnWindowLoaded(object? sender, RoutedEventArgs e)
        {
            // Wait for CefSharp to be initialized
            await WaitForCefInitializationAsync();
            // Runs only once CEF reports it is initialized, since a ChromiumWebBrowser needs an
            // initialized CEF.
            InitializeWebBrowser();
        }

        /// <summary>
        /// Polls the CEF flag instead of waiting on an event; there is no timeout, so it keeps
        /// polling until initialization is reported.
        /// </summary>
        private async Task WaitForCefInitializationAsync()
        {
            // GetValueOrDefault treats a null flag as not initialized.
            while (!Cef.IsInitialized.GetValueOrDefault())
            {
                // Each check is 100 ms apart, so the browser appears up to 100 ms after CEF is
                // ready.
                await Task.Delay(100);
            }
        }

        /// <summary>
        /// Builds the browser, hooks its message and load events, then starts the first page load;
        /// the load-end handler is what makes queued data flow to the page.
        /// </summary>
        private void InitializeWebBrowser()
        {
            _webBrowser = new ChromiumWebBrowser();
            // The browser is placed into the container from the XAML, so it is shown only from
            // this point on.
            WebBrowserContainer.Content = _webBrowser;

            // Register JavaScript callback handler
            _webBrowser.JavascriptMessageReceived += OnJavascriptMessageReceived;

            // Fires both when a load starts and when it ends; only the end counts. It fires again
            // after each language reload, which flushes the replayed data into the new page.
            _webBrowser.LoadingStateChanged += (s, args) =>
            {
                if (!args.IsLoading)
                {
                    ProgressData? pending;
                    // Setting the flag and taking the pending data in one lock means a concurrent
                    // UpdateProgress either queued before this (and is flushed here) or sees the
                    // flag and runs the script itself.
                    lock (_pendingLock)
                    {
                        _isBrowserLoaded = true;
                        pending = _pendingData;
                        _pendingData = null;
                    }
                    // Apply pending data if any
                    if (pending != null)
                    {
                        // Called after the lock is released; the flag is now true, so
                        // UpdateProgress runs the page script instead of queuing the data again.
                        UpdateProgress(pending);
                    }
                }
            };

            // Load HTML content
            LoadHtmlIntoBrowser();
        }

        /// <summary>
        /// Receives strings the page sends through CefSharp.PostMessage, which the status button
        /// does as JSON {"type":"close"} or {"type":"minimize"}, and turns them into window
        /// actions.
        /// </summary>
        private void OnJavascriptMessageReceived(object? sender, JavascriptMessageReceivedEventArgs e)
        {
            try
            {
                // Message is an object; ToString gives back the text for string payloads, and null
                // becomes null, which the next check drops.
                var message = e.Message?.ToString();
                if (string.IsNullOrWhiteSpace(message))
                {
                    return;
                }

                // Close goes through OnCloseClick, so the syncing guard is checked again against
                // the stored data and not only against the page's own flag.
                if (IsCloseMessage(message))
                {
                    // Do not close via popup X while files are still syncing.
                    Dispatcher.Invoke(() => OnCloseClick(CloseButton, new RoutedEventArgs()));
                }
                else if (IsMinimizeMessage(message))
                {
                    // Invoke moves the state change onto the window's thread.
                    Dispatcher.Invoke(() => { WindowState = WindowState.Minimized; });
                }
            }
            catch
            {
                // Ignore malformed callback payload.
            }
        }

        /// <summary>
        /// Accepts "close" in any case, or a JSON object whose "type" is "close" in any case. E.g.
        /// {"type":"Close"} gives true; {"kind":"close"} gives false; {"type":1} throws in
        /// GetString, which the catch turns into false.
        /// </summary>
        private static bool IsCloseMessage(string message)
        {
            if (string.Equals(message, "close", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // JS may wrap close as: {"type":"close"}
            if (!message.StartsWith("{", StringComparison.Ordinal))
            {
                // Only text starting with "{" is parsed, so plain words other than "close" skip
                // JSON parsing; text with leading whitespace before "{" is rejected here too.
                return false;
            }

            try
            {
                // The parsed document is pooled and disposed when the method leaves.
                using var document = JsonDocument.Parse(message);
                if (document.RootElement.TryGetProperty("type", out var typeProp))
                {
                    return string.Equals(typeProp.GetString(), "close", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch
            {
                // Ignore malformed payload.
            }

            return false;
        }

        /// <summary>
        /// Same rules as IsCloseMessage, for "minimize" as a plain word or as the value of "type"
        /// in a JSON object.
        /// </summary>
        private static bool IsMinimizeMessage(string message)
        {
            if (string.Equals(message, "minimize", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // JS may wrap minimize as: {"type":"minimize"}
            if (!message.StartsWith("{", StringComparison.Ordinal))
            {
                return false;
            }

            try
            {
                using var document = JsonDocument.Parse(message);
                if (document.RootElement.TryGetProperty("type", out var typeProp))
                {
                    return string.Equals(typeProp.GetString(), "minimize", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch
            {
                // Ignore malformed payload.
            }

            return false;
        }

        /// <summary>
        /// Reports minimized only; a normal or maximized popup both give false.
        /// </summary>
        public bool WindowIsMinimizedStatus()
        {
            return WindowState == WindowState.Minimized;
        }

        /// <summary>
        /// Minimizes with no syncing check and no change to owner tracking.
        /// </summary>
        public void MiniProgressWindow()
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Restores to Normal even from Maximized.
        /// </summary>
        public void WindowNormalStatus()
        {
            WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Lets the user drag the window by its title bar; DragMove runs a loop until the mouse
        /// button is released.
        /// </summary>
        private void OnTitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down, so the handler returns before
            // calling it.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            try
            {
                DragMove();
            }
            catch
            {
                // Ignore drag move errors for non-draggable states.
            }
        }

        /// <summary>
        /// Handler for the Minimize button; UpdateProgress enables that button only while something
        /// is syncing.
        /// </summary>
        private void OnMinimizeClick(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowState = WindowState.Minimized;
            }
            catch
            {
                // Keep UI resilient if minimize fails.
            }
        }

        /// <summary>
        /// Closes unless a file still has status exactly "syncing" (case-sensitive) with progress
        /// below 1.0. E.g. [{done,1.0},{syncing,0.4}] blocks the close, [{syncing,1.0}] allows it,
        /// and no data at all allows it.
        /// </summary>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no data, the null-conditional chain yields null, and null == true is false,
                // so the close goes ahead.
                bool hasSyncingFiles = _lastData?.files?.Any(f =>
                    f.status == "syncing" && f.progress < 1.0) == true;

                // Block closing during sync.
                if (hasSyncingFiles)
                {
                    // Returns quietly, so both the button and the page's close message do nothing
                    // while syncing.
                    return;
                }

                // Raises Closed, which runs OnWindowClosed's cleanup.
                Close();
            }
            catch
            {
                // Keep UI resilient if close fails.
            }
        }

        /// <summary>
        /// Resizes the window from a bottom grip by handing control to the system sizing loop
        /// instead of tracking the mouse in code.
        /// </summary>
        private void OnBottomResizeMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            try
            {
                var helper = new System.Windows.Interop.WindowInteropHelper(this);
                // No HWND means no window to send the sizing command to.
                if (helper.Handle == IntPtr.Zero)
                {
                    return;
                }

                // Drops the mouse capture that the mouse-down left, so the system sizing loop can
                // take the mouse.
                ReleaseCapture();
                // SendMessage is synchronous and returns when the user ends the resize.
                SendMessage(helper.Handle, WM_SYSCOMMAND, new IntPtr(SC_SIZE | HTBOTTOM), IntPtr.Zero);
            }
            catch
            {
                // Ignore resize failure and keep UI interactive.
            }
        }

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern long GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Sets both the in-window title text and Window.Title; blank or null input is ignored, so
        /// the previous title stays.
        /// </summary>
        public void SetPopupTitle(string title)
        {
            if (string.IsNullOrWhiteSpace(title))
            {
                return;
            }

            // Invoke is synchronous, so both titles are set by the time the method returns.
            Dispatcher.Invoke(() =>
            {
                PopupTitleText.Text = title;
                Title = title;
            });
        }

        /// <summary>
        /// Entry point for new data: stores it for the close guard, sets the two buttons, then
        /// either queues it until the page has loaded or sends its title and JSON to the page at
        /// once.
        /// </summary>
        public void UpdateProgress(ProgressData data)
        {
            // Stored before the load check, so the close guard and a language reload see the
            // newest data even while the page is still loading.
            _lastData = data;

            Dispatcher.Invoke(() =>
            {
                // Same syncing rule as OnCloseClick; null data or a null file list count as not
                // syncing.
                bool hasSyncingFiles = data?.files?.Any(f =>
                    f.status == "syncing" && f.progress < 1.0) == true;

                // While syncing, Close is disabled and Minimize enabled; once nothing syncs the
                // two swap, e.g. after the last file reaches 1.0 Close turns on and Minimize turns
                // off.
                CloseButton.IsEnabled = !hasSyncingFiles;
                MinimizeButton.IsEnabled = hasSyncingFiles;
            });

            // Must agree with the loading handler under the same lock, or data arriving during
            // load completion could be lost.
            lock (_pendingLock)
            {
                if (!_isBrowserLoaded)
                {
                    // Overwrites any earlier queued data; only the newest is shown when the page
                    // is ready.
                    _pendingData = data;
                    return;
                }
            }

            // A non-blank title in the data also becomes the window title; a blank one leaves the
            // current title in place.
            if (!string.IsNullOrWhiteSpace(data?.title))
            {
                SetPopupTitle(data.title);
            }

            // Serialize data to JSON
            var jsonData = JsonSerializer.Serialize(data);
            
            // Call JavaScript update function
            var script = $"updateProgress({jsonData});";
            // The serialized JSON is a valid JavaScript literal, so it is placed directly as the
            // argument of the page's updateProgress, which rebuilds the whole list each time;
            // ExecuteScriptAsync does not wait for the script to finish.
            _webBrowser?.ExecuteScriptAsync(script);
        }

        /// <summary>
        /// After clearing, the close guard sees no data and allows closing, and a language reload
        /// has nothing to replay.
        /// </summary>
        public void ClearProgressData()
        {
            _pendingData = null;
            _lastData = null;
        }

        /// <summary>
        /// Loads the generated page as a base64 data: URI, which needs no file on disk; base64
        /// keeps characters such as '#' in the markup from being read as URI syntax, e.g. a
        /// fragment start.
        /// </summary>
        private void LoadHtmlIntoBrowser()
        {
            // Nothing to load before the browser has been created.
            if (_webBrowser == null)
            {
                return;
            }

            var htmlContent = GetHtmlContent();
            // UTF-8 bytes match the page's meta charset, so localized labels show correctly.
            var encodedHtml = Convert.ToBase64String(Encoding.UTF8.GetBytes(htmlContent));
            _webBrowser.Load($"data:text/html;base64,{encodedHtml}");
        }

        /// <summary>
        /// Reloads the page in the new language and replays the last data once the new page
        /// finishes loading.
        /// </summary>
        private void ReloadHtmlForLanguageChange()
        {
            // Cleared first, so updates arriving during the reload are queued instead of sent to a
            // page that is being replaced.
            _isBrowserLoaded = false;
            if (_lastData != null)
            {
                // E.g. with three files shown, _lastData is queued here and the loading-complete
                // handler sends it to the new page, so the list does not come back empty.
                _pendingData = _lastData;
            }
            LoadHtmlIntoBrowser();
        }

        private void OnLocalizationLanguageChanged(object? sender, EventArgs e)
        {
            // Invoke runs both steps on the window's thread, whichever thread raised the event.
            Dispatcher.Invoke(() =>
            {
                // Title is set from the new language before the reload; later data with its own
                // title replaces it.
                SetPopupTitle(LocalizationManager.GetString("ProgressPopup.Title", "Progress"));
                ReloadHtmlForLanguageChange();
            });
        }

        private void OnWindowClosed(object? sender, EventArgs e)
        {
            CleanupOwnerMonitoring();
            ClearProgressData();
            // Unsubscribes from the static event, which would otherwise keep this closed window
            // reachable.
            LocalizationManager.LanguageChanged -= OnLocalizationLanguageChanged;
        }

        /// <summary>
        /// Falls back to a plain Show at the current position when the cursor position cannot be
        /// read.
        /// </summary>
        public void ShowAtCursor()
        {
            if (GetCursorPos(out POINT pt))
            {
                ShowAtScreenPosition(new Point(pt.X, pt.Y));
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// Places the popup just below and mostly left of a screen point given in device pixels,
        /// clamped to the working area of the monitor that holds the point, then shows it if
        /// hidden.
        /// </summary>
        public void ShowAtScreenPosition(Point screenPoint)
        {
            // Creates the HWND without showing the window, so PresentationSource.FromVisual can
            // give a device-to-WPF transform.
            new System.Windows.Interop.WindowInteropHelper(this).EnsureHandle();
            System.Windows.Media.Matrix? transform =
                System.Windows.PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice;

            // Defaults are the primary work area, used as-is when the monitor lookup below fails.
            Point point = screenPoint;
            Point workingAreaTopLeft = new Point(0, 0);
            Point workingAreaBottomRight = new Point(
                SystemParameters.WorkArea.Right,
                SystemParameters.WorkArea.Bottom);

            try
            {
                // Determine which monitor contains the cursor to avoid clamping on multi-monitor setups.
                var screen = Forms.Screen.FromPoint(new System.Drawing.Point((int)screenPoint.X, (int)screenPoint.Y));

                // Working area in device pixels; converted to WPF coordinates below.
                workingAreaTopLeft = new Point(screen.WorkingArea.Left, screen.WorkingArea.Top);
                // Right and Bottom are the far edges of the monitor's working area, in device
                // pixels like the cursor point.
                workingAreaBottomRight = new Point(screen.WorkingArea.Right, screen.WorkingArea.Bottom);
            }
            catch
            {
                // Fallback to primary WPF working area.
            }

            // Converts device pixels to WPF units; at 150% scaling a point (1500, 900) becomes
            // (1000, 600).
            if (transform != null)
            {
                point = transform.Value.Transform(point);
                workingAreaTopLeft = transform.Value.Transform(workingAreaTopLeft);
                workingAreaBottomRight = transform.Value.Transform(workingAreaBottomRight);
            }

            // Position window near cursor with some offset
            Left = point.X - Width + 20; // Offset to left of cursor
            // With a 360-wide window and point (1000, 600), Left becomes 1000 - 360 + 20 = 660 and
            // Top 600 + 25 = 625, so the right edge sits 20 units past the point.
            Top = point.Y + 25; // Offset below cursor

            // Ensure window stays within screen bounds
            if (Left < workingAreaTopLeft.X) Left = workingAreaTopLeft.X;
            // Left and top edges are clamped first, then right and bottom; if the window is larger
            // than the area the later clamp wins and the window starts above or left of the area.
            if (Top < workingAreaTopLeft.Y) Top = workingAreaTopLeft.Y;
            if (Left + Width > workingAreaBottomRight.X) Left = workingAreaBottomRight.X - Width;
            // E.g. with the area's bottom at 1040 and Height 300, a Top of 900 becomes 740 so the
            // window ends at the bottom edge.
            if (Top + Height > workingAreaBottomRight.Y) Top = workingAreaBottomRight.Y - Height;

            // An already visible popup is only moved, not shown again.
            if (!IsVisible)
            {
                Show();
            }
        }

        /// <summary>
        /// Centers the popup on the owner and clamps it to the working area of the owner's monitor;
        /// with no owner it falls back to showing at the cursor.
        /// </summary>
        public void ShowCenteredOnOwner(Window owner)
        {
            if (owner == null)
            {
                ShowAtCursor();
                return;
            }

            // ActualWidth is 0 before the owner has been laid out, so the declared Width is used
            // then.
            var ownerWidth = owner.ActualWidth > 0 ? owner.ActualWidth : owner.Width;
            var ownerHeight = owner.ActualHeight > 0 ? owner.ActualHeight : owner.Height;

            // E.g. owner Left 100, width 1200 and a 400-wide popup give left 100 + 400 = 500;
            // Math.Max makes a popup wider than the owner line up with its left edge.
            var left = owner.Left + Math.Max(0, (ownerWidth - Width) / 2);
            var top = owner.Top + Math.Max(0, (ownerHeight - Height) / 2);

            // Default to primary screen bounds when screen lookup fails.
            Point workingAreaTopLeft = new Point(0, 0);
            Point workingAreaBottomRight = new Point(
                SystemParameters.WorkArea.Right,
                SystemParameters.WorkArea.Bottom);

            try
            {
                // The handle is zero for an owner never shown, which keeps the primary work area
                // defaults.
                var ownerHandle = new System.Windows.Interop.WindowInteropHelper(owner).Handle;
                if (ownerHandle != IntPtr.Zero)
                {
                    // Screen.FromHandle gives the monitor that holds the largest part of the owner
                    // window.
                    var ownerScreen = Forms.Screen.FromHandle(ownerHandle);
                    workingAreaTopLeft = new Point(ownerScreen.WorkingArea.Left, ownerScreen.WorkingArea.Top);
                    workingAreaBottomRight = new Point(ownerScreen.WorkingArea.Right, ownerScreen.WorkingArea.Bottom);

                    // Uses the owner's transform, so the bounds are in the same WPF units as the
                    // owner's Left and Top.
                    var ownerTransform = System.Windows.PresentationSource.FromVisual(owner)?.CompositionTarget?.TransformFromDevice;
                    if (ownerTransform != null)
                    {
                        workingAreaTopLeft = ownerTransform.Value.Transform(workingAreaTopLeft);
                        workingAreaBottomRight = ownerTransform.Value.Transform(workingAreaBottomRight);
                    }
                }
            }
            catch
            {
                // Keep default bounds.
            }

            // Min is applied before Max, so a popup wider than the area sticks to the area's left
            // edge, unlike ShowAtScreenPosition, where the right clamp wins. E.g. area 0 to 1920,
            // Width 400, left 1700 gives Left 1520.
            Left = Math.Max(workingAreaTopLeft.X, Math.Min(left, workingAreaBottomRight.X - Width));
            // Same clamp vertically; a popup taller than the area starts at the area's top.
            Top = Math.Max(workingAreaTopLeft.Y, Math.Min(top, workingAreaBottomRight.Y - Height));

            if (!IsVisible)
            {
                Show();
            }
        }

        /// <summary>
        /// Builds the full page with the current language's labels. Its script draws one row per
        /// file: an "error" status shows a failure icon, otherwise a bar of Math.round(progress *
        /// 100) percent, so 0.456 gives 46%. It sets a syncing flag by the same rule as the C#
        /// side, shows the status button only when buttonText is present, with class status- plus
        /// buttonStatus, and a click posts minimize while syncing or close otherwise.
        /// </summary>
        private string GetHtmlContent()
        {
            // Current language code, placed into the html lang attribute.
            var lang = LocalizationManager.CurrentLanguage;
            // Column header labels, each with an English default as the second argument.
            var colName = LocalizationManager.GetString("ProgressPopup.Header.Name", "Name");
            var colProgress = LocalizationManager.GetString("ProgressPopup.Header.Progress", "Progress");
            // Initial text of the status button, which stays hidden until the script receives
            // buttonText.
            var statusSyncing = LocalizationManager.GetString("ProgressPopup.Status.Syncing", "Background syncing");
            var popupTitle = LocalizationManager.GetString("ProgressPopup.Title", "Progress");

            // Placeholder tokens are replaced over the whole text, script included, so they must
            // not appear anywhere else in it; each value is HTML-encoded so a label holding < or &
            // cannot break the markup. In the script, file names are escaped before insertion, and
            // an icon key is lowercased and cut to the text after its last dot, so "Plan.DWG" maps
            // to dwg, "image" to png, "cad" to dwg, and any unknown key to the generic file icon.
            return @"<!DOCTYPE html>
<html lang=""__LANG__"">
<head>
    <meta charset=""UTF-8"">
    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
    <title>__TITLE__</title>
    <style>
        body { margin: 0; padding: 10px; font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif; background-color: #fff; border-radius: 6px; user-select: none; box-sizing: border-box; }
        .header { display: table; width: 100%; font-size: 10px; color: #a0a0a0; padding: 5px 10px; border-bottom: 1px solid #f0f0f0; margin-bottom: 10px; box-sizing: border-box; }
        .header .col-name { display: table-cell; width: 80%; overflow: hidden; text-overflow: ellipsis; white-space: nowrap; padding-right: 8px; }
        .header .col-progress { display: table-cell; width: 20%; text-align: right; white-space: nowrap; }
        .list { display: flex; flex-direction: column; gap: 0; max-height: 250px; overflow-y: auto; padding-right: 5px; }
        
        /* Custom scrollbar */
        .list::-webkit-scrollbar { width: 4px; }
        .list::-webkit-scrollbar-thumb { background: #d0d0d0; border-radius: 2px; }

        .item { display: table; width: 100%; table-layout: fixed; font-size: 12px; }
        .item-info { display: table-cell; width: 80%; vertical-align: middle; overflow: hidden; padding-right: 8px; padding-bottom: 8px; margin-right: 0; border-bottom: 1px solid rgba(228, 231, 237, 1); }
        .item-info-inner { display: flex; align-items: center; gap: 6px; overflow: hidden; }
        .icon { flex-shrink: 0; width: 14px; height: 14px; display: inline-flex; align-items: center; justify-content: center; }
        .icon svg { width: 14px; height: 14px; display: block; }
        
        .name { color: #333; overflow: hidden; text-overflow: ellipsis; white-space: nowrap; min-width: 0; flex: 1; }

        .progress-container { display: table-cell; width: 20%; vertical-align: middle; padding-bottom: 8px; border-bottom: 1px solid rgba(228, 231, 237, 1); text-align: right; }
        .progress-bar { display: inline-block; width: 100%; max-width: 60px; height: 4px; background-color: #f0f0f0; border-radius: 2px; overflow: hidden; vertical-align: middle; }
        .progress-fill { height: 100%; background-color: #1a73e8; border-radius: 2px; }
        
        .error-icon { display: inline-block; width: 12px; height: 12px; background-color: #e53935; border-radius: 50%; position: relative; vertical-align: middle; }
        .error-icon::before, .error-icon::after { content: ''; position: absolute; top: 50%; left: 50%; width: 7px; height: 1.6px; background-color: #fff; transform-origin: center; }
        .error-icon::before { transform: translate(-50%, -50%) rotate(45deg); }
        .error-icon::after { transform: translate(-50%, -50%) rotate(-45deg); }

        .status-button { margin-top: 24px; margin-bottom: 24px; padding: 10px; border-radius: 4px; text-align: center; color: white; font-size: 12px; font-weight: 500; display: none; }
        
        .status-syncing { background-color: #1a73e8; }
        .status-done { background-color: #0f9d58; }
        .status-warning { background-color: #f4b400; }
        .status-error { background-color: #db4437; }

    </style>
</head>
<body>
    <div class=""header"">
        <span class=""col-name"">__COL_NAME__</span>
        <span class=""col-progress"">__COL_PROGRESS__</span>
    </div>
    <div class=""list"" id=""file-list"">
        <!-- JS will populate this -->
    </div>
    <div class=""status-button"" id=""status-button"">
        __STATUS_SYNCING__
    </div>

    <script>
    const svgFailed= `
        <svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
        <g clip-path=""url(#clip0_165_503)"">
        <path d=""M6.94081 0.938731C7.52578 0.353756 8.47422 0.353756 9.05919 0.938731L15.0613 6.94081C15.6462 7.52578 15.6462 8.47422 15.0613 9.05919L9.05919 15.0613C8.47422 15.6462 7.52578 15.6462 6.94081 15.0613L0.938731 9.05919C0.353756 8.47422 0.353756 7.52578 0.938731 6.94081L6.94081 0.938731Z"" fill=""#D5516D""/>
        <path d=""M9.64657 5.64651C9.84183 5.45125 10.1583 5.45125 10.3536 5.64651C10.5488 5.84177 10.5488 6.15829 10.3536 6.35354L8.70712 8.00002L10.3536 9.64651C10.5488 9.84177 10.5488 10.1583 10.3536 10.3535C10.1584 10.5488 9.84183 10.5488 9.64657 10.3535L8.00008 8.70705L6.3536 10.3535C6.15835 10.5488 5.84183 10.5488 5.64657 10.3535C5.45131 10.1583 5.45131 9.84177 5.64657 9.64651L7.29305 8.00002L5.64657 6.35354C5.45131 6.15828 5.45131 5.84177 5.64657 5.64651C5.84183 5.45125 6.15834 5.45125 6.3536 5.64651L8.00008 7.29299L9.64657 5.64651Z"" fill=""white""/>
        </g>
        <defs>
        <clipPath id=""clip0_165_503"">
        <rect width=""16"" height=""16"" fill=""white""/>
        </clipPath>
        </defs>
        </svg>`;
    
    const svgFolder = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M14.5 4C15.3284 4 16 4.67157 16 5.5V12.5C16 13.3284 15.3284 14 14.5 14H1.5C0.671573 14 0 13.3284 0 12.5V6.5C0 6.22386 0.223858 6 0.5 6H7.08571C7.48354 6 7.86507 5.84196 8.14637 5.56066L9.26769 4.43934C9.549 4.15803 9.93053 4 10.3284 4H14.5Z"" fill=""#E99C00"" />
  <path d=""M6.37868 2C6.7765 2 7.15804 2.15804 7.43934 2.43934L8.29293 3.29293C8.48819 3.48819 8.48819 3.80478 8.29293 4.00004L7.73231 4.56066C7.451 4.84196 7.06947 5 6.67165 5H0.5C0.223858 5 0 4.77614 0 4.5V3.5C0 2.67157 0.671573 2 1.5 2H6.37868Z"" fill=""#E99C00"" />
</svg>`;
        const svgDwg = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M1 0H11L15 4V16H1V0Z"" fill=""#2F649E"" />
  <path d=""M15 5H7V4H6V0H5V4H4V5H1V6H4V7H5V10.5H6V7H7V6H15V5ZM5 6V5H6V6H5Z"" fill=""white"" fill-opacity=""0.85"" />
  <path d=""M1 9H5.5L15 14V16H1V9Z"" fill=""#F4B623"" />
  <path d=""M15 4H11V0L15 4Z"" fill=""white"" fill-opacity=""0.4"" />
</svg>`;
        const svgTwoddrawing = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path fill-rule=""evenodd"" clip-rule=""evenodd"" d=""M14.5 3C15.3284 3 16 3.67157 16 4.5V12.5C16 13.3284 15.3284 14 14.5 14H2C0.89543 14 0 13.1046 0 12V3C0 1.89543 0.89543 1 2 1C3.10457 1 4 1.89543 4 3H14.5ZM1 10.2695C1.29437 10.0991 1.63536 10 2 10C2.36466 10 2.70602 10.098 3 10.2686V3C3 2.44772 2.55228 2 2 2C1.44772 2 1 2.44772 1 3V10.2695ZM4 11.5C4 11.7761 3.77614 12 3.5 12C3.22386 12 2.89355 11.5527 2.89355 11.5527C2.89355 11.5527 2.39134 11 2 11C1.44772 11 1 11.4477 1 12C1 12.5523 1.44772 13 2 13H14.5C14.7761 13 15 12.7761 15 12.5V4.5C15 4.22386 14.7761 4 14.5 4H4V11.5Z"" fill=""#333333"" />
</svg>`;
        const svgPdf = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M0 2.4C0 1.55992 0 1.13988 0.16349 0.819014C0.3073 0.536771 0.536771 0.3073 0.819014 0.16349C1.13988 0 1.55992 0 2.4 0H12.6C13.4401 0 13.8601 0 14.181 0.16349C14.4632 0.3073 14.6927 0.536771 14.8365 0.819014C15 1.13988 15 1.55992 15 2.4V12.6C15 13.4401 15 13.8601 14.8365 14.181C14.6927 14.4632 14.4632 14.6927 14.181 14.8365C13.8601 15 13.4401 15 12.6 15H2.4C1.55992 15 1.13988 15 0.819014 14.8365C0.536771 14.6927 0.3073 14.4632 0.16349 14.181C0 13.8601 0 13.4401 0 12.6V2.4Z"" fill=""#B30B00"" />
  <path fill-rule=""evenodd"" clip-rule=""evenodd"" d=""M7.00055 2.09961C7.37083 2.09971 7.68626 2.23969 7.89996 2.52051C8.09808 2.78119 8.17443 3.11899 8.19 3.45801C8.21901 4.0907 8.0423 4.9016 7.76031 5.74902C8.25575 6.52711 8.87216 7.32004 9.5025 7.98047C10.4973 7.91707 11.4152 7.95192 12.0455 8.13574C12.371 8.23074 12.7047 8.3892 12.8882 8.67676C13.1004 9.00941 13.037 9.3816 12.8423 9.70605C12.6487 10.0285 12.368 10.2335 12.023 10.2979C11.6959 10.3587 11.3552 10.2851 11.0367 10.1533C10.4461 9.90875 9.80345 9.40869 9.19195 8.80664C8.19137 8.89324 7.09155 9.07911 6.0816 9.33789C5.48462 10.3282 4.82348 11.2105 4.20367 11.7314C3.88452 11.9997 3.52576 12.2166 3.1568 12.251C2.96259 12.269 2.76607 12.2361 2.58453 12.1357C2.40573 12.0369 2.2649 11.8862 2.1568 11.7061C1.93742 11.3403 1.92711 10.9529 2.09625 10.5957C2.25256 10.2658 2.54844 9.98873 2.89019 9.75684C3.54447 9.31296 4.51107 8.93842 5.56012 8.64844C6.07748 7.75316 6.54528 6.76283 6.87945 5.84473C6.39423 5.03283 6.02614 4.22078 5.9234 3.57324C5.8692 3.23163 5.87696 2.8631 6.05914 2.56641C6.26073 2.23827 6.60881 2.09966 7.00055 2.09961ZM4.90582 9.68848C4.26634 9.91032 3.72404 10.158 3.33941 10.4189C3.04913 10.6159 2.88698 10.7941 2.81891 10.9375C2.76392 11.0536 2.76201 11.1583 2.84332 11.2939C2.89611 11.3819 2.94223 11.4194 2.97125 11.4355C2.99745 11.45 3.03059 11.4589 3.08258 11.4541C3.20649 11.4425 3.41022 11.3534 3.68902 11.1191C4.06418 10.8038 4.48324 10.3025 4.90582 9.68848ZM10.3199 8.75195C10.6916 9.06052 11.0408 9.28883 11.3433 9.41406C11.5839 9.51358 11.7588 9.53261 11.8765 9.51074C11.976 9.49212 12.07 9.43863 12.1568 9.29395C12.208 9.20861 12.2187 9.1574 12.2203 9.13574C12.2213 9.12079 12.2188 9.11585 12.2134 9.10742C12.19 9.0709 12.0942 8.98283 11.8218 8.90332C11.4639 8.79891 10.9442 8.74911 10.3199 8.75195ZM7.41656 6.67773C7.18491 7.24714 6.91392 7.82848 6.61871 8.38867C7.24321 8.25434 7.88372 8.14778 8.50348 8.07324C8.11957 7.63334 7.74986 7.15827 7.41656 6.67773ZM7.00055 2.90039C6.79746 2.90044 6.75549 2.9614 6.74078 2.98535C6.70672 3.04099 6.67058 3.1781 6.71344 3.44824C6.77018 3.80544 6.94502 4.2699 7.21051 4.79199C7.34172 4.27896 7.40672 3.83546 7.39117 3.49512C7.37917 3.2334 7.322 3.0822 7.26324 3.00488C7.22016 2.94831 7.15459 2.90047 7.00055 2.90039Z"" fill=""white"" />
</svg>`;
        const svgImage = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M1 2.5C1 1.67157 1.67157 1 2.5 1H13.5C14.3284 1 15 1.67157 15 2.5V13.5C15 14.3284 14.3284 15 13.5 15H2.5C1.67157 15 1 14.3284 1 13.5V2.5Z"" fill=""#1E88E5"" />
  <circle cx=""11.5"" cy=""4.5"" r=""1.5"" fill=""white"" />
  <path d=""M5.58594 9.41434C6.36699 8.63329 7.63301 8.63329 8.41406 9.41434L13.9346 14.9348C13.7969 14.9765 13.6512 15.0003 13.5 15.0003H2.5C1.82285 15.0003 1.2509 14.5511 1.06445 13.9348L5.58594 9.41434Z"" fill=""#64D7FF"" />
</svg>`;
        const svgIfc = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M9.7684 0.716946C10.3542 0.13137 11.304 0.131226 11.8897 0.716946L15.2837 4.11092C15.8693 4.69665 15.8692 5.6465 15.2837 6.23224L11.889 9.62691C11.3033 10.2123 10.3534 10.2123 9.76771 9.62691L9.55572 9.41353L13.799 5.17158L10.8277 2.20021L9.34372 3.68693L8.07107 2.41428L9.7684 0.716946Z"" fill=""#F00021"" />
  <path d=""M6.58573 3.89824L9.27329 6.58579L8.00064 7.85845L6.37374 6.23155C5.7883 5.64574 5.78807 4.6959 6.37374 4.11023L6.58573 3.89824Z"" fill=""#F00021"" />
  <path d=""M8.00001 8.1409L9.6269 9.7678C10.2123 10.3536 10.2119 11.3041 9.62621 11.8898L9.41422 12.1018L6.72666 9.41424L8.00001 8.1409Z"" fill=""#A0348B"" />
  <path d=""M4.11092 6.37313C4.69665 5.78776 5.64655 5.78771 6.23224 6.37313L6.44492 6.58581L2.20159 10.8278L5.17296 13.7991L6.65623 12.3131L7.92888 13.5858L6.23155 15.2831C5.64575 15.8687 4.69595 15.8688 4.11023 15.2831L0.716254 11.8891C0.130699 11.3034 0.130731 10.3535 0.716254 9.7678L4.11092 6.37313Z"" fill=""#A0348B"" />
  <path d=""M6.58651 9.55578L10.8285 13.7991L13.7998 10.8277L12.3131 9.34379L13.5858 8.07113L15.2831 9.76846C15.8687 10.3543 15.8688 11.3041 15.2831 11.8898L11.8891 15.2838C11.3034 15.8693 10.3535 15.8693 9.7678 15.2838L6.37313 11.8891C5.78776 11.3034 5.78771 10.3535 6.37313 9.76777L6.58651 9.55578Z"" fill=""#009DAD"" />
  <path d=""M9.76849 6.3738C10.3543 5.78836 11.3041 5.78813 11.8898 6.3738L12.1018 6.58579L9.41424 9.27335L8.14159 8.0007L9.76849 6.3738Z"" fill=""#009DAD"" />
  <path d=""M6.58579 6.72666L7.85914 8.00001L6.23224 9.6269C5.64643 10.2123 4.6959 10.2119 4.11023 9.62621L3.89824 9.41422L6.58579 6.72666Z"" fill=""#004E9F"" />
  <path d=""M4.11092 0.716254C4.69665 0.130699 5.6465 0.130731 6.23224 0.716254L9.62691 4.11092C10.2123 4.69665 10.2123 5.64655 9.62691 6.23224L9.41422 6.44492L5.17227 2.20159L2.2009 5.17296L3.68693 6.65623L2.41428 7.92888L0.716946 6.23155C0.13137 5.64575 0.131226 4.69595 0.716946 4.11023L4.11092 0.716254Z"" fill=""#004E9F"" />
</svg>`;
        const svgRvt = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M15 15H3C2.44771 15 2 14.5523 2 14V4H15V15Z"" fill=""#0C3D91"" />
  <path d=""M1 14L3 13V2L1 3V14Z"" fill=""#679AE7"" />
  <path d=""M3 2H13C13.5523 2 14 2.44772 14 3V13H3V2Z"" fill=""#186BFF"" />
  <path d=""M8.43991 8.39H7.77991V11H6.02991V4H8.67991C9.18657 4 9.62991 4.07667 10.0099 4.23C10.3966 4.38333 10.6966 4.60333 10.9099 4.89C11.1232 5.17 11.2299 5.50333 11.2299 5.89V6.46C11.2299 6.81333 11.1266 7.12667 10.9199 7.4C10.7199 7.66667 10.4332 7.88333 10.0599 8.05L11.6199 11H9.72991L8.43991 8.39ZM7.77991 7.22H8.54991C8.83657 7.22 9.06324 7.15333 9.22991 7.02C9.39657 6.88 9.47991 6.68667 9.47991 6.44V6C9.47991 5.72667 9.39657 5.52 9.22991 5.38C9.06991 5.24 8.84657 5.17 8.55991 5.17H7.77991V7.22Z"" fill=""white"" />
</svg>`;
        const svgSkp = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <g clip-path=""url(#clip0_179_912)"">
    <path d=""M7 8.00012V16.0001L2.01562 13.1515C0.835478 12.4771 0.0833899 11.2532 0.00683594 9.90637L2.76172 11.4962C2.80928 11.5286 2.85774 11.5601 2.9082 11.589L4.22656 12.3419L4.5 12.5001L4.49902 12.4972L5.2002 12.8986V11.964L0.90332 9.48352L2.71289 8.44934L5.2002 9.88488V9.04406L2.5 7.50109L0 6.05676V4.00012L7 8.00012Z"" fill=""#005F9E"" />
    <path fill-rule=""evenodd"" clip-rule=""evenodd"" d=""M4.63672 0.782345C6.40745 -0.239873 8.58994 -0.235434 10.3564 0.794064L15 3.50109V9.67883C14.9998 11.1141 14.2305 12.4404 12.9844 13.1525L8 16.0001V7.50012L0.5 3.17102L4.63672 0.782345ZM9.4502 2.34973C8.24143 1.64516 6.7478 1.64136 5.53613 2.34094L4.09961 3.17004L4.98145 3.67883L6.00098 3.04406C6.91348 2.47542 8.06612 2.45785 8.99512 2.99914L12.4004 4.98352V9.42297C12.4003 10.1016 12.0379 10.7291 11.4502 11.0685L9.7998 12.0206V12.8986L12.0918 11.589C12.7769 11.1973 13.2 10.468 13.2002 9.67883V4.5343L9.4502 2.34973ZM8.08887 4.55481C7.73653 4.34951 7.29923 4.35579 6.95312 4.57141L6.74805 4.69836L9.7998 6.46106V9.94152L10.5498 9.50891C10.5806 9.49106 10.6005 9.45857 10.6006 9.42297V6.0177L8.08887 4.55481Z"" fill=""#005F9E"" />
  </g>
  <defs>
    <clipPath id=""clip0_179_912"">
      <rect width=""16"" height=""16"" fill=""white"" />
    </clipPath>
  </defs>
</svg>`;
        const svgThreeds = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M15 15H3C2.44771 15 2 14.5523 2 14V4H15V15Z"" fill=""#36697F"" />
  <path d=""M1 14L3 13V2L1 3V14Z"" fill=""#7DC6DD"" />
  <path d=""M3 2H13C13.5523 2 14 2.44772 14 3V13H3V2Z"" fill=""#37A5CC"" />
  <path d=""M8.42003 11.1601C7.80003 11.1601 7.28003 11.0634 6.86003 10.8701C6.4467 10.6768 6.0867 10.4034 5.78003 10.0501L6.71003 9.16009C7.17003 9.65342 7.70336 9.90009 8.31003 9.90009C8.67003 9.90009 8.9567 9.82675 9.17003 9.68009C9.39003 9.53342 9.50003 9.30675 9.50003 9.00009V8.79009C9.50003 8.45675 9.36336 8.22675 9.09003 8.10009C8.8167 7.96675 8.51003 7.90009 8.17003 7.90009H7.63003V6.73009H8.17003C8.4767 6.73009 8.74003 6.67342 8.96003 6.56009C9.18003 6.44675 9.29003 6.25675 9.29003 5.99009V5.78009C9.29003 5.54009 9.20003 5.36009 9.02003 5.24009C8.8467 5.12009 8.61336 5.06009 8.32003 5.06009C8.04003 5.06009 7.7767 5.11675 7.53003 5.23009C7.28336 5.34342 7.03003 5.51675 6.77003 5.75009L5.92003 4.90009C6.26003 4.56009 6.63336 4.30009 7.04003 4.12009C7.4467 3.93342 7.94003 3.84009 8.52003 3.84009C8.98003 3.84009 9.3967 3.91342 9.77003 4.06009C10.15 4.20675 10.4467 4.41009 10.66 4.67009C10.8734 4.93009 10.98 5.22342 10.98 5.55009V5.95009C10.98 6.24342 10.8567 6.51009 10.61 6.75009C10.3634 6.99009 10.06 7.15009 9.70003 7.23009C10.1 7.29675 10.4534 7.46009 10.76 7.72009C11.0667 7.97342 11.22 8.31009 11.22 8.73009V9.20009C11.22 9.57342 11.1 9.91009 10.86 10.2101C10.62 10.5034 10.2867 10.7368 9.86003 10.9101C9.43336 11.0768 8.95336 11.1601 8.42003 11.1601Z"" fill=""white"" />
</svg>`;
        const svgThreedmodel = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M2.24038 3.06813L6.49226 0.587872C7.11498 0.224616 7.88502 0.224615 8.50774 0.587872L12.7596 3.06813C13.0904 3.26107 13.0904 3.73897 12.7596 3.93191L8.50774 6.41217C7.88502 6.77543 7.11498 6.77543 6.49226 6.41217L2.24038 3.93191C1.90963 3.73897 1.90963 3.26107 2.24038 3.06813Z"" fill=""#1E88E5"" />
  <path d=""M8.99226 7.42121L13.2481 4.93865C13.5814 4.74421 14 4.98465 14 5.37054V10.3513C14 11.0626 13.6222 11.7204 13.0077 12.0788L8.75194 14.5614C8.41861 14.7558 8 14.5154 8 14.1295V9.14876C8 8.43743 8.37782 7.77963 8.99226 7.42121Z"" fill=""#1E88E5"" />
  <path d=""M7 9.14876V14.1295C7 14.5154 6.58139 14.7558 6.24806 14.5614L1.99226 12.0788C1.37782 11.7204 1 11.0626 1 10.3513V5.37054C1 4.98465 1.41861 4.74421 1.75194 4.93865L6.00774 7.42121C6.62218 7.77963 7 8.43743 7 9.14876Z"" fill=""#1E88E5"" />
</svg>`;
        const svgWord = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M1 4.2C1 3.0799 1 2.51984 1.21799 2.09202C1.40973 1.71569 1.71569 1.40973 2.09202 1.21799C2.51984 1 3.0799 1 4.2 1H11.8C12.9201 1 13.4802 1 13.908 1.21799C14.2843 1.40973 14.5903 1.71569 14.782 2.09202C15 2.51984 15 3.0799 15 4.2V11.8C15 12.9201 15 13.4802 14.782 13.908C14.5903 14.2843 14.2843 14.5903 13.908 14.782C13.4802 15 12.9201 15 11.8 15H4.2C3.0799 15 2.51984 15 2.09202 14.782C1.71569 14.5903 1.40973 14.2843 1.21799 13.908C1 13.4802 1 12.9201 1 11.8V4.2Z"" fill=""url(#paint0_linear_179_927)"" />
  <path d=""M4.82717 12L3.47717 4.55005H5.29717L5.76717 7.95005C5.82051 8.33672 5.87051 8.72672 5.91717 9.12005C5.97051 9.51338 6.02051 9.91005 6.06717 10.31H6.10717C6.18051 9.91005 6.25384 9.51338 6.32717 9.12005C6.40051 8.72672 6.47384 8.33672 6.54717 7.95005L7.30717 4.55005H8.81717L9.58717 7.95005C9.66051 8.33005 9.73051 8.72005 9.79717 9.12005C9.87051 9.51338 9.94384 9.91005 10.0172 10.31H10.0672C10.1138 9.91005 10.1605 9.51338 10.2072 9.12005C10.2538 8.72672 10.3005 8.33672 10.3472 7.95005L10.8372 4.55005H12.5272L11.2372 12H8.98717L8.31717 8.76005C8.25717 8.47338 8.20051 8.18338 8.14717 7.89005C8.10051 7.59672 8.06051 7.31005 8.02717 7.03005H7.98717C7.94051 7.31005 7.89051 7.59672 7.83717 7.89005C7.79051 8.18338 7.74051 8.47338 7.68717 8.76005L7.03717 12H4.82717Z"" fill=""white"" />
  <defs>
    <linearGradient id=""paint0_linear_179_927"" x1=""1"" y1=""1"" x2=""15"" y2=""15"" gradientUnits=""userSpaceOnUse"">
      <stop stop-color=""#458FF6"" />
      <stop offset=""1"" stop-color=""#0B2DA1"" />
    </linearGradient>
  </defs>
</svg>`;
        const svgExcel = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M1 4.2C1 3.0799 1 2.51984 1.21799 2.09202C1.40973 1.71569 1.71569 1.40973 2.09202 1.21799C2.51984 1 3.0799 1 4.2 1H11.8C12.9201 1 13.4802 1 13.908 1.21799C14.2843 1.40973 14.5903 1.71569 14.782 2.09202C15 2.51984 15 3.0799 15 4.2V11.8C15 12.9201 15 13.4802 14.782 13.908C14.5903 14.2843 14.2843 14.5903 13.908 14.782C13.4802 15 12.9201 15 11.8 15H4.2C3.0799 15 2.51984 15 2.09202 14.782C1.71569 14.5903 1.40973 14.2843 1.21799 13.908C1 13.4802 1 12.9201 1 11.8V4.2Z"" fill=""url(#paint0_linear_179_930)"" />
  <path d=""M4.84387 12L6.88387 8.17005L4.95387 4.55005H6.94387L7.54387 5.89005C7.63054 6.06338 7.71387 6.25005 7.79387 6.45005C7.88054 6.65005 7.97721 6.87005 8.08387 7.11005H8.12387C8.21054 6.87005 8.29387 6.65005 8.37387 6.45005C8.45387 6.25005 8.53054 6.06338 8.60387 5.89005L9.14387 4.55005H11.0339L9.11387 8.25005L11.1639 12H9.17387L8.48387 10.55C8.39721 10.3567 8.30721 10.16 8.21387 9.96005C8.12721 9.75338 8.03387 9.53672 7.93387 9.31005H7.89387C7.80721 9.53672 7.72054 9.75338 7.63387 9.96005C7.55387 10.16 7.47054 10.3567 7.38387 10.55L6.74387 12H4.84387Z"" fill=""white"" />
  <defs>
    <linearGradient id=""paint0_linear_179_930"" x1=""1"" y1=""1"" x2=""15"" y2=""15"" gradientUnits=""userSpaceOnUse"">
      <stop stop-color=""#39B06C"" />
      <stop offset=""1"" stop-color=""#115133"" />
    </linearGradient>
  </defs>
</svg>`;
        const svgPpt = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M1 4.2C1 3.0799 1 2.51984 1.21799 2.09202C1.40973 1.71569 1.71569 1.40973 2.09202 1.21799C2.51984 1 3.0799 1 4.2 1H11.8C12.9201 1 13.4802 1 13.908 1.21799C14.2843 1.40973 14.5903 1.71569 14.782 2.09202C15 2.51984 15 3.0799 15 4.2V11.8C15 12.9201 15 13.4802 14.782 13.908C14.5903 14.2843 14.2843 14.5903 13.908 14.782C13.4802 15 12.9201 15 11.8 15H4.2C3.0799 15 2.51984 15 2.09202 14.782C1.71569 14.5903 1.40973 14.2843 1.21799 13.908C1 13.4802 1 12.9201 1 11.8V4.2Z"" fill=""url(#paint0_linear_179_933)"" />
  <path d=""M5.42737 12V4.55005H8.04737C8.59403 4.55005 9.0907 4.62672 9.53737 4.78005C9.9907 4.92672 10.3507 5.17672 10.6174 5.53005C10.8907 5.88338 11.0274 6.36672 11.0274 6.98005C11.0274 7.56672 10.8907 8.05005 10.6174 8.43005C10.3507 8.80338 9.99403 9.08005 9.54737 9.26005C9.1007 9.44005 8.61404 9.53005 8.08737 9.53005H7.21737V12H5.42737ZM7.21737 8.12005H7.99737C8.4307 8.12005 8.75403 8.02338 8.96737 7.83005C9.1807 7.63005 9.28737 7.34672 9.28737 6.98005C9.28737 6.60672 9.1707 6.34672 8.93737 6.20005C8.7107 6.04672 8.3807 5.97005 7.94737 5.97005H7.21737V8.12005Z"" fill=""white"" />
  <defs>
    <linearGradient id=""paint0_linear_179_933"" x1=""1"" y1=""1"" x2=""15"" y2=""15"" gradientUnits=""userSpaceOnUse"">
      <stop stop-color=""#F34B57"" />
      <stop offset=""1"" stop-color=""#9E1920"" />
    </linearGradient>
  </defs>
</svg>`;
        const svgProject = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path fill-rule=""evenodd"" clip-rule=""evenodd"" d=""M10.8291 5.77637C11.2514 5.56522 11.7486 5.56522 12.1709 5.77637L15.1709 7.27637C15.679 7.53046 16 8.05003 16 8.61816V12.3818C16 12.95 15.679 13.4695 15.1709 13.7236L12.1709 15.2236C11.7486 15.4348 11.2514 15.4348 10.8291 15.2236L7.8291 13.7236C7.32096 13.4695 7 12.95 7 12.3818V8.61816C7 8.05003 7.32096 7.53046 7.8291 7.27637L10.8291 5.77637ZM8 12.3818C8 12.5712 8.10701 12.7444 8.27637 12.8291L11 14.1904V10.8086L8 9.30859V12.3818ZM12 10.8086V14.1904L14.7236 12.8291C14.893 12.7444 15 12.5712 15 12.3818V9.30859L12 10.8086ZM11.7236 6.6709C11.5829 6.60052 11.4171 6.60052 11.2764 6.6709L8.27637 8.1709C8.22771 8.19523 8.18476 8.22742 8.14746 8.26465L11.5 9.94043L14.8516 8.26465C14.8144 8.22764 14.7721 8.19513 14.7236 8.1709L11.7236 6.6709Z"" fill=""#333333"" />
  <path d=""M13.5 2C14.3284 2 15 2.67157 15 3.5V6L14 5.5V3.5C14 3.22386 13.7761 3 13.5 3H2.5C2.22386 3 2 3.22386 2 3.5V11.5C2 11.7761 2.22386 12 2.5 12H6V13H2.5C1.67157 13 1 12.3284 1 11.5V3.5C1 2.67157 1.67157 2 2.5 2H13.5Z"" fill=""#333333"" />
  <path d=""M6.5 6C6.77614 6 7 6.22386 7 6.5C7 6.77614 6.77614 7 6.5 7H3.5C3.22386 7 3 6.77614 3 6.5C3 6.22386 3.22386 6 3.5 6H6.5Z"" fill=""#333333"" />
  <path d=""M9.5 4C9.77614 4 10 4.22386 10 4.5C10 4.77614 9.77614 5 9.5 5H3.5C3.22386 5 3 4.77614 3 4.5C3 4.22386 3.22386 4 3.5 4H9.5Z"" fill=""#333333"" />
</svg>`;
        const svgCompressed = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path d=""M0 3.5V12.5C0 13.3284 0.671573 14 1.5 14H14.5C15.3284 14 16 13.3284 16 12.5V5.5C16 4.67157 15.3284 4 14.5 4H9.62132C9.2235 4 8.84196 3.84197 8.56066 3.56066L7.43934 2.43934C7.15804 2.15804 6.7765 2 6.37868 2H1.5C0.671573 2 0 2.67157 0 3.5Z"" fill=""#E99C00"" />
  <path d=""M12 12H10V11H11V10H12V12Z"" fill=""white"" />
  <path d=""M11 10H10V9H11V10Z"" fill=""white"" />
  <path d=""M12 9H11V8H12V9Z"" fill=""white"" />
  <path d=""M11 8H10V7H11V8Z"" fill=""white"" />
  <path d=""M12 7H11V6H12V7Z"" fill=""white"" />
  <path d=""M11 6H10V5H11V6Z"" fill=""white"" />
  <path d=""M12 5H11V4H12V5Z"" fill=""white"" />
</svg>`;
        const svgPro = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <g clip-path=""url(#clip0_179_903)"">
    <path d=""M5.10713 2.89299L7.29291 0.7072C7.68344 0.316676 8.3166 0.316675 8.70713 0.7072L10.8929 2.89299C11.2834 3.28351 11.2834 3.91668 10.8929 4.3072L8.70713 6.49299C8.3166 6.88351 7.68344 6.88351 7.29291 6.49299L5.10713 4.3072C4.7166 3.91668 4.7166 3.28351 5.10713 2.89299Z"" fill=""#1E88E5"" />
    <path d=""M5.10713 11.693L7.29291 9.5072C7.68344 9.11668 8.3166 9.11668 8.70713 9.5072L10.8929 11.693C11.2834 12.0835 11.2834 12.7167 10.8929 13.1072L8.70713 15.293C8.3166 15.6835 7.68344 15.6835 7.29291 15.293L5.10713 13.1072C4.7166 12.7167 4.7166 12.0835 5.10713 11.693Z"" fill=""#1E88E5"" />
    <path d=""M0.707078 7.29299L2.89286 5.1072C3.28339 4.71668 3.91655 4.71668 4.30708 5.1072L6.49286 7.29299C6.88339 7.68351 6.88339 8.31668 6.49286 8.7072L4.30708 10.893C3.91655 11.2835 3.28339 11.2835 2.89286 10.893L0.707078 8.7072C0.316554 8.31668 0.316553 7.68351 0.707078 7.29299Z"" fill=""#1E88E5"" />
    <path d=""M9.50715 7.29299L11.6929 5.1072C12.0835 4.71668 12.7166 4.71668 13.1072 5.1072L15.2929 7.29299C15.6835 7.68351 15.6835 8.31668 15.2929 8.7072L13.1072 10.893C12.7166 11.2835 12.0835 11.2835 11.6929 10.893L9.50715 8.7072C9.11663 8.31668 9.11663 7.68351 9.50715 7.29299Z"" fill=""#1E88E5"" />
  </g>
  <defs>
    <clipPath id=""clip0_179_903"">
      <rect width=""16"" height=""16"" fill=""white"" />
    </clipPath>
  </defs>
</svg>`;
        const svgFile = `<svg width=""16"" height=""16"" viewBox=""0 0 16 16"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
  <path fill-rule=""evenodd"" clip-rule=""evenodd"" d=""M9.52734 0.0078125C9.87056 0.0419953 10.1934 0.193419 10.4395 0.439453L13.5605 3.56055C13.8418 3.8418 13.9999 4.22335 14 4.62109V14.5C14 15.3284 13.3284 16 12.5 16H3.5C2.67157 16 2 15.3284 2 14.5V1.5C2 0.671573 2.67157 0 3.5 0H9.37891L9.52734 0.0078125ZM3.5 1C3.22386 1 3 1.22386 3 1.5V14.5C3 14.7761 3.22386 15 3.5 15H12.5C12.7761 15 13 14.7761 13 14.5V5H10.5C9.67157 5 9 4.32843 9 3.5V1H3.5ZM10 3.5C10 3.77614 10.2239 4 10.5 4H12.5859L10 1.41406V3.5Z"" fill=""#333333"" />
</svg>`;

        const iconSvgMap = {
            folder: svgFolder,
            dwg: svgDwg,
            dwt: svgTwoddrawing,
            dws: svgTwoddrawing,
            dxf: svgTwoddrawing,
            dwf: svgTwoddrawing,
            pdf: svgPdf,
            png: svgImage,
            jpg: svgImage,
            jpeg: svgImage,
            bmp: svgImage,
            gif: svgImage,
            tif: svgImage,
            tiff: svgImage,
            ico: svgImage,
            pro: svgPro,
            ifc: svgIfc,
            rvt: svgRvt,
            rfa: svgRvt,
            skp: svgSkp,
            '3ds': svgThreeds,
            step: svgThreedmodel,
            prt: svgThreedmodel,
            ipt: svgThreedmodel,
            stl: svgThreedmodel,
            obj: svgThreedmodel,
            fbx: svgThreedmodel,
            doc: svgWord,
            docx: svgWord,
            xls: svgExcel,
            xlsx: svgExcel,
            xlsm: svgExcel,
            ppt: svgPpt,
            pptx: svgPpt,
            gsp: svgProject,
            gspx: svgProject,
            zip: svgCompressed,
            rar: svgCompressed,
            '7z': svgCompressed,
            default: svgFile
        };

        function escapeHtml(value) {
            return String(value == null ? '' : value)
                .replace(/&/g, '&amp;')
                .replace(/</g, '&lt;')
                .replace(/>/g, '&gt;')
                .replace(/""/g, '&quot;')
                .replace(/'/g, '&#39;');
        }

        function resolveIcon(typeIcon) {
            if (!typeIcon) return iconSvgMap.default;
            let key = String(typeIcon).toLowerCase();
            if (key.includes('.')) key = key.split('.').pop();
            if (key === 'image') key = 'png';
            if (key === 'cad') key = 'dwg';
            return iconSvgMap[key] || iconSvgMap.default;
        }

        function updateProgress(data) {
            if (data && data.title) {
                document.title = data.title;
            }
            const list = document.getElementById('file-list');
            list.innerHTML = '';
            
            data.files.forEach(file => {
                const item = document.createElement('div');
                item.className = 'item';

                const iconSvg = resolveIcon(file.typeIcon);
                const fileName = escapeHtml(file.name);

                let progressHtml = '';
                if(file.status === 'error') {
                    progressHtml = svgFailed;
                } else {
                    const pct = Math.round(file.progress * 100);
                    progressHtml = `<div class=""progress-bar""><div class=""progress-fill"" style=""width: ${pct}%""></div></div>`;
                }

                item.innerHTML = `
                    <div class=""item-info"">
                        <div class=""item-info-inner"">
                            <div class=""icon"">${iconSvg}</div>
                            <div class=""name"" title=""${fileName}"">${fileName}</div>
                        </div>
                    </div>
                    <div class=""progress-container"">
                        ${progressHtml}
                    </div>
                `;
                list.appendChild(item);
            });

            window._isSyncing = data.files.some(f => f.status === 'syncing' && f.progress < 1.0);

            const btn = document.getElementById('status-button');
            if (!data || !data.buttonText) {
                btn.textContent = '';
                btn.className = 'status-button';
                btn.style.display = 'none';
            } else {
                btn.textContent = data.buttonText;
                btn.className = 'status-button status-' + data.buttonStatus;
                btn.style.display = 'block';
            }
        }

        const statusBtn = document.getElementById('status-button');
        if (statusBtn) {
            statusBtn.addEventListener('click', () => {
                if (window.CefSharp && CefSharp.PostMessage) {
                    CefSharp.PostMessage(JSON.stringify({ type: window._isSyncing ? 'minimize' : 'close' }));
                }
            });
        }

        // Demo data if loaded directly
        /*
        updateProgress({
            files: [
                { name: 'Demo project internal...', typeIcon: 'folder', progress: 1.0, status: 'done' },
                { name: 'Demo office MEP design...', typeIcon: 'cad', progress: 0.0, status: 'error' },
                { name: 'Demo office rendering...', typeIcon: 'image', progress: 0.4, status: 'syncing' },
                { name: 'Demo office concept...', typeIcon: 'pdf', progress: 0.0, status: 'syncing' }
            ],
            buttonText: 'Background syncing',
            buttonStatus: 'syncing'
        });
        */
    </script>
</body>
</html>"
                .Replace("__LANG__", WebUtility.HtmlEncode(lang))
                .Replace("__TITLE__", WebUtility.HtmlEncode(popupTitle))
                .Replace("__COL_NAME__", WebUtility.HtmlEncode(colName))
                .Replace("__COL_PROGRESS__", WebUtility.HtmlEncode(colProgress))
                .Replace("__STATUS_SYNCING__", WebUtility.HtmlEncode(statusSyncing));
        }
    }
}
