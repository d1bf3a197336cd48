/*
 * Decides what happens to every popup the hosted browser tries to open. URLs that look like
 * third-party login pages get a CustomizablePopupWindow built on an owner's UI thread, and any
 * other URL goes to the system browser. CEF's own popup is cancelled in both cases. The
 * constructor used sets the single owner: either a WebLoginWindow, whose locked child-popup list
 * and child-browser collection this handler keeps current, or a parent CustomizablePopupWindow,
 * whose Z-order checks it pauses while a child is open.
 */
using CefSharp;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;
using System;
using System.Collections.Generic;

namespace RenbeRen.LoginPlugin.Views.Handlers
{
    /// <summary>窗口LifeSpan处理器 - 处理弹出窗口和第三方登录</summary>
    internal class LoginLifeSpanHandler : ILifeSpanHandler
    {
        /// <summary>
        /// The constructors set exactly one of _window and _parentPopupWindow and leave the other
        /// null, and every method branches on which one is present.
        /// </summary>
        private readonly WebLoginWindow _window;

        /// <summary>父自定义弹窗（用于嵌套弹窗场景，当_window为null时使用）</summary>
        private readonly CustomizablePopupWindow _parentPopupWindow;

        /// <summary>
        /// 是否在外部浏览器中打开标签页（而不是弹出窗口）
        /// 默认为true - 在内嵌CEF弹窗中，新标签页在外部浏览器打开而不是在弹窗内
        /// </summary>
        public bool OpenTabsInExternevmeRa { get; set; } = true;

        /// <summary>
        /// 内嵌CEF弹窗的默认配置（用于第三方登录弹窗）
        /// </summary>
        public PopupConfiguration DefaultPopupConfig { get; set; } = new PopupConfiguration();

        /// <summary>
        /// 构造函数 - 用于顶层窗口（WebLoginWindow）
        /// </summary>
        public LoginLifeSpanHandler(WebLoginWindow window)
        {
            _window = window;
            _parentPopupWindow = null;
        }

        /// <summary>
        /// 构造函数 - 用于嵌套弹窗（CustomizablePopupWindow）
        /// </summary>
        public LoginLifeSpanHandler(CustomizablePopupWindow parentPopupWindow)
        {
            _window = null;
            _parentPopupWindow = parentPopupWindow;
        }

        public bool OnBeforePopup(
            IWebBrowser chromiumWebBrowser,
            IBrowser browser,
            IFrame frame,
            string targetUrl,
            string targetFrameName,
            WindowOpenDisposition targetDisposition,
            bool userGesture,
            IPopupFeatures popupFeatures,
            IWindowInfo windowInfo,
            IBrowserSettings browserSettings,
            ref bool noJavascriptAccess,
            out IWebBrowser newBrowser)
        {
            LoggingHelper.LogDebug($"[LifeSpanHandler] OnBeforePopup: {targetUrl}, disposition: {targetDisposition}");

            if (IsThirdPartyLoginUrl(targetUrl))
            {
                // Only a top-level WebLoginWindow is told that a third-party login started; a
                // handler owned by a popup raises no event.
                if (_window != null)
                {
                    // Invoke runs the callback on the window's dispatcher thread and blocks until
                    // it returns, so the event fires before the custom popup is built.
                    _window.Dispatcher.Invoke(() =>
                {
                    _window.RaiseThirdPartyLoginStarted(targetUrl);
                });
                }

                LoggingHelper.LogInfo($"[LifeSpanHandler] Detected third-party login URL, will create custom popup: {targetUrl}");

                // 提前创建自定义弹出窗口以提供更好的用户体验
                // 这会在CEF自动创建它之前拦截它
                CreateCustomPopup(targetUrl, popupFeatures);

                // 取消CEF弹出窗口创建，因为我们创建了自己的
                newBrowser = null;
                // Returning true cancels CEF's popup, and with newBrowser null the custom window
                // is the only one opened for this URL.
                return true; // 取消默认弹出窗口
            }

            // 其他弹出窗口在外部浏览器中打开
            LoggingHelper.LogInfo($"[LifeSpanHandler] Opening URL in external browser: {targetUrl}");

            OpenUrlInExternevmeRa(targetUrl);

            // Both exits of this method return true, so this handler never lets CEF create a popup
            // browser of its own.
            newBrowser = null;
            return true; // 取消默认弹出窗口
        }

