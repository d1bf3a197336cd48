/*
 * Hosts a CefSharp browser inside a WPF popup whose bindable properties read and write a shared
 * PopupConfiguration. The browser control is built only after CEF reports it is initialized.
 * Messages posted by the page go through HandleWebMessage, which tries country change, resize,
 * login, logout and close in turn, and passes anything unclaimed to PostMessageHandler. A login
 * message becomes a TokenResult that is stored, saved through the session manager and raised as an
 * event; then the popup closes itself, closes a parent login window or notifies a parent popup. A
 * 500 ms DispatcherTimer keeps the popup minimized, restored and stacked in step with the host
 * window. Mouse handlers drag the window edges when CanResize is set. The order of events is
 * constructor, InitWindow, SourceInitialized (owner handle and title prefix), Loaded
 * (registration, CEF wait, browser creation), page loads and messages, and finally Closing, which
 * disposes the dimmer and the browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Resources;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Views.Handlers;

namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>
    /// 可定制的CEF弹窗窗口
    /// 用于通过postMessage通信与Web页面交互
    /// 场景：用户点击网页中的按钮 → 打开新窗口 → 网页发送消息 → 获取返回值
    /// </summary>
    public partial class CustomizablePopupWindow : Window, INotifyPropertyChanged
    {
        // Win32 扩展样式常量
        private const int GWL_EXSTYLE = -20;
        /// <summary>
        /// Tested against the extended style that GetWindowLong reads with GWL_EXSTYLE.
        /// SetWindowZOrderAboveJaldara uses the result to choose between a Topmost toggle and a
        /// plain SetWindowPos.
        /// </summary>
        private const long WS_EX_TOPMOST = 0x00000008L;

        // 窗口状态
        private readonly string _state;
        
        // 窗口配置
        private readonly PopupConfiguration _config;
        
        // CEF Web浏览器（动态创建，避免在创建前加载CEF）
        private ChromiumWebBrowser? _webBrowser;
        
        // CEF请求处理器
        private readonly LoginRequestHandler _requestHandler;
        
        // CEF生命周期处理器
        private readonly LoginLifeSpanHandler _lifeSpanHandler;
        
        // 第三方登录处理器
        private readonly ThirdPartyLoginHandler _thirdPartyLoginHandler;
        
        // 窗口控件类名标识（用于在JaldaRa.XP中识别插件窗口）
        public const string WindowClassName = "FastView365Plugin";
        
        // PostMessage通信处理器
        private readonly PostMessageHandler _postMessageHandler;

        // Jaldara窗口状态监控定时器
        private DispatcherTimer? _jaldaraStateMonitor;

        // Dimmer遮罩
        private DimmerOverlay? _dimmerOverlay;
        
        /// <summary>
        /// 消息中心，用于向JaldaRa转发消息以及处理 country_changed
        /// </summary>
        public object? MessageCenter { get; set; }

        /// <summary>
        /// 窗口边框调整大小相关变量
        /// 参照 WebLoginWindow 的实现
        /// </summary>
        private POINT _resizeStartPoint;
        /// <summary>
        /// Snapshot of Left, Top, Width and Height taken at mouse-down. Every drag step computes
        /// from this snapshot plus the total cursor delta, not from the current size, so small
        /// per-move errors do not build up over a long drag.
        /// </summary>
        private Rect _resizeStartRect;
        /// <summary>
        /// Width of the edge band that counts as a resize grip. In a 400-wide window, x &lt;= 4 is
        /// the west edge and x &gt;= 396 is the east edge.
        /// </summary>
        private const int ResizeBorderThickness = 4;
        /// <summary>
        /// True from a mouse-down on an edge until the button is released or capture is lost. While
        /// it is set, OnMouseMove resizes the window instead of only updating the cursor.
        /// </summary>
        private bool _isResizing = false;
        /// <summary>
        /// Edge or corner chosen at mouse-down. It picks which rectangle fields OnMouseMove changes
        /// and which edge stays fixed when a limit is hit.
        /// </summary>
        private ResizeDirection _resizeDirection = ResizeDirection.None;

        // 登录完成状态
        private bool _isLoginCompleted = false;

        /// <summary>
        /// Used only to read the host window's extended style in SetWindowZOrderAboveJaldara.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern long GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Returns the cursor in screen coordinates. Resizing relies on it because, while the left
        /// or top edge is dragged, the window itself moves under the mouse and window-relative
        /// positions would drift.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);

        // 属性通知
        public event PropertyChangedEventHandler? PropertyChanged;
        
        // 自动设置控件标题的属性通知（当从网页接收title时触发）
        public event Action<string>? PageTitleChanged;

        // 登录回调
        public event Action<TokenResult>? OnLoginSuccess;
        
        // 登录结果
        public TokenResult? TokenResult { get; private set; }

        /// <summary>
        /// 设置登录结果（供内部调用）
        /// </summary>
        internal void SetLoginResult(TokenResult tokenResult)
        {
            // Called on the UI thread before OnLoginSuccess fires, so handlers can already read
            // TokenResult.
            TokenResult = tokenResult;
        }

        /// <summary>
        /// 设置登录完成状态（供内部调用）
        /// </summary>
        internal void SetLoginCompleted(bool completed)
        {
            // Set after a successful login and after a loginCancel message. HandleLoginMessage
            // checks it first and drops any later login message for this popup.
            _isLoginCompleted = completed;
        }

        /// <summary>
        /// 获取登录完成状态（供内部调用）
        /// </summary>
        internal bool IsLoginCompleted()
        {
            return _isLoginCompleted;
        }

        /// <summary>
        /// 设置第三方登录弹窗是否处于激活状态（激活期间暂停Z序置顶）
        /// </summary>
        public void SetThirdPartyPopupActive(bool active)
        {
            // Read by OnJaldaraStateMonitorTick. While it is true, the tick skips
            // SetWindowZOrderAboveJaldara, so a third-party login window is not pushed behind this
            // popup twice a second.
            _hasActiveThirdPartyPopup = active;
            LoggingHelper.LogInfo($"[CustomizablePopupWindow] ThirdPartyPopup active: {active} - Z-order enforcement {(active ? "paused" : "resumed")}");
        }

        // 登录失败回调
        public event Action<string>? OnLoginError;

        // 登录取消回调
        public event Action? OnLoginCancel;
        
        // SessionManager用于保存登录凭证
        private readonly ISessionManager? _sessionManager;
        
        // 父窗口引用，用于传递登录结果
        private readonly WebLoginWindow? _parentLoginWindow;
        
        // 父弹窗引用，用于传递登录结果（支持弹窗中的弹窗）
        private readonly CustomizablePopupWindow? _parentPopupWindow;

        // 第三方登录回调可能只携带cUid，没有utoken；缓存一次可用utoken用于自动恢复
        private string? _cachedThirdPartyCallbackUtoken;
        /// <summary>
        /// Key (scheme, authority, trimmed path) of the last callback URL that was reloaded with
        /// the cached utoken. It stops a loop of reloading the same callback again and again, and
        /// it is cleared whenever a URL arrives carrying its own utoken.
        /// </summary>
        private string? _lastRecoveredThirdPartyCallbackUrl;
        
        /// <summary>
        /// 是否在登录成功后自动关闭弹窗（默认true，用于第三方登录场景）
        /// 如果为false，则登录成功后不自动关闭，等待外部刷新（用于168页面主弹窗的子弹窗）
        /// </summary>
        public bool AutoCloseOnLogin { get; set; } = true;
        
        // Jaldara窗口状态跟踪
        private IntPtr _jaldaraWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Starts as "Unknown", so the first tick that reads any real state counts as a change and
        /// runs SyncWithJaldaraState once.
        /// </summary>
        private string _lastJaldaraState = "Unknown";
        private bool _hasActiveThirdPartyPopup = false; // 跟踪是否有第三方登录弹窗激活
        // 接收参数化的CEF弹窗窗口
        public CustomizablePopupWindow(PopupConfiguration config) : this(config, (WebLoginWindow?)null, LoginPluginManager.Instance?.SessionManager)
        {
        }

        // 接收参数化的CEF弹窗窗口（支持从外部传入父窗口）
        public CustomizablePopupWindow(PopupConfiguration config, WebLoginWindow? parentWindow) : this(config, parentWindow, LoginPluginManager.Instance?.SessionManager)
        {
        }

        // 接收参数化的CEF弹窗窗口（支持从外部传入父窗口和SessionManager）- WebLoginWindow作为父窗口
        public CustomizablePopupWindow(PopupConfiguration config, WebLoginWindow? parentWindow, ISessionManager sessionManager)
        {
            // A null configuration throws before any handler is built, because every later step
            // reads _config.
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _sessionManager = sessionManager;
            _parentLoginWindow = parentWindow; // 保存父登录窗口引用
            _parentPopupWindow = null; // WebLoginWindow作为父窗口时，_parentPopupWindow为null
            _state = StateGenerator.Generate();
            
            // 初始化CEF处理器
            _requestHandler = new LoginRequestHandler(parentWindow);
            // 如果传入了父窗口，使用父窗口作为处理器依赖；否则使用自身
            _lifeSpanHandler = parentWindow != null ? new LoginLifeSpanHandler(parentWindow) : new LoginLifeSpanHandler(this);
            _lifeSpanHandler.OpenTabsInExternevmeRa = true; // 弹窗打开的链接默认都在独立窗口中打开
            _thirdPartyLoginHandler = new ThirdPartyLoginHandler(parentWindow); // 传入parentWindow以重定向回调事件
            _postMessageHandler = new PostMessageHandler(parentWindow); // 初始化PostMessage处理器
               
            // Runs last, so every readonly handler is assigned before the XAML loads and the event
            // hooks that use them are attached.
            InitWindow();
        }
        
        // 接收CustomizablePopupWindow作为父窗口的构造函数（用于弹窗中再打开弹窗的场景）
        public CustomizablePopupWindow(PopupConfiguration config, CustomizablePopupWindow parentPopupWindow, ISessionManager sessionManager)
        {
            // Nested-popup constructor: the parent popup is kept only so that a login in this
            // child can notify it. The CEF handlers all get null or this popup, never the parent.
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _sessionManager = sessionManager;
            _parentLoginWindow = null; // CustomizablePopupWindow作为父窗口时，_parentLoginWindow为null
            _parentPopupWindow = parentPopupWindow; // 保存父弹窗引用
            _state = StateGenerator.Generate();
            
            // 初始化CEF处理器（不传入WebLoginWindow，使用自身处理）
            _requestHandler = new LoginRequestHandler(null);
            // Always bound to this popup, so windows the page opens are handled here and not by
            // any login window.
            _lifeSpanHandler = new LoginLifeSpanHandler(this);
            _lifeSpanHandler.OpenTabsInExternevmeRa = true; // 弹窗打开的链接默认都在独立窗口中打开
            _thirdPartyLoginHandler = new ThirdPartyLoginHandler(null); // 第三方登录：传入null表示使用自身（弹窗）
            _postMessageHandler = new PostMessageHandler(null); // PostMessage处理器：传入null表示使用自身（弹窗）
               
            InitWindow();
        }

        /// <summary>
        /// DataContext is set before InitializeComponent so that the bindings the XAML creates
        /// resolve against this instance's properties, which read _config.
        /// </summary>
        private void InitWindow()
        {
            this.DataContext = this;
            
            // 初始化组件
            InitializeComponent();
            
            // 触发属性更新
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleIcon)));
            // Pushes the configured icon values to the bindings just created by
            // InitializeComponent, since none of the icon setters has run yet.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleIconSize)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleIconVisibility)));
            
            // 设置事件
            this.Loaded += OnWindowLoaded;
            // OnWindowClosing disposes the dimmer and the browser. Monitoring cleanup is attached
            // separately in InitializeJaldaraMonitoring.
            Closing += OnWindowClosing; // 添加窗口关闭时的清理逻辑
            // SourceInitialized is the first point at which the native window handle exists.
            SourceInitialized += OnSourceInitialized; // 添加窗口初始化完成事件
            this.SizeChanged += (_, _) => ApplyWindowCornerRadius();

            // 如果启用了窗口大小调整，添加鼠标事件处理
            if (_config.CanResize)
            {
                // The edge-resize handlers are wired only when CanResize is true. Each handler
                // checks CanResize again as well.
                this.MouseMove += OnMouseMove;
                this.MouseLeftButtonDown += OnMouseLeftButtonDown;
                this.MouseLeftButtonUp += OnMouseLeftButtonUp;
                this.MouseLeave += OnMouseLeave;
                this.LostMouseCapture += OnLostMouseCapture;
            }
            
            // 初始化Dimmer遮罩
            _dimmerOverlay = new DimmerOverlay();
            // This Loaded handler is added after OnWindowLoaded, so the dimmer (argument 0.4) is
            // shown once the load work has been queued.
            this.Loaded += (_, _) => {
                _dimmerOverlay?.Show(this, 0.4);
            };
            
            // 初始化Jaldara窗口监控
            InitializeJaldaraMonitoring();
        }

        /// <summary>
        /// 初始化Jaldara窗口监控（设置所有者、跟随状态、保持Z序）
        /// </summary>
        private void InitializeJaldaraMonitoring()
        {
            // The timer, the owner hookup, the Loaded z-order call and the Closing cleanup are all
            // set up only if the host window exists when the popup is constructed. If it is
            // missing then, the popup never follows it, even if it appears later.
            try
            {
                _jaldaraWindowHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                if (_jaldaraWindowHandle != IntPtr.Zero)
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Found Jaldara window: {_jaldaraWindowHandle}");

                    // Owner assignment has to wait for SourceInitialized, because
                    // WindowInteropHelper has no handle to attach before then.
                    SourceInitialized += OnJaldaraOwnerSourceInitialized;

                    // Polls every 500 ms on the dispatcher thread, so each tick can touch the
                    // window directly.
                    _jaldaraStateMonitor = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                    _jaldaraStateMonitor.Tick += OnJaldaraStateMonitorTick;
                    _jaldaraStateMonitor.Start();

                    // Places the popup above the host as soon as it is shown, without waiting for
                    // the first tick.
                    this.Loaded += (_, _) => SetWindowZOrderAboveJaldara();
                    // Stops the timer when closing starts, so no tick touches the window after it
                    // is torn down.
                    Closing += (_, _) => CleanupJaldaraMonitoring();
                }
                else
                {
                    LoggingHelper.LogInfo("[CustomizablePopupWindow] Jaldara window not found, popup will not follow Jaldara state");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] InitializeJaldaraMonitoring error: {ex.Message}");
            }
        }

        /// <summary>
        /// 窗口句柄创建后将Jaldara设置为Win32所有者
        /// </summary>
        private void OnJaldaraOwnerSourceInitialized(object? sender, EventArgs e)
        {
            // Unsubscribes at once, so the owner is set a single time even if SourceInitialized
            // fires again.
            SourceInitialized -= OnJaldaraOwnerSourceInitialized;
            try
            {
                if (_jaldaraWindowHandle == IntPtr.Zero) return;

                var helper = new WindowInteropHelper(this);
                // With a native owner, Windows keeps the popup above the host and hides it along
                // with the host. The polling below handles WPF WindowState, which the owner link
                // does not change.
                helper.Owner = _jaldaraWindowHandle;
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Win32 owner set to Jaldara ({_jaldaraWindowHandle})");
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] OnJaldaraOwnerSourceInitialized error: {ex.Message}");
            }
        }

        /// <summary>
        /// 定时检查Jaldara窗口状态
        /// </summary>
        private void OnJaldaraStateMonitorTick(object? sender, EventArgs e)
        {
            try
            {
                // Tries to find the host again if the handle has been cleared, and gives up on
                // this tick if the host is still missing.
                if (_jaldaraWindowHandle == IntPtr.Zero)
                {
                    _jaldaraWindowHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                    if (_jaldaraWindowHandle == IntPtr.Zero) return;
                }

                // GetWindowState returns one of the strings that SyncWithJaldaraState switches on.
                string currentState = Win32Utils.GetWindowState(_jaldaraWindowHandle);
                // State is synced only on a change. A user who restores the popup while the host
                // stays minimized is not minimized again until the host's state changes.
                if (currentState != _lastJaldaraState)
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Jaldara state changed: {_lastJaldaraState} -> {currentState}");
                    _lastJaldaraState = currentState;
                    SyncWithJaldaraState(currentState);
                }

                // 第三方登录弹窗激活期间不抢占Z序；只在Jaldara为前台窗口时置于其上，不覆盖其他应用
                if (this.IsVisible && !_hasActiveThirdPartyPopup && Win32Utils.GetForegroundWindow() == _jaldaraWindowHandle)
                {
                    // Can run on every tick while the popup is visible, no third-party popup is
                    // active and the host is the foreground window, so at most twice per second.
                    SetWindowZOrderAboveJaldara();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] OnJaldaraStateMonitorTick error: {ex.Message}");
            }
        }

        /// <summary>
        /// 根据Jaldara窗口状态同步弹窗状态
        /// </summary>
        private void SyncWithJaldaraState(string jaldaraState)
        {
            try
            {
                // The timer tick already runs on the UI thread, so Invoke executes the body
                // inline.
                Dispatcher.Invoke(() =>
                {
                    switch (jaldaraState)
                    {
                        // Minimized and Hidden minimize the popup. Maximized and Normal restore it
                        // to Normal only if it is minimized, so the popup is never maximized. Any
                        // other string is ignored.
                        case "Minimized":
                            if (WindowState != WindowState.Minimized)
                            {
                                LoggingHelper.LogInfo("[CustomizablePopupWindow] Minimizing popup to follow Jaldara");
                                WindowState = WindowState.Minimized;
                            }
                            break;
                        case "Maximized":
                            // Restoring also raises the popup above the host again, because the
                            // host has just come back into view.
                            if (WindowState == WindowState.Minimized)
                            {
                                LoggingHelper.LogInfo("[CustomizablePopupWindow] Restoring popup as Jaldara is maximized");
                                WindowState = WindowState.Normal;
                                SetWindowZOrderAboveJaldara();
                            }
                            break;
                        case "Normal":
                            if (WindowState == WindowState.Minimized)
                            {
                                LoggingHelper.LogInfo("[CustomizablePopupWindow] Restoring popup to follow Jaldara");
                                WindowState = WindowState.Normal;
                                SetWindowZOrderAboveJaldara();
                            }
                            break;
                        case "Hidden":
                            if (WindowState != WindowState.Minimized)
                            {
                                LoggingHelper.LogInfo("[CustomizablePopupWindow] Minimizing popup as Jaldara is hidden");
                                WindowState = WindowState.Minimized;
                            }
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] SyncWithJaldaraState error: {ex.Message}");
            }
        }

        /// <summary>
        /// 将弹窗置于Jaldara窗口之上
        /// </summary>
        private void SetWindowZOrderAboveJaldara()
        {
            // SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE
            const uint SwpNoSizeNoMoveNoActivate = 0x0001 | 0x0002 | 0x0010;

            // Changes only the z-order. The flags passed with SetWindowPos keep the popup's
            // position and size and leave focus alone.
            try
            {
                IntPtr hwnd = new WindowInteropHelper(this).Handle;
                // Before SourceInitialized the handle is zero, and nothing is done.
                if (hwnd == IntPtr.Zero) return;

                if (_jaldaraWindowHandle != IntPtr.Zero)
                {
                    // Reads the host's extended style. A set WS_EX_TOPMOST bit selects the Topmost
                    // on-and-off toggle instead of SetWindowPos.
                    bool jaldaraIsTopmost = (GetWindowLong(_jaldaraWindowHandle, GWL_EXSTYLE) & WS_EX_TOPMOST) != 0L;
                    if (jaldaraIsTopmost)
                    {
                        // Sets Topmost to true and straight back to false, so the popup ends up
                        // not topmost.
                        Topmost = true;
                        Topmost = false;
                        LoggingHelper.LogInfo("[CustomizablePopupWindow] Jaldara is TOPMOST; Topmost flip applied");
                    }
                    else
                    {
                        // HWND_TOP with no-size, no-move and no-activate flags moves the popup to
                        // the top of its z-band without taking focus.
                        Win32Utils.SetWindowPos(hwnd, Win32Utils.HWND_TOP, 0, 0, 0, 0, SwpNoSizeNoMoveNoActivate);
                    }
                }
                else
                {
                    Win32Utils.SetWindowPos(hwnd, Win32Utils.HWND_TOP, 0, 0, 0, 0, SwpNoSizeNoMoveNoActivate);
                }

                // Called after the popup has moved, so the dimmer's layering is rebuilt against
                // the popup's new z-position.
                _dimmerOverlay?.ReorderZOrder();
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] SetWindowZOrderAboveJaldara error: {ex.Message}");
            }
        }

        /// <summary>
        /// 停止Jaldara状态监控
        /// </summary>
        private void CleanupJaldaraMonitoring()
        {
            try
            {
                // Safe to call more than once: the field is nulled on the first call, so later
                // calls do nothing.
                if (_jaldaraStateMonitor != null)
                {
                    _jaldaraStateMonitor.Stop();
                    _jaldaraStateMonitor.Tick -= OnJaldaraStateMonitorTick;
                    _jaldaraStateMonitor = null;
                    LoggingHelper.LogInfo("[CustomizablePopupWindow] Jaldara state monitor stopped");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] CleanupJaldaraMonitoring error: {ex.Message}");
            }
        }

        /// <summary>
        /// 重新加载页面 - 使用新的URL
        /// </summary>
        /// <param name="url">新的URL</param>
        public void ReloadWithUrl(string url)
        {
            // Null or empty URLs are ignored, and _config.Url keeps its old value.
            if (string.IsNullOrEmpty(url)) return;
            
            // 先更新 config，确保即使 WebBrowser 还没创建，后续加载也能使用新 URL
            _config.Url = url;
            
            // 如果 WebBrowser 已经创建，直接加载新 URL
            if (_webBrowser != null)
            {
                // Load replaces the current page. Because _config.Url was updated first,
                // GetCurrentUrl and a later InitializeWebBrowser agree with it.
                _webBrowser.Load(url);
                // Only the part before '?' is logged, so a query like "?token=abc" never reaches
                // the log.
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Reloading with new URL: {url.Split('?')[0]}");
            }
            else
            {
                // WebBrowser 还没创建（CEF 还在初始化），URL 已经保存到 config 中
                // InitializeWebBrowser() 会使用 config.Url 来加载
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] WebBrowser not ready, updated config URL to: {url.Split('?')[0]}");
            }
        }

        /// <summary>
        /// Prefers the browser's live Address, which reflects redirects. It falls back to
        /// _config.Url when the browser does not exist yet or its address is blank.
        /// </summary>
        public string GetCurrentUrl()
        {
            string? browserUrl = _webBrowser?.Address;
            return string.IsNullOrWhiteSpace(browserUrl) ? _config.Url : browserUrl;
        }

        /// <summary>
        /// Example: path "/Account/Login/" is trimmed to "/Account/Login", which ends with "/login"
        /// ignoring case, so the result is true; "/loginhelp" gives false. Relative or malformed
        /// URLs make the Uri constructor throw, and the method returns false.
        /// </summary>
        public bool IsShowingLoginPage()
        {
            string currentUrl = GetCurrentUrl();
            if (string.IsNullOrWhiteSpace(currentUrl))
            {
                return false;
            }

            try
            {
                var uri = new Uri(currentUrl);
                return uri.AbsolutePath.TrimEnd('/').EndsWith("/login", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Base URL used to make cad365 links absolute: taken from the configured page URL, or the
        /// auth server base when that yields null.
        /// </summary>
        private string GetConfiguredBaseUrl()
        {
            return UrlHelper.GetBaseUrl(_config.Url) ?? AuthConfig.AuthServerBaseUrl;
        }

        /// <summary>
        /// 用新的 utoken 重新加载页面（用于 loginSuccess 后刷新工具子弹窗等场景）
        /// 此方法直接替换或追加 token 参数，确保页面能获取到新的 token
        /// </summary>
        /// <param name="utoken">新的 utoken</param>
        public void ReloadWithNewToken(string utoken)
        {
            // Empty tokens are ignored. The token is put into the URL rather than injected by
            // script, so the page reads it on its next load.
            if (string.IsNullOrEmpty(utoken)) return;

            // 获取当前browser的URL（优先使用browser实际URL，而非config.Url，因为前者可能已经被重定向）
            string? browserUrl = _webBrowser?.Address;
            // The live address is preferred over _config.Url because the page may have been
            // redirected since it was configured.
            string currentUrl = !string.IsNullOrEmpty(browserUrl) ? browserUrl! : _config.Url;

            if (string.IsNullOrEmpty(currentUrl)) return;

            try
            {
                // A relative or malformed URL throws here and ends in the catch, which falls back
                // to a plain Reload.
                var uri = new Uri(currentUrl);
                var query = HttpUtility.ParseQueryString(uri.Query);
                // Same login-page test as IsShowingLoginPage: the trimmed path ends with "/login",
                // ignoring case.
                bool isLoginPage = uri.AbsolutePath.TrimEnd('/')
                    .EndsWith("/login", StringComparison.OrdinalIgnoreCase);

                // 登录页不能用token重定向到登录页本身，否则会导致自动跳转循环。
                if (isLoginPage)
                {
                    // Keys are tried in this order, and the first one that is non-empty and parses
                    // as a URI wins. If none qualifies, control falls through and the token is
                    // added to the login page URL itself.
                    string[] redirectKeys = new[] { "redirect", "redirectUrl", "redirect_url", "redirectUri", "redirect_uri" };
                    foreach (var key in redirectKeys)
                    {
                        string? redirectValue = query[key];
                        if (string.IsNullOrEmpty(redirectValue))
                        {
                            continue;
                        }

                        // Accepts relative values such as "/tools/report" as well as absolute
                        // URLs. Values that cannot be parsed are skipped and the next key is
                        // tried.
                        if (!Uri.TryCreate(redirectValue, UriKind.RelativeOrAbsolute, out var redirectRaw))
                        {
                            continue;
                        }

                        Uri redirectUri = redirectRaw.IsAbsoluteUri
                            ? redirectRaw
                            : new Uri(new Uri(uri.Scheme + "://" + uri.Authority), redirectRaw);

                        var redirectQuery = HttpUtility.ParseQueryString(redirectUri.Query);
                        // Any existing token parameter in the target is replaced, not duplicated,
                        // and _cef is forced to "1". Other query values in the target are kept.
                        redirectQuery["token"] = utoken;
                        redirectQuery["_cef"] = "1";
                        string redirectUrl = new UriBuilder(redirectUri) { Query = redirectQuery.ToString() }.ToString();

                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] ReloadWithNewToken: login page detected, navigating to redirect target: {redirectUrl.Split('?')[0]}");
                        // Goes through ReloadWithUrl, so _config.Url is updated even if the
                        // browser has not been created yet.
                        ReloadWithUrl(redirectUrl);
                        return;
                    }
                }

                // 替换或添加 token 参数
                query["token"] = utoken;
                // _cef 保持原始会话信号，避免把每次切换登录后的 token 刷新误判为新的登录请求。
                query["_cef"] = "1";

                // UriBuilder keeps the scheme, host, port, path and fragment and replaces only the
                // query, now holding the new token and _cef=1.
                var builder = new UriBuilder(uri) { Query = query.ToString() };
                string updatedUrl = builder.ToString();

                LoggingHelper.LogInfo($"[CustomizablePopupWindow] ReloadWithNewToken: replacing token and ensuring _cef marker");

                // 用新URL直接加载，避免先重新请求旧URL导致pull_token拿到旧值
                ReloadWithUrl(updatedUrl);
            }
            catch (Exception ex)
            {
                // Any failure while building the URL falls back to reloading whatever page is
                // loaded. Nothing happens if the browser does not exist.
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] ReloadWithNewToken error: {ex.Message}, falling back to full reload");
                _webBrowser?.Reload();
            }
        }

        /// <summary>
        /// Returns true only when it has queued a reload. A URL carrying utoken refreshes the
        /// cache. A matching callback URL without utoken is reloaded once with the cached value.
        /// Every other case returns false and changes nothing.
        /// </summary>
        private bool TryRecoverThirdPartyCallbackUrl(string? url, bool allowReload)
        {
            if (!_config.EnableThirdPartyCallbackUtokenRecovery || string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return false;
            }

            try
            {
                var query = HttpUtility.ParseQueryString(uri.Query);
                // Query values come back already URL-decoded from ParseQueryString.
                string? callbackUtoken = query["utoken"];

                if (!string.IsNullOrWhiteSpace(callbackUtoken))
                {
                    if (!string.Equals(_cachedThirdPartyCallbackUtoken, callbackUtoken, StringComparison.Ordinal))
                    {
                        // The log is written only when the token differs from the cached one, so
                        // repeated loads with the same token stay quiet.
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] Cached utoken from third-party URL: {GetThirdPartyCallbackUrlKey(uri)}");
                    }
                    // A new token also clears the recovery key, so the same callback path may be
                    // recovered once more with the fresh token.
                    _cachedThirdPartyCallbackUtoken = callbackUtoken;
                    _lastRecoveredThirdPartyCallbackUrl = null;
                    return false;
                }

                // Reload is refused when the caller passes allowReload false (aborted loads), when
                // no token has been cached, or when the URL is not one of the two configured
                // callback targets.
                if (!allowReload || string.IsNullOrWhiteSpace(_cachedThirdPartyCallbackUtoken) || !IsThirdPartyCallbackUrl(uri))
                {
                    return false;
                }

                string recoveryKey = GetThirdPartyCallbackUrlKey(uri);
                // Compared case-insensitively without the query, so a second arrival at the same
                // callback path is not reloaded again even if its other parameters differ.
                if (string.Equals(_lastRecoveredThirdPartyCallbackUrl, recoveryKey, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                // Only utoken is added. The callback's other parameters, such as cUid, stay as
                // they were.
                query["utoken"] = _cachedThirdPartyCallbackUtoken;
                string recoveredUrl = new UriBuilder(uri) { Query = query.ToString() }.ToString();
                _lastRecoveredThirdPartyCallbackUrl = recoveryKey;

                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Restoring cached utoken to third-party callback URL: {recoveryKey}");
                // Queued on the window dispatcher instead of loaded inline. The load starts after
                // the current event handler returns, and the method can report true right away.
                Dispatcher.BeginInvoke(new Action(() => ReloadWithUrl(recoveredUrl)));
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Third-party callback recovery skipped: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// A URL counts as a callback if it matches either the check-login URL or the local
        /// callback URI.
        /// </summary>
        private static bool IsThirdPartyCallbackUrl(Uri uri)
        {
            return IsSameCallbackTarget(uri, AuthConfig.CheckLoginUrl) ||
                   IsSameCallbackTarget(uri, AuthConfig.LocalCallbackUri);
        }

        /// <summary>
        /// Scheme, authority and path without a trailing slash are compared ignoring case, and the
        /// query is ignored. Path "/callback/" therefore matches "/Callback". An expected value
        /// that is not an absolute URI never matches.
        /// </summary>
        private static bool IsSameCallbackTarget(Uri currentUri, string expectedUrl)
        {
            if (!Uri.TryCreate(expectedUrl, UriKind.Absolute, out var expectedUri))
            {
                return false;
            }

            return string.Equals(currentUri.Scheme, expectedUri.Scheme, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(currentUri.Authority, expectedUri.Authority, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(currentUri.AbsolutePath.TrimEnd('/'), expectedUri.AbsolutePath.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }

        private static string GetThirdPartyCallbackUrlKey(Uri uri)
        {
            return uri.Scheme + "://" + uri.Authority + uri.AbsolutePath.TrimEnd('/');
        }

        /// <summary>
        /// 标题来源
        /// </summary>
        private enum TitleOrigin { None, Config, Web }
        /// <summary>
        /// Re-entrancy guard around the write to base.Title inside UpdateDisplayedTitle.
        /// </summary>
        private bool _isUpdatingTitle = false;
        private TitleOrigin _currentTitleOrigin = TitleOrigin.None;

        /// <summary>
        /// 窗口标题属性
        /// </summary>
        public string Title
        {
            // This property hides Window.Title. Reads through this class return the config value,
            // or "Popup Window" when it is null, while base.Title holds the native caption. The
            // setter changes only the config and the binding, not base.Title.
            get => _config.Title ?? "Popup Window";
            set
            {
                // 仅赋值，实际写入由 UpdateDisplayedTitle 统一处理
                _config.Title = value;

                // 触发属性变化通知（供样式绑定）
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        /// <summary>
        /// 统一的标题设置入口
        /// </summary>
        private void UpdateDisplayedTitle(string title, TitleOrigin origin)
        {
            // Null becomes empty, so base.Title is never set to null.
            if (title == null) title = string.Empty;

            // 更新逻辑标题
            _config.Title = title;
            _currentTitleOrigin = origin;

            // XAML 绑定数据源是 this，因此直接驱动自身属性即可
            Dispatcher.Invoke(() =>
            {
                // Each step has its own try, so a failing binding refresh does not stop the native
                // caption from being set.
                try
                {
                    // 1) 先触发绑定刷新
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
                }
                catch
                {
                    // 绑定刷新失败，静默处理
                }

                // 2) 同步设置系统窗口标题（Window.Title）
                try
                {
                    // Skips the write if an earlier write is still in progress, for example when a
                    // handler reacting to the caption change calls back in.
                    if (!_isUpdatingTitle)
                    {
                        try
                        {
                            _isUpdatingTitle = true;
                            // The native caption is assigned only when it differs, to avoid a
                            // redundant Window.Title change.
                            if (base.Title != title)
                            {
                                base.Title = title;
                            }
                        }
                        finally
                        {
                            _isUpdatingTitle = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while setting the native caption is shown in a message box using
                    // localized text with an English fallback.
                    MessageBox.Show(
                        string.Format(LocalizationManager.GetString("Error.SetNativeTitleFailed", "Failed to set the native title: {0}"), ex.Message),
                        LocalizationManager.GetString("Error.Title", "Error"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            });
        }

        /// <summary>
        /// 通过配置设置标题（始终可以设置标题，不受来源限制）
        /// </summary>
        public void SetConfigTitle(string title)
        {
            // Config titles and web titles both overwrite unconditionally, so the latest caller
            // wins. A web title from a page load replaces the title set from config in
            // OnWindowLoaded.
            UpdateDisplayedTitle(title ?? string.Empty, TitleOrigin.Config);
        }

        /// <summary>
        /// 通过网页设置标题（始终可以设置标题，不受来源限制）
        /// </summary>
        public void SetWebTitle(string title)
        {
            // Also called with the title field of resize messages, so a page can rename the window
            // without reloading.
            UpdateDisplayedTitle(title ?? string.Empty, TitleOrigin.Web);
        }

        /// <summary>
        /// 标题栏图标路径
        /// </summary>
        public string TitleIcon
        {
            // One setter raises three notifications because TitleIconVisibility and
            // TitleIconSource are both computed from the same config value.
            get => _config.TitleIcon;
            set
            {
                _config.TitleIcon = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleIcon)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleIconVisibility)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleIconSource)));
            }
        }

        /// <summary>
        /// 标题栏图标大小
        /// </summary>
        public double TitleIconSize
        {
            // Stored in config. No range check is made here.
            get => _config.TitleIconSize;
            set
            {
                _config.TitleIconSize = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TitleIconSize)));
            }
        }

        /// <summary>
        /// 标题区图标是否可见（配置了图标时可见）
        /// </summary>
        public Visibility TitleIconVisibility => 
            string.IsNullOrWhiteSpace(_config.TitleIcon) 
                ? Visibility.Collapsed 
                : Visibility.Visible;

        /// <summary>
        /// TitleIconSource - 标题栏图标图像，对应TitleIcon属性
        /// </summary>
        public ImageSource? TitleIconSource
        {
            // Runs on every read, with no caching. The lookup order is absolute file path, pack
            // resource in the entry assembly, output directory, output "Images" subfolder, then a
            // generic URI. Any exception that escapes yields null, which hides the image.
            get
            {
                try
                {
                    string? pathVal = _config.TitleIcon;
                    // A blank path means no icon. TitleIconVisibility is Collapsed in the same
                    // case.
                    if (string.IsNullOrWhiteSpace(pathVal)) return null;
                    
                    // 0) 如果是绝对路径（包括自定义路径），直接按文件系统加载
                    if (Path.IsPathRooted(pathVal))
                    {
                        // An absolute path to a missing file returns null at once and does not try
                        // the later sources.
                        if (!File.Exists(pathVal))
                        {
                            LoggingHelper.LogInfo($"[TitleIconSource] Absolute path provided but file not found: {pathVal}");
                            return null;
                        }
                        
                        LoggingHelper.LogInfo($"[TitleIconSource] Loading absolute file: {pathVal}");
                        var uri = new Uri(pathVal, UriKind.Absolute);
                        if (uri.Scheme != Uri.UriSchemeFile) uri = new Uri("file:///" + pathVal?.Replace('\\', '/'));
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        // OnLoad reads the whole file during EndInit, so the file is not kept
                        // open, and Freeze lets the image be used from any thread.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.UriSource = uri;
                        bitmap.EndInit();
                        LoggingHelper.LogInfo($"[TitleIconSource] Loaded image (absolute): {bitmap.PixelWidth}x{bitmap.PixelHeight}");
                        bitmap.Freeze();
                        return bitmap;
                    }
                    
                    // 1) 优先试 pack:// 资源，只尝试一种路径格式，添加加载调试打印
                    try
                    {
                        // Uses the entry assembly name, falling back to the executing assembly
                        // when there is no entry assembly.
                        string asmName = Assembly.GetEntryAssembly()?.GetName().Name ?? Assembly.GetExecutingAssembly().GetName().Name;
                        string res = pathVal?.Replace('\\', '/').TrimStart('/');
                        var packUri = new Uri($"pack://application:,,,/{asmName};component/{res}", UriKind.Absolute);
                        LoggingHelper.LogInfo($"[TitleIconSource] Attempting pack URI: {packUri}");
                        var packBitmap = new BitmapImage();
                        packBitmap.BeginInit();
                        packBitmap.CacheOption = BitmapCacheOption.OnLoad;
                        packBitmap.UriSource = packUri;
                        packBitmap.EndInit();
                        LoggingHelper.LogInfo($"[TitleIconSource] Loaded image (pack): {packBitmap.PixelWidth}x{packBitmap.PixelHeight}");
                        packBitmap.Freeze();
                        return packBitmap;
                    }
                    catch { /* pack 不存在，继续尝试文件系统 */ }
                    
                    // 2) 输出目录: {output}/{相对路径}
                    string outputImages = Path.Combine(AppContext.BaseDirectory, pathVal);
                    // Relative paths are tried next under the application base directory, for
                    // example <base>/icons/app.png.
                    LoggingHelper.LogInfo($"[TitleIconSource] Checking output candidate: {outputImages} (exists={File.Exists(outputImages)})");
                    if (File.Exists(outputImages))
                    {
                        LoggingHelper.LogInfo($"[TitleIconSource] Loading output file: {outputImages}");
                        var uri = new Uri(outputImages, UriKind.Absolute);
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.UriSource = uri;
                        bitmap.EndInit();
                        LoggingHelper.LogInfo($"[TitleIconSource] Loaded image (output): {bitmap.PixelWidth}x{bitmap.PixelHeight}");
                        bitmap.Freeze();
                        return bitmap;
                    }
                    
                    // 3) 输出目录: {output}/Images/* （兼容旧布局）
                    string outputRes = Path.Combine(AppContext.BaseDirectory, "Images", pathVal?.TrimStart('\\', '/'));
                    // Last file candidate: the same relative path under <base>/Images, with
                    // leading slashes removed first.
                    LoggingHelper.LogInfo($"[TitleIconSource] Checking Images candidate: {outputRes} (exists={File.Exists(outputRes)})");
                    if (File.Exists(outputRes))
                    {
                        LoggingHelper.LogInfo($"[TitleIconSource] Loading Images file: {outputRes}");
                        var uri = new Uri(outputRes, UriKind.Absolute);
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.UriSource = uri;
                        bitmap.EndInit();
                        LoggingHelper.LogInfo($"[TitleIconSource] Loaded image (images): {bitmap.PixelWidth}x{bitmap.PixelHeight}");
                        bitmap.Freeze();
                        return bitmap;
                    }

                    // 4) 作为通用Uri尝试加载（可能是完整路径或URL）
                    var fallbackUri = new Uri(pathVal, UriKind.RelativeOrAbsolute);
                    // Final attempt treats the value as any URI. If it cannot be loaded, the
                    // exception leads to the outer null.
                    var fallbackBitmap = new BitmapImage();
                    fallbackBitmap.BeginInit();
                    fallbackBitmap.CacheOption = BitmapCacheOption.OnLoad;
                    fallbackBitmap.UriSource = fallbackUri;
                    fallbackBitmap.EndInit();
                    fallbackBitmap.Freeze();
                    return fallbackBitmap;
                }
                catch
                {
                    // Any failure at any step makes the icon disappear rather than break the
                    // binding.
                    return null;
                }
            }
        }

        /// <summary>
        /// 窗口宽度（属性）
        /// </summary>
        public double Width
        {
            // Hides Window.Width and is backed by _config.Width, the same storage as PopupWidth.
            // The setter notifies only "Width", so bindings on PopupWidth are not told about the
            // change.
            get => _config.Width;
            set
            {
                _config.Width = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Width)));
            }
        }

        /// <summary>
        /// 窗口高度（属性）
        /// </summary>
        public double Height
        {
            get => _config.Height;
            set
            {
                _config.Height = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Height)));
            }
        }

        /// <summary>
        /// 窗口初始宽度（与 Width 同一物理属性，保证 XAML 绑定与代码设置一致）
        /// </summary>
        public double PopupWidth
        {
            // Same value as Width, with its own change notification. AdjustWindowSize writes
            // through this property to raise "PopupWidth".
            get => _config.Width;
            set
            {
                _config.Width = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PopupWidth)));
            }
        }

        /// <summary>
        /// 窗口初始高度（与 Height 同一物理属性，保证 XAML 绑定与代码设置一致）
        /// </summary>
        public double PopupHeight
        {
            // Mirrors PopupWidth for height, stored in _config.Height and notified as
            // "PopupHeight".
            get => _config.Height;
            set
            {
                _config.Height = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PopupHeight)));
            }
        }

        /// <summary>
        /// 窗口最小宽度
        /// </summary>
        public double MinWidth
        {
            // The Min and Max properties below hide Window's own and are read from config.
            // AdjustWindowSize and the edge drag both clamp with them after applying any
            // auto-resize bounds.
            get => _config.MinWidth;
            set
            {
                _config.MinWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MinWidth)));
            }
        }

        /// <summary>
        /// 窗口最大宽度
        /// </summary>
        public double MaxWidth
        {
            get => _config.MaxWidth;
            set
            {
                _config.MaxWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaxWidth)));
            }
        }

        /// <summary>
        /// 窗口最小高度
        /// </summary>
        public double MinHeight
        {
            get => _config.MinHeight;
            set
            {
                _config.MinHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MinHeight)));
            }
        }

        /// <summary>
        /// 窗口最大高度
        /// </summary>
        public double MaxHeight
        {
            get => _config.MaxHeight;
            set
            {
                _config.MaxHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaxHeight)));
            }
        }

        /// <summary>
        /// 是否启用内容自动调整窗口大小
        /// </summary>
        public bool AutoResizeEnabled
        {
            // When false, resize messages are still consumed for their title, but no size change
            // happens.
            get => _config.AutoResizeEnabled;
            set
            {
                _config.AutoResizeEnabled = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AutoResizeEnabled)));
            }
        }

        /// <summary>
        /// 自动调整窗口大小的方向
        /// </summary>
        public AutoResizeMode AutoResizeMode
        {
            // Selects which axes AdjustWindowSize may change: Width, Height or Both. A requested
            // value on an axis that is not selected is ignored.
            get => _config.AutoResizeMode;
            set
            {
                _config.AutoResizeMode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AutoResizeMode)));
            }
        }

        /// <summary>
        /// 自动调整时的最大宽度
        /// </summary>
        public double? MaxAutoWidth
        {
            // The nullable auto bounds mean "no limit" when null. They are applied before the
            // window's own Min and Max, so the window limits have the last word.
            get => _config.MaxAutoWidth;
            set
            {
                _config.MaxAutoWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaxAutoWidth)));
            }
        }

        /// <summary>
        /// 自动调整时的最大高度
        /// </summary>
        public double? MaxAutoHeight
        {
            get => _config.MaxAutoHeight;
            set
            {
                _config.MaxAutoHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaxAutoHeight)));
            }
        }

        /// <summary>
        /// 自动调整时的最小宽度
        /// </summary>
        public double? MinAutoWidth
        {
            get => _config.MinAutoWidth;
            set
            {
                _config.MinAutoWidth = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MinAutoWidth)));
            }
        }

        /// <summary>
        /// 自动调整时的最小高度
        /// </summary>
        public double? MinAutoHeight
        {
            get => _config.MinAutoHeight;
            set
            {
                _config.MinAutoHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MinAutoHeight)));
            }
        }

        /// <summary>
        /// 是否显示最小化按钮
        /// </summary>
        public bool ShowMinimizeButton
        {
            get => _config.ShowMinimizeButton;
            set
            {
                _config.ShowMinimizeButton = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowMinimizeButton)));
            }
        }

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        public bool ShowCloseButton
        {
            get => _config.ShowCloseButton;
            set
            {
                _config.ShowCloseButton = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowCloseButton)));
            }
        }

        /// <summary>
        /// 调整大小模式
        /// </summary>
        public ResizeMode ResizeMode
        {
            // Read-only and derived from CanResize. It hides Window.ResizeMode for bindings
            // against this instance.
            get => _config.CanResize ? ResizeMode.CanResize : ResizeMode.NoResize;
        }

        /// <summary>
        /// CEF WebBrowser控件（动态创建，只有在需要时才初始化）
        /// </summary>
        private ChromiumWebBrowser WebBrowser
        {
            // Throws until InitializeWebBrowser has run, and again after Closing nulls the field.
            // SendToWeb, ExecuteScript and EvaluateScriptAsync read it outside their try blocks,
            // so callers must wait until the browser exists.
            get
            {
                if (_webBrowser == null)
                {
                    throw new InvalidOperationException("WebBrowser 尚未初始化");
                }
                return _webBrowser;
            }
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Registers with the plugin manager first, so the window is known to it even if CEF
            // later fails to start.
            ApplyWindowCornerRadius();

            // 将当前窗口自动注册到 LoginPluginManager（自动管理，用户无需手动注册）
            try { LoginPluginManager.Instance?.RegisterCefWindow(this); } catch (Exception ex) { LoggingHelper.LogInfo($"[CustomizablePopupWindow] Failed to register to manager: {ex.Message}"); }

            // 触发标题相关属性变化通知以确保绑定正常工作
            try
            {
                // Re-raises Title and the popup size properties so that bindings read the final
                // config values after loading.
                if (_config != null)
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PopupWidth)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PopupHeight)));
                    
                    // 确保Title绑定生效（通过配置设置初始标题）
                    if (!string.IsNullOrWhiteSpace(_config.Title))
                    {
                        // Pushes the config title into base.Title. By now SourceInitialized has
                        // already added the identifier prefix to _config.Title, so the native
                        // caption carries the prefix.
                        this.SetConfigTitle(_config.Title);
                    }
                }
            }
            catch { /* 忽略绑定刷新失败 */ }

            // 在窗口加载完成后异步检查并初始化CEF
            Dispatcher.InvokeAsync(async () =>
            {
                // Runs after the Loaded handlers return. A timeout or a creation failure is caught
                // here, and the window stays open without a page.
                try
                {
                    // 等待CEF初始化完成
                    await WaitForCefInitializationAsync();
                    
                    // 初始化WebBrowser控件（只有在CEF完全初始化后才创建）
                    InitializeWebBrowser();
                }
                catch (Exception ex)
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] CEF initialization failed: {ex.Message}");
                    // 显示错误信息给用户
                    ShowError($"浏览器初始化失败: {ex.Message}");
                }
            });
        }

        // 异步等待CEF初始化完成
        private async Task WaitForCefInitializationAsync()
        {
            // 最多等待10秒
            var startTime = DateTime.Now;
            // A null IsInitialized counts as not ready. The check runs every 100 ms. If CEF
            // becomes ready after about 350 ms, the loop runs about four times.
            while (!Cef.IsInitialized.GetValueOrDefault())
            {
                // The elapsed time is checked before each delay, so the timeout fires on the first
                // check after 10 seconds have passed, somewhat over 10 seconds in practice.
                if ((DateTime.Now - startTime).TotalMilliseconds > 10000)
                {
                    throw new TimeoutException("CEF初始化超时");
                }
                
                // 等待100ms后检查
                await Task.Delay(100);
            }
            
            // Elapsed time is logged in milliseconds, including any polling delay.
            LoggingHelper.LogInfo($"[CustomizablePopupWindow] CEF initialization complete, took: {(DateTime.Now - startTime).TotalMilliseconds}ms");
        }

        // 初始化WebBrowser控件（只有在CEF初始化完成后才能调用）
        private void InitializeWebBrowser()
        {
            // Must run on the UI thread after WaitForCefInitializationAsync. It reuses an existing
            // control if one exists, but attaches the handlers and events again on every call.
            try
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Starting browser control initialization...");
                
                // 检查CEF是否已初始化（双重检查）
                if (!Cef.IsInitialized.GetValueOrDefault())
                {
                    throw new InvalidOperationException("CEF尚未初始化完成");
                }
                
                // 动态创建ChromiumWebBrowser控件
                if (_webBrowser == null)
                {
                    // Created here rather than in XAML, so CEF is not touched until it is ready.
                    // WebBrowserContainer hosts the control.
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Dynamically creating ChromiumWebBrowser...");
                    _webBrowser = new ChromiumWebBrowser();
                    WebBrowserContainer.Content = _webBrowser;
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] ChromiumWebBrowser created successfully");
                }
                
                // 将处理类应用于WebBrowser
                WebBrowser.RequestHandler = _requestHandler;
                // Handlers are attached before Address is set, so the first navigation already
                // goes through them.
                WebBrowser.LifeSpanHandler = _lifeSpanHandler;
                
                // 加载状态事件
                WebBrowser.FrameLoadEnd += OnFrameLoadEnd;
                // Load errors go to OnLoadError. Aborted loads there only feed the utoken cache.
                WebBrowser.LoadError += OnLoadError;
                
                // 添加JavaScript消息监听 - 接收来自Web页面的postMessage
                WebBrowser.JavascriptMessageReceived += OnJavascriptMessageReceived;
                
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Browser initialization complete");
                
                // 只有在CEF初始化成功后才设置Address属性
                if (!string.IsNullOrEmpty(_config.Url))
                {
                    // If _config.Url is empty, the browser exists but loads nothing until
                    // ReloadWithUrl is called.
                    WebBrowser.Address = _config.Url;
                    WebBrowser.Visibility = Visibility.Visible;
                    LoggingHelper.LogInfo("[CustomizablePopupWindow] Browser address set");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Browser initialization failed: {ex.Message}");
                // Rethrown so the caller in OnWindowLoaded logs the failure through ShowError.
                throw;
            }
        }

        // 页面加载结束
        private void OnFrameLoadEnd(object? sender, FrameLoadEndEventArgs e)
        {
            // Only main-frame loads continue. Iframe loads do not refresh the title, inject CSS or
            // trigger recovery.
            if (!e.Frame.IsMain) return;

            // Recovery runs before anything else. When a reload is queued, title and CSS work is
            // skipped because the page is about to be replaced.
            if (TryRecoverThirdPartyCallbackUrl(e.Url, allowReload: true))
            {
                return;
            }

            // Marshals to the UI thread, where WebBrowser and the title update are used.
            Dispatcher.Invoke(() =>
            {
                // 获取页面标题
                LoadPageTitleAsync();
                
                // 隐藏右侧滚动条（注入CSS）
                string js = @"
            (function() {
                var style = document.createElement('style');
                style.id = 'cef-scrollbar-remover';
                style.textContent = `
                html, body {
                    scrollbar-width: none !important;
                }
                html::-webkit-scrollbar, body::-webkit-scrollbar, *::-webkit-scrollbar {
                    display: none !important;
                    width: 0 !important;
                    height: 0 !important;
                }
                `;
                document.head.appendChild(style);
            })();
        ";
                // Every main-frame load brings a new document, so the style that hides scrollbars
                // is injected again each time.
                WebBrowser.ExecuteScriptAsync(js);
                
                // 如果启用了自动调整大小，不注入任何JavaScript，只等待页面主动发送尺寸
                if (!_config.AutoResizeEnabled)
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Auto-resize is disabled");
                }
            });
        }
        
        /// <summary>
        /// 异步获取并更新页面标题
        /// </summary>
        private async void LoadPageTitleAsync()
        {
            // Async void, so every exception is caught here. Awaiting document.title happens after
            // the load, and a blank title leaves the current one unchanged.
            try
            {
                // 获取页面标题
                var titleResponse = await WebBrowser.EvaluateScriptAsync("document.title");
                
                // A failed evaluation or a null result is ignored, and the window keeps its title.
                if (titleResponse.Success && titleResponse.Result != null)
                {
                    string pageTitle = titleResponse.Result.ToString();
                    
                    if (!string.IsNullOrWhiteSpace(pageTitle))
                    {
                        // Sets the window title and then raises PageTitleChanged with the same
                        // text, so subscribers can mirror it.
                        Dispatcher.Invoke(() =>
                        {
                            // 使用网页标题设置窗口标题
                            this.SetWebTitle(pageTitle);
                            
                            // 触发自动更新标题的属性变化通知
                            PageTitleChanged?.Invoke(pageTitle);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Failed to get page title: {ex.Message}");
            }
        }

        // 加载错误
        private void OnLoadError(object? sender, LoadErrorEventArgs e)
        {
            // The failed URL is logged without its query, so tokens are not written to the log.
            LoggingHelper.LogInfo($"[CustomizablePopupWindow] Page load error - URL: {e.FailedUrl?.Split('?')[0]}, error code: {e.ErrorCode}");

            // -3 (Aborted): 请求被取消/中止
            // 这通常发生在OAuth重定向或页面导航被新请求打断时
            // 对于OAuth回调URL，应该忽略这种错误，因为页面可能会继续重定向
            if (e.ErrorCode == CefErrorCode.Aborted)
            {
                // An aborted load is often a redirect being replaced. If it carried utoken, the
                // token is cached for a later callback, but no reload is started here.
                TryRecoverThirdPartyCallbackUrl(e.FailedUrl, allowReload: false);
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Ignoring cancelled request: {e.FailedUrl?.Split('?')[0]}");
                // 不显示错误，让页面有机会完成重定向
            }
            else
            {
                // 其他错误才显示给用户
                Dispatcher.Invoke(() =>
                {
                    // Any other error code goes to ShowError, which only writes to the log.
                    ShowError($"页面加载失败 (错误码: {e.ErrorCode})");
                });
            }
        }

        // 接收来自JavaScript的消息
        private void OnJavascriptMessageReceived(object? sender, JavascriptMessageReceivedEventArgs e)
        {
            try
            {
                var messageString = e.Message?.ToString();
                if (!string.IsNullOrEmpty(messageString) || messageString != null)
                {
                    // 记录消息长度与首部内容，避免输出过长
                    var preview = messageString?.Contains("utoken") == true ? "[redacted]" : messageString?.Length > 200 ? messageString.Substring(0, 200) + "..." : messageString;
                    // Any message containing "utoken" is logged as "[redacted]". Other messages
                    // are cut to 200 characters plus "...", so a 500-character message logs its
                    // first 200.
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] JavascriptMessageReceived (length={messageString?.Length}): {preview}");
                    
                    // 特别记录登录消息
                    if (messageString != null && messageString.Contains("\"type\":\"login\""))
                    {
                        // This check is a substring test on compact JSON. A message written as
                        // "type": "login" with spaces is not matched here, though it is still
                        // handled below.
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] FULL LOGIN MESSAGE received, delegating to HandleWebMessage");
                    }
                    
                    // 仅在消息包含调整大小相关键或显式的尺寸报告时记录一次
                    if (messageString != null && (messageString.Contains("autoResize") || messageString.Contains("contentSize") || messageString.Contains("contentHeight")))
                    {
                        // Resize-related messages are logged in full, to follow content-size
                        // reports.
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] Detected resize message: {messageString}");
                    }

                    // Routes every message, of any format, into the single dispatch chain.
                    HandleWebMessage(messageString ?? string.Empty);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] OnJavascriptMessageReceived error: {ex.Message}");
            }
        }
        
        /// <summary>
        /// 处理Web消息的统一入口
        /// </summary>
        private void HandleWebMessage(string message)
        {
            // 1. 尝试处理国家/语言变更消息
            if (HandleCountryChangedMessage(message))
            {
                // Handlers are tried in a fixed order, and the first to claim a message ends the
                // chain. {"type":"close"} passes country, resize, login and logout and is handled
                // in step 4.
                return;
            }
            
            // 2. 尝试处理自动调整大小消息
            if (HandleAutoResizeMessage(message))
            {
                return;
            }
            
            // 3. 尝试处理登录相关消息（login, loginError, loginCancel）
            if (HandleLoginMessages(message))
            {
                return;
            }

            // 3.1 尝试处理退出登录消息 - 转发到JaldaRa.XP
            if (HandleLogoutMessage(message))
            {
                return;
            }
            
            // 4. 尝试处理对象类型消息 { type: 'close' }
            if (message.StartsWith("{"))
            {
                try
                {
                    // Malformed JSON lands in the empty catch, and the message still reaches
                    // PostMessageHandler.
                    using var doc = JsonDocument.Parse(message);
                    var root = doc.RootElement;
                    
                    // 处理 { type: 'close' } 消息
                    if (root.TryGetProperty("type", out var messageTypeProp))
                    {
                        // GetString throws for a non-string type field, and that is caught the
                        // same way as a parse error.
                        string messageType = messageTypeProp.GetString();
                        if (messageType == "close")
                        {
                            LoggingHelper.LogInfo($"[CustomizablePopupWindow] Handling close message, closing self");
                            // Invoke keeps Close on the UI thread. Closing then disposes the
                            // browser that sent the message.
                            this.Dispatcher.Invoke(() => Close());
                            return;
                        }
                    }
                }
                catch
                {
                    // 解析失败，继续处理
                }
            }
            
            // 5. 转交PostMessageHandler处理其他类型的消息（file_*等）
            if (_postMessageHandler != null)
            {
                // Receives everything no earlier step claimed, such as file_* messages.
                _postMessageHandler.HandleWebMessage(message);
            }
            else
            {
                if (WebMessageProtocol.TryGetMessageType(message, out var messageType) &&
                    WebMessageProtocol.IsFileMessage(messageType))
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Handling file message without handler: {messageType}");
                    LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                }
                else
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] No PostMessageHandler associated, ignoring message: {message}");
                }
            }
        }

        /// <summary>
        /// 处理退出登录消息，并转发给JaldaRa.XP插件
        /// </summary>
        /// <param name="message">Web消息</param>
        /// <returns>是否处理了消息</returns>
        private bool HandleLogoutMessage(string message)
        {
            // The type must be "logout", ignoring case. Once matched, the message is consumed even
            // when MessageCenter is null, so it never reaches later handlers.
            if (!WebMessageProtocol.TryGetMessageType(message, out var messageType) ||
                !string.Equals(messageType, "logout", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (MessageCenter == null)
            {
                LoggingHelper.LogWarning("[CustomizablePopupWindow] Received logout from web, but MessageCenter is null");
                return true;
            }

            // Forwards the logout through MessageCenter, with the sender name given as
            // "CustomizablePopupWindow".
            JaldaraMessageBridge.TrySendLogout(MessageCenter, "CustomizablePopupWindow");

            return true;
        }

        /// <summary>
        /// A country_changed message is consumed whatever happens next. A missing, non-string or
        /// blank country, a MessageCenter without IWebCountryReceiver, or an exception all still
        /// return true.
        /// </summary>
        private bool HandleCountryChangedMessage(string message)
        {
            if (!WebMessageProtocol.TryGetMessageType(message, out var messageType) ||
                !string.Equals(messageType, "country_changed", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                using var doc = JsonDocument.Parse(message);
                if (!doc.RootElement.TryGetProperty("country", out var countryElement) ||
                    countryElement.ValueKind != JsonValueKind.String)
                {
                    LoggingHelper.LogWarning("[CustomizablePopupWindow] country_changed message missing country");
                    return true;
                }

                var country = countryElement.GetString();
                if (string.IsNullOrWhiteSpace(country))
                {
                    LoggingHelper.LogWarning("[CustomizablePopupWindow] country_changed message contains empty country");
                    return true;
                }

                // Only a MessageCenter implementing IWebCountryReceiver can receive the change.
                // Any other object only causes a warning.
                if (MessageCenter is not IWebCountryReceiver receiver)
                {
                    LoggingHelper.LogWarning("[CustomizablePopupWindow] MessageCenter does not implement IWebCountryReceiver");
                    return true;
                }

                var appliedCountry = country!;
                receiver.UpdateCountryFromWeb(appliedCountry);
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] country_changed applied: {appliedCountry}");
            }
            catch (Exception ex)
            {
                LoggingHelper.LogError($"[CustomizablePopupWindow] country_changed handling error: {ex.Message}", ex);
            }

            return true;
        }
        
        /// <summary>
        /// 处理登录相关消息（login, loginError, loginCancel）
        /// </summary>
        private bool HandleLoginMessages(string message)
        {
            // Type names here match exactly and are case-sensitive, unlike the logout and country
            // checks. JSON parse errors return false so the chain goes on.
            try
            {
                if (message.StartsWith("{"))
                {
                    using var doc = JsonDocument.Parse(message);
                    var root = doc.RootElement;
                    
                    if (root.TryGetProperty("type", out var messageTypeProp))
                    {
                        string messageType = messageTypeProp.GetString();
                        
                        if (messageType == "login")
                        {
                            // HandleLoginMessage is async void. It reads every JsonElement before
                            // its first await, which happens while this method's JsonDocument is
                            // still alive. The document is disposed when this method returns.
                            HandleLoginMessage(root);
                            return true;
                        }
                        else if (messageType == "loginError")
                        {
                            // A missing or null message field becomes "登录失败". A non-string message
                            // field throws and the whole message falls through as unhandled.
                            string errorMsg = root.TryGetProperty("message", out var msgProp) 
                                ? msgProp.GetString() ?? "登录失败" 
                                : "登录失败";
                            OnLoginError?.Invoke(errorMsg);
                            return true;
                        }
                        else if (messageType == "loginCancel")
                        {
                            // 用户取消登录时，Web层会发送此消息
                            // 设置登录完成状态为true（虽然未登录成功，但逻辑上应"完成"操作）
                            SetLoginCompleted(true);
                            // Marks the popup completed before raising the cancel event, so a late
                            // login message is ignored. Then the window closes.
                            OnLoginCancel?.Invoke();
                            Dispatcher.Invoke(() => Close());
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessages error: {ex.Message}");
            }
            
            return false;
        }

        /// <summary>
        /// 处理登录成功消息
        /// </summary>
        private async void HandleLoginMessage(JsonElement root)
        {
            try
            {
                // Duplicate login messages (a page posting twice, or a login after a cancel) stop
                // here.
                if (IsLoginCompleted())
                {
                    LoggingHelper.LogInfo("[CustomizablePopupWindow] HandleLoginMessage ignored: login already completed");
                    return;
                }
                LoggingHelper.LogInfo("[CustomizablePopupWindow] HandleLoginMessage called");

                // 记录收到的登录消息（下面会解包 data 信封）
                try
                {
                    // Only the length is logged, because the raw message contains the token.
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Raw login message (original) received, length={root.GetRawText().Length}");
                }
                catch { }

                // 支持两种外层包裹: 直接的键或者 data 信封（容错）
                try
                {
                    // Unwraps a single level: a "data" object first, otherwise a "payload" object.
                    // Non-object values are left alone and the root is read directly.
                    if (root.TryGetProperty("data", out var dataProp) && dataProp.ValueKind == JsonValueKind.Object)
                    {
                        LoggingHelper.LogInfo("[CustomizablePopupWindow] Unwrapping 'data' envelope in HandleLoginMessage");
                        root = dataProp;
                    }
                    else if (root.TryGetProperty("payload", out var payloadProp) && payloadProp.ValueKind == JsonValueKind.Object)
                    {
                        LoggingHelper.LogInfo("[CustomizablePopupWindow] Unwrapping 'payload' envelope in HandleLoginMessage");
                        root = payloadProp;
                    }
                }
                catch { }

                // A missing or null utoken becomes an empty string. A TokenResult is still built
                // with an empty AccessToken.
                string utoken = root.TryGetProperty("utoken", out var utokenElement) 
                    ? utokenElement.GetString() ?? string.Empty 
                    : string.Empty;
                    
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Got utoken (length={utoken.Length})");

                var tokenResult = new TokenResult
                {
                    AccessToken = utoken,
                    ExpiresIn = 3600,
                    RefreshToken = string.Empty
                };

                // 解析公司信息 - 在invoke前预先解析，避免跨线程访问JsonElement
                if (root.TryGetProperty("company", out var companyInfoElement) && companyInfoElement.ValueKind != JsonValueKind.Null)
                {
                    // A company object is created whenever the field is present and not null, even
                    // if no sub-field parses.
                    tokenResult.Company = new CompanyInfo();
                    // companyId is taken only when it is a number that fits Int32. For status,
                    // role and endTime the Try methods are called directly, and a non-numeric JSON
                    // kind makes them throw, which ends in OnLoginError.
                    if (companyInfoElement.TryGetProperty("companyId", out var companyIdEl) && companyIdEl.ValueKind == JsonValueKind.Number && companyIdEl.TryGetInt32(out int companyIdValue))
                    {
                        tokenResult.Company.CompanyId = companyIdValue;
                    }
                    if (companyInfoElement.TryGetProperty("companyName", out var companyNameEl))
                    {
                        tokenResult.Company.CompanyName = companyNameEl.GetString() ?? string.Empty;
                    }
                    if (companyInfoElement.TryGetProperty("status", out var statusEl) && statusEl.TryGetInt32(out int statusValue))
                    {
                        tokenResult.Company.CompanyStatus = statusValue;
                    }
                    if (companyInfoElement.TryGetProperty("role", out var roleEl) && roleEl.TryGetInt32(out int roleValue))
                    {
                        tokenResult.Company.Role = roleValue;
                    }
                    if (companyInfoElement.TryGetProperty("endTime", out var endTimeEl) && endTimeEl.TryGetInt64(out long endTimeValue))
                    {
                        tokenResult.Company.EndTime = endTimeValue;
                    }
                }

                // 解析存储信息
                if (root.TryGetProperty("storage", out var storageInfoElement) && storageInfoElement.ValueKind != JsonValueKind.Null)
                {
                    // Storage values are read as doubles. The same direct Try calls throw on a
                    // non-numeric kind.
                    tokenResult.Storage = new StorageInfo();
                    if (storageInfoElement.TryGetProperty("total", out var totalEl) && totalEl.TryGetDouble(out double totalValue))
                    {
                        tokenResult.Storage.Total = totalValue;
                    }
                    if (storageInfoElement.TryGetProperty("surplus", out var surplusEl) && surplusEl.TryGetDouble(out double surplusValue))
                    {
                        tokenResult.Storage.Surplus = surplusValue;
                    }
                    if (storageInfoElement.TryGetProperty("used", out var usedEl) && usedEl.TryGetDouble(out double usedValue))
                    {
                        tokenResult.Storage.Used = usedValue;
                    }
                    if (storageInfoElement.TryGetProperty("free", out var freeEl) && freeEl.TryGetDouble(out double freeValue))
                    {
                        tokenResult.Storage.Free = freeValue;
                    }
                }

                //解析用户信息 - user字段包含完整的用户信息
                if ((root.TryGetProperty("user", out var userElement) && userElement.ValueKind != JsonValueKind.Null) ||
                    (root.TryGetProperty("userInfo", out userElement) && userElement.ValueKind != JsonValueKind.Null))
                {
                    // "user" is preferred. "userInfo" is used when "user" is missing or null. The
                    // whole user object is logged here.
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Parsing user info from: {userElement.ToString()}");
                    tokenResult.User = new UserInfo();

                    // 基本字段解析
                    if (userElement.TryGetProperty("id", out var userIdEl) && userIdEl.TryGetInt32(out int userIdValue))
                    {
                        tokenResult.User.Id = userIdValue;
                    }
                    if (userElement.TryGetProperty("name", out var userNameEl))
                    {
                        tokenResult.User.Name = userNameEl.GetString() ?? string.Empty;
                    }
                    if (userElement.TryGetProperty("nickName", out var nickNameEl))
                    {
                        tokenResult.User.NickName = nickNameEl.GetString() ?? string.Empty;
                    }
                    if (userElement.TryGetProperty("email", out var emailEl))
                    {
                        tokenResult.User.Email = emailEl.GetString() ?? string.Empty;
                    }
                    if (userElement.TryGetProperty("favicon", out var faviconEl))
                    {
                        tokenResult.User.Favicon = faviconEl.GetString() ?? string.Empty;
                    }
                    if (userElement.TryGetProperty("level", out var levelEl) && levelEl.TryGetInt32(out int levelValue))
                    {
                        tokenResult.User.Level = levelValue;
                    }
                    if (userElement.TryGetProperty("score", out var scoreEl) && scoreEl.TryGetInt32(out int scoreValue))
                    {
                        tokenResult.User.Score = scoreValue;
                    }

                    // 解析扩展字段（可选）
                    if (userElement.TryGetProperty("trialType", out var trialTypeEl) && trialTypeEl.TryGetInt32(out int trialTypeValue))
                        tokenResult.User.TrialType = trialTypeValue;
                    // sex accepts a JSON number or a numeric string, so both 1 and "1" give 1.
                    // Other kinds are skipped.
                    if (userElement.TryGetProperty("sex", out var sexEl))
                    {
                        if (sexEl.ValueKind == JsonValueKind.Number && sexEl.TryGetInt32(out int sv))
                            tokenResult.User.Sex = sv;
                        else if (sexEl.ValueKind == JsonValueKind.String && int.TryParse(sexEl.GetString(), out int ps))
                            tokenResult.User.Sex = ps;
                    }
                    if (userElement.TryGetProperty("authStatus", out var authSEl) && authSEl.TryGetInt32(out int authSV))
                        tokenResult.User.AuthStatus = authSV;
                    if (userElement.TryGetProperty("vipType", out var vipTEl) && vipTEl.TryGetInt32(out int vipTV))
                        tokenResult.User.VipType = vipTV;
                    if (userElement.TryGetProperty("updateTime", out var utEl))
                        tokenResult.User.UpdateTime = utEl.GetString() ?? string.Empty;
                    if (userElement.TryGetProperty("accountType", out var accountTypeEl))
                        tokenResult.User.AccoutType = accountTypeEl.GetString() ?? string.Empty;
                    if (userElement.TryGetProperty("lastLoginTime", out var lltEl))
                        tokenResult.User.LastLoginTime = lltEl.GetString() ?? string.Empty;
                    if (userElement.TryGetProperty("trialName", out var tnEl))
                        tokenResult.User.TrialName = tnEl.GetString() ?? string.Empty;
                    if (userElement.TryGetProperty("isActivate", out var iaEl) && iaEl.TryGetInt32(out int iaV))
                        tokenResult.User.IsActivate = iaV;
                    if (userElement.TryGetProperty("registerDate", out var rdEl))
                        tokenResult.User.RegisterDate = rdEl.GetString() ?? string.Empty;
                    if (userElement.TryGetProperty("unionId", out var uiEl))
                        tokenResult.User.UnionId = uiEl.GetString() ?? string.Empty;

                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] User parsed: id={tokenResult.User.Id}, name={tokenResult.User.Name}, email={tokenResult.User.Email}");
                }
                else
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] No valid user/userInfo field found in message");
                }

                // 解析 userLinks（fastView 与 cad365）
                if (root.TryGetProperty("userLinks", out var ulEl) && ulEl.ValueKind != JsonValueKind.Null && tokenResult.User != null)
                {
                    // Links are parsed only when a user object was parsed. Without one, userLinks
                    // is ignored.
                    tokenResult.User.UserLinks = new UserLinks();
                    // Both the "fastView" and "fastview" spellings are accepted. The value must be
                    // a string.
                    if ((ulEl.TryGetProperty("fastView", out var fvEl) || ulEl.TryGetProperty("fastview", out fvEl)) && fvEl.ValueKind == JsonValueKind.String)
                        tokenResult.User.UserLinks.FastView = fvEl.GetString() ?? string.Empty;
                    if (ulEl.TryGetProperty("cad365", out var c365Arr) && c365Arr.ValueKind == JsonValueKind.Array)
                    {
                        tokenResult.User.UserLinks.Cad365 = new System.Collections.Generic.List<Cad365CompanyInfo>();
                        foreach (var item in c365Arr.EnumerateArray())
                        {
                            var info = new Cad365CompanyInfo();
                            // Each cad365 entry takes only the fields whose JSON kind matches and
                            // keeps defaults for the rest. The entry is added even if every field
                            // is missing.
                            if (item.TryGetProperty("id", out var ci) && ci.ValueKind == JsonValueKind.Number) info.Id = ci.GetInt64();
                            if ((item.TryGetProperty("isCurrent", out var cur) || item.TryGetProperty("iscurrent", out cur)) && cur.ValueKind == JsonValueKind.Number) info.IsCurrent = cur.GetInt32();
                            if (item.TryGetProperty("name", out var cn) && cn.ValueKind == JsonValueKind.String) info.Name = cn.GetString() ?? string.Empty;
                            if (item.TryGetProperty("conver", out var co) && co.ValueKind == JsonValueKind.String) info.Conver = co.GetString() ?? string.Empty;
                            if (item.TryGetProperty("link", out var lk) && lk.ValueKind == JsonValueKind.String) info.Link = UrlHelper.ToAbsoluteUrl(lk.GetString(), GetConfiguredBaseUrl());
                            if (item.TryGetProperty("hasSwitchCompany", out var hs) && (hs.ValueKind == JsonValueKind.True || hs.ValueKind == JsonValueKind.False)) info.HasSwitchCompany = hs.GetBoolean();
                            tokenResult.User.UserLinks.Cad365.Add(info);
                        }
                    }
                    
                    // 解析userCenter和cad365RegisterUrl
                    if ((ulEl.TryGetProperty("usercenter", out var ucEl) || ulEl.TryGetProperty("userCenter", out ucEl)) && ucEl.ValueKind == JsonValueKind.String)
                        tokenResult.User.UserLinks.UserCenter = ucEl.GetString() ?? string.Empty;
                    // ucEl is reused for the register URL, and both the camel-case and lower-case
                    // keys are tried.
                    if ((ulEl.TryGetProperty("cad365RegisterUrl", out ucEl) || ulEl.TryGetProperty("cad365registerurl", out ucEl)) && ucEl.ValueKind == JsonValueKind.String)
                        tokenResult.User.UserLinks.Cad365RegisterUrl = ucEl.GetString() ?? string.Empty;
                        
                    // Logs the cad365 entry count, or 0 when no cad365 array was present.
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage: userLinks parsed, cad365 count={tokenResult.User.UserLinks.Cad365?.Count ?? 0}");
                }

                // 触发登录成功回调
                await Dispatcher.InvokeAsync(async () =>
                {
                    // 设置登录结果
                    SetLoginResult(tokenResult);
                    // The result and the completed flag are set on the UI thread before saving and
                    // before any event, so re-entrant messages are already rejected.
                    SetLoginCompleted(true);
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage login successful, user: {tokenResult.User?.Name}");
                    
                    // 保存登录凭证（如果SessionManager被设置）
                    ISessionManager? sessionManager = _sessionManager ?? LoginPluginManager.Instance?.SessionManager;
                    // Prefers the session manager from the constructor, then the plugin manager's.
                    // When neither exists, nothing is saved but the events still fire.
                    if (sessionManager != null)
                    {
                        try
                        {
                            // OnLoginSuccess fires after the save attempt finishes, whether it
                            // returned false or threw.
                            bool saved = await sessionManager.HandleLoginSuccessAsync(tokenResult);
                            if (saved)
                            {
                                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Login credentials saved");
                            }
                            else
                            {
                                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Failed to save login credentials");
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggingHelper.LogInfo($"[CustomizablePopupWindow] Error occurred while saving login credentials: {ex.Message}");
                        }
                    }
                    else
                    {
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] SessionManager not provided, login credentials not saved");
                    }
                    
                    // 触发OnLoginSuccess回调
                    OnLoginSuccess?.Invoke(tokenResult);

                    // 向JaldaRa发送登录成功消息
                    SendLoginSuccessToJaldara(tokenResult.User);
                    
                    // 如果有父窗口，逐层关闭父窗口
                    // 情况1：弹窗中打开弹窗 - 子窗口和父弹窗都关闭
                    if (_parentLoginWindow != null)
                    {
                        // Parents are checked in order: login window, then parent popup, then
                        // none. The two constructors set at most one of the two parent fields.
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage: Parent window is WebLoginWindow, closing self and parent window");
                        // The parent login window gets the same result and completed flag before
                        // it is closed, so its own close handling can see the login.
                        _parentLoginWindow.SetLoginResult(tokenResult);
                        _parentLoginWindow.SetLoginCompleted(true);
                        
                        // 关闭自身
                        this.Close();
                        
                        // 关闭父窗口
                        _parentLoginWindow.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                // Closed through the parent's dispatcher. A failure is logged and
                                // does not undo the close of this popup.
                                _parentLoginWindow.Close();
                            }
                            catch (Exception parentEx)
                            {
                                LoggingHelper.LogError($"[CustomizablePopupWindow] Error closing parent WebLoginWindow: {parentEx.Message}", parentEx);
                            }
                        });
                    }
                    else if (_parentPopupWindow != null)
                    {
                        // This child closes, and the parent popup stays open.
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage: Parent window is CustomizablePopupWindow, closing self and notifying parent to refresh");
                        
                        // 关闭自身（子窗口）
                        this.Close();
                        
                        // 通知父弹窗刷新（但不关闭父弹窗，由168页面控制）
                        // 这样当前子弹窗关闭后，168页面会自动刷新当前打开的子弹窗
                        _parentPopupWindow.Dispatcher.Invoke(() =>
                        {
                            try
                            {
                                // 触发父弹窗刷新
                                _parentPopupWindow.OnLoginSuccess?.Invoke(tokenResult);
                                // Raises the parent popup's OnLoginSuccess with this child's
                                // result, so the parent's subscribers can refresh it.
                                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Parent CustomizablePopupWindow notified of login success");
                            }
                            catch (Exception parentEx)
                            {
                                LoggingHelper.LogError($"[CustomizablePopupWindow] Error notifying parent popup: {parentEx.Message}", parentEx);
                            }
                        });
                    }
                    else
                    {
                        // 没有父窗口
                        if (AutoCloseOnLogin)
                        {
                            // Top-level popup with AutoCloseOnLogin set: the popup closes after
                            // the events.
                            LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage: No parent window and AutoCloseOnLogin=true, closing third-party login popup automatically");
                            this.Close();
                        }
                        else
                        {
                            // With AutoCloseOnLogin false the popup stays open. When a token
                            // arrived, the page is reloaded with it through ReloadWithNewToken.
                            LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage: No parent window and AutoCloseOnLogin=false, not closing automatically, waiting for external refresh");
                            // AutoCloseOnLogin=false 时，不自动关闭弹窗。
                            // 在当前 URL 中替换或追加 token 参数，确保页面能获取到新 token。
                            if (!string.IsNullOrEmpty(utoken))
                            {
                                // With an empty utoken the page is not reloaded at all.
                                LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage: Append token to current URL and refresh page");
                                ReloadWithNewToken(utoken);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Errors from before the first await, such as a JSON kind mismatch, are logged and
                // reported through OnLoginError with a localized prefix.
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleLoginMessage error: {ex.Message}");
                OnLoginError?.Invoke($"处理登录凭证失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 向JaldaRa发送登录成功消息
        /// </summary>
        private void SendLoginSuccessToJaldara(UserInfo? user)
        {
            try
            {
                // Nothing is forwarded when no user object was parsed or when MessageCenter has
                // not been set.
                if (user == null)
                {
                    LoggingHelper.LogWarning("[CustomizablePopupWindow] SendLoginSuccessToJaldara: user is null");
                    return;
                }

                object? messageCenter = this.MessageCenter;
                if (messageCenter == null)
                {
                    LoggingHelper.LogWarning("[CustomizablePopupWindow] MessageCenter is null, cannot send message to JaldaRa");
                    return;
                }

                JaldaraMessageBridge.TrySendLoginSuccess(messageCenter, user, "CustomizablePopupWindow");
            }
            catch (Exception ex)
            {
                LoggingHelper.LogError($"[CustomizablePopupWindow] SendLoginSuccessToJaldara error: {ex.Message}", ex);
            }
        }
        
        /// <summary>
        /// 处理窗口调整大小消息
        /// </summary>
        private bool HandleAutoResizeMessage(string message)
        {
            // Three formats are recognized: JSON with type "resize" or "autoResize",
            // "contentHeight:<n>", and "contentSize:<w>,<h>". A JSON resize message is consumed
            // even when auto-resize is off.
            try
            {
                // 检查消息格式 { type: 'resize', width: ..., height: ... }
                if (message.StartsWith("{"))
                {
                    using var doc = JsonDocument.Parse(message);
                    var root = doc.RootElement;
                    
                    if (root.TryGetProperty("type", out var typeProp))
                    {
                        string messageType = typeProp.GetString();
                        
        // Only these two type values are claimed. Any other JSON type is left for the later
        // handlers.
        if (messageType == "resize" || messageType == "autoResize")
                        {
                            int? width = null;
                            int? height = null;
                            
                            if (root.TryGetProperty("width", out var widthProp))
                            {
                                // GetInt32 throws for a fractional or non-number width such as
                                // 320.5. The catch then returns false, and the message continues
                                // down the chain.
                                width = widthProp.GetInt32();
                            }
                            
                            if (root.TryGetProperty("height", out var heightProp))
                            {
                                height = heightProp.GetInt32();
                            }

                            // 处理 title 字段（来自网页的 resize 消息）
                            if (root.TryGetProperty("title", out var titleProp))
                            {
                                // A non-blank title in a resize message sets the web title even
                                // when auto-resize is disabled.
                                string t = titleProp.GetString();
                                if (!string.IsNullOrWhiteSpace(t))
                                {
                                    // 使用新的统一标题设置方式
                                    SetWebTitle(t ?? string.Empty);
                                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Web title received: {t}");
                                }
                            }
                            
                            // AdjustWindowSize is called only when auto-resize is on and at least
                            // one dimension was sent.
                            if (AutoResizeEnabled && (width.HasValue || height.HasValue))
                            {
                                AdjustWindowSize(width, height);
                            }
                            
                            return true;
                        }
                    }
                }
                
                // 检查是否为内容高度消息（页面可以主动发送高度消息）
                if (AutoResizeEnabled && message.StartsWith("contentHeight:"))
                {
                    // "contentHeight:640" requests height 640 and leaves width alone. When
                    // auto-resize is off the prefix is not claimed and the method returns false.
                    if (int.TryParse(message.Substring("contentHeight:".Length), out var contentHeight))
                    {
                        AdjustWindowSize(null, contentHeight);
                        return true;
                    }
                }

                // 检查是否为内容尺寸消息
                if (AutoResizeEnabled && message.StartsWith("contentSize:"))
                {
                    // "contentSize:800,600" requests 800 by 600. Anything other than exactly two
                    // integer parts is not claimed.
                    var sizeInfo = message.Substring("contentSize:".Length);
                    var dimensions = sizeInfo.Split(',');
                    if (dimensions.Length == 2 && 
                        int.TryParse(dimensions[0], out var width) && 
                        int.TryParse(dimensions[1], out var height))
                    {
                        AdjustWindowSize(width, height);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] HandleAutoResizeMessage error: {ex.Message}");
            }
            return false;
        }
        
        /// <summary>
        /// 调整窗口大小
        /// </summary>
        private void AdjustWindowSize(int? requestedWidth, int? requestedHeight)
        {
            // Checked again because this method may be reached while AutoResizeEnabled is false.
            // Then nothing happens.
            if (!AutoResizeEnabled) return;
            
            Dispatcher.Invoke(() =>
            {
                try
                {
                    // 计算新的窗口大小
                    double newWidth = Width;
                    // Axes that are not selected or not requested keep their current config size.
                    double newHeight = Height;
                    
                    // 宽度调整
                    if ((AutoResizeMode == AutoResizeMode.Width || AutoResizeMode == AutoResizeMode.Both) && requestedWidth.HasValue)
                    {
                        // Example with MinAuto 300, MaxAuto 900, MinWidth 320 and MaxWidth 1200: a
                        // request of 1000 gives 900, and a request of 200 gives 300 and then 320,
                        // because the window minimum is applied last.
                        newWidth = requestedWidth.Value;
                        
                        // 应用自动调整的约束
                        if (MinAutoWidth.HasValue && newWidth < MinAutoWidth.Value)
                            newWidth = MinAutoWidth.Value;
                        if (MaxAutoWidth.HasValue && newWidth > MaxAutoWidth.Value)
                            newWidth = MaxAutoWidth.Value;
                        
                        // 应用窗口的约束
                        if (newWidth < MinWidth) newWidth = MinWidth;
                        if (newWidth > MaxWidth) newWidth = MaxWidth;
                    }
                    
                    // 高度调整
                    if ((AutoResizeMode == AutoResizeMode.Height || AutoResizeMode == AutoResizeMode.Both) && requestedHeight.HasValue)
                    {
                        // Height follows the same order: auto bounds first, then the window's
                        // MinHeight and MaxHeight.
                        newHeight = requestedHeight.Value;
                        
                        // 应用自动调整的约束
                        if (MinAutoHeight.HasValue && newHeight < MinAutoHeight.Value)
                            newHeight = MinAutoHeight.Value;
                        if (MaxAutoHeight.HasValue && newHeight > MaxAutoHeight.Value)
                            newHeight = MaxAutoHeight.Value;
                        
                        // 应用窗口的约束
                        if (newHeight < MinHeight) newHeight = MinHeight;
                        if (newHeight > MaxHeight) newHeight = MaxHeight;
                    }
                    
                    // 更新窗口大小
                    if (Math.Abs(newWidth - Width) > 1 || Math.Abs(newHeight - Height) > 1)
                    {
                        double oldWidth = Width;
                        double oldHeight = Height;
                        
                        // Changes of 1 unit or less are ignored per axis. From 640, a request of
                        // 641 does nothing and 642 is applied.
                        if (Math.Abs(newWidth - Width) > 1)
                        {
                            LoggingHelper.LogInfo($"[CustomizablePopupWindow] Setting PopupWidth to {newWidth}");
                            // Written through PopupWidth so the "PopupWidth" change notification
                            // is raised.
                            PopupWidth = newWidth;
                        }
                        if (Math.Abs(newHeight - Height) > 1)
                        {
                            LoggingHelper.LogInfo($"[CustomizablePopupWindow] Setting PopupHeight to {newHeight}");
                            PopupHeight = newHeight;
                        }

                        // Repositions the window after the size change, with false as the second
                        // argument.
                        LoginPluginManager.Instance?.PositionWindowOnJaldaraScreen(this, false);
                        
                        // 更新布局以确保窗口大小应用
                        this.UpdateLayout();
                        
                        // 再次检查PopupWidth和PopupHeight是否实际改变
                        double actualWidthAfterUpdate = this.ActualWidth;
                        double actualHeightAfterUpdate = this.ActualHeight;
                        
                        // Logs the old and new config sizes, then ActualWidth and ActualHeight
                        // after the layout pass, to compare the requested and rendered sizes.
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] Auto-resized from {oldWidth}x{oldHeight} to {newWidth}x{newHeight}");
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] Actual size after resize: {actualWidthAfterUpdate}x{actualHeightAfterUpdate}");
                        
                        // 强制刷新布局
                        this.InvalidateMeasure();
                        this.InvalidateArrange();
                        this.InvalidateVisual();
                        
                        // 再次更新布局
                        this.UpdateLayout();
                        
                        // 检查最终大小
                        double finalActualWidth = this.ActualWidth;
                        double finalActualHeight = this.ActualHeight;
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] Final size after full refresh: {finalActualWidth}x{finalActualHeight}");
                        
                        // 检查是否有绑定问题导致大小未改变
                        if (Math.Abs(finalActualWidth - newWidth) > 1 || Math.Abs(finalActualHeight - newHeight) > 1)
                        {
                            LoggingHelper.LogInfo($"[CustomizablePopupWindow] Binding failed, trying direct property set");
                            
                            // 直接设置窗口属性，绕过绑定
                            try
                            {
                                this.Width = newWidth;
                                this.Height = newHeight;
                                
                                // 再次更新布局
                                this.UpdateLayout();
                                
                                double directWidth = this.ActualWidth;
                                double directHeight = this.ActualHeight;
                                LoggingHelper.LogInfo($"[CustomizablePopupWindow] After direct set: {directWidth}x{directHeight}");
                            }
                            catch (Exception ex)
                            {
                                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Direct property set failed: {ex.Message}");
                            }
                        }
                    }
                    else
                    {
                        // Reached when both axes are within the 1-unit threshold, including when
                        // neither axis was selected.
                        LoggingHelper.LogInfo($"[CustomizablePopupWindow] Size change too small to trigger resize (current: {Width}x{Height}, requested: {newWidth}x{newHeight})");
                    }
                }
                catch (Exception ex)
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] AdjustWindowSize error: {ex.Message}");
                }
            });
        }

        /// <summary>
        /// 发送消息到Web页面
        /// </summary>
        public void SendToWeb(string type, object data = null)
        {
            // Requires the browser control to exist (see the WebBrowser accessor). Before CEF
            // finishes creating it, IsBrowserInitialized is false and the call is dropped.
            if (!WebBrowser.IsBrowserInitialized)
            {
                LoggingHelper.LogInfo("[CustomizablePopupWindow] Browser not initialized, cannot send to web");
                return;
            }

            try
            {
                // The data is serialized to JSON and the type to a JS string literal.
                // SendToWeb("refresh", new { id = 3 }) runs: if(window.onNativeMessage)
                // window.onNativeMessage("refresh", {"id":3});
                var dataStr = data != null ? JsonSerializer.Serialize(data) : "null";
                var js = $"if(window.onNativeMessage) window.onNativeMessage({JsonSerializer.Serialize(type)}, {dataStr});";
                
                // Fire-and-forget: the call returns before the script runs, and a missing
                // onNativeMessage makes the script do nothing.
                WebBrowser.ExecuteScriptAsync(js);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] SendToWeb error: {ex.Message}");
            }
        }

        /// <summary>
        /// 执行任意JS脚本
        /// </summary>
        public void ExecuteScript(string script)
        {
            // Same precondition as SendToWeb. The script runs without waiting for a result.
            if (!WebBrowser.IsBrowserInitialized)
            {
                LoggingHelper.LogInfo("[CustomizablePopupWindow] Browser not initialized, cannot execute script");
                return;
            }

            try
            {
                WebBrowser.ExecuteScriptAsync(script);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] ExecuteScript error: {ex.Message}");
            }
        }

        /// <summary>
        /// 执行任意JS脚本并返回结果
        /// </summary>
        public async Task<object?> EvaluateScriptAsync(string script)
        {
            // Returns null when the browser is not ready, when evaluation fails or when it throws,
            // so callers cannot tell these apart from a script that returned null.
            if (!WebBrowser.IsBrowserInitialized)
            {
                LoggingHelper.LogInfo("[CustomizablePopupWindow] Browser not initialized, cannot evaluate script");
                return null;
            }

            try
            {
                var response = await WebBrowser.EvaluateScriptAsync(script);
                
                if (response.Success)
                {
                    return response.Result;
                }
                else
                {
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] EvaluateScript failed: {response.Message}");
                    return null;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] EvaluateScript error: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Writes the message to the log with an "Error:" prefix.
        /// </summary>
        private void ShowError(string message)
        {
            LoggingHelper.LogInfo($"[CustomizablePopupWindow] Error: {message}");
        }

        /// <summary>
        /// 窗口初始化完成事件
        /// </summary>
        private void OnSourceInitialized(object? sender, EventArgs e)
        {
            // Runs once the native handle exists, before Loaded, so the identifier prefix is in
            // place before OnWindowLoaded copies the title to base.Title.
            ApplyWindowCornerRadius();
            // Adds the identifier prefix to the title used to find this window.
            SetWindowClassIdentifier();
            LoggingHelper.LogInfo("[CustomizablePopupWindow] Window initialization complete, class name identifier: " + WindowClassName);
        }

        /// <summary>
        /// 确保窗口标题包含类名标识
        /// </summary>
        private void SetWindowClassIdentifier()
        {
            try
            {
                // 获取窗口句柄
                var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                // Without a native handle nothing is changed.
                if (hwnd == IntPtr.Zero) return;
                
                // 获取当前窗口标题
                string currentTitle = Title ?? string.Empty;
                
                // 我们在窗口标题前添加插件标识，让JaldaRa.XP能够识别
                if (!currentTitle.StartsWith("[FastView365Plugin]"))
                {
                    // The prefix and a space go in front, so "Settings" gets the prefix plus "
                    // Settings". This writes only _config.Title. OnWindowLoaded later copies it to
                    // the native caption through SetConfigTitle.
                    Title = "[FastView365Plugin] " + currentTitle;
                    
                    LoggingHelper.LogInfo($"[CustomizablePopupWindow] Window class name identifier set: {Title}");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Failed to set window class name identifier: {ex.Message}");
            }
        }

        private void ApplyWindowCornerRadius()
        {
        }

        /// <summary>
        /// DragMove only works while the left button is down. The InvalidOperationException it
        /// throws otherwise is swallowed.
        /// </summary>
        private void OnTitleBarMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    this.DragMove();
                    e.Handled = true;
                }
                catch
                {
                    // 在某些上下文中DragMove可能会失败
                }
            }
        }

        private void OnMinimizeButtonClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Disposes the dimmer and the browser and nulls both fields. After this, the WebBrowser
        /// accessor throws, and IsBrowserInitialized returns false.
        /// </summary>
        private void OnWindowClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            // 清理Dimmer遮罩
            if (_dimmerOverlay != null)
            {
                _dimmerOverlay.Dispose();
                _dimmerOverlay = null;
            }
            
            if (_webBrowser != null)
            {
                _webBrowser.Dispose();
                _webBrowser = null;
            }
        }

        /// <summary>
        /// 窗口调整大小方向
        /// </summary>
        private ResizeDirection GetResizeDirection(System.Windows.Point mousePosition)
        {
            // In a 400 by 300 window: (2,150) gives West, (398,298) gives SouthEast, (200,2) gives
            // North, and (200,20) gives None. Corners are tested before single edges.
            if (!_config.CanResize) return ResizeDirection.None;

            double x = mousePosition.X;
            double y = mousePosition.Y;
            double width = this.ActualWidth;
            double height = this.ActualHeight;

            bool isLeft = x <= ResizeBorderThickness;
            bool isRight = x >= width - ResizeBorderThickness;
            bool isTop = y <= ResizeBorderThickness;
            bool isBottom = y >= height - ResizeBorderThickness;

            // 如果标题栏区域，且没有在边缘，返回None
            if (y <= 48 && !(isLeft || isRight || isTop || isBottom))
            {
                return ResizeDirection.None;
            }

            if (isLeft && isTop) return ResizeDirection.NorthWest;
            if (isRight && isTop) return ResizeDirection.NorthEast;
            if (isLeft && isBottom) return ResizeDirection.SouthWest;
            if (isRight && isBottom) return ResizeDirection.SouthEast;
            if (isLeft) return ResizeDirection.West;
            if (isRight) return ResizeDirection.East;
            if (isTop) return ResizeDirection.North;
            if (isBottom) return ResizeDirection.South;

            return ResizeDirection.None;
        }

        /// <summary>
        /// 更新光标
        /// </summary>
        private void UpdateCursor(ResizeDirection direction)
        {
            // None, and any direction not listed, gives the arrow cursor.
            Cursor cursor = Cursors.Arrow;

            switch (direction)
            {
                case ResizeDirection.North:
                case ResizeDirection.South:
                    cursor = Cursors.SizeNS;
                    break;
                case ResizeDirection.East:
                case ResizeDirection.West:
                    cursor = Cursors.SizeWE;
                    break;
                case ResizeDirection.NorthEast:
                case ResizeDirection.SouthWest:
                    cursor = Cursors.SizeNESW;
                    break;
                case ResizeDirection.NorthWest:
                case ResizeDirection.SouthEast:
                    cursor = Cursors.SizeNWSE;
                    break;
            }

            this.Cursor = cursor;
        }

        /// <summary>
        /// 鼠标移动 - 更新光标和窗口大小
        /// </summary>
        private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Without resizing active, this only updates the cursor shape for the edge under the
            // mouse.
            if (!_config.CanResize) return;

            System.Windows.Point mousePosition = e.GetPosition(this);

            if (_isResizing)
            {
                // 正在调整大小 - 使用屏幕坐标计算鼠标移动的增量
                if (!GetCursorPos(out var currentPoint)) return;
                // Deltas are measured from the mouse-down point for the whole drag, not from the
                // previous move.
                int deltaX = currentPoint.X - _resizeStartPoint.X;
                int deltaY = currentPoint.Y - _resizeStartPoint.Y;

                double newLeft = _resizeStartRect.Left;
                double newTop = _resizeStartRect.Top;
                double newWidth = _resizeStartRect.Width;
                double newHeight = _resizeStartRect.Height;

                switch (_resizeDirection)
                {
                    case ResizeDirection.North:
                        // 上边拉伸：Height-deltaY, Top+deltaY
                        newTop = _resizeStartRect.Top + deltaY;
                        // North example: Top 100, Height 400, dragged up by 30 (deltaY -30) gives
                        // Top 70 and Height 430, so the bottom stays at 500.
                        newHeight = _resizeStartRect.Height - deltaY;
                        break;
                    case ResizeDirection.South:
                        newHeight = _resizeStartRect.Height + deltaY;
                        break;
                    case ResizeDirection.West:
                        newLeft = _resizeStartRect.Left + deltaX;
                        newWidth = _resizeStartRect.Width - deltaX;
                        break;
                    case ResizeDirection.East:
                        newWidth = _resizeStartRect.Width + deltaX;
                        break;
                    case ResizeDirection.NorthWest:
                        newLeft = _resizeStartRect.Left + deltaX;
                        newTop = _resizeStartRect.Top + deltaY;
                        newWidth = _resizeStartRect.Width - deltaX;
                        newHeight = _resizeStartRect.Height - deltaY;
                        break;
                    case ResizeDirection.NorthEast:
                        newTop = _resizeStartRect.Top + deltaY;
                        newWidth = _resizeStartRect.Width + deltaX;
                        newHeight = _resizeStartRect.Height - deltaY;
                        break;
                    case ResizeDirection.SouthWest:
                        newLeft = _resizeStartRect.Left + deltaX;
                        newWidth = _resizeStartRect.Width - deltaX;
                        newHeight = _resizeStartRect.Height + deltaY;
                        break;
                    case ResizeDirection.SouthEast:
                        newWidth = _resizeStartRect.Width + deltaX;
                        newHeight = _resizeStartRect.Height + deltaY;
                        break;
                }

                // 保持最小和最大限制
                if (newWidth < MinWidth) newWidth = MinWidth;
                else if (newWidth > MaxWidth) newWidth = MaxWidth;

                // When a west-type drag hits MinWidth, Left is recomputed from the original right
                // edge. With Left 100, Width 400 and MinWidth 200, a 300 drag right gives Width
                // 100, clamped to 200, and Left 300.
                if (newHeight < MinHeight) newHeight = MinHeight;
                else if (newHeight > MaxHeight) newHeight = MaxHeight;

                // 当尺寸被限制时，确保位置也相应调整
                if (_resizeDirection == ResizeDirection.West || 
                    _resizeDirection == ResizeDirection.NorthWest ||
                    _resizeDirection == ResizeDirection.SouthWest)
                {
                    // 左边相关的调整，确保右边固定
                    if (newWidth == MinWidth)
                        newLeft = _resizeStartRect.Right - MinWidth;
                }

                // North-type drags get the same fix: at MinHeight, Top becomes the original Bottom
                // minus MinHeight, so the bottom edge stays put.
                if (_resizeDirection == ResizeDirection.North ||
                    _resizeDirection == ResizeDirection.NorthWest ||
                    _resizeDirection == ResizeDirection.NorthEast)
                {
                    // 上边相关的调整，确保下边固定
                    if (newHeight == MinHeight)
                        newTop = _resizeStartRect.Bottom - MinHeight;
                }

                // 应用到窗口
                Left = newLeft;
                // Position and size are both applied on each move, so a west or north drag moves
                // the window while it grows.
                Top = newTop;
                Width = newWidth;
                Height = newHeight;
            }
            else
            {
                // 更新光标
                ResizeDirection direction = this.GetResizeDirection(mousePosition);
                // Not resizing: only the cursor changes to match the edge under the mouse.
                UpdateCursor(direction);
            }
        }

        /// <summary>
        /// 鼠标左键按下 - 开始调整大小
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A press away from the edges (direction None) is left unhandled, so normal clicks and
            // title-bar drags are unaffected.
            if (!_config.CanResize) return;

            System.Windows.Point mousePosition = e.GetPosition(this);
            var direction = this.GetResizeDirection(mousePosition);

            if (direction != ResizeDirection.None)
            {
                _isResizing = true;
                _resizeDirection = direction;
                // 使用 GetCursorPos 获取准确的屏幕坐标
                if (GetCursorPos(out var screenPos))
                {
                    // The start point comes from GetCursorPos so it uses the same screen
                    // coordinates as the moves.
                    _resizeStartPoint = screenPos;
                }
                else
                {
                    // 降级方案
                    System.Windows.Point screenPoint = this.PointToScreen(mousePosition);
                    // Fallback when GetCursorPos fails: the WPF point is converted to screen
                    // coordinates and truncated to integers.
                    _resizeStartPoint = new POINT { X = (int)screenPoint.X, Y = (int)screenPoint.Y };
                }
                // Records the rectangle that every later move of this drag is computed from.
                _resizeStartRect = new Rect(Left, Top, Width, Height);
                // Capture keeps moves outside the window flowing to OnMouseMove. Losing it ends
                // the drag through OnLostMouseCapture.
                this.CaptureMouse();
                e.Handled = true;
            }
        }

        /// <summary>
        /// 鼠标左键释放 - 停止调整大小
        /// </summary>
        private void OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ends the drag and resets the cursor to match wherever the mouse now rests.
            if (_isResizing)
            {
                _isResizing = false;
                _resizeDirection = ResizeDirection.None;
                this.ReleaseMouseCapture();
                
                // 恢复光标到鼠标当前位置对应的光标
                try
                {
                    if (GetCursorPos(out var mousePos))
                    {
                        // 获取当前鼠标位置到窗口坐标的转换
                        var wpfPos = this.PointFromScreen(new System.Windows.Point(mousePos.X, mousePos.Y));
                        // The screen position is converted back to window coordinates, so the
                        // cursor shows a resize arrow if the mouse is still on an edge.
                        ResizeDirection direction = this.GetResizeDirection(wpfPos);
                        
                        // 如果鼠标在调整大小区域内，设置对应的光标，否则恢复为Arrow
                        if (direction != ResizeDirection.None)
                        {
                            UpdateCursor(direction);
                        }
                        else
                        {
                            this.Cursor = Cursors.Arrow;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }
                }
                catch
                {
                    this.Cursor = Cursors.Arrow;
                }
                
                // 更新圆角
                ApplyWindowCornerRadius();
                
                e.Handled = true;
            }
        }

        /// <summary>
        /// 鼠标离开窗口
        /// </summary>
        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Resets the cursor when the pointer leaves, so a resize arrow does not stay over
            // other windows.
            if (!_config.CanResize) return;
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// 失去鼠标捕获
        /// </summary>
        private void OnLostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Covers capture being taken away without a button-up. When ReleaseMouseCapture in
            // OnMouseLeftButtonUp causes this event, _isResizing is already false and nothing
            // happens.
            if (!_config.CanResize) return;
            
            if (_isResizing)
            {
                _isResizing = false;
                _resizeDirection = ResizeDirection.None;
                this.Cursor = Cursors.Arrow;
                
                // 更新圆角
                ApplyWindowCornerRadius();
            }
        }

        /// <summary>
        /// 发送消息到指定窗口（按标题匹配，模糊匹配，支持多个窗口）
        /// </summary>
        /// <param name="targetTitlePrefix">目标窗口标题前缀，如 "JaldaRa.XP"</param>
        /// <param name="message">要发送的消息对象</param>
        /// <returns>发送成功返回true，失败返回false</returns>
        public bool SendMessageToWindow(string targetTitlePrefix, object message)
        {
            // When the prefix contains "JaldaRa.XP" and MessageCenter is set, the structured
            // bridge is tried first. If it fails, or in any other case, the message is sent by
            // window title through Win32Utils.SendMessage.
            try
            {
                if (targetTitlePrefix.Contains("JaldaRa.XP") && MessageCenter != null)
                {
                    string messageType = GetStructuredMessageType(message);
                    if (JaldaraMessageBridge.TrySendStructured(MessageCenter, messageType, message, "CustomizablePopupWindow"))
                    {
                        return true;
                    }
                }

                return Win32Utils.SendMessage(targetTitlePrefix, message);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Failed to send message: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 发送消息到指定窗口（通过句柄发送，最精准的方式）
        /// </summary>
        /// <param name="targetWindowHandle">目标窗口句柄</param>
        /// <param name="message">要发送的消息对象</param>
        /// <returns>发送成功返回true，失败返回false</returns>
        public bool SendMessageToWindow(System.IntPtr targetWindowHandle, object message)
        {
            // Looks up the host handle on every call, and uses the bridge only when the target is
            // exactly that handle. Every other handle, or a failed bridge send, gets the message
            // as serialized JSON.
            try
            {
                // 通过MessageCenter发送时，先根据句柄判断是否是JaldaRa窗口
                if (MessageCenter != null)
                {
                    IntPtr jaldaraHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                    if (targetWindowHandle == jaldaraHandle)
                    {
                        string messageType = GetStructuredMessageType(message);
                        if (JaldaraMessageBridge.TrySendStructured(MessageCenter, messageType, message, "CustomizablePopupWindow"))
                        {
                            return true;
                        }
                    }
                }

                // 兜底：序列化为JSON后按句柄发送
                string messageJson = JsonSerializer.Serialize(message);
                return Win32Utils.SendJsonMessage(targetWindowHandle, messageJson);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CustomizablePopupWindow] Failed to send message: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Uses the Type of a WindowMessage when it is set. Any other object, or a WindowMessage
        /// with a null Type, is sent as "unknown".
        /// </summary>
        private static string GetStructuredMessageType(object message)
        {
            return message is WindowMessage wm && wm.Type != null
                ? wm.Type
                : "unknown";
        }

        /// <summary>
        /// 根据标题前缀查找窗口
        /// </summary>
        /// <param name="titlePrefix">窗口标题前缀，如 "JaldaRa.XP"</param>
        /// <returns>窗口句柄，未找到返回IntPtr.Zero</returns>
        public static IntPtr FindWindow(string titlePrefix)
        {
            // Static wrapper, returning IntPtr.Zero when no window title starts with the prefix.
            return Win32Utils.FindWindowByTitlePrefix(titlePrefix);
        }

        /// <summary>
        /// 根据标题前缀查找所有窗口
        /// </summary>
        /// <param name="titlePrefix">窗口标题前缀，如 "JaldaRa.XP"</param>
        /// <returns>所有匹配的窗口句柄列表</returns>
        public static List<IntPtr> FindWindows(string titlePrefix)
        {
            // Static wrapper returning every window whose title starts with the prefix.
            return Win32Utils.FindWindowsByTitlePrefix(titlePrefix);
        }

        /// <summary>
        /// 查询浏览器是否已初始化
        /// </summary>
        /// <returns>如果初始化完成返回true</returns>
        public bool IsBrowserInitialized()
        {
            // Checks the field before the accessor so this method does not throw when the browser
            // is missing. Any other failure returns false.
            try
            {
                return _webBrowser != null && WebBrowser.IsBrowserInitialized;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Win32 屏幕坐标
        /// </summary>
        public struct POINT
        {
            /// <summary>
            /// Two sequential 32-bit fields, matching the Win32 POINT layout that GetCursorPos
            /// fills in.
            /// </summary>
            public int X;
            public int Y;
        }
    }
}
