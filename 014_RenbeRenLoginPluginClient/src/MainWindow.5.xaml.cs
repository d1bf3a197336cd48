/*
 * Handles the main window's login, logout and shutdown, and the browser popup windows it opens for
 * a file list, a project list, settings and progress. Login events refresh user-scoped services
 * and then either reload the visible tracked popups or send a login-success message. Popups passed
 * to AttachPopupWindow are kept in _openedPopups and report their own logins back through
 * RefreshWindowAfterLogin. Each of _fileListWindow, _projectListWindow and _settingsWindow holds
 * one window or null, and CloseAllPopupWindows raises _isSwitchingPopups so that closing a popup
 * to replace it does not shut down the app. Shutdown is guarded by _isShuttingDown under
 * _shutdownLock and runs in order: close popups, hide, shut down CefSharp, then end the
 * application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CefSharp;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Resources;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Views;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window, IJaldaraMessageSender, IWebCountryReceiver
    {
        /// <summary>
        /// Returns the property only when it exists and is a JSON string. A missing property and
        /// any other kind, such as the number 5 or null, both give null, so callers need just one
        /// null check.
        /// </summary>
        private static string GetString(JsonElement element, string propertyName)
        {
            if (!element.TryGetProperty(propertyName, out var value) || value.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            return value.GetString();
        }

        /// <summary>
        /// Returns null when the key is absent or its value is null; otherwise it returns the
        /// value's ToString, so a boxed 42 becomes "42".
        /// </summary>
        private static string GetString(System.Collections.IDictionary dict, string key)
        {
            return dict.Contains(key) ? dict[key]?.ToString() : null;
        }

        /// <summary>
        /// Opens the plugin's login UI with the current language and country, passing no client or
        /// account type and with direct mode off. A successful login leaves the status text
        /// unchanged here; only a false result is reported, as cancelled.
        /// </summary>
        private async void OnLoginRequested(object sender, EventArgs e)
        {
            StatusText.Text = "正在登录...";
            var success = await _pluginManager.ShowLoginAsync(this,
                language: _currentLanguage,
                country: _currentCountry,
                clientType: null,
                accountType: null,
                isDirectMode: false);
            if (!success)
            {
                StatusText.Text = "登录已取消";
            }
        }

        /// <summary>
        /// Logout from this handler also exits the application, because ExitWithLogout always ends
        /// in RequestShutdown.
        /// </summary>
        private async void OnLogoutRequested(object sender, EventArgs e)
        {
            await ExitWithLogout();
        }

        private void OnLoginSuccess(object sender, UserSession session)
        {
            // Dispatcher.Invoke lets this handler be raised from any thread while still touching
            // StatusText and the windows on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                StatusText.Text = $"登录成功: {session.CurrentUser?.Name}";
                _loggingService.LogInfo($"[MainWindow] Background mode: user logged in - {session.CurrentUser?.Name}");
                // Services are refreshed before HandleLoginSuccess, so any window reload or
                // login-success message it triggers comes after the refresh.
                RefreshUserScopedServices();
                HandleLoginSuccess();
            });
        }

        private void OnLogout(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Persisted country state is cleared before the user-scoped services are rebuilt
                // for the logged-out state.
                ClearPersistedCountryState();
                RefreshUserScopedServices();
                StatusText.Text = "已登出";
                _loggingService.LogInfo("[MainWindow] Background mode: user logged out");
            });
        }

        /// <summary>
        /// Set only while CloseAllPopupWindows is closing tracked popups. The shutdown handlers on
        /// those popups' Closed events check it, so closing a popup in order to switch to another
        /// one does not end the app.
        /// </summary>
        private bool _isSwitchingPopups;

        public static MainWindow MessageCenter { get; private set; }

        /// <summary>
        /// Only logs the popup message and shows its type in the status bar. Failures are logged
        /// rather than thrown back into the popup.
        /// </summary>
        private void OnPopupMessageReceived(CustomizablePopupWindow sender, WindowMessage message)
        {
            try
            {
                _loggingService.LogInfo($"[PopupMessage] type={message.Type}, from={message.From}");
                this.Dispatcher.Invoke(() => StatusText.Text = $"收到弹窗消息: {message.Type}");
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] OnPopupMessageReceived error: {ex.Message}");
            }
        }

        /// <summary>
        /// The first close attempt starts shutdown and is allowed to go ahead. Any later Closing
        /// event that arrives while shutdown is in progress is cancelled, so the sequence is not
        /// started twice.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // Lock-free fast path for repeated close attempts; the check is repeated inside
                // the lock to settle two threads racing here.
                if (_isShuttingDown)
                {
                    e.Cancel = true;
                    return;
                }

                lock (_shutdownLock)
                {
                    if (_isShuttingDown)
                    {
                        e.Cancel = true;
                        return;
                    }

                    _isShuttingDown = true;
                    _loggingService.LogInfo("[MainWindow] Window closing initiated, starting shutdown process");
                    
                    // The Jaldara window monitor is stopped and the WndProc hook removed before
                    // shutdown begins, so no further window messages are handled by this instance.
                    StopJaldaraWindowMonitor();
                    
                    try
                    {
                        if (_hwndSource != null)
                        {
                            _hwndSource.RemoveHook(WndProc);
                            _loggingService.LogInfo("[MainWindow] Removed message hook during window closing");
                        }
                    }
                    catch (Exception hookEx)
                    {
                        _loggingService.LogInfo($"[MainWindow] Failed to remove message hook during closing: {hookEx.Message}");
                    }
                    
                    // RequestShutdown runs on a worker thread so that this Closing handler returns
                    // at once. Each shutdown step marshals its UI work back through
                    // Application.Current.Dispatcher.
                    Task.Run(() => RequestShutdown());
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] OnWindowClosing error: {ex.Message}");
            }
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            try
            {
                _loggingService.LogInfo("[MainWindow] Window closed");
                // Passes the Closed notification on to the plugin manager. Any error is logged so
                // that closing is not interrupted.
                _pluginManager.OnClosed(e);
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] OnWindowClosed error: {ex.Message}");
            }
        }

        /// <summary>
        /// Fixed order: close popups, hide the main window, shut down CefSharp, then end the
        /// application. Each step catches its own errors, so a failure in one step still lets the
        /// following steps run. It can be called from the UI thread or from a worker thread.
        /// </summary>
        private void RequestShutdown()
        {
            _loggingService.LogInfo("[MainWindow] RequestShutdown: starting shutdown process");

            CloseAllPopups();
            HideMainWindow();
            CleanupResources();
            ShutdownApplication();
        }

        private void CloseAllPopups()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Iterates over a snapshot because closing a popup fires the Closed handler
                    // from AttachPopupWindow, which removes it from _openedPopups during the loop.
                    // Popups that are already hidden are skipped, and one failing Close does not
                    // stop the rest.
                    foreach (var p in _openedPopups.ToArray())
                    {
                        try
                        {
                            if (p.IsVisible)
                                p.Close();
                        }
                        catch (Exception ex)
                        {
                            _loggingService.LogInfo($"[MainWindow] Failed to close popup: {ex.Message}");
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] Error closing popups: {ex.Message}");
            }
        }

        private void HideMainWindow()
        {
            try
            {
                // Hiding the window and removing it from the taskbar makes the app disappear
                // before the slower CefSharp shutdown. Any failure here is ignored so cleanup
                // still runs.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.Hide();
                    this.ShowInTaskbar = false;
                });
            }
            catch
            {
            }
        }

        private void CleanupResources()
        {
            try
            {
                // CefSharp is shut down only if it was initialized. The call is marshalled onto
                // the UI dispatcher rather than run on the shutdown worker thread, and its errors
                // are logged so that ShutdownApplication still follows.
                if (Cef.IsInitialized == true)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            Cef.Shutdown();
                        }
                        catch (Exception cefEx)
                        {
                            _loggingService.LogInfo($"[MainWindow] Cef.Shutdown error: {cefEx.Message}");
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] Cleanup error: {ex.Message}");
            }
        }

        private void ShutdownApplication()
        {
            try
            {
                // Application.Shutdown is the normal path. Environment.Exit(0) is the fallback if
                // Shutdown throws or the dispatcher call itself fails, so the process ends either
                // way.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        Application.Current.Shutdown();
                    }
                    catch
                    {
                        Environment.Exit(0);
                    }
                });
            }
            catch
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Sends the message to one window only. The first pass picks the first
        /// CustomizablePopupWindow whose browser is initialized. Only if there is none does it fall
        /// back to the first WebLoginWindow. For example, an open popup whose browser is still
        /// loading is skipped in favour of an open WebLoginWindow. A warning is logged when neither
        /// exists.
        /// </summary>
        public void SendToWeb(string type, object data = null)
        {
            try
            {
                foreach (Window window in Application.Current.Windows)
                {
                    if (window is CustomizablePopupWindow customPopup && customPopup.IsBrowserInitialized())
                    {
                        customPopup.SendToWeb(type, data);
                        return;
                    }
                }

                foreach (Window window in Application.Current.Windows)
                {
                    if (window is WebLoginWindow webLogin)
                    {
                        webLogin.SendToWeb(type, data);
                        _loggingService.LogInfo($"[MainWindow] SendToWeb via WebLoginWindow: type={type}");
                        return;
                    }
                }
                _loggingService.LogWarning($"[MainWindow] No window found to send message (type={type})");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[MainWindow] SendToWeb error: {ex.Message}", ex);
            }
        }

        private void OnCheckLoginClicked(object sender, RoutedEventArgs e)
        {
            // A check is only possible with a saved access token; without one it stops and reports
            // that in the status bar.
            var utoken = _pluginManager.GetAccessToken();
            if (string.IsNullOrEmpty(utoken))
            {
                StatusText.Text = "未找到已保存的登录令牌";
                return;
            }

            StatusText.Text = "正在检查登录状态...";
            try
            {
                _loggingService.LogInfo("[MainWindow] Creating CheckLoginWindow with saved utoken");
                var checkLoginWindow = new CheckLoginWindow(utoken ?? string.Empty, _currentLanguage, _currentCountry, _currentClientType, null, true, null, false);
                checkLoginWindow.Owner = this;
                _pluginManager.PositionWindowOnJaldaraScreen(checkLoginWindow);
                // ShowDialog blocks until the check window closes. Only a result of true counts as
                // completed; false and null are both reported as cancelled.
                var result = checkLoginWindow.ShowDialog();
                if (result == true)
                {
                    StatusText.Text = "登录检查完成";
                }
                else
                {
                    StatusText.Text = "登录检查已取消";
                }
            }
            catch (Exception ex)
            {
                StatusText.Text = $"打开检查窗口失败: {ex.Message}";
            }
        }

        private void OnOpenFileListClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                StatusText.Text = "正在打开文件列表...";
                // The account type is fixed to "dwg_fast_view" here. Unlike the project list and
                // settings buttons, this handler attaches the window, so it joins _openedPopups
                // and its logins are routed to RefreshWindowAfterLogin.
                var window = _pluginManager.ShowFileListWindow(
                    owner: this,
                    language: _currentLanguage,
                    country: _currentCountry,
                    accountType: "dwg_fast_view",
                    clientType: _currentClientType);

                if (window != null)
                {
                    StatusText.Text = "文件列表窗口已打开";
                    AttachPopupWindow(window);
                }
                else
                {
                    StatusText.Text = "打开文件列表窗口失败";
                }
            }
            catch (Exception ex)
            {
                StatusText.Text = $"打开文件列表失败: {ex.Message}";
            }
        }

        private void OnOpenProjectListClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                StatusText.Text = "正在打开项目列表...";
                var window = _pluginManager.ShowProjectListWindow(
                    owner: this,
                    language: _currentLanguage,
                    country: _currentCountry,
                    clientType: _currentClientType);

                if (window != null)
                {
                    StatusText.Text = "项目列表已打开";
                }
                else
                {
                    StatusText.Text = "打开项目列表窗口失败";
                }
            }
            catch (Exception ex)
            {
                StatusText.Text = $"打开项目列表失败: {ex.Message}";
            }
        }

        private void OnOpenSettingsClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                StatusText.Text = "正在打开设置...";
                var window = _pluginManager.ShowSettingsWindow(
                    owner: this,
                    language: _currentLanguage,
                    country: _currentCountry);

                if (window != null)
                {
                    StatusText.Text = "设置窗口已打开";
                }
                else
                {
                    StatusText.Text = "打开设置窗口失败";
                }
            }
            catch (Exception ex)
            {
                StatusText.Text = $"打开设置失败: {ex.Message}";
            }
        }

        private void OnShowProgressPopupClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows whatever BuildProgressData returns, with no position. It skips the
                // empty-list check and the minimized-restore step that ShowProgressPopup performs.
                var progressData = BuildProgressData();
                _pluginManager.ShowProgressPopup(progressData);
                StatusText.Text = "进度弹窗已显示";
            }
            catch (Exception ex)
            {
                StatusText.Text = $"显示进度弹窗失败: {ex.Message}";
            }
        }

        public void UpdateCountryFromWeb(string country)
        {
            // A blank result after normalization is ignored, so an empty or unrecognized country
            // from the web leaves every stored country as it was.
            var normalizedCountry = NormalizeCountryCode(country);
            if (string.IsNullOrWhiteSpace(normalizedCountry))
            {
                return;
            }

            UpdateCountryState(normalizedCountry, true, true);
            // Overwrites the remembered country of all three popup kinds, so their next
            // Show…Directly call without an explicit country uses this one. Their remembered
            // languages and client types are left unchanged.
            _fileListCountry = normalizedCountry;
            _projectListCountry = normalizedCountry;
            _settingsCountry = normalizedCountry;
            _loggingService.LogInfo($"[MainWindow] Country updated from web: {normalizedCountry}");
        }

        private async Task ShowLoginDirectly(
            string language = null,
            string country = null,
            string clientType = null,
            string accountType = null,
            long? companyId = null,
            bool useBackgroundCheckWindow = false)
        {
            StatusText.Text = "正在打开登录窗口...";
            var lang = language ?? _currentLanguage;
            var cntry = country ?? _currentCountry;
            var ctype = clientType ?? _currentClientType;
            // Background mode means the main window is hidden or minimized. In that mode the
            // windows opened below get no owner, so they do not depend on the hidden main window.
            var isBackgroundMode = !this.IsVisible || WindowState == WindowState.Minimized;

            // With a saved token, the token is verified through CheckLoginWindow instead of
            // showing a new login. Without one, it falls through to the plugin's login window.
            var existingToken = _pluginManager.GetAccessToken();
            if (!string.IsNullOrEmpty(existingToken))
            {
                _loggingService.LogInfo("[MainWindow] ShowLoginDirectly: already has token, opening CheckLoginWindow");
                try
                {
                    var checkLoginWindow = new CheckLoginWindow(
                        existingToken ?? string.Empty,
                        lang,
                        cntry,
                        ctype,
                        accountType,
                        true,
                        companyId,
                        useBackgroundCheckWindow);
                    bool? result;
                    // A background check is awaited without showing a modal dialog. Otherwise the
                    // window is shown modally, owned by the main window only when it is in the
                    // foreground, and placed on the Jaldara screen.
                    if (useBackgroundCheckWindow)
                    {
                        result = await checkLoginWindow.ShowAsBackgroundCheckAsync();
                    }
                    else
                    {
                        if (!isBackgroundMode)
                        {
                            checkLoginWindow.Owner = this;
                        }
                        _pluginManager.PositionWindowOnJaldaraScreen(checkLoginWindow);
                        result = checkLoginWindow.ShowDialog();
                    }
                    // Only a confirmed check (true) sends login-success to Jaldara. The method
                    // returns in every case, so the normal login window never opens while a token
                    // exists.
                    if (result == true)
                    {
                        StatusText.Text = "登录检查完成";
                        SendLoginSuccessToJaldara();
                    }
                    else
                    {
                        StatusText.Text = "登录检查已取消";
                    }
                }
                catch (Exception ex)
                {
                    StatusText.Text = $"打开检查窗口失败: {ex.Message}";
                    _loggingService.LogInfo($"[MainWindow] ShowLoginDirectly CheckLoginWindow error: {ex.Message}");
                }
                return;
            }

            // In background mode both the owner is null and the background flag is passed, keeping
            // the login window independent of the hidden main window.
            await _pluginManager.ShowLoginWindowAsync(
                isBackgroundMode ? null : this,
                lang,
                cntry,
                ctype,
                accountType,
                isBackgroundMode);
        }

        private void HandleLoginSuccess()
        {
            _loggingService.LogInfo("[MainWindow] HandleLoginSuccess called");

            // Only the three tracked popup fields are checked. Other attached popups do not count
            // as visible here.
            var hasPopupVisible =
                (_fileListWindow != null && _fileListWindow.IsVisible) ||
                (_settingsWindow != null && _settingsWindow.IsVisible) ||
                (_projectListWindow != null && _projectListWindow.IsVisible);

            // When a tracked popup is showing, untracked popups are closed first.
            // RefreshAllWindows then goes through each visible popup's reuse branch, which itself
            // sends login-success. With no tracked popup, the message is sent here directly.
            if (hasPopupVisible)
            {
                _loggingService.LogInfo("[MainWindow] CustomizablePopupWindow is visible, closing third-party popups and refreshing");
                CloseThirdPartyPopupWindows();
                RefreshAllWindows();
            }
            else
            {
                _loggingService.LogInfo("[MainWindow] No CustomizablePopupWindow visible, login was through WebLoginWindow, sending login-success now");
                SendLoginSuccessToJaldara();
            }
        }

        /// <summary>
        /// Called from a popup's own OnLoginSuccess. Tracked windows are refreshed through their
        /// Show…Directly reuse path, which rebuilds the URL and sends login-success. Any other
        /// visible window is reloaded in place with the new token, provided a token exists.
        /// </summary>
        private void RefreshWindowAfterLogin(CustomizablePopupWindow window)
        {
            try
            {
                _loggingService.LogInfo("[MainWindow] RefreshWindowAfterLogin called");

                var utoken = _pluginManager.GetAccessToken();
                if (window == _fileListWindow && window.IsVisible)
                {
                    _loggingService.LogInfo("[MainWindow] Refreshing tracked file list window");
                    ShowFileListDirectly();
                }
                else if (window == _projectListWindow && window.IsVisible)
                {
                    _loggingService.LogInfo("[MainWindow] Refreshing tracked project list window");
                    ShowProjectListDirectly();
                }
                else if (window == _settingsWindow && window.IsVisible)
                {
                    _loggingService.LogInfo("[MainWindow] Refreshing tracked settings window");
                    ShowSettingsDirectly();
                }
                else if (window.IsVisible && !string.IsNullOrEmpty(utoken))
                {
                    _loggingService.LogInfo("[MainWindow] Backend mode: reloading main popup window with new token (no close)");
                    window.ReloadWithNewToken(utoken ?? string.Empty);
                }

                // Afterwards, every other untracked popup is closed. The window that logged in and
                // the three tracked windows are kept.
                CloseThirdPartyPopupWindowsExcept(window);
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] RefreshWindowAfterLogin error: {ex.Message}");
            }
        }

        private void CloseThirdPartyPopupWindows()
        {
            CloseThirdPartyPopupWindowsExcept(null);
        }

        private void CloseThirdPartyPopupWindowsExcept(CustomizablePopupWindow exceptWindow)
        {
            // The array may hold nulls for windows that are not open. That is harmless, because
            // null popups are skipped before Contains is checked.
            var exceptWindows = new[] { _fileListWindow, _projectListWindow, _settingsWindow, exceptWindow };
            // Works on a copy because Close fires the Closed handler added in AttachPopupWindow,
            // which also removes the popup from _openedPopups. The explicit Remove below drops the
            // entry even if Close threw.
            var toClose = _openedPopups.ToList();
            foreach (var popup in toClose)
            {
                if (popup != null && !exceptWindows.Contains(popup))
                {
                    try
                    {
                        popup.Close();
                    }
                    catch
                    {
                        // ignore
                    }

                    _openedPopups.Remove(popup);
                }
            }
        }

        private void ShowFileListDirectly(string language = null, string country = null, string accountType = null, string clientType = null)
        {
            StatusText.Text = "正在打开文件列表窗口...";
            try
            {
                // Each value resolves as: explicit argument, then the value last used for this
                // window, then the current default. For example, a call with language "en" stores
                // "en", and a later call with no argument reuses "en" even if _currentLanguage has
                // changed. Account type has no default and may stay null.
                var lang = language ?? _fileListLanguage ?? _currentLanguage;
                var cntry = country ?? _fileListCountry ?? _currentCountry;
                var ctype = clientType ?? _fileListClientType ?? _currentClientType;
                var acctype = accountType ?? _fileListAccountType;
                _fileListLanguage = lang;
                _fileListCountry = cntry;
                _fileListClientType = ctype;
                _fileListAccountType = acctype;

                // A visible window is reused: it is reloaded with a URL carrying the current
                // token, for example FileListUrl?token=T&lang=en&country=CN&clientType=C, with
                // &accountType=A appended only when an account type is set. It is then brought to
                // front and login-success is sent.
                if (_fileListWindow != null && _fileListWindow.IsVisible)
                {
                    StatusText.Text = "文件列表窗口已存在，正在激活并刷新...";
                    var utoken = _pluginManager.GetAccessToken();
                    var url = $"{AuthConfig.FileListUrl}?token={utoken}&lang={lang}&country={cntry}&clientType={ctype}";
                    if (!string.IsNullOrEmpty(acctype))
                    {
                        url += $"&accountType={acctype}";
                    }

                    _fileListWindow.ReloadWithUrl(url);
                    ActivateAndBringToTop(_fileListWindow);
                    SendLoginSuccessToJaldara();
                    return;
                }

                // Tracked popups are closed under _isSwitchingPopups before the new one opens, so
                // their shutdown handlers do not fire.
                CloseAllPopupWindows();
                var isBackgroundMode = !this.IsVisible || WindowState == WindowState.Minimized;
                var window = _pluginManager.ShowFileListWindow(
                    isBackgroundMode ? null : this,
                    lang,
                    cntry,
                    acctype,
                    ctype,
                    isBackgroundMode);
                if (window != null)
                {
                    StatusText.Text = "文件列表窗口已打开";
                    _fileListWindow = window;
                    AttachPopupWindow(window);
                    if (!isBackgroundMode)
                    {
                        // In foreground mode, closing this popup other than through a switch ends
                        // the whole application. In background mode that handler is not added.
                        window.Closed += (sender, args) =>
                        {
                            if (!_isSwitchingPopups)
                                RequestShutdown();
                        };
                    }
                    // The field is cleared only if it still points to this window, so closing an
                    // old window never clears a newer replacement already stored there.
                    window.Closed += (s, e) =>
                    {
                        if (_fileListWindow == window)
                        {
                            _fileListWindow = null;
                        }
                    };
                }
                else
                {
                    StatusText.Text = "打开文件列表窗口失败";
                }
            }
            catch (Exception ex)
            {
                StatusText.Text = $"打开文件列表窗口失败: {ex.Message}";
                _loggingService.LogInfo($"[MainWindow] ShowFileListDirectly error: {ex.Message}\n{ex.StackTrace}");
            }
        }

        private void ShowProjectListDirectly(string language = null, string country = null, string clientType = null)
        {
            StatusText.Text = "正在打开项目列表窗口...";
            try
            {
                // Resolves and remembers language, country and client type with the same order as
                // the file list: argument, then last used, then current.
                var lang = language ?? _projectListLanguage ?? _currentLanguage;
                var cntry = country ?? _projectListCountry ?? _currentCountry;
                var ctype = clientType ?? _projectListClientType ?? _currentClientType;
                _projectListLanguage = lang;
                _projectListCountry = cntry;
                _projectListClientType = ctype;

                if (_projectListWindow != null && _projectListWindow.IsVisible)
                {
                    StatusText.Text = "项目列表窗口已存在，正在激活并刷新...";
                    // A reused project list is reloaded only while it shows the login page;
                    // otherwise its current page is kept and it is just brought to front. The
                    // reload URL fixes accountType=dalvera_cad365 and adds companyId only when
                    // known, for example &companyId=12, or nothing when it is null.
                    if (_projectListWindow.IsShowingLoginPage())
                    {
                        var utoken = _pluginManager.GetAccessToken();
                        var templateCompanyId = _pluginManager.GetCurrentCompanyId();
                        var templateCompanyQuery = templateCompanyId.HasValue ? $"&companyId={templateCompanyId.Value}" : string.Empty;
                        var url = $"{AuthConfig.ProjectListUrl}?token={utoken}&lang={lang}&country={cntry}&clientType={ctype}&accountType=dalvera_cad365{templateCompanyQuery}";
                        _projectListWindow.ReloadWithUrl(url);
                    }

                    ActivateAndBringToTop(_projectListWindow);
                    SendLoginSuccessToJaldara();
                    return;
                }

                CloseAllPopupWindows();
                var isBackgroundMode = !this.IsVisible || WindowState == WindowState.Minimized;
                var window = _pluginManager.ShowProjectListWindow(
                    isBackgroundMode ? null : this,
                    lang,
                    cntry,
                    ctype,
                    isBackgroundMode);
                if (window != null)
                {
                    StatusText.Text = "文件列表窗口已打开";
                    _projectListWindow = window;
                    AttachPopupWindow(window);
                    // Unlike the file list and settings paths, a new project list window is also
                    // activated and restored right away.
                    ActivateAndBringToTop(window);
                    if (!isBackgroundMode)
                    {
                        // Same lifecycle as the file list: in foreground mode a close that is not
                        // part of a switch shuts the app down, and the second handler clears the
                        // field only if it still holds this window.
                        window.Closed += (sender, args) =>
                        {
                            if (!_isSwitchingPopups)
                                RequestShutdown();
                        };
                    }
                    window.Closed += (s, e) =>
                    {
                        if (_projectListWindow == window)
                        {
                            _projectListWindow = null;
                        }
                    };
                }
                else
                {
                    StatusText.Text = "打开项目列表窗口失败";
                }
            }
            catch (Exception ex)
            {
                StatusText.Text = $"打开项目列表窗口失败: {ex.Message}";
                _loggingService.LogInfo($"[MainWindow] ShowProjectListDirectly error: {ex.Message}\n{ex.StackTrace}");
            }
        }

        private async void ShowSettingsDirectly(string language = null, string country = null)
        {
            StatusText.Text = "正在打开设置窗口...";
            // Language and country resolve as argument, then last used for settings, then current;
            // settings have no client type.
            var lang = language ?? _settingsLanguage ?? _currentLanguage;
            var cntry = country ?? _settingsCountry ?? _currentCountry;
            _settingsLanguage = lang;
            _settingsCountry = cntry;

            // A visible settings window is always reloaded with a fresh token URL, then brought to
            // front, and login-success is sent.
            if (_settingsWindow != null && _settingsWindow.IsVisible)
            {
                StatusText.Text = "设置窗口已存在，正在激活并刷新...";
                var utoken = _pluginManager.GetAccessToken();
                var url = $"{AuthConfig.SettingsPageUrl}?token={utoken}&lang={lang}&country={cntry}";
                _settingsWindow.ReloadWithUrl(url);
                ActivateAndBringToTop(_settingsWindow);
                SendLoginSuccessToJaldara();
                return;
            }

            // Tracked popups are closed before the try block, so an error there is handled inside
            // CloseAllPopupWindows, which logs it, rather than by this method's catch.
            CloseAllPopupWindows();

            try
            {
                var isBackgroundMode = !this.IsVisible || WindowState == WindowState.Minimized;
                var window = _pluginManager.ShowSettingsWindow(isBackgroundMode ? null : this, lang, cntry, isBackgroundMode);
                if (window != null)
                {
                    StatusText.Text = "设置窗口已打开";
                    _settingsWindow = window;
                    AttachPopupWindow(window);
                    // In foreground mode, closing the settings window other than by switching
                    // shuts down the app. The field is cleared only if it still holds this window.
                    if (!isBackgroundMode)
                    {
                        window.Closed += (sender, args) =>
                        {
                            if (!_isSwitchingPopups)
                                RequestShutdown();
                        };
                    }
                    window.Closed += (s, e) =>
                    {
                        if (_settingsWindow == window)
                        {
                            _settingsWindow = null;
                        }
                    };
                }
                else
                {
                    StatusText.Text = "打开设置窗口失败";
                }
            }
            catch (Exception ex)
            {
                StatusText.Text = $"打开设置窗口失败: {ex.Message}";
                _loggingService.LogInfo($"[MainWindow] ShowSettingsDirectly error: {ex.Message}\n{ex.StackTrace}");
            }
        }

        private void MiniProgressPopup()
        {
            // Does nothing when the plugin manager is null.
            _pluginManager?.MiniProgressPopup();
        }

        private void MoveProgressPopup(
            string language = null,
            string country = null,
            System.Windows.Point? position = null)
        {
            // Does nothing while the main window is hidden or minimized.
            var isBackgroundMode = !this.IsVisible || WindowState == WindowState.Minimized;
            if (isBackgroundMode)
            {
                return;
            }

            try
            {
                var progressData = BuildProgressData();
                var lang = language ?? _currentLanguage;
                // Sets the process-wide language through LocalizationManager before the popup is
                // shown again at the given position with freshly built progress data.
                LocalizationManager.SetLanguage(lang);

                _pluginManager?.ShowProgressPopup(
                    progressData,
                    position);
            }
            catch (Exception ex)
            {
                StatusText.Text = $"移动进度弹窗失败: {ex.Message}";
                _loggingService.LogInfo($"[MainWindow] ShowProgressPopup error: {ex.Message}\n{ex.StackTrace}");
            }
        }

        private void ShowProgressPopup(
            string language = null,
            string country = null,
            System.Windows.Point? position = null)
        {
            var progressData = BuildProgressData();

            // With no file entries (null or empty), no popup is shown at all.
            if (progressData.files == null || progressData.files.Count == 0)
            {
                StatusText.Text = "没有进度信息，不显示进度弹窗。";
                return;
            }
            // A minimized progress popup is restored to normal before it is shown again with new
            // data.
            if (_pluginManager.progressPopupIsMinimizedStatus())
            {
                _pluginManager?.NormalProgressPopup();
                StatusText.Text = "进度弹窗已正常...";
            }
            StatusText.Text = "正在打开进度弹窗...";
            try
            {
                var lang = language ?? _currentLanguage;
                // The language is applied globally before showing, so the popup's text uses it.
                LocalizationManager.SetLanguage(lang);

                _pluginManager?.ShowProgressPopup(progressData, position);
                StatusText.Text = "进度弹窗已显示";
            }
            catch (Exception ex)
            {
                StatusText.Text = $"显示进度弹窗失败: {ex.Message}";
                _loggingService.LogInfo($"[MainWindow] ShowProgressPopup error: {ex.Message}\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Each check runs against a window that is already visible, so every call takes that
        /// method's reuse branch. The windows are reloaded or brought forward, and none of them is
        /// closed.
        /// </summary>
        private void RefreshAllWindows()
        {
            if (_fileListWindow != null && _fileListWindow.IsVisible)
                ShowFileListDirectly();
            if (_projectListWindow != null && _projectListWindow.IsVisible)
                ShowProjectListDirectly();
            if (_settingsWindow != null && _settingsWindow.IsVisible)
                ShowSettingsDirectly();
        }

        private void CloseAllPopupWindows()
        {
            // The flag is cleared in finally, so an exception while closing cannot leave later
            // single closes treated as switches and unable to trigger shutdown.
            _isSwitchingPopups = true;
            try
            {
                // Each field is nulled right after Close. The Closed handlers' own comparison then
                // finds a different value and leaves the field alone.
                if (_fileListWindow != null)
                {
                    _fileListWindow.Close();
                    _fileListWindow = null;
                }
                if (_settingsWindow != null)
                {
                    _settingsWindow.Close();
                    _settingsWindow = null;
                }
                if (_projectListWindow != null)
                {
                    _projectListWindow.Close();
                    _projectListWindow = null;
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] CloseAllPopupWindows error: {ex.Message}");
            }
            finally
            {
                _isSwitchingPopups = false;
            }
        }

        private void SendLoginSuccessToJaldara()
        {
            try
            {
                // Requires a current user in the plugin's session; without one nothing is sent.
                // Otherwise the user object goes out as a "login-success" message.
                var session = _pluginManager.CurrentSession;
                var user = session?.CurrentUser;
                if (user == null)
                {
                    _loggingService.LogInfo("[MainWindow] SendLoginSuccessToJaldara: no current user, skipping");
                    return;
                }

                _loggingService.LogInfo($"[MainWindow] SendLoginSuccessToJaldara: sending login-success for user={user.Name}");
                SendStructuredMessageToJaldara("login-success", user);
            }
            catch (Exception ex)
            {
                _loggingService.LogInfo($"[MainWindow] SendLoginSuccessToJaldara error: {ex.Message}");
            }
        }

        private async Task ExitWithLogout()
        {
            StatusText.Text = "正在退出并清理登录凭证...";

            try
            {
                // After a successful logout the status stays visible for 1000 ms before shutdown.
                // If logout throws, the error is shown for 500 ms and shutdown still follows, so
                // the app exits either way.
                await _pluginManager.LogoutAsync();
                StatusText.Text = "登录凭证已清理，正在退出应用...";
                await Task.Delay(1000);
                RequestShutdown();
            }
            catch (Exception ex)
            {
                StatusText.Text = $"清理凭证失败，但将继续退出: {ex.Message}";
                await Task.Delay(500);
                RequestShutdown();
            }
        }

        /// <summary>
        /// A null window is ignored. Otherwise the window is registered in _openedPopups, given
        /// this window as its message center, and hooked so that its logins and closing update the
        /// main window's state. Any error during attaching is swallowed.
        /// </summary>
        private void AttachPopupWindow(CustomizablePopupWindow window)
        {
            if (window == null) return;
            try
            {
                _openedPopups.Add(window);

                window.MessageCenter = this;

                // The popup's login callback is marshalled onto this window's dispatcher before
                // RefreshWindowAfterLogin runs for that same popup.
                window.OnLoginSuccess += (tokenResult) =>
                {
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            _loggingService.LogInfo($"[MainWindow] CustomizablePopupWindow login success, refreshing window");
                            RefreshWindowAfterLogin(window);
                        });
                    }
                    catch (Exception ex)
                    {
                        _loggingService.LogInfo($"[MainWindow] Error handling login success: {ex.Message}");
                    }
                };

                // Removing on Closed keeps _openedPopups to windows that have not closed, which
                // CloseAllPopups and CloseThirdPartyPopupWindowsExcept rely on.
                window.Closed += (s, e) =>
                {
                    try
                    {
                        _openedPopups.Remove(window);
                    }
                    catch
                    {
                    }
                };
            }
            catch
            {
            }
        }

        private void ActivateAndBringToTop(CustomizablePopupWindow window)
        {
            try
            {
                if (window == null) return;

                // Shows a hidden window, activates it, then restores it if it is minimized. Errors
                // are ignored, so a failed activation never breaks the calling flow.
                if (!window.IsVisible)
                {
                    window.Show();
                }

                window.Activate();

                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }
            }
            catch
            {
            }
        }
    }
}