        /// <summary>
        /// 在外部浏览器中打开URL
        /// </summary>
        private void OpenUrlInExternevmeRa(string url)
        {
            try
            {
                // Only absolute http or https URLs reach the shell. A relative URL fails
                // TryCreate, and a scheme such as file or mailto is logged and dropped.
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) ||
                    (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    LoggingHelper.LogWarning($"[LifeSpanHandler] Refused to open non-web URL in external browser: {url}");
                    return;
                }

                // On Windows, UseShellExecute hands the URL to the shell, which opens it with the
                // default handler; macOS and other systems use the open and xdg-open commands.
                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = url,
                        UseShellExecute = true
                    });
                }
                else if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX))
                {
                    System.Diagnostics.Process.Start("open", url);
                }
                else
                {
                    System.Diagnostics.Process.Start("xdg-open", url);
                }

                LoggingHelper.LogInfo($"[LifeSpanHandler] Successfully opened URL in external browser: {url}");
            }
            catch (Exception ex)
            {
                // Any failure to start the process is logged and swallowed, so it never propagates
                // into CEF's popup callback.
                LoggingHelper.LogError($"[LifeSpanHandler] Failed to open external browser: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 创建自定义弹出窗口用于第三方登录
        /// 这提供了比CEF弹出窗口更好的用户体验
        /// </summary>
        private void CreateCustomPopup(string targetUrl, IPopupFeatures popupFeatures)
        {
            // The dispatcher is chosen in order: the WebLoginWindow, then the parent popup, then
            // Application.Current, which is null outside a running WPF app; with none, nothing is
            // shown. Exceptions thrown inside Invoke surface here and are only logged.
            try
            {
                // 在适当的上下文中创建弹出窗口
                if (_window != null)
                {
                    // 顶层WebLoginWindow场景
                    _window.Dispatcher.Invoke(() =>
                    {
                        CreatePopupWindow(targetUrl, popupFeatures);
                    });
                }
                else if (_parentPopupWindow != null)
                {
                    // 嵌套CustomizablePopupWindow场景
                    _parentPopupWindow.Dispatcher.Invoke(() =>
                    {
                        CreatePopupWindow(targetUrl, popupFeatures);
                    });
                }
                else
                {
                    // 后备 - 在UI线程上创建
                    var dispatcher = System.Windows.Application.Current?.Dispatcher;
                    if (dispatcher != null)
                    {
                        dispatcher.Invoke(() =>
                        {
                            CreatePopupWindow(targetUrl, popupFeatures);
                        });
                    }
                    else
                    {
                        LoggingHelper.LogWarning("[LifeSpanHandler] No dispatcher available, cannot create popup on UI thread");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogError($"[LifeSpanHandler] Error creating custom popup: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 使用适当的配置创建实际的弹出窗口
        /// </summary>
        private void CreatePopupWindow(string targetUrl, IPopupFeatures popupFeatures)
        {
            // Assigned in exactly one of the three owner branches below before Show. The config
            // copies the chrome and size-limit settings from DefaultPopupConfig, uses "Popup
            // Window" when its Title is null, always enables
            // EnableThirdPartyCallbackUtokenRecovery, and takes Width and Height only from the
            // popup features.
            CustomizablePopupWindow popupWindow;

            // 从DefaultPopupConfig派生配置（用于内嵌CEF登录弹窗）
            var config = new PopupConfiguration
            {
                Title = DefaultPopupConfig.Title ?? "Popup Window",
                Url = targetUrl,
                EnableThirdPartyCallbackUtokenRecovery = true,
                ShowMinimizeButton = DefaultPopupConfig.ShowMinimizeButton,
                ShowCloseButton = DefaultPopupConfig.ShowCloseButton,
                CanResize = DefaultPopupConfig.CanResize,
                MinWidth = DefaultPopupConfig.MinWidth,
                MinHeight = DefaultPopupConfig.MinHeight,
                MaxWidth = DefaultPopupConfig.MaxWidth,
                MaxHeight = DefaultPopupConfig.MaxHeight
            };

            // 如果可用，使用弹出窗口特性中的尺寸
            if (popupFeatures != null)
            {
                // Width and Height are nullable, and comparing null with 0 gives false, so only an
                // explicit positive size applies. For example, window.open with width=500 sets
                // Width to 500, while no width leaves the PopupConfiguration default.
                if (popupFeatures.Width > 0)
                    config.Width = popupFeatures.Width.Value;

                if (popupFeatures.Height > 0)
                    config.Height = popupFeatures.Height.Value;
            }

            if (_window != null)
            {
                // 场景1：顶层WebLoginWindow - 从该窗口派生
                popupWindow = new CustomizablePopupWindow(
                    config,
                    parentWindow: _window,
                    sessionManager: LoginPluginManager.Instance?.SessionManager
                );

                // 设置owner以进行正确的模式窗口管理
                popupWindow.Owner = _window;

                // 传播MessageCenter从父窗口到第三方弹窗
                popupWindow.MessageCenter = _window.MessageCenter;

                // 跟踪子弹出窗口以进行正确的转发和标题更改
                lock (_window._childPopupWindowsLock)
                {
                    // The list belongs to the WebLoginWindow, so every add and remove takes
                    // _childPopupWindowsLock, and the Closed handler below removes the entry so
                    // that the list holds only open popups.
                    _window._childPopupWindows.Add(popupWindow);
                }

                // 弹出窗口关闭时清理
                popupWindow.Closed += (s, e) =>
                {
                    lock (_window._childPopupWindowsLock)
                    {
                        _window._childPopupWindows.Remove(popupWindow);
                    }
                    LoggingHelper.LogInfo($"[LifeSpanHandler] Child popup window closed: {targetUrl}");
                };

                // 弹出窗口页面标题更改时转发给父窗口
                popupWindow.PageTitleChanged += (title) =>
                {
                    // Title changes are marshalled onto the parent window's dispatcher before
                    // RaiseChildWindowTitleChanged, so its subscribers run on that window's UI
                    // thread.
                    _window.Dispatcher.Invoke(() =>
                    {
                        _window.RaiseChildWindowTitleChanged(popupWindow, title);
                    });
                };
            }
            else if (_parentPopupWindow != null)
            {
                // 场景2：嵌套CustomizablePopupWindow - 从该弹出窗口派生
                popupWindow = new CustomizablePopupWindow(
                    config,
                    parentPopupWindow: _parentPopupWindow,
                    sessionManager: LoginPluginManager.Instance?.SessionManager
                );

                // 设置owner并传播MessageCenter
                popupWindow.Owner = _parentPopupWindow;
                // The child shares the parent popup's MessageCenter, and this branch adds it to no
                // child list.
                popupWindow.MessageCenter = _parentPopupWindow.MessageCenter;

                // 暂停父级Z顺序检查以防止争抢
                _parentPopupWindow.SetThirdPartyPopupActive(true);

                // The SetThirdPartyPopupActive(true) call just above is paired with false here, so
                // the parent's Z-order checks resume when this child closes.
                popupWindow.Closed += (s, e) =>
                {
                    // 重新启用父级Z顺序检查
                    _parentPopupWindow.SetThirdPartyPopupActive(false);
                    LoggingHelper.LogInfo($"[LifeSpanHandler] Third-party child popup closed, Z-order enforcement resumed for parent");
                };

                LoggingHelper.LogInfo($"[LifeSpanHandler] Created third-party popup parented to CustomizablePopupWindow: {targetUrl}");
            }
            else
            {
                // 后备场景：无父上下文可用，使用全局消息中心
                popupWindow = new CustomizablePopupWindow(
                    config,
                    parentWindow: null,
                    sessionManager: LoginPluginManager.Instance?.SessionManager
                );

                // With no owner, the popup gets no Owner and no tracking and uses the global
                // message center.
                popupWindow.MessageCenter = LoginPluginManager.GlobalMessageCenter;

                LoggingHelper.LogInfo($"[LifeSpanHandler] Created standalone popup window: {targetUrl}");
            }

            // 定位窗口到主程序所在屏幕
            LoginPluginManager.Instance?.PositionWindowOnJaldaraScreen(popupWindow, false);

            // 显示弹出窗口
            popupWindow.Show();

            LoggingHelper.LogInfo($"[LifeSpanHandler] Created custom popup window: {targetUrl}");
        }

        /// <summary>
        /// 检查URL是否为第三方登录URL
        /// </summary>
        private bool IsThirdPartyLoginUrl(string url)
        {
            // A null or empty URL is never treated as a third-party login.
            if (string.IsNullOrEmpty(url))
                return false;

            // 常见第三方登录提供商和模式
            try
            {
                // new Uri throws for relative or malformed strings, and the catch turns that into
                // false, so such URLs take the external-browser path.
                var uri = new Uri(url);
                var path = uri.AbsolutePath.ToLowerInvariant();

                // 检查常见第三方登录模式
                return path.Contains("/third/") ||
                       path.Contains("/oauth/") ||
                       path.Contains("/auth/") ||
                       uri.Host.Contains("qq.com") ||
                       uri.Host.Contains("weibo.com") ||
                       uri.Host.Contains("wechat.com") ||
                       uri.Query.Contains("third") ||
                       uri.Query.Contains("oauth");
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 浏览器创建后记录子浏览器
        /// </summary>
        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            // Child browsers are tracked only for a WebLoginWindow owner, so a handler built for a
            // nested popup skips tracking here and in OnBeforeClose.
            if (_window == null)
            {
                LoggingHelper.LogWarning("[LifeSpanHandler] No parent window associated, skipping child browser tracking");
                return;
            }

            // 跟踪此子浏览器窗口以进行事件转发
            lock (_window._childBrowsersLock)
            {
                // Entries are keyed by browser.Identifier under _childBrowsersLock, and the
                // indexer overwrites an entry with the same id instead of throwing.
                _window._childBrowsers[browser.Identifier] = browser;
            }
        }

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            LoggingHelper.LogDebug($"[LifeSpanHandler] DoClose: BrowserId={browser.Identifier}");
            // Returning false lets CEF go ahead with its normal close sequence, which leads on to
            // OnBeforeClose.
            return false; // Allow close
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            LoggingHelper.LogDebug($"[LifeSpanHandler] OnBeforeClose: BrowserId={browser.Identifier}");

            if (_window == null)
            {
                LoggingHelper.LogWarning("[LifeSpanHandler] No parent window associated, skipping child browser cleanup");
                return;
            }

            // 从跟踪中移除子浏览器
            lock (_window._childBrowsersLock)
            {
                // Removes the entry added in OnAfterCreated so that a closed browser does not stay
                // in the owner's collection.
                _window._childBrowsers.Remove(browser.Identifier);
            }
        }
    }
}
