using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Views;

namespace RenbeRen.LoginPlugin
{
    /// <summary>
    /// Main plugin manager class, external API entry point
    /// Follows the singleton pattern, provides global API for easy calls from other plugins
    /// </summary>
    public class LoginPluginManager : IDisposable
    {
        // Singleton instance with lock for thread-safe double-checked locking
        private static LoginPluginManager _instance;
        private static readonly object _lock = new object();

        /// <summary>
        /// Global OnMessage callback from the main application.
        /// This allows passing messages from web pages to the main app.
        /// </summary>
        public static object GlobalMessageCenter { get; set; }
        
        // Dependency service instances
        private readonly ISessionManager _sessionManager;
        private readonly IAuthService _authService;
        private readonly ILoggingService _loggingService;
        
        // Disposed flag
        private bool _disposed;
        // Whether plugin has been initialized (to avoid duplicate initialization)
        private bool _isInitialized;
        private bool _grayEnvEnabled;
        
        private EmbedIoProxyService _embedIoProxyService;

        /// <summary>
        /// Default country code
        /// </summary>
        public static string GetDefaultCountryCode()
        {
            return "EU";
        }

        // ==================== Win32 API Constants ====================
        private const int SW_RESTORE = 9;

        // ==================== Win32 API imports ====================

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetDpiForWindow(IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool BringWindowToTop(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        // ==================== ProgressPopupWindow management ====================
        /// <summary>
        /// Global singleton of ProgressPopupWindow
        /// </summary>
        private ProgressPopupWindow _currentProgressPopup;

        /// <summary>
        /// Attaches the ProgressPopupWindow to an owner HWND (the visible CEF popup, otherwise JaldaRa's main window).
        /// </summary>
        private void AttachProgressPopupToJaldaraOwner(ProgressPopupWindow popupWindow)
        {
            if (popupWindow == null)
                return;

            var ownerWindowHandle = IntPtr.Zero;
            lock (_cefWindows)
            {
                var activeCefWindow = _cefWindowOrder
                    .OfType<CustomizablePopupWindow>()
                    .LastOrDefault(w => w.IsVisible);

                if (activeCefWindow != null)
                {
                    ownerWindowHandle = new WindowInteropHelper(activeCefWindow).Handle;
                }
            }

            if (ownerWindowHandle == IntPtr.Zero)
            {
                ownerWindowHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
            }

            if (ownerWindowHandle == IntPtr.Zero)
            {
                return;
            }

            void ApplyOwner()
            {
                try
                {
                    popupWindow.SetTrackedOwnerHandle(ownerWindowHandle);

                    var popupHelper = new WindowInteropHelper(popupWindow);
                    if (popupHelper.Handle == IntPtr.Zero)
                    {
                        return;
                    }

                    popupHelper.Owner = ownerWindowHandle;
                }
                catch
                {
                }
            }

            ApplyOwner();

            EventHandler onSourceInitialized = null;
            onSourceInitialized = (s, e) =>
            {
                popupWindow.SourceInitialized -= onSourceInitialized;
                ApplyOwner();
            };
            popupWindow.SourceInitialized += onSourceInitialized;
        }

        // ==================== Constructor ====================

        /// <summary>
        /// Single instance access with double-checked locking
        /// </summary>
        public static LoginPluginManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                            _instance = new LoginPluginManager();
                    }
                }
                return _instance;
            }
        }

        // ==================== Set User Info Callbacks ====================


        // Function pointer type of SetUserInfoCallback
        /// <summary>
        /// Function pointer to the set user info callback
        /// </summary>
        public SetRenbeRenUserInfoCallback SetUserInfoCallback { get; set; }

        // Function pointer type of ClearUserInfoCallback
        /// <summary>
        /// Function pointer to the clear user info callback
        /// </summary>
        public ClearRenbeRenUserInfoCallback ClearUserInfoCallback { get; set; }

        // ==================== Set User Info Callbacks ====================

        // ==================== Events ====================
        
        /// <summary>
        /// External event - login successful
        /// </summary>
        public event EventHandler<UserSession> OnLoginSuccess;
        
        /// <summary>
        /// External event - logout
        /// </summary>
        public event EventHandler OnLogout;
        
        /// <summary>
        /// External event - initialization complete
        /// </summary>
        public event EventHandler<bool> OnInitialized;
        
        /// <summary>
        /// External event - file list message received (place_file message)
        /// </summary>
        public event Action<string> OnFileMessageReceived;
        
        /// <summary>
        /// External event - File list window opened
        /// </summary>
        public event EventHandler<CustomizablePopupWindow> OnFileListWindowOpened;

        // ==================== Public Properties ====================

        /// <summary>
        /// Current session
        /// </summary>
        public UserSession CurrentSession => _sessionManager.CurrentSession;
        /// <summary>
        /// Logging service (public for Settings page)
        /// </summary>
        public ILoggingService LoggingService => _loggingService;
        
        /// <summary>
        /// Whether user is logged in
        /// </summary>
        public bool IsLoggedIn => _sessionManager.IsLoggedIn;
        
        /// <summary>
        /// Whether plugin has been initialized
        /// </summary>
        public bool IsInitialized => _isInitialized;
        
        /// <summary>
        /// Whether gray environment is enabled
        /// </summary>
        public bool GrayEnvEnabled => _grayEnvEnabled;

        /// <summary>
        /// Session manager reference (for WebLoginWindow token refresh)
        /// </summary>
        public ISessionManager SessionManager => _sessionManager;

        // Track created CEF windows
        private readonly System.Collections.Generic.HashSet<Window> _cefWindows = new System.Collections.Generic.HashSet<Window>();
        // Registration order of CEF windows (oldest first), guarded by the _cefWindows lock
        private readonly System.Collections.Generic.List<Window> _cefWindowOrder = new System.Collections.Generic.List<Window>();

        // Store JaldaRa window handle for re-enabling
        private IntPtr _jaldaraWindowHandleForDisable = IntPtr.Zero;

        // ==================== Instance Methods ====================

        public LoginPluginManager()
        {
            StartLocalServer(AuthConfig.localHttpServerPort);
            _loggingService = new LoggingService();
            LoggingHelper.SetLoggingService(_loggingService);
            var sessionStorage = new SessionStorageService();
            _authService = new AuthService();
            _sessionManager = new SessionManager(sessionStorage, _authService, _loggingService);

            // Subscribe to session events
            _sessionManager.OnLoginSuccess += HandleLoginSuccess;
            _sessionManager.OnLogout += HandleLogout;
        }

        public async void StartLocalServer(int port)
        {
            try
            {
                _embedIoProxyService = new EmbedIoProxyService(port);
                await _embedIoProxyService.StartAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.LocalServiceStartFailed", "Failed to start the local service: {0}"), ex.Message),
                    RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", "Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void OnClosed(EventArgs e)
        {
            _embedIoProxyService?.Dispose();
        }

        /// <summary>
        /// Raise the place_file event (for CEF controls to call)
        /// </summary>
        public void RaiseFileMessageReceived(string message)
        {
            if (TryHandleGrayEnvMessage(message))
            {
                return;
            }

            OnFileMessageReceived?.Invoke(message);
        }

        /// <summary>
        /// Set gray environment enabled status
        /// </summary>
        public void SetGrayEnvEnabled(bool enabled)
        {
            _grayEnvEnabled = enabled;
            _loggingService.LogInfo($"[LoginPluginManager] GrayEnv updated: {enabled}");
        }

        private bool TryHandleGrayEnvMessage(string message)
        {
            try
            {
                if (!WebMessageProtocol.TryGetMessageType(message, out var type) ||
                    !string.Equals(type, "get-gray-env", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                Application.Current?.Dispatcher.Invoke(() =>
                {
                    lock (_cefWindows)
                    {
                        // Prefer the most recently active visible shared CustomizablePopupWindow / FileListWindow
                        var popup = _cefWindowOrder
                            .OfType<CustomizablePopupWindow>()
                            .LastOrDefault(w => w.IsVisible);
                        if (popup != null)
                        {
                            popup.SendToWeb("load-gray-env", new { value = _grayEnvEnabled });
                            return;
                        }

                        var login = _cefWindowOrder
                            .OfType<WebLoginWindow>()
                            .LastOrDefault(w => w.IsVisible);
                        login?.SendToWeb("load-gray-env", new { value = _grayEnvEnabled });
                    }
                });

                _loggingService.LogInfo($"[LoginPluginManager] Responded load-gray-env: {_grayEnvEnabled}");
                return true;
            }
            catch (Exception ex)
            {
                _loggingService.LogError("[LoginPluginManager] TryHandleGrayEnvMessage error: " + ex.Message, ex);
                return false;
            }
        }

        private void HandleLoginSuccess(object sender, UserSession session)
        {
            _loggingService.LogInfo($"[LoginPluginManager] HandleLoginSuccess invoked for user: {session?.CurrentUser?.Name}");
            // Forward event
            OnLoginSuccess?.Invoke(this, session ?? new UserSession());

            // Auto-set RenbeRen user information
            if (session != null)
            {
                // Call RenbeRen function pointer
                if (session.CurrentUser != null && SetUserInfoCallback != null)
                {
                    try
                    {
                        SetUserInfoCallback(session.CurrentUser, session.AccessToken);
                        _loggingService.LogInfo("[LoginPluginManager] RenbeRen user info set");
                    }
                    catch (Exception ex)
                    {
                        _loggingService.LogInfo($"[LoginPluginManager] Failed to set RenbeRen user info: {ex.Message}");
                    }
                }
            }
        }

        private void HandleLogout(object sender, EventArgs e)
        {
            OnLogout?.Invoke(this, e);

            // Clear RenbeRen user information
            if (ClearUserInfoCallback != null)
            {
                try
                {
                    ClearUserInfoCallback();
                    _loggingService.LogInfo("[LoginPluginManager] RenbeRen user info cleared");
                }
                catch (Exception ex)
                {
                    _loggingService.LogInfo($"[LoginPluginManager] Failed to clear RenbeRen user info: {ex.Message}");
                }
            }
        }

        // ==================== Public API ====================

        /// <summary>
        /// Initialize the plugin (called at application startup)
        /// The OnInitialized event is always triggered, even on exception; duplicate initialization is skipped
        /// </summary>
        // ==================== API methods (called by other plugins) ====================

        public async Task<bool> InitializeAsync()
        {
            // Skip if already initialized
            if (_isInitialized)
            {
                _loggingService.LogInfo("[LoginPluginManager] Plugin initialized, skipping duplicate initialization");
                return IsLoggedIn;
            }

            try
            {
                _loggingService.LogInfo("[LoginPluginManager] Starting plugin initialization...");

                await _sessionManager.InitializeAsync();
                _isInitialized = true;

                // Check login status - if already logged in, auto switch to RenbeRen user info
                if (IsLoggedIn && CurrentSession?.CurrentUser != null)
                {
                    _loggingService.LogInfo("[LoginPluginManager] Saved login credentials detected, auto-restoring user info");

                    // Call RenbeRen plugin function pointer
                    if (SetUserInfoCallback != null)
                    {
                        SetUserInfoCallback(CurrentSession.CurrentUser, CurrentSession.AccessToken);
                        _loggingService.LogInfo("[LoginPluginManager] RenbeRen user info automatically set");
                    }
                }

                // Notify that initialization is complete
                OnInitialized?.Invoke(this, IsLoggedIn);
                _loggingService.LogInfo($"[LoginPluginManager] Plugin initialization complete, login status: {IsLoggedIn}");
                return IsLoggedIn;
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo("[LoginPluginManager] Initialization failed: " + ex.Message);

                // Still mark as initialized to avoid leaving plugin in broken state
                _isInitialized = true;

                // Also trigger OnInitialized on exception
                OnInitialized?.Invoke(this, false);

                return false;
            }
        }

        /// <summary>
        /// Show login window and wait until it is closed
        /// </summary>
        public async Task<bool> ShowLoginAsync(Window owner = null, string language = "en-US", string country = null, string clientType = null, string accountType = null, bool isDirectMode = false)
        {
            if (country == null) country = GetDefaultCountryCode();

            if (IsLoggedIn)
            {
                _loggingService.LogInfo("[LoginPluginManager] User already logged in, no need to login again");
                return true;
            }

            WebLoginWindow loginWindow = null;
            try
            {
                _loggingService.LogInfo("[LoginPluginManager] Showing login window...");

                // First close other CEF windows, only keep login window
                CloseOtherCefWindowsExcept(null, nameof(WebLoginWindow));

                // Set global language
                RenbeRen.LoginPlugin.Resources.LocalizationManager.SetLanguage(language);

                // Create login window
                loginWindow = new WebLoginWindow();
                loginWindow.Language = language;
                loginWindow.Country = country;
                if (!string.IsNullOrEmpty(clientType)) loginWindow.ClientType = clientType;
                if (!string.IsNullOrEmpty(accountType)) loginWindow.AccountType = accountType;

                // Pass the unified MessageCenter (GlobalMessageCenter) directly,
                // so that all plugin-registered handlers are visible to the login window.
                loginWindow.MessageCenter = GlobalMessageCenter;

                // Set owner window based on mode BEFORE calling PositionWindowOnJaldaraScreen.
                //
                // Three mode combinations:
                // - Normal mode + owner != null -> owner = owner (explicit, highest priority)
                // - Normal mode + owner == null -> owner = Application.Current.MainWindow (fallback owner)
                // - Direct mode (isDirectMode = true) -> no owner, independent window
                //
                // Priority: explicit owner > application main window > independent window

                if (!isDirectMode)
                {
                    // Normal mode: set Owner first (explicit owner > application main window)
                    if (owner != null)
                    {
                        loginWindow.Owner = owner;
                    }
                    else if (Application.Current?.MainWindow != null)
                    {
                        loginWindow.Owner = Application.Current.MainWindow;
                    }
                }

                // Position window centered on JaldaRa (after Owner is set, so Left/Top work correctly)
                PositionWindowOnJaldaraScreen(loginWindow);

                // Show window with activation
                loginWindow.ShowActivated = true;
                loginWindow.ShowInTaskbar = !isDirectMode;  // Direct mode: not shown in taskbar
                loginWindow.Show();

                // Enhance window activation: set window as topmost and activate, disable JaldaRa main window to achieve mouse event isolation
                ActivateWindowWithJaldaraDisable(loginWindow);

                // Use TaskCompletionSource to wait for window close
                var tcs = new TaskCompletionSource<bool>();
                loginWindow.Closed += (s, args) => tcs.TrySetResult(loginWindow.TokenResult != null);

                var result = await tcs.Task;

                if (result && loginWindow.TokenResult != null)
                {
                    return await _sessionManager.HandleLoginSuccessAsync(loginWindow.TokenResult, true);
                }

                _loggingService.LogInfo("[LoginPluginManager] User cancelled login");
                return false;
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo("[LoginPluginManager] ShowLogin error: " + ex.Message);
                MessageBox.Show(string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.LoginProcessFailed", null), ex.Message), RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", null), MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                // Re-enable JaldaRa window (must be in finally, to ensure mouse events work properly when window closes, not with Closed event)
                ReenableJaldaraWindow();
                _loggingService.LogInfo("[LoginPluginManager] ShowLogin finally: JaldaRa re-enabled");
            }
        }

        /// <summary>
        /// Center position window on the JaldaRa(XP_class) screen where it is located
        /// Priority: JaldaRa.XP_class window > Window owner > Active CEF window > Primary screen working area
        /// </summary>
        public void PositionWindowOnJaldaraScreen(Window window, bool isLoginWindow = false)
        {
            try
            {
                // Priority: JaldaRa.XP_class window > owner Window (CEF popups) > active CEF window > primary screen working area
                var workingArea = ResolveTargetWorkingArea(window, out string source, out var resolvedWindowHandle);
                var workingAreaDip = ConvertWorkingAreaToDip(workingArea, resolvedWindowHandle);
                Rect referenceBounds = ResolveReferenceBounds(window, workingAreaDip, out string referenceSource);

                double areaLeft = workingAreaDip.Left;
                double areaTop = workingAreaDip.Top;
                double areaWidth = workingAreaDip.Width;
                double areaHeight = workingAreaDip.Height;

                // Calculate center position
                double centerX = referenceBounds.Left + referenceBounds.Width / 2;
                double centerY = referenceBounds.Top + referenceBounds.Height / 2;

                // Calculate window top-left position
                double newLeft = centerX - window.Width / 2;
                double newTop = centerY - window.Height / 2;
                window.Left = newLeft;
                window.Top = newTop;

                // Ensure window doesn't go beyond screen boundaries
                window.Left = Math.Max(areaLeft, Math.Min(window.Left, areaLeft + areaWidth - window.Width));
                window.Top = Math.Max(areaTop, Math.Min(window.Top, areaTop + areaHeight - window.Height));

                _loggingService.LogInfo($"[LoginPluginManager] PositionWindowOnJaldaraScreen: " +
                    $"windowType={window.GetType().Name}, ownerType={window.Owner?.GetType().Name ?? "null"}, " +
                    $"windowSize=({window.Width},{window.Height}), workingAreaSource={source}, workingAreaHandle=0x{resolvedWindowHandle.ToInt64():X}, " +
                    $"workingAreaPixels=({workingArea.Left},{workingArea.Top},{workingArea.Width},{workingArea.Height}), " +
                    $"workingAreaDip=({areaLeft},{areaTop},{areaWidth},{areaHeight}), referenceSource={referenceSource}, " +
                    $"referenceBounds=({referenceBounds.Left},{referenceBounds.Top},{referenceBounds.Width},{referenceBounds.Height}), " +
                    $"rawPosition=({newLeft},{newTop}), finalPosition=({window.Left},{window.Top})");
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] PositionWindowOnJaldaraScreen error: {ex.Message}");
            }
        }

        private Rect ResolveReferenceBounds(Window window, Rect workingArea, out string source)
        {
            if (TryGetJaldaraBounds(out var jaldaraBounds))
            {
                source = "jaldaraWindow";
                return jaldaraBounds;
            }

            if (TryGetOwnerBounds(window, out var ownerBounds))
            {
                source = "owner";
                return ownerBounds;
            }

            source = "workingArea";
            return new Rect(workingArea.Left, workingArea.Top, workingArea.Width, workingArea.Height);
        }

        private static bool TryGetOwnerBounds(Window window, out Rect ownerBounds)
        {
            ownerBounds = Rect.Empty;
            if (window.Owner == null)
            {
                return false;
            }

            double width = window.Owner.ActualWidth > 0 ? window.Owner.ActualWidth : window.Owner.Width;
            double height = window.Owner.ActualHeight > 0 ? window.Owner.ActualHeight : window.Owner.Height;
            if (double.IsNaN(width) || double.IsNaN(height) || double.IsInfinity(width) || double.IsInfinity(height) || width <= 0 || height <= 0)
            {
                return false;
            }

            if (double.IsNaN(window.Owner.Left) || double.IsInfinity(window.Owner.Left) ||
                double.IsNaN(window.Owner.Top) || double.IsInfinity(window.Owner.Top))
            {
                return false;
            }

            ownerBounds = new Rect(window.Owner.Left, window.Owner.Top, width, height);
            return true;
        }

        private System.Drawing.Rectangle ResolveTargetWorkingArea(Window window, out string source, out IntPtr resolvedHandle)
        {
            var handle = IntPtr.Zero;
            source = "primaryScreenFallback";
            resolvedHandle = IntPtr.Zero;

            try
            {
                // Priority 1: Find JaldaRa.XP_class window, get its monitor information
                handle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                if (handle != IntPtr.Zero)
                    source = "jaldara";

                // Priority 2: Owner Window
                if (handle == IntPtr.Zero && window.Owner != null)
                {
                    handle = new WindowInteropHelper(window.Owner).Handle;
                    if (handle != IntPtr.Zero)
                        source = "owner";
                }

                // Handle for WindowInteropHelper.Owner
                if (handle == IntPtr.Zero)
                {
                    handle = new WindowInteropHelper(window).Owner;
                    if (handle != IntPtr.Zero)
                        source = "windowOwnerHandle";
                }
                
                // Priority 3: Active visible CEF popup window (fallback)
                if (handle == IntPtr.Zero)
                {
                    lock (_cefWindows)
                    {
                        var activePopup = _cefWindowOrder
                            .OfType<Window>()
                            .LastOrDefault(w => w.IsVisible && w != window);
                        if (activePopup != null)
                        {
                            handle = new WindowInteropHelper(activePopup).Handle;
                            if (handle != IntPtr.Zero)
                                source = "activePopup:" + activePopup.GetType().Name;
                        }
                    }
                }

                // Try JaldaRa.XP_class window as last resort
                if (handle == IntPtr.Zero)
                {
                    handle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                    if (handle != IntPtr.Zero)
                        source = "jaldaraFallback";
                }
                
                if (handle != IntPtr.Zero)
                {
                    resolvedHandle = handle;
                    var screen = System.Windows.Forms.Screen.FromHandle(handle);
                    return screen.WorkingArea;
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] ResolveTargetWorkingArea fallback: {ex.Message}");
            }

            resolvedHandle = IntPtr.Zero;

            // Fallback: Use the primary screen working area
            var primaryScreen = System.Windows.Forms.Screen.PrimaryScreen;
            if (primaryScreen == null)
            {
                return new System.Drawing.Rectangle(
                    (int)SystemParameters.WorkArea.Left,
                    (int)SystemParameters.WorkArea.Top,
                    (int)SystemParameters.WorkArea.Width,
                    (int)SystemParameters.WorkArea.Height);
            }

            return primaryScreen.WorkingArea;
        }

        private static Rect ConvertWorkingAreaToDip(System.Drawing.Rectangle workingArea, IntPtr referenceHandle)
        {
            uint dpi = GetDpiForReferenceHandle(referenceHandle);
            double scale = dpi / 96.0;
            if (scale <= 0)
            {
                scale = 1;
            }

            return new Rect(
                workingArea.Left / scale,
                workingArea.Top / scale,
                workingArea.Width / scale,
                workingArea.Height / scale);
        }

        private static uint GetDpiForReferenceHandle(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return 96;
            }

            try
            {
                uint dpi = GetDpiForWindow(handle);
                return dpi == 0 ? 96 : dpi;
            }
            catch
            {
                return 96;
            }
        }

        private static bool TryGetJaldaraBounds(out Rect bounds)
        {
            bounds = Rect.Empty;

            var handle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
            if (handle == IntPtr.Zero)
            {
                return false;
            }

            if (!GetWindowRect(handle, out RECT rect))
            {
                return false;
            }

            uint dpi = GetDpiForReferenceHandle(handle);
            double scale = dpi / 96.0;
            if (scale <= 0)
            {
                scale = 1;
            }

            bounds = new Rect(
                rect.Left / scale,
                rect.Top / scale,
                (rect.Right - rect.Left) / scale,
                (rect.Bottom - rect.Top) / scale);

            return bounds.Width > 0 && bounds.Height > 0;
        }

        /// <summary>
        /// Enhance window activation: set window as topmost and activate, disable JaldaRa main window with EnableWindow()
        /// to achieve mouse event isolation.
        /// Note: Do NOT set new WindowInteropHelper(window).Owner explicitly. WPF already set Owner via the Owner property.
        /// Uses Win32 calls directly instead of nested dispatcher invokes to avoid deadlocks under JaldaRa message loop.
        /// </summary>
        public void ActivateWindowWithJaldaraDisable(Window window)
        {
            try
            {
                var windowHandle = new WindowInteropHelper(window).Handle;
                if (windowHandle == IntPtr.Zero)
                {
                    _loggingService.LogWarning("[LoginPluginManager] Window handle is zero, cannot activate");
                    return;
                }

                // Use WindowStyle = ToolWindow instead of manual WS_OVERLAPPEDWINDOW manipulation.
                // ToolWindow + Topmost automatically gives correct foreground behavior and prevents
                // JaldaRa from interfering with our window's foreground status.
                window.WindowStyle = WindowStyle.ToolWindow;
                window.Topmost = true;

                // Use Win32 native activation calls directly (NOT nested dispatcher invokes)
                // Nested DispatcherHelper.Invoke inside an existing dispatcher context can cause deadlocks
                // when JaldaRa's message loop is active, causing the window to appear greyed/darkened.
                // Using raw Win32 calls is safer and avoids unnecessary complexity.
                ShowWindow(windowHandle, SW_RESTORE);
                BringWindowToTop(windowHandle);
                SetForegroundWindow(windowHandle);

                // Disable JaldaRa main window so it stops receiving mouse and keyboard events,
                // ensuring all mouse interactions go to our window
                DisableJaldaraWindow();

                _loggingService.LogInfo("[LoginPluginManager] Window activated, JaldaRa disabled");
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] ActivateWindowWithJaldaraDisable error: {ex.Message}");
            }
        }

        /// <summary>
        /// Disable JaldaRa window with EnableWindow() to prevent it from receiving mouse and keyboard events
        /// </summary>
        private void DisableJaldaraWindow()
        {
            try
            {
                var jaldaraHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                if (jaldaraHandle != IntPtr.Zero)
                {
                    EnableWindow(jaldaraHandle, false);
                    _loggingService.LogInfo($"[LoginPluginManager] JaldaRa window disabled (handle: {jaldaraHandle})");

                    _jaldaraWindowHandleForDisable = jaldaraHandle;
                }
                else
                {
                    _loggingService.LogWarning("[LoginPluginManager] JaldaRa window not found for disabling");
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] DisableJaldaraWindow error: {ex.Message}");
            }
        }

        /// <summary>
        /// Re-enable JaldaRa window
        /// </summary>
        private void ReenableJaldaraWindow()
        {
            try
            {
                if (_jaldaraWindowHandleForDisable != IntPtr.Zero)
                {
                    EnableWindow(_jaldaraWindowHandleForDisable, true);
                    _loggingService.LogInfo("[LoginPluginManager] JaldaRa window re-enabled");
                    _jaldaraWindowHandleForDisable = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] ReenableJaldaraWindow error: {ex.Message}");
            }
        }

        /// <summary>
        /// User logout (triggered from plugin) - dispatch logout message to active Web window
        /// </summary>
        public async Task LogoutAsync()
        {
            _loggingService.LogInfo("[LoginPluginManager] Executing logout operation...");

            string utoken = GetAccessToken();

            // Check if there's an Open state Web window
            bool hasWebWindow = false;
            CustomizablePopupWindow activePopup = null;
            lock (_cefWindows)
            {
                activePopup = _cefWindows
                    .OfType<CustomizablePopupWindow>()
                    .FirstOrDefault(w => w.IsVisible && w.IsBrowserInitialized());
                hasWebWindow = activePopup != null || _cefWindows
                    .OfType<WebLoginWindow>()
                    .Any(w => w.IsVisible);
            }

            if (hasWebWindow)
            {
                _loggingService.LogInfo("[LoginPluginManager] Open Web window found, attempting to logout via message...");
                try
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Dispatch logout to the web page via JavaScript
                        // Web frontend will handle cleanup similar to ExitWithLogoutAsync
                        if (activePopup != null)
                        {
                            activePopup.SendToWeb("logout");
                        }
                        else
                        {
                            lock (_cefWindows)
                            {
                                var loginWindow = _cefWindows
                                    .OfType<WebLoginWindow>()
                                    .FirstOrDefault(w => w.IsVisible);
                                loginWindow?.SendToWeb("logout");
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    _loggingService.LogInfo($"[LoginPluginManager] Failed to send logout message: {ex.Message}");
                }
            }
            else if (!string.IsNullOrEmpty(utoken))
            {
                _loggingService.LogInfo("[LoginPluginManager] No open Web window, opening popup for forced logout...");
                try
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var logoutWindow = new LogoutWindow(utoken);
                        // Center on JaldaRa
                        PositionWindowOnJaldaraScreen(logoutWindow);
                        logoutWindow.ShowDialog();
                    });
                }
                catch (Exception ex)
                {
                    _loggingService.LogInfo($"[LoginPluginManager] Forced logout failed: {ex.Message}");
                }
            }

            await _sessionManager.LogoutAsync();
            _loggingService.LogInfo("[LoginPluginManager] Logout completed, credentials cleared");
        }

        /// <summary>
        /// Register CEF window (for external use)
        /// </summary>
        public void RegisterCefWindow(Window window)
        {
            if (window == null) return;
            lock (_cefWindows)
            {
                _cefWindows.Add(window);
                _cefWindowOrder.Remove(window);
                _cefWindowOrder.Add(window);
                _loggingService.LogInfo($"[LoginPluginManager] CEF window registered: {window.GetType().Name}");
                window.Closed += OnCefWindowClosed;
            }
        }

        /// <summary>
        /// Unregister CEF window
        /// </summary>
        public void UnregisterCefWindow(Window window)
        {
            if (window == null) return;
            lock (_cefWindows)
            {
                window.Closed -= OnCefWindowClosed;
                _cefWindows.Remove(window);
                _cefWindowOrder.Remove(window);
                _loggingService.LogInfo($"[LoginPluginManager] CEF window unregistered: {window.GetType().Name}");
            }
        }

        /// <summary>
        /// Close other CEF windows, keep the specified exception window (CEF has lock resource characteristics, cannot turn off quickly)
        /// </summary>
        public void CloseOtherCefWindowsExcept(Window exceptWindow, string exceptWindowType = null)
        {
            lock (_cefWindows)
            {
                var windowsToClose = _cefWindows
                    .Where(w => w != null && w != exceptWindow && w.IsVisible)
                    .ToList();

                if (windowsToClose.Count == 0)
                {
                    _loggingService.LogInfo("[LoginPluginManager] No need to close other windows (no other visible windows currently)");
                    return;
                }

                _loggingService.LogInfo($"[LoginPluginManager] Preparing to close {windowsToClose.Count} other windows, retaining: {exceptWindowType ?? exceptWindow?.GetType().Name ?? "None"}");

                foreach (var window in windowsToClose)
                {
                    try
                    {
                        window.Closed -= OnCefWindowClosed;
                        _loggingService.LogInfo($"[LoginPluginManager] Closing other CEF window: {window.GetType().Name}");
                        window.Close();
                    }
                    catch (Exception ex)
                    {
                        _loggingService.LogInfo($"[LoginPluginManager] Failed to close other windows: {ex.Message}");
                    }
                }

                _cefWindows.RemoveWhere(w => !w.IsVisible);
                _cefWindowOrder.RemoveAll(w => !_cefWindows.Contains(w));
                _loggingService.LogInfo($"[LoginPluginManager] Other CEF windows closed, remaining windows count: {_cefWindows.Count}");
            }
        }

        void OnCefWindowClosed(object sender, EventArgs e)
        {
            if (sender is Window window)
            {
                UnregisterCefWindow(window);
            }
        }

        public void CloseAllCefWindows()
        {
            // Close windows synchronously; a fire-and-forget close could run after the plugin is unloaded
            lock (_cefWindows)
            {
                var windowsToClose = _cefWindows.ToList();

                foreach (var window in windowsToClose)
                {
                    try
                    {
                        window.Closed -= OnCefWindowClosed;
                        if (window.IsVisible)
                        {
                            _loggingService.LogInfo($"[LoginPluginManager] Closing CEF window: {window.GetType().Name}");
                            window.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        _loggingService.LogInfo($"[LoginPluginManager] Failed to close CEF window: {ex.Message}");
                    }
                }

                _cefWindows.Clear();
                _cefWindowOrder.Clear();
                _loggingService.LogInfo("[LoginPluginManager] All CEF windows closed");
            }
        }

        // ==================== Close CEF window (directly close the window on the outer layer) ====================
        /// <summary>
        /// CloseCefWindow message handling: Close CEF window (Close the outermost window directly)
        /// Executed when the web page requests CEF windows to close
        /// </summary>
        public void CloseLastCefWindow()
        {
            lock (_cefWindows)
            {
                if (_cefWindows.Count == 0) return;

                // Close the most recently opened window
                Window windowToClose = _cefWindowOrder.LastOrDefault();
                if (windowToClose != null && windowToClose.IsVisible)
                {
                    try
                    {
                        windowToClose.Closed -= OnCefWindowClosed; // Remove subscription to prevent memory leaks
                        _loggingService.LogInfo($"[LoginPluginManager] Closing CEF window: {windowToClose.GetType().Name}");
                        windowToClose.Close();
                        _cefWindows.Remove(windowToClose);
                        _cefWindowOrder.Remove(windowToClose);
                        _loggingService.LogInfo("[LoginPluginManager] CEF window closed");
                    }
                    catch (Exception ex)
                    {
                        _loggingService.LogInfo($"[LoginPluginManager] Failed to close CEF window: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Exit with logout - triggered by RegisterExitCallback via CloseApplicationCallback
        /// Notifies the backend and clears the session before exit
        /// </summary>
        public async Task ExitWithLogoutAsync()
        {
            _loggingService.LogInfo("[LoginPluginManager] Starting ExitWithLogout execution...");

            // Notify backend and clear session before exit so exit-time logout
            // consistently goes through the same cleanup path
            string utoken = GetAccessToken();
            if (!string.IsNullOrEmpty(utoken))
            {
                _loggingService.LogInfo("[LoginPluginManager] Opening popup for forced logout before exit...");
                try
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var logoutWindow = new LogoutWindow(utoken);
                        PositionWindowOnJaldaraScreen(logoutWindow);
                        logoutWindow.ShowDialog();
                    });
                }
                catch (Exception ex)
                {
                    _loggingService.LogInfo($"[LoginPluginManager] Forced logout failed: {ex.Message}");
                }
            }

            // Clear login credentials on exit so that exiting without logout does not keep the login state
            await _sessionManager.LogoutAsync();
            _loggingService.LogInfo("[LoginPluginManager] Login credentials cleared");

            CloseAllCefWindows();

            // Re-enable JaldaRa window to ensure closing plugin or JaldaRa main window is not crippled
            ReenableJaldaraWindow();

            _loggingService.LogInfo("[LoginPluginManager] ExitWithLogout execution complete");
        }

        /// <summary>
        /// Get login status
        /// </summary>
        public LoginStatus GetLoginStatus()
        {
            return new LoginStatus
            {
                IsLoggedIn = IsLoggedIn,
                IsInitialized = _isInitialized,
                UserId = CurrentSession?.CurrentUser?.Id.ToString(),
                UserName = CurrentSession?.CurrentUser?.Name,
                UserRole = null,
                UserOrg = null,
                TokenExpireAt = CurrentSession?.ExpireAt,
                IsTokenExpired = CurrentSession?.IsExpired ?? true,
                IsTokenAboutToExpire = CurrentSession?.IsAboutToExpire ?? false
            };
        }

        /// <summary>
        /// Quickly check if logged in (no network request)
        /// </summary>
        public bool CheckIsLoggedIn()
        {
            return IsLoggedIn;
        }
        /// <summary>
        /// Event raised when ProgressPopup is closed (user clicks the close button)
        /// </summary>
        public event EventHandler ProgressPopupClosed;

        /// <summary>
        /// Show progress popup window (non-modal, can be moved)
        /// </summary>
        /// <param name="data">progress data</param>
        /// <returns> popup window</returns>
        public ProgressPopupWindow ShowProgressPopup(ProgressData data = null, Point? position = null)
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                // If file list is empty, hide/close the progress window
                if (data?.files == null || data.files.Count == 0)
                {
                    _currentProgressPopup?.ClearProgressData();
                    _currentProgressPopup?.Close();
                    _currentProgressPopup = null;
                    return;
                }

                // create or get popup window
                bool isFirstShow = false;
                // Create new window if not exists
                if (_currentProgressPopup == null || !_currentProgressPopup.IsLoaded)
                {
                    _currentProgressPopup = new ProgressPopupWindow();
                    // Do NOT set a WPF Owner — owner windows in Win32 always appear above
                    // their children, which prevents users from clicking the main app window behind the popup.
                    // Instead SetTrackedOwnerHandle will periodically sync position relationship.
                    _currentProgressPopup.Owner = null;
                    AttachProgressPopupToJaldaraOwner(_currentProgressPopup);
                    _currentProgressPopup.Closed += (s, e) =>
                    {
                        _currentProgressPopup?.ClearProgressData();
                        _currentProgressPopup = null;
                        ProgressPopupClosed?.Invoke(this, EventArgs.Empty);
                    };
                    isFirstShow = true;
                }
                
                // Update progress data
                if (data != null)
                {
                    _currentProgressPopup.UpdateProgress(data);
                }

                // Restore from minimized state if needed
                if (_currentProgressPopup.WindowState == WindowState.Minimized)
                {
                    _currentProgressPopup.WindowState = WindowState.Normal;
                }

                // Show the window if it is not visible yet
                if (!_currentProgressPopup.IsVisible)
                {
                    _currentProgressPopup.Show();
                    AttachProgressPopupToJaldaraOwner(_currentProgressPopup);
                }

                // Now position the window
                if (position.HasValue)
                {
                    _currentProgressPopup.ShowAtScreenPosition(position.Value);
                }
                else
                {
                    if (isFirstShow)
                    {
                        // First show and no position specified: position at cursor
                        _currentProgressPopup.ShowAtCursor();
                    }
                    else if (!_currentProgressPopup.IsVisible)
                    {
                        // Not first show and window not visible: show at remembered position or default
                        _currentProgressPopup.Show();
                    }
                }
            });

            return _currentProgressPopup;
        }

        /// <summary>
        /// Get current popup window instance (returned by ShowProgressPopup, automatically tracked by manager)
        /// </summary>
        public ProgressPopupWindow CurrentProgressPopup => _currentProgressPopup;

        /// <summary>
        /// Close the main progress popup window
        /// </summary>
        /// <remarks>
        /// This method closes the progress popup window.
        /// The window can be reopened by calling <see cref="ShowProgressPopup"/>.
        /// </remarks>
        public void CloseProgressPopup()
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                _currentProgressPopup?.ClearProgressData();
                _currentProgressPopup?.Close();
                _currentProgressPopup = null;
            });
        }

        /// <summary>
        /// Set the progress popup window to normal size 
        /// </summary>
        public void NormalProgressPopup()
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                _currentProgressPopup?.WindowNormalStatus();
            });
        }

        /// <summary>
        /// Set the progress popup window to small size
        /// </summary>
        public void MiniProgressPopup()
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                _currentProgressPopup?.MiniProgressWindow();
            });
        }

        /// <summary>
        /// Get current progress popup window minimized status
        /// </summary>
        public bool progressPopupIsMinimizedStatus()
        {
            if (_currentProgressPopup != null)
            {
                return _currentProgressPopup.WindowIsMinimizedStatus();
            }

            return false;
        }

        /// <summary>
        /// Update the main progress popup window with new data
        /// </summary>
        /// <param name="data">ProgressData containing updated file list and progress information</param>
        /// <remarks>
        /// This method updates the progress popup with the provided data.
        /// </remarks>
        public void UpdateProgressPopup(ProgressData data)
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (_currentProgressPopup != null && _currentProgressPopup.IsLoaded)
                {
                    _currentProgressPopup.UpdateProgress(data);
                }
            });
        }

        /// <summary>
        /// Get current user ID
        /// </summary>
        public string GetCurrentUserId()
        {
            return CurrentSession?.CurrentUser?.Id.ToString();
        }

        /// <summary>
        /// Get current user name
        /// </summary>
        public string GetCurrentUserName()
        {
            return CurrentSession?.CurrentUser?.Name;
        }

        /// <summary>
        /// Get CurrentUser
        /// </summary>
        public UserInfo GetCurrentUser()
        {
            return _sessionManager.CurrentSession?.CurrentUser;
        }

        /// <summary>
        /// Get current access token
        /// </summary>
        public string GetAccessToken()
        {
            if (!IsLoggedIn)
            {
                return null;
            }
            return _sessionManager.CurrentSession?.AccessToken;
        }

        /// <summary>
        /// Switch user company
        /// </summary>
        public async Task SwitchCompanyAsync(long companyId)
        {
            await _sessionManager.SwitchCompanyAsync(companyId);
            _loggingService.LogInfo($"[LoginPluginManager] SwitchCompany done, companyId={companyId}");
        }

        /// <summary>
        /// Get specified current company ID
        /// </summary>
        public long? GetCurrentCompanyId()
        {
            return _sessionManager.GetCurrentCompanyId();
        }

        /// <summary>
        /// Attempt to refresh token
        /// </summary>
        public async Task<bool> TryRefreshTokenAsync()
        {
            return await _sessionManager.TryRefreshTokenAsync();
        }

        /// <summary>
        /// Show Web login window (alias for ShowLoginAsync)
        /// </summary>
        public async Task<bool> ShowLoginWindowAsync(Window owner = null, string language = "en-US", string country = null, string clientType = null, string accountType = null, bool isDirectMode = false)
        {
            return await ShowLoginAsync(owner, language, country, clientType, accountType, isDirectMode);
        }

        /// <summary>
        /// Show file selection window
        /// </summary>
        /// <param name="owner">Owner window</param>
        /// <param name="language">Language code</param>
        /// <param name="country">Country code</param>
        /// <param name="accountType">Account type</param>
        /// <param name="clientType">Client type</param>
        /// <param name="isDirectMode">Whether to run in direct mode</param>
        /// <returns>Window instance</returns>
        public CustomizablePopupWindow ShowFileListWindow(Window owner = null, string language = "en-US", string country = null, string accountType = null, string clientType = null, bool isDirectMode = false)
        {
            if (country == null) country = GetDefaultCountryCode();

            CustomizablePopupWindow window = null;
            try
            {
                _loggingService.LogInfo($"[LoginPluginManager] ShowFileListWindow called - language: {language}, country: {country}, accountType: {accountType}, clientType: {clientType}, isDirectMode: {isDirectMode}");

                // Close other CEF windows, only keep file selection window
                CloseOtherCefWindowsExcept(null, "CustomizablePopupWindow-FileList");

                // Get file list page URL
                var config = new PopupConfiguration
                {
                    ShowMinimizeButton = false,
                    ShowCloseButton = true,
                    CanResize = false
                };

                // Get current login information
                string utoken = GetAccessToken();
                if (accountType != null)
                {
                    config.Url = AuthConfig.FileListUrl + "?token=" + utoken + "&lang=" + language + "&country=" + country + "&clientType=" + clientType + "&accountType=" + accountType;
                }
                else
                {
                    config.Url = AuthConfig.FileListUrl + "?token=" + utoken + "&lang=" + language + "&country=" + country + "&clientType=" + clientType;
                }

                config.TitleIcon = "Images/fastview.png";
                config.TitleIconSize = 16;
                config.Width = 1000;
                config.Height = 800;
                config.AutoResizeEnabled = true;
                config.AutoResizeMode = AutoResizeMode.Both;
                config.MaxAutoWidth = 1400;
                config.MaxAutoHeight = 1000;
                config.MinAutoWidth = 600;
                config.MinAutoHeight = 400;
                
                if ( accountType == "dwg_fast_view" )
                {
                    config.Title = "My Clond";
                } else if (accountType == "dalvera_cad365")
                {
                    config.Title = "SolmeDex 365";
                }

                _loggingService.LogInfo($"[LoginPluginManager] Creating CustomizablePopupWindow with URL: {AuthConfig.FileListUrl}");
                window = new CustomizablePopupWindow(config, (WebLoginWindow?)null, _sessionManager);
                window.MessageCenter = GlobalMessageCenter;
                window.AutoCloseOnLogin = false;
                _loggingService.LogInfo("[LoginPluginManager] CustomizablePopupWindow created successfully");

                // Set owner window by isDirectMode parameter:
                // - isDirectMode = false -> normal mode (set Owner -> linked to host app)
                // - isDirectMode = true  -> direct mode (independent window, no Owner -> can be sent to background)
                if (!isDirectMode)
                {
                    if (owner != null)
                    {
                        window.Owner = owner;
                        _loggingService.LogInfo("[LoginPluginManager] Set owner to provided window");
                    }
                    else if (Application.Current?.MainWindow != null)
                    {
                        window.Owner = Application.Current.MainWindow;
                        _loggingService.LogInfo("[LoginPluginManager] Set owner to Application.Current.MainWindow");
                    }
                }
                else
                {
                    _loggingService.LogInfo("[LoginPluginManager] isDirectMode=true, no owner set");
                }

                // Center on JaldaRa window (after Owner is set, so Left/Top work correctly)
                PositionWindowOnJaldaraScreen(window);

                _loggingService.LogInfo("[LoginPluginManager] Showing window...");
                window.Show();
                window.Activate();
                window.Topmost = true;
                window.Topmost = false;
                _loggingService.LogInfo("[LoginPluginManager] Window shown and activated");

                // Trigger FileListWindow opened event

                _loggingService.LogInfo("[LoginPluginManager] FileListWindow opened, triggering OnFileListWindowOpened event");
                OnFileListWindowOpened?.Invoke(this, window);
                return window;
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] Failed to open file list window: {ex.Message}\n{ex.StackTrace}");
                MessageBox.Show(string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.FileListFailed", null), ex.Message),
                    RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", null), MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        /// Show project list window (My Projects - SolmeDex 365)
        /// Similar to ShowFileListWindow but loads ProjectListUrl
        /// </summary>
        public CustomizablePopupWindow ShowProjectListWindow(Window owner = null, string language = "en-US", string country = null, string clientType = null, bool isDirectMode = false)
        {
            if (country == null) country = GetDefaultCountryCode();

            CustomizablePopupWindow window = null;
            try
            {
                _loggingService.LogInfo($"[LoginPluginManager] ShowProjectListWindow called - language: {language}, country: {country}, clientType: {clientType}, isDirectMode: {isDirectMode}");

                // Close other CEF windows, only keep project list window
                CloseOtherCefWindowsExcept(null, "CustomizablePopupWindow-ProjectList");

                // Get project list page URL
                var config = new PopupConfiguration
                {
                    ShowMinimizeButton = false,
                    ShowCloseButton = true,
                    CanResize = false
                };

                // Get current login information
                string utoken = GetAccessToken();
                long? companyId = GetCurrentCompanyId();
                string companyIdParam = companyId.HasValue ? $"&companyId={companyId.Value}" : string.Empty;
                config.Url = AuthConfig.ProjectListUrl + "?token=" + utoken + "&lang=" + language + "&country=" + country + "&clientType=" + clientType + "&accountType=dalvera_cad365" + companyIdParam;

                config.TitleIcon = "Images/solmedex365.png";
                config.TitleIconSize = 16;
                config.Width = 1000;
                config.Height = 800;
                config.AutoResizeEnabled = true;
                config.AutoResizeMode = AutoResizeMode.Both;
                config.MaxAutoWidth = 1400;
                config.MaxAutoHeight = 1000;
                config.MinAutoWidth = 600;
                config.MinAutoHeight = 400;
                config.Title = "SolmeDex 365";

                _loggingService.LogInfo($"[LoginPluginManager] Creating CustomizablePopupWindow with URL: {AuthConfig.ProjectListUrl}");
                window = new CustomizablePopupWindow(config, (WebLoginWindow?)null, _sessionManager);
                window.MessageCenter = GlobalMessageCenter;
                window.AutoCloseOnLogin = false;
                _loggingService.LogInfo("[LoginPluginManager] CustomizablePopupWindow created successfully");

                // Set owner window by isDirectMode parameter
                if (!isDirectMode)
                {
                    if (owner != null)
                    {
                        window.Owner = owner;
                        _loggingService.LogInfo("[LoginPluginManager] Set owner to provided window");
                    }
                    else if (Application.Current?.MainWindow != null)
                    {
                        window.Owner = Application.Current.MainWindow;
                        _loggingService.LogInfo("[LoginPluginManager] Set owner to Application.Current.MainWindow");
                    }
                }
                else
                {
                    _loggingService.LogInfo("[LoginPluginManager] isDirectMode=true, no owner set");
                }

                // Center on JaldaRa window (after Owner is set, so Left/Top work correctly)
                PositionWindowOnJaldaraScreen(window);

                _loggingService.LogInfo("[LoginPluginManager] Showing window...");
                window.Show();
                window.Activate();
                window.Topmost = true;
                window.Topmost = false;
                _loggingService.LogInfo("[LoginPluginManager] Window shown and activated");

                // Trigger window opened event
                _loggingService.LogInfo("[LoginPluginManager] ProjectListWindow opened, triggering OnProjectListWindowOpened event");
                OnFileListWindowOpened?.Invoke(this, window);
                return window;
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] Failed to open project list window: {ex.Message}\n{ex.StackTrace}");
                MessageBox.Show(string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.ProjectListFailed", null), ex.Message),
                    RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", null), MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        /// Show personal settings window
        /// </summary>
        /// <param name="owner">Owner window</param>
        /// <param name="language">Language code</param>
        /// <param name="country">Country code</param>
        /// <param name="isDirectMode">Whether to run in direct mode</param>
        /// <returns>CustomizablePopupWindow instance</returns>
        public CustomizablePopupWindow ShowSettingsWindow(Window owner = null, string language = "en-US", string country = null, bool isDirectMode = false)
        {
            if (country == null) country = GetDefaultCountryCode();

            CustomizablePopupWindow window = null;
            try
            {
                _loggingService.LogInfo($"[LoginPluginManager] ShowSettingsWindow called - language: {language}, country: {country}, isDirectMode: {isDirectMode}");

                // Close other CEF windows, only keep settings window
                CloseOtherCefWindowsExcept(null, "CustomizablePopupWindow-Settings");

                var config = new PopupConfiguration
                {
                    ShowMinimizeButton = false,
                    ShowCloseButton = true,
                    CanResize = false
                };

                // Get current login information
                string utoken = GetAccessToken();
                config.Url = AuthConfig.SettingsPageUrl + "?token=" + utoken + "&lang=" + language + "&country=" + country;

                config.TitleIcon = "Images/settings.png";
                config.TitleIconSize = 16;
                config.Width = 600;
                config.Height = 590;
                config.Title = "Cloud setting";

                _loggingService.LogInfo($"[LoginPluginManager] Creating CustomizablePopupWindow with URL: {AuthConfig.SettingsPageUrl}");
                window = new CustomizablePopupWindow(config, (WebLoginWindow?)null, _sessionManager);
                window.MessageCenter = GlobalMessageCenter;
                window.AutoCloseOnLogin = false;
                _loggingService.LogInfo("[LoginPluginManager] CustomizablePopupWindow created successfully");

                // Set owner window by isDirectMode parameter:
                // - isDirectMode = false -> normal mode (set Owner -> linked to host app)
                // - isDirectMode = true  -> direct mode (independent window, no Owner -> can be sent to background)
                if (!isDirectMode)
                {
                    if (owner != null)
                    {
                        window.Owner = owner;
                        _loggingService.LogInfo("[LoginPluginManager] Set owner to provided window");
                    }
                    else if (Application.Current?.MainWindow != null)
                    {
                        window.Owner = Application.Current.MainWindow;
                        _loggingService.LogInfo("[LoginPluginManager] Set owner to Application.Current.MainWindow");
                    }
                }
                else
                {
                    _loggingService.LogInfo("[LoginPluginManager] isDirectMode=true, no owner set");
                }

                // Center on JaldaRa window (after Owner is set, so Left/Top work correctly)
                PositionWindowOnJaldaraScreen(window);

                _loggingService.LogInfo("[LoginPluginManager] Showing window...");
                window.Show();
                window.Activate();
                window.Topmost = true;
                window.Topmost = false;
                _loggingService.LogInfo("[LoginPluginManager] Window shown and activated");

                return window;
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[LoginPluginManager] Failed to open settings window: {ex.Message}\n{ex.StackTrace}");
                MessageBox.Show(string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.SettingsFailed", null), ex.Message),
                                RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", null), MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        #region IDisposable

        public void Dispose()
        {
            if (!_disposed)
            {
                _sessionManager.Dispose();
                _embedIoProxyService?.Dispose();
                if (_authService is IDisposable disposableAuth)
                {
                    disposableAuth.Dispose();
                }
                _disposed = true;
            }
        }

        #endregion
    }
}
