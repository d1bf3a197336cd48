/*
 * Hosts a CefSharp browser that loads the check-login page with the user's token and locale, then
 * turns the page's reply into a login result. Once the window has loaded, it waits up to about
 * five seconds for CEF to initialize, builds the query string and sets the browser address. The
 * page posts a JSON message, and its "type" field decides the outcome. A "login" message persists
 * the session and closes the window with a true result. A "logout" message records false, notifies
 * Jaldara at most once, and closes. In background mode the window is invisible, and
 * ShowAsBackgroundCheckAsync returns a task that OnClosed completes with LoginCheckResult.
 */
using System;
using System.ComponentModel;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Resources;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Views.Handlers;
using CefSharp;

namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>
    /// CheckLoginWindow.xaml 的交互逻辑
    /// 用于检查用户登录状态的ChromiumWebBrowser窗口
    /// </summary>
    public partial class CheckLoginWindow : Window
    {
        private string _utoken;
        private readonly string _lang;
        private readonly string _country;
        private readonly string _clientType;
        private readonly string _accountType;
        private readonly bool _notifyJaldaraLogout;
        private readonly long? _companyId;
        private readonly bool _backgroundCheckMode;
        /// <summary>
        /// Set by the first call to NotifyJaldaraLogout, so a repeated logout message logs and
        /// notifies only once per window.
        /// </summary>
        private bool _logoutNotified;
        /// <summary>
        /// RunContinuationsAsynchronously keeps code awaiting ShowAsBackgroundCheckAsync from
        /// running inline inside OnClosed when TrySetResult is called.
        /// </summary>
        private readonly TaskCompletionSource<bool?> _closeCompletionSource = new TaskCompletionSource<bool?>(System.Threading.Tasks.TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>
        /// 登录检查结果
        /// </summary>
        public bool? LoginCheckResult { get; private set; }

        public CheckLoginWindow(string utoken, string lang = "en-US", string country = null, string clientType = null, string accountType = null, bool notifyJaldaraLogout = true, long? companyId = null, bool backgroundCheckMode = false)
        {
            _utoken = utoken;
            _lang = lang;
            // A given country is upper-cased, so "us" becomes "US". A null country falls back to
            // the plugin manager's default code.
            _country = country?.ToUpperInvariant() ?? LoginPluginManager.GetDefaultCountryCode();
            _clientType = clientType ?? "RenbeRen";
            _notifyJaldaraLogout = notifyJaldaraLogout;
            _companyId = companyId;
            _backgroundCheckMode = backgroundCheckMode;
            // Null or empty accountType leaves the field null, so the URL gets no accountType
            // parameter.
            if (!string.IsNullOrEmpty(accountType))
            {
                _accountType = accountType;
            }

            InitializeComponent();
            // Runs after InitializeComponent so these values replace any set in XAML. It also runs
            // before the window is shown, because WPF rejects changes to AllowsTransparency after
            // that.
            ConfigureWindowMode();
            
            // 设置窗口标题
            Title = LocalizationManager.GetString("CheckLogin.Title", "Check Login Status");
            
            // 订阅语言变化事件
            LocalizationManager.LanguageChanged += OnLocalizationLanguageChanged;
            
            // 绑定窗口关闭事件
            Closing += OnWindowClosing;
            
            // 绑定消息接收事件
            WebBrowser.JavascriptMessageReceived += OnJavascriptMessageReceived;
            
            // 绑定页面加载完成事件
            WebBrowser.FrameLoadEnd += OnFrameLoadEnd;
            
            // 绑定窗口Loaded事件，等待CEF初始化完成后再加载URL
            this.Loaded += OnWindowLoaded;
        }

        /// <summary>
        /// In background mode it makes the window effectively invisible: 1×1 pixel, fully
        /// transparent, placed at -32000, not activated and not in the taskbar. WindowStyle is set
        /// to None before AllowsTransparency is enabled, as WPF requires.
        /// </summary>
        private void ConfigureWindowMode()
        {
            if (!_backgroundCheckMode)
            {
                return;
            }

            ShowInTaskbar = false;
            ShowActivated = false;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            AllowsTransparency = true;
            Background = System.Windows.Media.Brushes.Transparent;
            Opacity = 0;
            Width = 1;
            Height = 1;
            Left = -32000;
            Top = -32000;
        }

        /// <summary>
        /// CefSharp要求把ChromiumWebBrowser添加到visual tree呈现之后再设置其要访问的URL，否则会加载空白页面
        /// </summary>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // InvokeAsync lets the Loaded handler return first, so the browser is already in the
            // visual tree. The awaited delays poll without blocking the UI thread.
            this.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    // 等待CEF初始化完成
                    var startTime = DateTime.Now;
                    // Cef.IsInitialized is a nullable bool, and null counts as not ready. The loop
                    // polls every 100 ms and throws after 5000 ms; that exception lands in the
                    // catch below.
                    while (!Cef.IsInitialized.GetValueOrDefault())
                    {
                        if ((DateTime.Now - startTime).TotalMilliseconds > 5000)
                        {
                            throw new TimeoutException("CEF初始化超时");
                        }
                        await Task.Delay(100);
                    }
                    
                    // CEF已初始化，现在安全地加载URL
                    string url = $"{AuthConfig.CheckLoginUrl}?utoken={Uri.EscapeDataString(_utoken)}&lang={Uri.EscapeDataString(_lang)}&country={Uri.EscapeDataString(_country)}&clientType={Uri.EscapeDataString(_clientType)}";

                    // 添加 AccountType 到 checkLogin URL（如果提供）
                    if (!string.IsNullOrEmpty(_accountType))
                    {
                        // When an account type is present, the whole URL is rebuilt with
                        // accountType appended, instead of being added to the string built above.
                        url = $"{AuthConfig.CheckLoginUrl}?utoken={Uri.EscapeDataString(_utoken)}&lang={Uri.EscapeDataString(_lang)}&country={Uri.EscapeDataString(_country)}&clientType={Uri.EscapeDataString(_clientType)}&accountType={Uri.EscapeDataString(_accountType)}";
                    }
                    // companyId is added only when it is positive, so 0 or a negative id is left
                    // out. It is numeric, so it needs no escaping.
                    if (_companyId.HasValue && _companyId.Value > 0)
                    {
                        url += $"&companyId={_companyId.Value}";
                    }

                    WebBrowser.Address = url;
                    WebBrowser.Visibility = Visibility.Visible;
                }
                catch (Exception ex)
                {
                    LoggingHelper.LogInfo($"[CheckLoginWindow] Initialization failed: {ex.Message}");
                    System.Windows.MessageBox.Show(
                        string.Format(LocalizationManager.GetString("Error.WindowInitFailed"), ex.Message),
                        LocalizationManager.GetString("Error.Title"),
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error);
                    // Setting DialogResult throws InvalidOperationException unless the window was
                    // opened with ShowDialog, for example in background mode. Close runs either
                    // way, and LoginCheckResult stays null on this path.
                    try
                    {
                        DialogResult = false;
                    }
                    catch (System.InvalidOperationException)
                    {
                        LoggingHelper.LogInfo("[CheckLoginWindow] Cannot set DialogResult in OnWindowLoaded error handler - window not shown as dialog or already closed");
                    }
                    catch { }
                    Close();
                }
            });
        }

        /// <summary>
        /// Sets LoginCheckResult to false before any close, so OnClosed hands false to the
        /// background task. The Jaldara logout message is sent only when the constructor flag
        /// allows it.
        /// </summary>
        private void NotifyJaldaraLogout(string reason)
        {
            if (_logoutNotified)
            {
                return;
            }
            _logoutNotified = true;
            LoginCheckResult = false;
            LoggingHelper.LogInfo($"[CheckLoginWindow] Treating login check result as logout. Reason: {reason}");
            if (_notifyJaldaraLogout)
            {
                JaldaraMessageBridge.TrySendLogout(LoginPluginManager.GlobalMessageCenter, nameof(CheckLoginWindow));
            }
        }

        private void CloseAsLoggedOut()
        {
            // Invoke runs the close on the window's own thread, whichever thread raised the page
            // message.
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    DialogResult = false;
                }
                catch (System.InvalidOperationException)
                {
                    LoggingHelper.LogInfo("[CheckLoginWindow] Cannot set DialogResult for logout - window not shown as dialog or already closed");
                }
                catch { }
                Close();
            });
        }

        /// <summary>
        /// 页面加载完成事件
        /// </summary>
        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // 只处理主框架的加载
            if (e.Frame.IsMain)
            {
                LoggingHelper.LogInfo($"[CheckLoginWindow] Page loaded: {e.Url}");
            }
        }

        /// <summary>
        /// JavaScript消息接收事件
        /// 根据消息的type进行区分，和LoginWindow保持一致的逻辑
        /// </summary>
        private async void OnJavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            try
            {
                var message = e.Message;
                LoggingHelper.LogInfo("[CheckLoginWindow] Received message from page");

                // 解析消息
                var messageStr = message as string;
                // Messages that are not strings, and JSON without a "type" field or with an
                // unknown type, are ignored, and the window stays open.
                if (messageStr != null)
                {
                    // Malformed JSON throws here and is only logged by the catch below. Clone
                    // copies the root element so it stays usable after the document is disposed.
                    var jsonDoc = JsonDocument.Parse(messageStr);
                    var root = jsonDoc.RootElement.Clone();
                    jsonDoc.Dispose();
                    
                    // 提取type字段
                    if (root.TryGetProperty("type", out var typeElement))
                    {
                        var messageType = typeElement.GetString();

                        if (messageType == "login")
                        {
                            var sessionMgr = LoginPluginManager.Instance?.SessionManager;
                            var currentSession = sessionMgr?.CurrentSession;
                            var fallbackRefreshToken = currentSession?.RefreshToken;
                            // Fallback lifetime is the current session's remaining seconds,
                            // rounded up, with a minimum of 1. For example, an ExpireAt 90.2 s
                            // away gives 91, and an expired session gives 1. With no session the
                            // value is 3600.
                            var fallbackExpiresIn = currentSession != null
                                ? Math.Max(1, (int)Math.Ceiling((currentSession.ExpireAt - DateTime.UtcNow).TotalSeconds))
                                : 3600;

                            // When a company id was supplied, the login message is parsed and
                            // persisted without committing login state.
                            var shouldCommitLoginState = !_companyId.HasValue;
                            var postMessageHandler = new PostMessageHandler(null);
                            // If persisting throws, the catch only logs the error. The window then
                            // stays open and LoginCheckResult keeps its previous value.
                            await postMessageHandler.ParseAndPersistLoginMessageAsync(
                                root,
                                _utoken,
                                fallbackRefreshToken,
                                fallbackExpiresIn,
                                shouldCommitLoginState);

                            // 检查登录成功，关闭窗口
                            LoginCheckResult = true;
                            LoggingHelper.LogInfo("[CheckLoginWindow] Received 'login' message, closing window");
                            
                            // DialogResult is set before Close so a ShowDialog caller receives
                            // true. In background mode the catch swallows the failure and the
                            // result travels through LoginCheckResult instead.
                            this.Dispatcher.Invoke(() =>
                            {
                                try
                                {
                                    DialogResult = true;
                                }
                                catch (System.InvalidOperationException)
                                {
                                    LoggingHelper.LogInfo("[CheckLoginWindow] Cannot set DialogResult in OnJavascriptMessageReceived - window not shown as dialog or already closed");
                                }
                                catch { }
                                Close();
                            });
                        }
                        else if (messageType == "logout")
                        {
                            LoggingHelper.LogInfo("[CheckLoginWindow] Received 'logout' message, closing window");
                            NotifyJaldaraLogout("Received explicit 'logout' message from page");
                            CloseAsLoggedOut();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[CheckLoginWindow] Error processing message: {ex.Message}");
            }
        }

        /// <summary>
        /// 语言变化事件处理
        /// </summary>
        private void OnLocalizationLanguageChanged(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // 更新窗口标题
                Title = LocalizationManager.GetString("CheckLogin.Title", "Check Login Status");
            });
        }

        /// <summary>
        /// 窗口关闭事件处理
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // 取消订阅事件
            LocalizationManager.LanguageChanged -= OnLocalizationLanguageChanged;
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // 取消订阅事件
            if (WebBrowser != null)
            {
                // The browser handlers are detached before completing the task, so no late page
                // message can change the result after closing.
                WebBrowser.JavascriptMessageReceived -= OnJavascriptMessageReceived;
                WebBrowser.FrameLoadEnd -= OnFrameLoadEnd;
            }

            // TrySetResult does not throw if the task is already completed. A window closed with
            // no message delivers null.
            _closeCompletionSource.TrySetResult(LoginCheckResult);
            base.OnClosed(e);
        }

        public Task<bool?> ShowAsBackgroundCheckAsync()
        {
            if (!_backgroundCheckMode)
            {
                // Only windows built with backgroundCheckMode have the invisible configuration, so
                // other windows are refused here.
                throw new System.InvalidOperationException("Background check mode is not enabled for this window.");
            }

            // Show is non-modal, so this returns at once. The caller gets the outcome when the
            // window closes, because the task completes only in OnClosed.
            Show();
            return _closeCompletionSource.Task;
        }
    }
}
