/*
 * Hosts an embedded Chromium browser inside a WPF dialog that loads the sign-in page and collects
 * the login outcome. On Loaded it waits up to ten seconds for CEF, creates the browser control and
 * attaches the request and life-span handlers. It then starts a 30 second load timer and navigates
 * to a query string built from language, country, client type and a per-window state value. Page
 * messages go from OnJavascriptMessageReceived to the PostMessageHandler, and the internal setters
 * and Raise methods let other classes record a TokenResult and fire the public events. Shared
 * flags switch between the loading, error and browser views, and closing cancels the timer,
 * releases the dimmer and closes the tracked child browsers and popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Web;
using System.Windows.Media;
using CefSharp;
using CefSharp.Handler;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Resources;
using RenbeRen.LoginPlugin.Views.Handlers;

namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>
    /// Web 登录窗口 - 提供统一的Web登录界面
    /// </summary>
    public partial class WebLoginWindow : Window
    {
        #region 常量

        private const int WindowCornerRadius = 12; // px

        #region Windows API

        /// <summary>
        /// 创建圆角矩形区域
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr CreateRoundRectRgn(
            int nLeftRect,     // x-coordinate of upper-left corner of rectangle
            int nTopRect,      // y-coordinate of upper-left corner of rectangle
            int nRightRect,    // x-coordinate of lower-right corner of rectangle
            int nBottomRect,   // y-coordinate of lower-right corner of rectangle
            int nWidthEllipse, // width of ellipse used to create rounded corners
            int nHeightEllipse); // height of ellipse used to create rounded corners

        /// <summary>
        /// 设置窗口区域
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SetWindowRgn(
            IntPtr hWnd, // handle to window
            IntPtr hRgn, // handle to region
            bool bRedraw); // window appearance redraw flag

        #endregion

        #endregion

        #region 成员变量

        /// <summary>
        /// Random value created once per window in the constructor. It is sent as the state query
        /// parameter and compared in HandleCallback. Retry reuses it, so a new value needs a new
        /// window.
        /// </summary>
        private readonly string _state;
        /// <summary>
        /// Set once a result or a cancel is final. The load-timeout check reads it, so no timeout
        /// error is shown after completion.
        /// </summary>
        private bool _isLoginCompleted;
        /// <summary>
        /// True while the error overlay is showing. It keeps the timeout from replacing an existing
        /// error, and it is cleared by a successful main-frame load or by Retry.
        /// </summary>
        private bool _isErrorState;
        /// <summary>
        /// Set through SetWaitingForUserInfo. If the window closes while it is true,
        /// OnWindowClosing calls OnUserInfoResponseReceived to settle the login state.
        /// </summary>
        private bool _isWaitingForUserInfo;
        /// <summary>
        /// Replaced on each StartLoadTimeout and set to null by StopLoadTimeout; null means no
        /// timer is pending.
        /// </summary>
        private System.Threading.CancellationTokenSource? _loadTimeoutCts;

        // CEF 处理器
        private readonly LoginRequestHandler _requestHandler;
        /// <summary>
        /// All four handlers are built once in the constructor with a reference back to this
        /// window, and they live as long as the window does.
        /// </summary>
        private readonly LoginLifeSpanHandler _lifeSpanHandler;
        private readonly ThirdPartyLoginHandler _thirdPartyLoginHandler;
        private readonly PostMessageHandler _postMessageHandler;

        // ChromiumWebBrowser 控件 - 动态创建
        private ChromiumWebBrowser _webBrowser;

        /// <summary>
        /// 账户类型（可选，指定时附加到登录 URL）
        /// </summary>
        public string AccountType;

        // 登录窗口打开时的蒙层
        private DimmerOverlay _dimmerOverlay;

        // 浏览器控件访问器（未初始化时抛出异常）
        private ChromiumWebBrowser WebBrowser
        {
            get
            {
                // Every call that goes through this accessor throws here until
                // InitializeWebBrowser assigns _webBrowser, so SendToWeb, ExecuteScript and
                // similar methods require the control to exist before their IsBrowserInitialized
                // check is reached. Code that must work earlier, such as ShowError,
                // AdjustWindowHeight and OnRetryClick, reads _webBrowser directly instead.
                if (_webBrowser == null)
                {
                    throw new InvalidOperationException("WebBrowser 尚未初始化，请先调用 InitializeWebBrowser()");
                }
                return _webBrowser;
            }
        }

        /// <summary>
        /// 获取当前登录环境的基础 URL（用于请求头匹配）
        /// </summary>
        internal string GetConfiguredBaseUrl()
        {
            // 优先从浏览器地址获取，其次从登录 URL 获取，最后返回默认的授权服务器地址
            return UrlHelper.GetBaseUrl(_webBrowser?.Address)
                ?? UrlHelper.GetBaseUrl(BuildLoginUrl())
                ?? AuthConfig.AuthServerBaseUrl;
        }

        /// <summary>
        /// 授权码（已废弃，使用 TokenResult 替代）
        /// 登录凭证现在通过 postMessage 直接传递，不再使用 renberen:// 协议回调
        /// </summary>
        [Obsolete("使用 TokenResult 替代，登录凭证现在通过 postMessage 直接传递")]
        public string? AuthCode { get; private set; }

        /// <summary>
        /// 从授权服务器返回的 state（用于验证）
        /// </summary>
        public string? ReturnedState { get; internal set; }

        /// <summary>
        /// 登录结果（现在用于 postMessage 返回，不再使用 URI 回调）
        /// </summary>
        public TokenResult? TokenResult { get; private set; }

        /// <summary>
        /// 消息中心（用于发布事件）
        /// </summary>
        public object? MessageCenter { get; set; }

        // 子浏览器窗口跟踪（字典：BrowserId -> Browser）
        internal readonly Dictionary<int, IBrowser> _childBrowsers = new Dictionary<int, IBrowser>();
        
        // 自定义弹出窗口跟踪（列表：CustomizablePopupWindow）
        internal readonly System.Collections.Generic.List<CustomizablePopupWindow> _childPopupWindows = new System.Collections.Generic.List<CustomizablePopupWindow>();
        
        // 子窗口线程安全锁
        internal readonly object _childBrowsersLock = new object();
        /// <summary>
        /// _childBrowsersLock guards the dictionary and _childPopupWindowsLock guards the popup
        /// list. CloseAllChildWindows takes them one after the other and never holds both at once.
        /// Inside this class, entries are only read, removed or cleared; any additions come through
        /// the internal access from elsewhere in the assembly.
        /// </summary>
        internal readonly object _childPopupWindowsLock = new object();

        #endregion

        #region 属性

        /// <summary>
        /// 语言（默认：en-US）
        /// </summary>
        public string Language { get; set; } = "en-US";

        /// <summary>
        /// 国家/地区（默认：插件的默认国家代码）
        /// </summary>
        public string Country { get; set; } = LoginPluginManager.GetDefaultCountryCode();

        /// <summary>
        /// 客户端类型（默认：RenbeRen）
        /// 可选值：Bim360、revitconnect、RenbeRen、platform 等
        /// </summary>
        public string ClientType { get; set; } = "RenbeRen";

        /// <summary>
        /// 带自定义 URI Scheme 的链接是否直接使用 UseShellExecute 打开
        /// 默认为 true：系统自动打开对应的客户端
        /// </summary>
        public bool OpenTabsInExternevmeRa { get; set; } = true;

        /// <summary>
        /// 默认弹出窗口配置（可被 LifeSpanHandler 使用和修改）
        /// </summary>
        public PopupConfiguration DefaultPopupConfiguration { get; set; } = new PopupConfiguration();

        #endregion

        #region 事件

        /// <summary>
        /// PostMessage 消息接收事件 - 接收前端页面的登录结果通知
        /// 当收到前端页面通过 window.opener.postMessage 发送的登录结果时触发
        /// </summary>
        public event Action<string>? OnPostMessageReceived;

        /// <summary>
        /// Cookie 从 Web 页面接收事件
        /// 当网页中登录成功后通过 JavaScript 传递 Cookie 时触发
        /// 用法: window.cefSharp.postMessage('Cookie:' + document.cookie);
        /// </summary>
        public event Action<string>? OnCookieReceived;

        /// <summary>
        /// 自定义数据消息接收事件 - 用于扩展性
        /// 第三方应用可以通过此事件监听自定义类型的消息
        /// JavaScript 用法: window.cefSharp.postMessage('CustomType:jsonData');
        /// </summary>
        public event Action<string, string>? OnCustomDataReceived;

        /// <summary>
        /// URL 参数捕获事件
        /// </summary>
        public event Action<Dictionary<string, string>>? OnUrlParamsCaptured;

        /// <summary>
        /// 第三方登录开始事件
        /// </summary>
        public event Action<string>? OnThirdPartyLoginStarted;

        /// <summary>
        /// 子懭口标题变更事件（outlook/microsoft 等子页面标题变化时触发）
        /// </summary>
        public event Action<CustomizablePopupWindow, string>? OnChildWindowTitleChanged;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public WebLoginWindow()
        {
            // InitializeComponent must run first so that TitleText, the overlays and
            // WebBrowserContainer exist before anything below touches them.
            InitializeComponent();

            // 生成 state 并保存
            _state = StateGenerator.Generate();

            // 初始化处理器
            _requestHandler = new LoginRequestHandler(this);
            // The popup settings are copied here and again in InitializeWebBrowser. Values
            // assigned to OpenTabsInExternevmeRa or DefaultPopupConfiguration after construction
            // but before the window loads therefore still reach the handler.
            _lifeSpanHandler = new LoginLifeSpanHandler(this);
            _lifeSpanHandler.OpenTabsInExternevmeRa = this.OpenTabsInExternevmeRa;
            _lifeSpanHandler.DefaultPopupConfig = this.DefaultPopupConfiguration;
            _thirdPartyLoginHandler = new ThirdPartyLoginHandler(this);
            _postMessageHandler = new PostMessageHandler(this);

            // Browser creation is deferred to OnWindowLoaded, which runs after the caller has set
            // Language, Country, ClientType and AccountType. BuildLoginUrl reads those properties.
            this.Loaded += OnWindowLoaded;

            // 设置默认标题
            TitleText.Text = LocalizationManager.GetString("LoginDialog.Title", "Sign in");
            // LanguageChanged is a static event, so this subscription keeps the window reachable
            // until OnClosed removes it.
            LocalizationManager.LanguageChanged += OnLocalizationLanguageChanged;

            // 窗口关闭时清理
            Closing += OnWindowClosing;

            // 在窗口句柄创建或尺寸变化后应用圆角区域（特意处理 SourceInitialized 与 SizeChanged）
            this.SourceInitialized += (_, _) => ApplyWindowCornerRadius();
            this.SizeChanged += (_, _) => ApplyWindowCornerRadius();
            
            // 初始化并显示蒙层（登录窗口打开时虚化地图）
            _dimmerOverlay = new DimmerOverlay();
            // The dimmer is shown once the window has loaded, at opacity 0.4, and OnWindowClosing
            // disposes it.
            this.Loaded += (_, _) => _dimmerOverlay.Show(this, 0.4); // 40% 虚化度
            Closing += OnWindowClosing; // 窗口关闭时自动释放蒙层
        }

        /// <summary>
        /// The event signature requires async void. Registration and CEF setup failures are caught
        /// and logged or shown, because an exception escaping here would reach the dispatcher
        /// unhandled.
        /// </summary>
        private async void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // 确保窗口应用了圆角区域（处理 Loaded 时序）
            ApplyWindowCornerRadius();
            
            // 注册到管理器（用于跟踪和保护）
            try
            {
                // Instance may be null, and then registration is skipped. A failure is only
                // logged, so the login page can still load.
                LoginPluginManager.Instance?.RegisterCefWindow(this);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] Failed to register to manager: {ex.Message}");
            }
            
            // 确保在UI线程上执行CEF初始化
            await Dispatcher.InvokeAsync(async () =>
            {
                // A CEF timeout or a failure in InitializeWebBrowser lands in this catch and
                // appears in the error overlay; the window stays open.
                try
                {
                    // 等待CEF完全初始化
                    await WaitForCefInitializationAsync();
                    // InitializeWebBrowser logs its own failures and rethrows them to the catch
                    // below.
                    InitializeWebBrowser();
                }
                catch (Exception ex)
                {
                    LoggingHelper.LogInfo($"[WebLoginWindow] CEF initialization failed: {ex.Message}");
                    ShowError($"浏览器初始化失败: {ex.Message}");
                }
            });
        }

        private void OnLocalizationLanguageChanged(object? sender, EventArgs e)
        {
            // Invoke moves the update onto the UI thread, because the event can be raised from any
            // thread and TitleText is a WPF element.
            Dispatcher.Invoke(() =>
            {
                TitleText.Text = LocalizationManager.GetString("LoginDialog.Title", "Sign in");
            });
        }

        /// <summary>
        /// 标题栏鼠标按下事件 - 实现窗口拖拽
        /// </summary>
        private void OnTitleBarMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    // DragMove throws InvalidOperationException when the left button is no longer
                    // down by the time it runs. The empty catch absorbs that.
                    DragMove();
                }
                catch
                {
                    // 拖拽失败时忽略
                }
            }
        }

        /// <summary>
        /// 最小化按钮点击事件
        /// </summary>
        private void OnMinimizeButtonClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭按钮点击事件
        /// </summary>
        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog. It throws
            // InvalidOperationException when the window was opened with Show, and the Close below
            // handles that case.
            try
            {
                // 设置对话框结果为取消
                DialogResult = false;
            }
            catch (InvalidOperationException)
            {
                // 如果窗口不是作为对话框显示或已经关闭，直接关闭窗口
                LoggingHelper.LogInfo("[WebLoginWindow] Cannot set DialogResult in OnCloseButtonClick - window not shown as dialog or already closed");
            }
            catch
            {
                // 其他异常忽略
            }
            Close();
        }

        /// <summary>
        /// 窗口关闭时释放资源
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Removing the handler releases the reference that the static event took in the
            // constructor.
            LocalizationManager.LanguageChanged -= OnLocalizationLanguageChanged;
        }

        #endregion

        #region CEF初始化 (CEF Initialization)

        /// <summary>
        /// 等待CEF完全初始化
        /// </summary>
        private async Task WaitForCefInitializationAsync()
        {
            // Polls every 100 ms and gives up after 10,000 ms, which is about 100 checks.
            // IsInitialized is a nullable bool, and null counts as not initialised.
            var startTime = DateTime.Now;
            while (!Cef.IsInitialized.GetValueOrDefault())
            {
                if ((DateTime.Now - startTime).TotalMilliseconds > 10000)
                {
                    throw new TimeoutException("CEF初始化超时");
                }
                
                await Task.Delay(100);
            }
            
            LoggingHelper.LogInfo($"[WebLoginWindow] CEF initialization complete, took: {(DateTime.Now - startTime).TotalMilliseconds}ms");
        }

        /// <summary>
        /// 初始化 Web 浏览器
        /// </summary>
        private void InitializeWebBrowser()
        {
            try
            {
                LoggingHelper.LogInfo("[WebLoginWindow] Starting browser control initialization...");
                
                // 检查CEF状态
                if (!Cef.IsInitialized.GetValueOrDefault())
                {
                    throw new InvalidOperationException("CEF尚未初始化完成");
                }

                var cefStatus = Cef.IsInitialized.GetValueOrDefault() ? "initialized" : "not initialized";
                LoggingHelper.LogInfo($"[WebLoginWindow] CEF status: {cefStatus}");
                
                // 动态创建ChromiumWebBrowser（正确的初始化方式）
                if (_webBrowser == null)
                {
                    LoggingHelper.LogInfo("[WebLoginWindow] Dynamically creating ChromiumWebBrowser...");
                    // Created only when no control exists yet. It becomes the content of
                    // WebBrowserContainer, which is why it can be displayed at all.
                    _webBrowser = new ChromiumWebBrowser();
                    WebBrowserContainer.Content = _webBrowser;
                    LoggingHelper.LogInfo("[WebLoginWindow] ChromiumWebBrowser created successfully");
                }
                
                // 设置处理器
                WebBrowser.RequestHandler = _requestHandler;
                LoggingHelper.LogInfo("[WebLoginWindow] RequestHandler set");
                
                _lifeSpanHandler.OpenTabsInExternevmeRa = this.OpenTabsInExternevmeRa;
                _lifeSpanHandler.DefaultPopupConfig = this.DefaultPopupConfiguration;
                // The handlers are attached before Address is set further down, so the first
                // navigation already passes through them.
                WebBrowser.LifeSpanHandler = _lifeSpanHandler;
                LoggingHelper.LogInfo("[WebLoginWindow] LifeSpanHandler set");

                // 注册事件
                WebBrowser.FrameLoadEnd += OnFrameLoadEnd;
                // CEF raises these events off the WPF thread. OnFrameLoadEnd and OnLoadError each
                // use Dispatcher.Invoke before touching UI elements.
                WebBrowser.LoadError += OnLoadError;
                LoggingHelper.LogInfo("[WebLoginWindow] Load event registered");

                // CEF 消息监听 - 监听网页的 postMessage 调用
                WebBrowser.JavascriptMessageReceived += OnJavascriptMessageReceived;
                LoggingHelper.LogInfo("[WebLoginWindow] JavascriptMessageReceived event registered");

                // 启动加载超时计时
                StartLoadTimeout();

                // 构建登录URL
                var loginUrl = BuildLoginUrl();
                // The timer starts before the URL is built and checked. If validation then throws,
                // the error reaches OnWindowLoaded, whose ShowError call stops the still-pending
                // timer.
                LoggingHelper.LogInfo($"[WebLoginWindow] Constructing login URL: {loginUrl}");

                // 验证URL有效性
                if (!Uri.TryCreate(loginUrl, UriKind.Absolute, out _))
                {
                    // Uri.TryCreate with UriKind.Absolute rejects a LoginUrl that lacks a scheme
                    // and host. The message includes the whole URL, state included.
                    throw new InvalidOperationException($"无效的登录URL: {loginUrl}");
                }

                // 使用Dispatcher确保浏览器控件已经准备好
                // 延迟设置地址，确保WPF布局完成
                Dispatcher.InvokeAsync(() =>
                {
                    try
                    {
                        // Runs at Loaded priority, after pending layout work, so the control has
                        // been laid out when navigation starts. Errors here go straight to
                        // ShowError, because the surrounding try has already exited by the time
                        // this runs.
                        WebBrowser.Address = loginUrl;
                        // 确保浏览器控件可见
                        WebBrowser.Visibility = Visibility.Visible;
                        LoggingHelper.LogInfo("[WebLoginWindow] Browser address set and displayed");
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.LogInfo($"[WebLoginWindow] Failed to set browser address: {ex.Message}");
                        ShowError("浏览器初始化失败: " + ex.Message);
                    }
                }, System.Windows.Threading.DispatcherPriority.Loaded);

                LoggingHelper.LogInfo("[WebLoginWindow] Browser initialization complete");
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] Browser initialization failed: {ex.Message}");
                LoggingHelper.LogInfo($"[WebLoginWindow] Exception details: {ex.StackTrace}");
                // The rethrow hands the failure to OnWindowLoaded after the details have been
                // logged.
                throw;
            }
        }

        /// <summary>
        /// 启动加载超时计时
        /// </summary>
        private void StartLoadTimeout()
        {
            // Cancels any delay still waiting on the previous source before a new 30 second window
            // begins, as happens on Retry.
            _loadTimeoutCts?.Cancel();
            _loadTimeoutCts = new System.Threading.CancellationTokenSource();

            // The wait runs on the thread pool. The check afterwards is moved to the UI thread
            // because it reads overlay visibility and may call ShowError.
            _ = Task.Run(async () =>
            {
                try
                {
                    // 30秒超时
                    await Task.Delay(30000, _loadTimeoutCts.Token);

                    // 超时后检查是否仍在加载
                    Dispatcher.Invoke(() =>
                    {
                        // An error appears only while the page still counts as loading: the
                        // loading overlay is visible, no login has completed and no error is
                        // already shown.
                        if (LoadingOverlay.Visibility == Visibility.Visible &&
                            !_isLoginCompleted &&
                            !_isErrorState)
                        {
                            ShowError("网络连接超时，请检查网络设置后重试");
                        }
                    });
                }
                catch (TaskCanceledException)
                {
                    // 计时器被取消，正常情况
                }
            });
        }

        /// <summary>
        /// 停止加载超时计时
        /// </summary>
        private void StopLoadTimeout()
        {
            // Cancelling makes the pending Task.Delay throw TaskCanceledException, which the timer
            // task swallows. Setting the field to null turns a second stop call into a no-op.
            _loadTimeoutCts?.Cancel();
            _loadTimeoutCts = null;
        }

        #endregion

        #region 双向通信机制

        /// <summary>
        /// 发送消息到 Web 页面 (使用 onNativeMessage)
        /// </summary>
        /// <param name="type">消息类型</param>
        /// <param name="data">消息数据</param>
        public void SendToWeb(string type, object? data = null)
        {
            // IsBrowserInitialized stays false until CEF has created the underlying browser.
            // Messages sent before then are logged and dropped, not queued.
            if (!WebBrowser.IsBrowserInitialized)
            {
                LoggingHelper.LogInfo("[WebLoginWindow] Browser not initialized, cannot send to web");
                return;
            }

            try
            {
                // Data is serialised with System.Text.Json, and a null argument becomes the
                // JavaScript literal null. For example, SendToWeb("status", new { ok = true })
                // runs window.onNativeMessage('status', {"ok":true}).
                var jsonData = data != null ? JsonSerializer.Serialize(data) : "null";
                // The if guard makes the script do nothing when the page has not defined
                // window.onNativeMessage. ExecuteScriptAsync neither waits for the script nor
                // reports its outcome.
                var script = $@"if(window.onNativeMessage) window.onNativeMessage('{type}', {jsonData});";
                WebBrowser.ExecuteScriptAsync(script);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] SendToWeb error: {ex.Message}");
            }
        }

        /// <summary>
        /// 发送 JSON 到 Web 页面
        /// </summary>
        /// <param name="type">消息类型</param>
        /// <param name="jsonData">JSON 数据</param>
        public void SendJsonToWeb(string type, string jsonData)
        {
            if (!WebBrowser.IsBrowserInitialized)
            {
                LoggingHelper.LogInfo("[WebLoginWindow] Browser not initialized, cannot send to web");
                return;
            }

            try
            {
                // jsonData is inserted as a raw JavaScript expression and is not serialised, so
                // the caller must pass valid JSON text, for example {"a":1}.
                var script = $@"if(window.onNativeMessage) window.onNativeMessage('{type}', {jsonData});";
                WebBrowser.ExecuteScriptAsync(script);
                LoggingHelper.LogInfo($"[WebLoginWindow] SendJsonToWeb: type={type}");
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] SendJsonToWeb error: {ex.Message}");
            }
        }

        /// <summary>
        /// 执行 JavaScript 代码
        /// </summary>
        /// <param name="script">JavaScript 代码</param>
        public void ExecuteScript(string script)
        {
            if (!WebBrowser.IsBrowserInitialized)
            {
                LoggingHelper.LogInfo("[WebLoginWindow] Browser not initialized, cannot execute script");
                return;
            }

            try
            {
                // Fire-and-forget. Use EvaluateScriptAsync when the script's result is needed.
                WebBrowser.ExecuteScriptAsync(script);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] ExecuteScript error: {ex.Message}");
            }
        }

        /// <summary>
        /// 执行 JavaScript 代码并获取返回值
        /// </summary>
        /// <param name="script">JavaScript 代码</param>
        /// <returns>执行结果</returns>
        public async Task<object?> EvaluateScriptAsync(string script)
        {
            if (!WebBrowser.IsBrowserInitialized)
            {
                LoggingHelper.LogInfo("[WebLoginWindow] Browser not initialized, cannot evaluate script");
                return null;
            }

            try
            {
                // The awaited response reports script errors through Success being false, with the
                // error text in Message.
                var response = await WebBrowser.EvaluateScriptAsync(script);
                if (response.Success)
                {
                    return response.Result;
                }
                else
                {
                    LoggingHelper.LogInfo($"[WebLoginWindow] EvaluateScript failed: {response.Message}");
                    // Null comes back on every failure path and also when the script itself
                    // evaluates to null, so callers cannot tell these cases apart from the result
                    // alone.
                    return null;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] EvaluateScript error: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// 获取当前 State（用于 JavaScript 绑定）
        /// </summary>
        /// <returns>当前的 state 值</returns>
        public string GetState() => _state;

        #endregion

        #region 事件处理

        /// <summary>
        /// 接收网页 JavaScript 消息 - CEF 原生消息监听
        /// </summary>
        private void OnJavascriptMessageReceived(object sender, CefSharp.JavascriptMessageReceivedEventArgs e)
        {
            try
            {
                // 转换消息为字符串
                var message = e.Message?.ToString();
                // e.Message is an object turned into text with ToString. Null or empty messages
                // are dropped silently, and only the length is logged, which keeps message content
                // out of the log.
                if (message != null && message.Length > 0)
                {
                    LoggingHelper.LogInfo($"[WebLoginWindow] JavascriptMessageReceived: {message.Length} chars");
                    // Everything the page sends with CefSharp.PostMessage arrives here, including
                    // the contentHeight report injected in OnFrameLoadEnd, and is handed to
                    // PostMessageHandler through HandleWebMessage.
                    HandleWebMessage(message);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so they do not propagate into the browser's
                // event source.
                LoggingHelper.LogInfo($"[WebLoginWindow] OnJavascriptMessageReceived error: {ex.Message}");
            }
        }

        #region 辅助方法
        /// <summary>
        /// 根据内容高度动态调整窗口高度
        /// </summary>
        /// <param name="contentHeight">网页内容的高度（像素）</param>
        internal void AdjustWindowHeight(int contentHeight)
        {
            // 计算页面内容区高度（扣除标题区、按钮区与必要边距）
            double dpiScale = 1.0;
            // TransformToDevice.M22 is the vertical device scale, for example 1.0 at 100% and 1.5
            // at 150%. Without a presentation source, or with a non-positive value, the scale
            // stays 1.0.
            var source = PresentationSource.FromVisual(this);
            if (source?.CompositionTarget != null)
            {
                dpiScale = source.CompositionTarget.TransformToDevice.M22;
                if (dpiScale <= 0) dpiScale = 1.0;
            }

            // 将 CEF 的物理像素高度转换为 WPF DIPs，避免在 DPI 缩放(如150%)下高度偏大
            int dipContentHeight = (int)Math.Round(contentHeight / dpiScale);

            // 更新浏览器控件高度以匹配内容（使用 DIPs）
            // Height 是 double 类型，与 int 比较时隐式转换
            if (_webBrowser != null && _webBrowser.Height != dipContentHeight)
            {
                // A WPF Height starts as NaN (Auto), which compares unequal to every number, so
                // the first call always sets an explicit height.
                _webBrowser.Height = dipContentHeight;
            }

            // 预留上方标题和下方错误提示区域，确保内容不会被遮挡
            int windowHeight = 48 + dipContentHeight + 30;

            // 确保窗口不会超过屏幕高度
            // WorkArea 是 Rect 结构体(double类型)，使用其 Height 属性并转换为 int
            System.Windows.Rect screenWorkArea = SystemParameters.WorkArea;
            // Worked example: contentHeight 900 at 150% gives 600 DIPs and a window of 48 + 600 +
            // 30 = 678. With a 1040 DIP work area the cap is (int)936.0 = 936, so 678 stands, and
            // because it exceeds 514 the browser keeps 600.
            int screenHeight = (int)(screenWorkArea.Height * 0.9); // 保留10%的边距
            if (windowHeight > screenHeight)
            {
                // When the cap applies, the browser gets the cap minus the 78 DIPs reserved for
                // the header and footer, and the rest of the content must scroll inside the page.
                windowHeight = screenHeight;
                // 重新计算浏览器控件高度以适应新窗口高度
                dipContentHeight = windowHeight - 48 - 30;
                if (_webBrowser != null)
                    _webBrowser.Height = dipContentHeight;
            }

            // 确保窗口不会比最小高度还小
            if (windowHeight < 514)
            {
                // Example: contentHeight 400 at 100% gives 478, which is raised to 514 and leaves
                // the browser 514 - 78 = 436 DIPs. The floor is checked after the screen cap, so
                // on a work area below about 571 DIPs the window still ends up at 514.
                windowHeight = 514;
                // 重新计算浏览器控件高度以适应最小窗口高度
                dipContentHeight = windowHeight - 48 - 30;
                if (_webBrowser != null)
                    _webBrowser.Height = dipContentHeight;
            }
            
            // 确保窗口高度已应用
            if (Math.Abs(Height - windowHeight) > 1)
            {
                // Differences of 1 DIP or less are ignored so that rounding does not move the
                // window. Shifting Top by half the change keeps the vertical centre fixed; growing
                // from 600 to 678 moves Top up by 39.
                var oldHeight = Height;
                Height = windowHeight;
                // 调整位置使窗口保持在屏幕中央
                Top += (oldHeight - windowHeight) / 2;
            }

            // 确保窗口圆角正确应用
            ApplyWindowCornerRadius();
        }

        /// <summary>
        /// 应用 Qt/错误码 推送的 resize 请求（width x height）
        /// 该方法会调整窗口尺寸并重新应用圆角区域
        /// </summary>
        internal void ApplyResizeMessageHeight(int requestedHeight)
        {
            // Zero or negative requests are ignored.
            if (requestedHeight <= 0) return;

            // 设置面板尺寸限制，避免极端值
            double newHeight = Math.Max(requestedHeight, this.MinHeight);
            // The value is clamped to the range [MinHeight, MaxHeight]. With WPF's default
            // MaxHeight of positive infinity only the lower bound matters; for instance, with
            // MinHeight 514 a request of 300 becomes 514.
            newHeight = Math.Min(newHeight, this.MaxHeight);

            // As in AdjustWindowHeight, changes of 1 DIP or less are skipped, and a real change
            // recentres the window vertically by half the difference.
            if (Math.Abs(this.Height - newHeight) <= 1) return;

            var oldHeight = this.Height;
            this.Height = newHeight;
            this.Top += (oldHeight - newHeight) / 2;

            ApplyWindowCornerRadius();
        }
        #endregion

        /// <summary>
        /// 构建登录 URL
        /// </summary>
        /// <returns>登录 URL 字符串</returns>
        private string BuildLoginUrl()
        {
            // ParseQueryString(string.Empty) returns an empty collection whose ToString
            // URL-encodes each name and value and joins the pairs with &. A plain
            // NameValueCollection does not do that.
            var nameValueCollection = System.Web.HttpUtility.ParseQueryString(string.Empty);

            nameValueCollection["clientType"] = this.ClientType ?? "RenbeRen";
            nameValueCollection["lang"] = this.Language;
            // Country is upper-cased with the current culture, and a null Country falls back to
            // the plugin default. Example: RenbeRen, en-US and cn produce
            // clientType=RenbeRen&lang=en-US&country=CN&hideHeader=true&state=…, with accountType
            // added only when AccountType is non-empty.
            nameValueCollection["country"] = this.Country?.ToUpper() ?? LoginPluginManager.GetDefaultCountryCode();
            nameValueCollection["hideHeader"] = "true"; // 隐藏授权页面的标题栏
            nameValueCollection["state"] = _state; // the page posts it back with the login message

            // 添加账户类型（如果指定）
            if (!string.IsNullOrEmpty(this.AccountType))
            {
                nameValueCollection["accountType"] = AccountType;
            }

            var queryString = nameValueCollection.ToString();
            // LoginUrl is used exactly as configured, so it must not already contain a query
            // string, or the result would contain a second question mark.
            return $"{AuthConfig.LoginUrl}?{queryString}";
        }

        /// <summary>
        /// 拦截 URL 回调（已废弃 - 登录凭证现在通过 postMessage 传递）
        /// </summary>
        /// <param name="url">要检查的 URL</param>
        /// <returns>true 如果是回调 URL</returns>
        [Obsolete("登录凭证现在通过 postMessage 传递，URL 回调方式已废弃")]
        internal bool TryHandleCallback(string url)
        {
            // Both prefixes match case-insensitively. A match is handled on the UI thread through
            // Invoke and reported with true; any other URL returns false and is left untouched.
            if (url.StartsWith("renberen://", StringComparison.OrdinalIgnoreCase) ||
                url.StartsWith(AuthConfig.LocalCallbackUri, StringComparison.OrdinalIgnoreCase))
            {
                Dispatcher.Invoke(() => HandleCallback(url));
                return true;
            }

            return false;
        }

        /// <summary>
        /// 处理授权回调（已废弃 - 登录凭证现在通过 postMessage 传递）
        /// </summary>
        /// <param name="callbackUri">回调 URI</param>
        [Obsolete("登录凭证现在通过 postMessage 传递，URL 回调方式已废弃")]
        private void HandleCallback(string callbackUri)
        {
            try
            {
                var uri = new Uri(callbackUri);
                var queryParams = System.Web.HttpUtility.ParseQueryString(uri.Query);

                // Each lookup returns null when its parameter is absent from the query.
                var code = queryParams["code"];
                var state = queryParams["state"];
                var error = queryParams["error"];

                // 检查错误
                if (!string.IsNullOrEmpty(error))
                {
                    // The error parameter is checked first, so a URL carrying error=access_denied
                    // shows the server error even when state is also wrong.
                    ShowError($"登录失败: {error}");
                    return;
                }

                // 校验 state
                if (state != _state)
                {
                    // The comparison is ordinal and case-sensitive, and any difference rejects the
                    // callback before the code is examined.
                    ShowError("安全校验失败，请重试");
                    return;
                }

                // 检查授权码
                if (string.IsNullOrEmpty(code))
                {
                    ShowError("未获取到授权码，请重试");
                    return;
                }

                // The values are stored before DialogResult is set, because setting it closes a
                // modal window.
                AuthCode = code;
                ReturnedState = state;
                _isLoginCompleted = true;

                // 关闭窗口，返回成功
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                ShowError($"处理回调失败: {ex.Message}");
            }
        }

        /// <summary>
        /// Frame 加载完成事件
        /// </summary>
        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // 只处理主框架
            if (!e.Frame.IsMain) return;

            // Only main-frame loads reach this point; an iframe finishing its load does not stop
            // the timer or hide the loading overlay.
            Dispatcher.Invoke(() =>
            {
                // 停止加载超时计时
                StopLoadTimeout();

                #region 隐藏 CEF 滚动条 (Scrollbar Removal)

                // 隐藏 CEF 默认的滚动条
                var removeScrollbarsScript = @"
                (function() {
                    var style = document.createElement('style');
                    style.id = 'cef-scrollbar-remover';
                    style.textContent = `
                    /* 只隐藏滚动条外观，不改变 overflow 行为 */
                    html, body {
                        scrollbar-width: none !important;
                    }
                    html::-webkit-scrollbar, body::-webkit-scrollbar, *::-webkit-scrollbar {
                        display: none !important;
                        width: 0 !important;
                        height: 0 !important;
                    }
                    /* 不再设置 overflow:hidden 全局，允许弹出元素正常显示 */
                    /* 如果某些容器必须去滚动，请单独处理这些选择器 */
                    `;
                    document.head.appendChild(style);


                    // 获取网页内容的实际高度并调整窗口大小
                    setTimeout(function() {
                        var body = document.body;
                        var html = document.documentElement;

                        // 获取完整的文档高度（包括所有内容）
                        var height = Math.max(
                            body.scrollHeight,
                            body.offsetHeight,
                            html.clientHeight,
                            html.scrollHeight,
                            html.offsetHeight
                        );

                        // 确保最小高度，避免窗口过小
                        height = Math.max(height, 400);

                        // 发送内容高度信息到 C#
                        try {
                            if (typeof CefSharp !== 'undefined' && typeof CefSharp.PostMessage === 'function') {
                                CefSharp.PostMessage('contentHeight:' + height);
                            }
                        } catch (e) {
                            console && console.error && console.error('send contentHeight failed', e);
                        }
                    }, 100); // 延迟执行，确保DOM完全加载
                })();
            ";

                // On each main-frame load the script hides scrollbar visuals without changing
                // overflow. After 100 ms it takes the largest of five body and html height
                // measures, raises it to at least 400, and posts 'contentHeight:N' back through
                // CefSharp.PostMessage.
                WebBrowser.ExecuteScriptAsync(removeScrollbarsScript);

                #endregion

                // 隐藏加载提示
                LoadingOverlay.Visibility = Visibility.Collapsed;

                // 确保浏览器可见
                WebBrowser.Visibility = Visibility.Visible;

                // 清除错误状态
                ErrorOverlay.Visibility = Visibility.Collapsed;
                // A successful main-frame load clears the error state and shows the browser again,
                // which is how a Retry returns to the page.
                _isErrorState = false;
            });
        }

        /// <summary>
        /// 页面加载错误事件
        /// </summary>
        private void OnLoadError(object sender, LoadErrorEventArgs e)
        {
            LoggingHelper.LogInfo($"[WebLoginWindow] Page load error - URL: {e.FailedUrl}, error code: {e.ErrorCode}, error text: {e.ErrorText}");

            // 忽略由于导航被取消而引发的错误（CefErrorCode.Aborted == -3）
            // 常见于三分方跳转中被重定向或 LifeSpanHandler 拦截处理时。
            if (e.ErrorCode == CefErrorCode.Aborted)
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] Ignoring cancelled request: {e.FailedUrl}");
                return;
            }

            // Example: an unreachable host name usually reports NameNotResolved and shows the DNS
            // message. Any code not listed falls through to the default text, which includes the
            // enum name of the code.
            Dispatcher.Invoke(() =>
            {
                string errorMessage;
                // 根据错误码提供用户友好的错误信息
                switch (e.ErrorCode)
                {
                    case CefErrorCode.TimedOut:
                        errorMessage = "连接超时，请检查网络连接";
                        break;
                    case CefErrorCode.ConnectionRefused:
                        errorMessage = "连接被拒绝，请检查服务器是否运行";
                        break;
                    case CefErrorCode.NameNotResolved:
                        errorMessage = "无法解析域名，请检查网络连接";
                        break;
                    case CefErrorCode.ConnectionFailed:
                        errorMessage = "连接失败，请检查网络设置";
                        break;
                    default:
                        errorMessage = $"页面加载失败 (错误码: {e.ErrorCode})";
                        break;
                }

                ShowError(errorMessage);
            });
        }

        #region 消息接收

        /// <summary>
        /// 应用窗口圆角（设置区域）
        /// </summary>
        private void ApplyWindowCornerRadius()
        {
            // 已禁用矩形区域裁剪：不再调用 SetWindowRgn，以避免当 OSR 纹理超出 HWND 边界时被裁剪。

            // 目前仅保留调用点空实现，实际效果通过 XAML 浏览器容器圆角处理。
        }

        #endregion

        /// <summary>
        /// 显示错误界面
        /// </summary>
        internal void ShowError(string message)
        {
            // The timer is stopped first so a pending timeout cannot replace this message later.
            // _webBrowser is read directly so that errors raised before the control exists, such
            // as a CEF timeout, can still be shown.
            StopLoadTimeout();

            _isErrorState = true;
            LoadingOverlay.Visibility = Visibility.Collapsed;
            if (_webBrowser != null) _webBrowser.Visibility = Visibility.Collapsed;
            ErrorOverlay.Visibility = Visibility.Visible;
            ErrorMessage.Text = message;
        }

        /// <summary>
        /// 重试按钮点击事件
        /// </summary>
        private void OnRetryClick(object sender, RoutedEventArgs e)
        {
            // Retry clears the error, shows the loading overlay, restarts the 30 second timer and
            // reloads a URL rebuilt from the current properties, with the same state value.
            _isErrorState = false;
            ErrorOverlay.Visibility = Visibility.Collapsed;
            LoadingOverlay.Visibility = Visibility.Visible;

            // 重新启动超时计时
            StartLoadTimeout();

            // 重新加载
            var loginUrl = BuildLoginUrl();
            // When the control was never created, for example after a CEF timeout, nothing loads;
            // the loading overlay stays up until the new timer shows the timeout error.
            _webBrowser?.Load(loginUrl);
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            StopLoadTimeout();
            // Marking the login as completed stops the timeout check from showing an error while
            // the window closes. TokenResult is left unchanged.
            _isLoginCompleted = true;

            try
            {
                // 设置对话框结果为取消
                DialogResult = false;
            }
            catch (InvalidOperationException)
            {
                // 如果窗口不是作为对话框显示或已经关闭，直接关闭窗口
                LoggingHelper.LogInfo("[WebLoginWindow] Cannot set DialogResult in OnCancelClick - window not shown as dialog or already closed");
            }
            catch
            {
                // 其他异常忽略
            }
            Close();
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        private void OnWindowClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            LoggingHelper.LogInfo($"[WebLoginWindow] OnWindowClosing called, e.Cancel={e.Cancel}");

            // 释放蒙层（登录窗口关闭时移除虚化效果）
            if (_dimmerOverlay != null)
            {
                // Setting the field to null after Dispose makes any later run of this handler skip
                // the overlay.
                _dimmerOverlay.Dispose();
                _dimmerOverlay = null;
            }

            // 停止超时计时
            StopLoadTimeout();

            // 如果正在等待 userinfo 响应，取消等待状态
            // 这样 AuthResult 会使用保存的 LoginResult（包含完整的 token）而不是 null userinfo
            if (_isWaitingForUserInfo)
            {
                LoggingHelper.LogInfo("[WebLoginWindow] Window closing while waiting for userinfo, cancelling wait state");
                // Besides clearing the wait flag, this sets _isLoginCompleted to true.
                OnUserInfoResponseReceived();
            }

            // 关闭所有已打开的子窗口
            CloseAllChildWindows();

            LoggingHelper.LogInfo($"[WebLoginWindow] OnWindowClosing completed, e.Cancel={e.Cancel}");
        }

        #endregion

        #region 子窗口追踪和管理

        /// <summary>
        /// 获取当前打开的子窗口数
        /// </summary>
        public int GetChildWindowCount()
        {
            // Counts only CEF child browsers; CustomizablePopupWindow entries are tracked
            // separately and are not included.
            lock (_childBrowsersLock)
            {
                return _childBrowsers.Count;
            }
        }

        /// <summary>
        /// 获取所有子窗口列表
        /// </summary>
        /// <returns>子窗口的 BrowserId 列表</returns>
        public System.Collections.Generic.List<int> GetChildWindowIds()
        {
            lock (_childBrowsersLock)
            {
                // Returns a copy, so the caller can iterate over it while other threads add or
                // remove entries.
                return _childBrowsers.Keys.ToList();
            }
        }

        /// <summary>
        /// 关闭特定子窗口
        /// </summary>
        /// <param name="browserId">子窗口的 BrowserId</param>
        /// <returns>成功关闭返回 true</returns>
        public bool CloseChildWindow(int browserId)
        {
            lock (_childBrowsersLock)
            {
                if (_childBrowsers.TryGetValue(browserId, out var browser))
                {
                    try
                    {
                        // CloseBrowser(true) forces the close without running the page's unload
                        // prompts. The entry is removed only after the call returns; if the call
                        // throws, the browser stays in the dictionary and false is returned.
                        browser.GetHost().CloseBrowser(true);
                        _childBrowsers.Remove(browserId);
                        LoggingHelper.LogInfo($"[WebLoginWindow] Closed child window: BrowserId={browserId}");
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.LogInfo($"[WebLoginWindow] Error closing child window {browserId}: {ex.Message}");
                        return false;
                    }
                }
            }

            // Ids that are not tracked return false.
            return false;
        }

        /// <summary>
        /// 关闭所有子窗口
        /// </summary>
        public void CloseAllChildWindows()
        {
            var totalClosed = 0;
            lock (_childBrowsersLock)
            {
                // 关闭所有 CEF 子浏览器
                var browserIds = _childBrowsers.Keys.ToList();
                // The ids are copied first because CloseChildWindow removes entries from the
                // dictionary. Its nested lock on _childBrowsersLock succeeds because C# lock is
                // re-entrant on the same thread.
                foreach (var browserId in browserIds)
                {
                    CloseChildWindow(browserId);
                }
                // The total counts the tracked ids, including any whose close attempt failed.
                totalClosed += browserIds.Count;
                LoggingHelper.LogInfo($"[WebLoginWindow] Closed {browserIds.Count} CEF child browsers");
            }
            
            lock (_childPopupWindowsLock)
            {
                // 关闭所有自定义弹出窗口
                var popupCount = _childPopupWindows.Count;
                // The list is copied before closing. Only visible popups get Close, but every
                // entry is cleared afterwards and counted in popupCount.
                var popupsToClose = _childPopupWindows.ToList();
                foreach (var popup in popupsToClose)
                {
                    try
                    {
                        if (popup != null && popup.IsVisible)
                        {
                            LoggingHelper.LogInfo($"[WebLoginWindow] Closing child popup window: {popup.Title}");
                            popup.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.LogWarning($"[WebLoginWindow] Error closing child popup window: {ex.Message}");
                    }
                }
                _childPopupWindows.Clear();
                totalClosed += popupCount;
                LoggingHelper.LogInfo($"[WebLoginWindow] Closed {popupCount} CustomizablePopupWindow child windows");
            }
            
            LoggingHelper.LogInfo($"[WebLoginWindow] Closed all {totalClosed} child windows in total");
        }

        /// <summary>
        /// 获取子窗口 URL
        /// </summary>
        /// <param name="browserId">子窗口的 BrowserId</param>
        /// <returns>子窗口当前的 URL</returns>
        public string? GetChildWindowUrl(int browserId)
        {
            // 当前 CefSharp 版本不支持此方法，返回 null
            LoggingHelper.LogInfo("[WebLoginWindow] GetChildWindowUrl not supported in current CefSharp version");
            return null;
        }

        /// <summary>
        /// 在子窗口中执行 JavaScript 代码
        /// </summary>
        /// <param name="browserId">子窗口的 BrowserId</param>
        /// <param name="script">JavaScript 代码</param>
        /// <returns>执行成功返回 true</returns>
        public Task<bool> ExecuteScriptInChildWindow(int browserId, string script)
        {
            // CefSharp 版本可能不支持此方法
            LoggingHelper.LogInfo("[WebLoginWindow] ExecuteScriptInChildWindow not supported in current CefSharp version");
            return Task.FromResult(false);
        }

        /// <summary>
        /// 导航子窗口到新 URL
        /// </summary>
        /// <param name="browserId">子窗口的 BrowserId</param>
        /// <param name="url">目标 URL</param>
        /// <returns>成功返回 true</returns>
        public bool NavigateChildWindow(int browserId, string url)
        {
            // CefSharp 版本可能不支持此方法
            LoggingHelper.LogInfo("[WebLoginWindow] NavigateChildWindow not supported in current CefSharp version");
            return false;
        }

        #endregion

        #region 事件处理方法
        /// <summary>
        /// URL 变化回调（由 LoginRequestHandler 调用）
        /// 用于监听 URL 中的 hash 变化，检测授权完成或登录成功
        /// </summary>
        internal void OnUrlChanged(string newUrl)
        {
            // Only forwards the URL; all URL inspection lives in ThirdPartyLoginHandler.
            _thirdPartyLoginHandler.OnUrlChanged(newUrl);
        }

        /// <summary>
        /// 处理来自网页的 postMessage 消息（通过 JavaScript 监听）
        /// </summary>
        internal void HandleWebMessage(string message)
        {
            // Single entry point for page messages; parsing and dispatch happen in
            // PostMessageHandler.
            _postMessageHandler.HandleWebMessage(message);
        }

        /// <summary>
        /// 处理授权服务器通过 postMessage 传递的登录数据
        /// </summary>
        internal void HandlePostMessage(string data)
        {
            _postMessageHandler.HandlePostMessage(data);
        }

        /// <summary>
        /// 处理 Cookie 消息（从 Web 页面通过 JavaScript 传递）
        /// 用法: window.cefSharp.postMessage('Cookie:' + cookieValue);
        /// </summary>
        internal void HandleCookieFromWeb(string cookie)
        {
            // Invoke blocks the calling thread until the subscribers have run on the UI thread. A
            // null cookie is logged as length 0 and passed through unchanged.
            Dispatcher.Invoke(() =>
            {
                LoggingHelper.LogInfo($"[WebLoginWindow] Cookie from Web received ({cookie?.Length ?? 0} chars)");

                // 触发 Cookie 事件，通知外部接收 Cookie
                OnCookieReceived?.Invoke(cookie);
            });
        }

        /// <summary>
        /// 处理通用自定义数据消息
        /// 用法: window.cefSharp.postMessage('CustomType:jsonData');
        /// </summary>
        internal void HandleCustomData(string type, string jsonData)
        {
            Dispatcher.Invoke(() =>
            {
                // Unlike cookie and JavaScript messages, where only lengths are logged, the full
                // jsonData is written to the log here.
                LoggingHelper.LogInfo($"[WebLoginWindow] Custom data - Type: {type}, Data: {jsonData}");

                // 触发自定义数据事件，通知外部
                OnCustomDataReceived?.Invoke(type, jsonData);
            });
        }

        /// <summary>
        /// 提供从处理程序触发 PostMessageReceived 事件
        /// </summary>
        internal void RaisePostMessageReceived(string data)
        {
            // This and the other Raise methods invoke subscribers on whatever thread calls them,
            // with no Dispatcher hop. Subscribers that touch WPF elements must marshal the call
            // themselves.
            OnPostMessageReceived?.Invoke(data);
        }

        /// <summary>
        /// 提供从处理程序触发 UrlParamsCaptured 事件
        /// </summary>
        internal void RaiseUrlParamsCaptured(Dictionary<string, string> parameters)
        {
            OnUrlParamsCaptured?.Invoke(parameters);
        }

        internal void RaiseThirdPartyLoginStarted(string url)
        {
            // The null-forgiving operator only silences the nullable warning; a null url still
            // reaches subscribers.
            OnThirdPartyLoginStarted?.Invoke(url!);
        }

        internal void RaiseChildWindowTitleChanged(CustomizablePopupWindow popupWindow, string title)
        {
            OnChildWindowTitleChanged?.Invoke(popupWindow, title);
        }

        /// <summary>
        /// 设置 userinfo 等待标志
        /// </summary>
        internal void SetWaitingForUserInfo(bool waiting)
        {
            _isWaitingForUserInfo = waiting;
        }

        /// <summary>
        /// 检查是否正在等待 userinfo
        /// </summary>
        internal bool IsWaitingForUserInfo()
        {
            return _isWaitingForUserInfo;
        }

        /// <summary>
        /// 检查登录是否已完成
        /// </summary>
        internal bool IsLoginCompleted()
        {
            return _isLoginCompleted;
        }

        /// <summary>
        /// 处理 userinfo 响应接收 - 重置等待标志
        /// </summary>
        internal void OnUserInfoResponseReceived()
        {
            // Clearing the wait and marking completion together means that a userinfo response and
            // a window close both end in the same completed state.
            _isWaitingForUserInfo = false;
            _isLoginCompleted = true;
        }

        /// <summary>
        /// 设置登录结果
        /// </summary>
        internal void SetLoginResult(TokenResult tokenResult)
        {
            // Stores the result without changing _isLoginCompleted; SetLoginCompleted or
            // OnUserInfoResponseReceived sets that flag separately.
            TokenResult = tokenResult;
        }

        /// <summary>
        /// 设置登录完成状态
        /// </summary>
        internal void SetLoginCompleted(bool completed)
        {
            _isLoginCompleted = completed;
        }

        #endregion

        #region Cookie 获取方法 (Cookie Retrieval Methods)

        /// <summary>
        /// 从 CEF 获取浏览器 Cookie
        /// </summary>
        /// <param name="url">目标 URL（可选）。如果为 null，获取所有 Cookie</param>
        /// <returns>Cookie 列表</returns>
        public async Task<List<CefSharp.Cookie>> GetCookiesFromCefAsync(string? url = null)
        {
            // If anything throws before the awaited result is assigned, this empty initial list is
            // what gets returned.
            var cookies = new List<CefSharp.Cookie>();

            try
            {
                // 获取全局 Cookie 管理器
                var cookieManager = Cef.GetGlobalCookieManager();

                // 创建回调处理程序来收集 Cookie
                var visitor = new CookieVisitor();

                // 根据 URL 过滤
                if (string.IsNullOrEmpty(url))
                {
                    // 获取所有 Cookie
                    cookieManager.VisitAllCookies(visitor);
                }
                else
                {
                    // 获取特定 URL 的 Cookie
                    cookieManager.VisitUrlCookies(url, true, visitor);
                }

                // 等待 Cookie 访问完成
                cookies = await visitor.GetCookiesAsync();

                // Only cookie names are logged, which keeps cookie values out of the log.
                LoggingHelper.LogInfo($"[WebLoginWindow] Retrieved {cookies.Count} cookies from CEF");
                foreach (var cookie in cookies)
                {
                    LoggingHelper.LogInfo($"  Cookie: {cookie.Name}");
                }
            }
            catch (Exception ex)
            {
                // Errors from the cookie manager or the visitor are logged and not rethrown, so
                // callers receive a list either way.
                LoggingHelper.LogInfo($"[WebLoginWindow] Error getting cookies: {ex.Message}");
            }

            return cookies;
        }

        /// <summary>
        /// 从 URL 中提取查询参数
        /// </summary>
        /// <param name="url">包含查询参数的 URL</param>
        /// <returns>参数字典</returns>
        public Dictionary<string, string> ExtractUrlParams(string url)
        {
            // Delegates to ThirdPartyLoginHandler, so this method and the URL-change path share
            // the same parsing.
            return _thirdPartyLoginHandler.ExtractUrlParams(url);
        }

        #endregion
    }
}
