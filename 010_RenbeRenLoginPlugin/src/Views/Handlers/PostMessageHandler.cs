/*
 * Routes messages from the login window's embedded web page to window actions, to plugin-level
 * file handling, or to login completion. HandleWebMessage and HandlePostMessage are the two entry
 * points. Both move onto the window's dispatcher, read the JSON "type" field, and then handle the
 * message directly, forward the raw string through LoginPluginManager.RaiseFileMessageReceived, or
 * re-raise it on the window. Login messages pass a state check and then go to
 * ParseAndPersistLoginMessageAsync, which builds a TokenResult from the payload and hands it to
 * the session manager before the window is closed. All handlers share one window reference that
 * may be null, and most of them test for that before touching UI state.
 */
using RenbeRen.LoginPlugin.Models;
using System;
using System.Text.Json;
using System.Security.Cryptography;
using System.Text;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Services;

namespace RenbeRen.LoginPlugin.Views.Handlers
{
    /// <summary>
    /// PostMessage 消息处理器
    /// </summary>
    internal class PostMessageHandler
    {
        /// <summary>
        /// The owning login window, used for all UI work through its Dispatcher. It may be null;
        /// then only file messages are forwarded and everything else is logged and dropped.
        /// </summary>
        private readonly WebLoginWindow _window;

        /// <summary>
        /// The argument is not checked for null, because a null window is a state that
        /// HandleWebMessage and the other handlers test for.
        /// </summary>
        public PostMessageHandler(WebLoginWindow window)
        {
            _window = window;
        }

        /// <summary>
        /// Fills the three ${...} placeholders in a popup URL with the current access token, UI
        /// language and country. Values are inserted raw, without URL encoding, so a value
        /// containing '&amp;' or a space goes in unchanged. Example:
        /// "page?t=${utoken}&amp;c=${_currentCountry}" with token "abc" and country "CN" becomes
        /// "page?t=abc&amp;c=CN". Placeholders that are absent are ignored, and any other ${...}
        /// text is left as written.
        /// </summary>
        private string ReplaceUrlPlaceholders(string url)
        {
            // A null or empty URL returns an empty string at once, so callers never receive null.
            if (string.IsNullOrEmpty(url)) return string.Empty;
            
            // 获取utoken
            string utoken = LoginPluginManager.Instance?.GetAccessToken() ?? string.Empty;
            
            // 替换占位符（不URL编码，直接使用原始值）
            string currentLanguage = Resources.LocalizationManager.CurrentLanguage;
            // The country comes from the window when there is one and its value is non-null;
            // otherwise the plugin's default country code is used.
            string currentCountry = _window?.Country ?? LoginPluginManager.GetDefaultCountryCode();

            // Matching is exact and case-sensitive. Without a plugin instance, the token
            // placeholder is replaced by an empty string rather than left in the URL.
            url = url?.Replace("${utoken}", utoken);
            url = url?.Replace("${_currentLanguage}", currentLanguage);
            url = url?.Replace("${_currentCountry}", currentCountry);
            
            return url ?? string.Empty;
        }

        /// <summary>
        /// Gives the base URL that relative company links are resolved against. It falls back to
        /// the static AuthConfig value when there is no window or when the window returns null.
        /// </summary>
        private string GetConfiguredBaseUrl()
        {
            return _window?.GetConfiguredBaseUrl() ?? AuthConfig.AuthServerBaseUrl;
        }


        /// <summary>
        /// 处理来自Web页面的消息
        /// </summary>
        public void HandleWebMessage(string message)
        {
            // Without a window, a payload that the protocol helper recognizes as a file message is
            // forwarded at once. The "without window" text only appears in the log line.
            if (_window == null && TryForwardFileMessage(message, "without window"))
            {
                return;
            }

            // Second chance for the windowless case: a JSON object whose type is in the explicit
            // list below is also forwarded, so types the payload check rejected can still reach
            // the plugin.
            if (_window == null)
            {
                // Only strings beginning with '{' are parsed as JSON. Any other text skips parsing
                // and goes straight to the warning below.
                if (message.StartsWith("{"))
                {
                    try
                    {
                        var jsonDoc = JsonDocument.Parse(message);
                        if (jsonDoc.RootElement.TryGetProperty("type", out var typeElement))
                        {
                            var type = typeElement.GetString();
                            // Type names here are compared exactly and case-sensitively. A type
                            // not in the list falls through to the warning and is dropped.
                            if (type == "sync-files" || type == "export-data" || type == "upload-progress" || type == "upload-file" || type == "import-file" || type == "link-file" || type == "open-file" || type == "upload-begin" || type == "batch-download" || type == "save-as-file" || type == "select-folder" || type == "save-settings" || type == "get-settings" || type == "get-gray-env" || type == "request-files-sync-status" || type == "close" || type == "get-files")
                            {
                                LoggingHelper.LogInfo("[PostMessageHandler] Handling file message without window: " + type);
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                        }
                    }
                    catch { }
                }
                // Reached for non-JSON text, JSON without a type, unlisted types, and JSON that
                // fails to parse, because the empty catch above swallows parse errors.
                LoggingHelper.LogWarning("[PostMessageHandler] No parent window associated, ignoring web message: " + message);
                return;
            }

            // Invoke runs the delegate synchronously on the window's UI thread. The caller blocks
            // until routing finishes, and window members can be used inside the delegate.
            _window.Dispatcher.Invoke(() =>
            {
                try
                {
                    // JSON payloads are handled entirely inside this branch. Even when no case
                    // matches, control returns at its end and never reaches the plain-text
                    // commands.
                    if (message.StartsWith("{"))
                    {
                        var root = JsonDocument.Parse(message);
                        if (root.RootElement.TryGetProperty("type", out var t))
                        {
                            // The protocol helper classifies file messages first, so a type it
                            // claims never reaches the window-specific branches below.
                            var type = t.GetString();
                            // 文件类消息转交插件层处理
                            if (RenbeRen.LoginPlugin.Utils.WebMessageProtocol.IsFileMessage(type))
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }

                            // country_changed is matched case-insensitively, unlike most other
                            // types here, which use exact comparison.
                            var isCountryChanged = string.Equals(type, "country_changed", StringComparison.OrdinalIgnoreCase);
                            if (isCountryChanged)
                            {
                                HandleCountryChangedMessage(root.RootElement);
                                return;
                            }
                            
                            if (type == "resize")
                            {
                                // GetProperty and GetInt32 throw if "height" is missing or is not
                                // an integer. The outer catch logs the error and the window size
                                // stays unchanged.
                                int newHeight = root.RootElement.GetProperty("height").GetInt32();
                                _window.ApplyResizeMessageHeight(newHeight);
                                return;
                            }
                            else if (type == "popupConfig")
                            {
                                // popupConfig replaces the window's default popup settings, which
                                // later openPopup messages start from.
                                HandlePopupConfigMessage(root.RootElement);
                                return;
                            }
                            else if (type == "openPopup")
                            {
                                // openPopup opens one popup from a copy of the stored defaults
                                // plus that message's own overrides.
                                HandleOpenPopupMessage(root.RootElement);
                                return;
                            }
                            else if (IsLoginMessageType(type))
                            {
                                // IsLoginMessageType matches in any casing, but
                                // DispatchLoginMessage compares the type exactly. A differently
                                // cased type such as "Login" is therefore re-raised as a generic
                                // post message.
                                DispatchLoginMessage(message, root.RootElement);
                                return;
                            }
                            else if (type == "uploadFile")
                            {
                                // The remaining file-type names are forwarded as the raw JSON
                                // string. They are checked only after the protocol helper and the
                                // window-specific types have had their turn.
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                            else if (type == "importFile")
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                            else if (type == "linkFile")
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                            else if (type == "openFile")
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                            else if (type == "sync-files")
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                            else if (type == "export_data")
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                            else if (type == "upload-progress")
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                            else if (type == "get-files")
                            {
                                LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
                                return;
                            }
                        }
                        // A JSON object with no type, or with a type matched by none of the cases
                        // above, is silently ignored.
                        return;
                    }

                    // Plain-text commands follow. "contentHeight:480" parses to 480 and resizes
                    // the window; "contentHeight:abc" fails TryParse and is ignored without an
                    // error.
                    if (message.StartsWith("contentHeight:"))
                    {
                        if (int.TryParse(message.Substring("contentHeight:".Length), out var contentHeight))
                        {
                            _window.AdjustWindowHeight(contentHeight);
                        }
                        return;
                    }
                    // "close" and "cancel" both mark login as completed before closing, so the
                    // IsLoginCompleted guards refuse any login message that arrives afterward.
                    if (message == "close")
                    {
                        _window.SetLoginCompleted(true);
                        _window.Close();
                        return;
                    }
                    if (message == "drag")
                    {
                        // WPF's DragMove needs the left mouse button held down. Checking first
                        // avoids the exception it raises when the message arrives after the button
                        // was released.
                        if (System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                        {
                            _window.DragMove();
                        }
                        return;
                    }
                    if (message == "cancel")
                    {
                        _window.SetLoginCompleted(true);
                        _window.Close();
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during routing is logged and swallowed, so a malformed message
                    // never propagates back to the caller of HandleWebMessage.
                    LoggingHelper.LogError($"[PostMessageHandler] WebMessage error: {ex.Message}", ex);
                }
            });
        }

        /// <summary>
        /// 判断是否为登录相关的消息类型
        /// </summary>
        private static bool IsLoginMessageType(string? type)
        {
            // Only login, loginError and loginCancel count, in any casing. A null type yields
            // false, because string.Equals with one null argument returns false.
            return string.Equals(type, "login", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(type, "loginError", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(type, "loginCancel", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 处理无 Window 的文件消息兜底转发。统一传递原始 JSON 字符串。
        /// </summary>
        private static bool TryForwardFileMessage(string message, string scenario)
        {
            // Returns false with no side effects when the helper does not recognize the payload,
            // which lets the caller try its own type list.
            if (!RenbeRen.LoginPlugin.Utils.WebMessageProtocol.IsFileMessagePayload(message)) return false;

            // The original string is forwarded rather than a parsed document, so the receiver does
            // its own parsing.
            LoggingHelper.LogInfo($"[PostMessageHandler] Forwarding file message {scenario}");
            LoginPluginManager.Instance?.RaiseFileMessageReceived(message);
            return true;
        }

        /// <summary>
        /// 处理国家变更消息
        /// 通过 MessageCenter 的 IWebCountryReceiver 通知外部
        /// </summary>
        private void HandleCountryChangedMessage(JsonElement root)
        {
            // The country must be present and must be a JSON string. A number or null is logged
            // and ignored.
            if (!root.TryGetProperty("country", out var countryElement) || countryElement.ValueKind != JsonValueKind.String)
            {
                LoggingHelper.LogWarning("[PostMessageHandler] country_changed message missing country");
                return;
            }

            var countryValue = countryElement.GetString();
            // Whitespace-only values are rejected too, so a value such as " " never reaches the
            // receiver.
            if (string.IsNullOrWhiteSpace(countryValue))
            {
                LoggingHelper.LogWarning("[PostMessageHandler] country_changed message contains empty country");
                return;
            }

            // 复用 MessageCenter 的 IWebCountryReceiver 契约
            var receiver = _window?.MessageCenter as RenbeRen.LoginPlugin.Utils.IWebCountryReceiver;
            // The window's MessageCenter is used only if it implements IWebCountryReceiver. With
            // no window the cast yields null, and the message is dropped with a warning.
            if (receiver == null)
            {
                LoggingHelper.LogWarning("[PostMessageHandler] MessageCenter does not implement IWebCountryReceiver");
                return;
            }

            // The value is passed on exactly as received, with no trimming and no change of case.
            var normalizedCountry = countryValue;
            receiver.UpdateCountryFromWeb(normalizedCountry);
            LoggingHelper.LogInfo($"[PostMessageHandler] country_changed applied: {normalizedCountry}");
        }

        /// <summary>
        /// 处理 C# PostMessage 事件
        /// </summary>
        public void HandlePostMessage(string data)
        {
            // With no window, the ?. skips the whole call and the message is dropped silently.
            // Inside the delegate, _window is therefore non-null.
            _window?.Dispatcher.Invoke(() =>
            {
                // Once login has completed, every further message, including non-login ones, is
                // ignored instead of being re-raised.
                if (_window.IsLoginCompleted())
                {
                    LoggingHelper.LogWarning("[PostMessageHandler] Ignoring message because login is already completed");
                    return;
                }

                LoggingHelper.LogDebug("[PostMessageHandler] PostMessage received");
                try
                {
                    // Parsing a non-JSON string throws and lands in the catch below. That catch
                    // still raises the event, so non-JSON payloads reach subscribers.
                    var root = JsonDocument.Parse(data).RootElement;
                    
                    if (root.TryGetProperty("type", out var t))
                    {
                        var type = t.GetString();
                        
                        if (type == "login")
                        {
                            HandleLoginMessage(root);
                            return;
                        }
                        else if (type == "loginError")
                        {
                            // When "message" is absent or JSON null, the default failure text is
                            // shown. A number or another non-string value makes GetString throw;
                            // the catch then re-raises the raw data instead of showing an error.
                            var msg = root.TryGetProperty("message", out var m) 
                                ? (m.GetString() ?? "登录失败") 
                                : "登录失败";
                            _window.ShowError(msg);
                            return;
                        }
                        else if (type == "loginCancel")
                        {
                            // Marking completion first makes the guard above reject any message
                            // that arrives while the window is closing.
                            _window.SetLoginCompleted(true);
                            try
                            {
                                // WPF allows DialogResult only on a window opened with ShowDialog.
                                // On a modeless or already closed window the setter throws
                                // InvalidOperationException, which is logged, and Close still
                                // runs.
                                _window.DialogResult = false;
                            }
                            catch (InvalidOperationException)
                            {
                                LoggingHelper.LogWarning("[PostMessageHandler] Cannot set DialogResult for loginCancel - window not shown as dialog or already closed");
                            }
                            catch
                            {
                                // 忽略其他 DialogResult 设置错误
                            }
                            _window.Close();
                            return;
                        }
                        else if (type == "userinfo_response")
                        {
                            // 如果正在等待 userinfo，直接处理这个响应作为登录成功
                            if (_window.IsWaitingForUserInfo())
                            {
                                // A userinfo_response is consumed only while the window waits for
                                // user info. Otherwise it falls through and is re-raised like any
                                // other message.
                                HandleUserInfoResponse(root);
                                return;
                            }
                        }
                    }
                    
                    // Anything not consumed above, including JSON with no type, goes to the
                    // window's PostMessageReceived subscribers as the original string.
                    _window.RaisePostMessageReceived(data);
                }
                catch (Exception ex)
                {
                    LoggingHelper.LogError($"[PostMessageHandler] PostMessage parse error: {ex.Message}", ex);
                    // 如果不是JSON，也触发事件，兼容性
                    _window.RaisePostMessageReceived(data);
                }
            });
        }

        /// <summary>
        /// 分发登录相关消息（已经在 Dispatcher 线程中）
        /// </summary>
        private void DispatchLoginMessage(string data, JsonElement root)
        {
            // Same routing as HandlePostMessage, but called from HandleWebMessage while already on
            // the dispatcher, so no Invoke is made here.
            if (_window == null) return;
            
            // This completed-login guard matches the one in HandlePostMessage, so a late login
            // message is refused whichever entry point it came through.
            if (_window.IsLoginCompleted())
            {
                LoggingHelper.LogWarning("[PostMessageHandler] Ignoring message because login is already completed");
                return;
            }

            LoggingHelper.LogDebug("[PostMessageHandler] DispatchLoginMessage");
            try
            {
                if (root.TryGetProperty("type", out var t))
                {
                    var type = t.GetString();
                    
                    // Comparisons from here on are exact. Only these exact spellings are acted on,
                    // even though the filter that routes messages here ignores case.
                    if (type == "login")
                    {
                        HandleLoginMessage(root);
                        return;
                    }
                    else if (type == "loginError")
                    {
                        // The same fallback applies as in HandlePostMessage: an absent or null
                        // "message" shows the default failure text.
                        var msg = root.TryGetProperty("message", out var m) 
                            ? (m.GetString() ?? "登录失败") 
                            : "登录失败";
                        _window.ShowError(msg);
                        return;
                    }
                    else if (type == "loginCancel")
                    {
                        // Same sequence as in HandlePostMessage: the completion flag is set first,
                        // DialogResult failures are tolerated, and the window is closed in every
                        // case.
                        _window.SetLoginCompleted(true);
                        try
                        {
                            _window.DialogResult = false;
                        }
                        catch (InvalidOperationException)
                        {
                            LoggingHelper.LogWarning("[PostMessageHandler] Cannot set DialogResult for loginCancel");
                        }
                        catch
                        {
                            // 忽略其他 DialogResult 设置错误
                        }
                        _window.Close();
                        return;
                    }
                    else if (type == "userinfo_response")
                    {
                        // 如果正在等待 userinfo，直接处理这个响应作为登录成功
                        if (_window.IsWaitingForUserInfo())
                        {
                            // An unwaited userinfo_response continues to the generic event below.
                            HandleUserInfoResponse(root);
                            return;
                        }
                    }
                }
                
                // 如果不是登录相关消息，也触发事件
                _window.RaisePostMessageReceived(data);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogError($"[PostMessageHandler] DispatchLoginMessage error: {ex.Message}", ex);
                // Errors during dispatch still forward the raw data to subscribers, the same
                // fallback HandlePostMessage uses.
                _window.RaisePostMessageReceived(data);
            }
        }

        /// <summary>
        /// 处理登录消息：校验 state，解析登录结果并关闭窗口
        /// </summary>
        private async void HandleLoginMessage(JsonElement root)
        {
            // Because the method is async void, callers resume at its first await and nothing can
            // be rethrown to them, so every exception is caught here. The rest of the method
            // resumes on the WPF dispatcher context that the await captured.
            try
            {
                if (_window == null) return;

                LoggingHelper.LogDebug("[PostMessageHandler] HandleLoginMessage called");

                bool hasState = root.TryGetProperty("state", out var stateElement);
                // The returned state counts only if it is a JSON string. A missing or non-string
                // "state" becomes null.
                string? returnedState = hasState && stateElement.ValueKind == JsonValueKind.String
                    ? stateElement.GetString()
                    : null;
                string? expectedState = _window.GetState();
                // The check runs only when the window holds an expected state, and it compares
                // ordinally. Example: expected "s1" passes with returned "s1", but fails with "S1"
                // or with null. With no expected state, any returned value, or none, is accepted.
                if (!string.IsNullOrEmpty(expectedState) && !string.Equals(returnedState, expectedState, StringComparison.Ordinal))
                {
                    _window.ShowError("安全校验失败，请重试");
                    return;
                }
                // ReturnedState is recorded whenever the property exists. It is null when the
                // value was not a string.
                if (hasState)
                {
                    _window.ReturnedState = returnedState;
                }

                // Empty fallback tokens mean the access token comes only from the payload's
                // utoken. The expiry is 3600 seconds, and true asks the session manager to commit
                // the login state.
                var tokenResult = await ParseAndPersistLoginMessageAsync(root, string.Empty, string.Empty, 3600, true);
                // The result is stored and the completed flag set before any closing begins, so
                // messages arriving during shutdown are refused by IsLoginCompleted.
                _window.SetLoginResult(tokenResult);
                _window.SetLoginCompleted(true);
                LoggingHelper.LogInfo($"[PostMessageHandler] Login successful, username: {tokenResult.User?.Name}");
                // Sending the success notice is best effort. The sender logs its own errors and
                // returns, so the closing steps still run.
                SendLoginSuccessToJaldara(tokenResult.User);
                // Child browser windows are closed before the login window itself.
                _window.CloseAllChildWindows();
                LoggingHelper.LogDebug("[PostMessageHandler] Closed all CEF child windows");

                try
                {
                    LoggingHelper.LogInfo($"[PostMessageHandler] Attempting to close window, IsVisible={_window.IsVisible}");
                    // IsWindowModal only infers modality from ShowInTaskbar, so the DialogResult
                    // setter is still guarded in case the window was not opened with ShowDialog.
                    bool isModal = IsWindowModal(_window);
                    if (isModal)
                    {
                        try
                        {
                            _window.DialogResult = true;
                            LoggingHelper.LogDebug("[PostMessageHandler] Set DialogResult = true (modal window)");
                        }
                        catch (InvalidOperationException ex)
                        {
                            LoggingHelper.LogWarning($"[PostMessageHandler] Cannot set DialogResult while closing login window: {ex.Message}");
                        }
                    }
                    else
                    {
                        LoggingHelper.LogDebug("[PostMessageHandler] Window is not modal, skipping DialogResult");
                    }

                    LoggingHelper.LogInfo("[PostMessageHandler] Calling Close() on window");
                    // A failure to close is logged, but the stored login result and the completed
                    // flag remain as set.
                    _window.Close();
                    LoggingHelper.LogInfo("[PostMessageHandler] Close() called successfully");
                }
                catch (Exception closeEx)
                {
                    LoggingHelper.LogError($"[PostMessageHandler] Error closing window: {closeEx.Message}", closeEx);
                }
            }
            catch (Exception ex)
            {
                // Failures before closing, for example in parsing or in the session manager, show
                // the exception text in the window, and the window stays open.
                LoggingHelper.LogError($"[PostMessageHandler] HandleLoginMessage error: {ex.Message}", ex);
                _window?.ShowError($"处理登录凭证失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 解析登录消息中的 token / userInfo / company / storage 等字段。
        /// </summary>
        /// <param name="commitLoginState">Whether to persist token/user state.</param>
        internal async System.Threading.Tasks.Task<TokenResult> ParseAndPersistLoginMessageAsync(JsonElement root, string? fallbackAccessToken = null, string? fallbackRefreshToken = null, int fallbackExpiresIn = 3600, bool commitLoginState = true)
        {
            // A JSON null utoken gives an empty string. A number or another non-string value makes
            // GetString throw, and the exception reaches the caller.
            string utoken = root.TryGetProperty("utoken", out var utokenElement) 
                ? utokenElement.GetString() ?? string.Empty 
                : string.Empty;

            LoggingHelper.LogDebug($"[PostMessageHandler] Got utoken: {(string.IsNullOrEmpty(utoken) ? "empty" : "present")}");

            // Example: utoken "" with fallback "f1" gives AccessToken "f1", while utoken "u1"
            // takes precedence over any fallback. An expiry of 0 or less, such as -5, becomes
            // 3600. The refresh token comes only from the fallback.
            var tokenResult = new TokenResult
            {
                AccessToken = string.IsNullOrWhiteSpace(utoken)
                    ? fallbackAccessToken ?? string.Empty
                    : utoken ?? string.Empty,
                ExpiresIn = fallbackExpiresIn > 0 ? fallbackExpiresIn : 3600,
                RefreshToken = fallbackRefreshToken ?? string.Empty
            };

            // 尝试解析用户信息
            if (root.TryGetProperty("userInfo", out var userInfoElement) 
                && userInfoElement.ValueKind != JsonValueKind.Null)
            {
                // A UserInfo is created only when userInfo is present and not JSON null. Fields
                // absent from the payload keep UserInfo's defaults.
                tokenResult.User = new UserInfo();

                // TryGetInt32 expects a JSON number. For example, 12 is stored, while 12.5 returns
                // false and leaves the field unset.
                if (userInfoElement.TryGetProperty("id", out var idEl) && idEl.TryGetInt32(out var idValue))
                    tokenResult.User.Id = idValue;

                if (userInfoElement.TryGetProperty("name", out var nameEl))
                    tokenResult.User.Name = nameEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("nickName", out var nickNameEl))
                    tokenResult.User.NickName = nickNameEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("email", out var emailEl))
                    tokenResult.User.Email = emailEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("unionId", out var unionIdEl))
                    tokenResult.User.UnionId = unionIdEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("favicon", out var faviconEl))
                    tokenResult.User.Favicon = faviconEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("level", out var levelEl) && levelEl.TryGetInt32(out var levelValue))
                    tokenResult.User.Level = levelValue;

                if (userInfoElement.TryGetProperty("trialType", out var trialTypeEl) && trialTypeEl.TryGetInt32(out var trialTypeValue))
                    tokenResult.User.TrialType = trialTypeValue;

                // sex accepts either a number or a numeric string: 1 and "1" both give 1, while ""
                // or "x" leave it unset.
                if (userInfoElement.TryGetProperty("sex", out var sexEl))
                {
                    if (sexEl.ValueKind == JsonValueKind.Number && sexEl.TryGetInt32(out var sexValue))
                        tokenResult.User.Sex = sexValue;
                    else if (sexEl.ValueKind == JsonValueKind.String)
                    {
                        var sexStr = sexEl.GetString();
                        if (!string.IsNullOrEmpty(sexStr) && int.TryParse(sexStr, out var parsedSex))
                            tokenResult.User.Sex = parsedSex;
                    }
                }

                if (userInfoElement.TryGetProperty("authStatus", out var authStatusEl) && authStatusEl.TryGetInt32(out var authStatusValue))
                    tokenResult.User.AuthStatus = authStatusValue;

                if (userInfoElement.TryGetProperty("vipType", out var vipTypeEl) && vipTypeEl.TryGetInt32(out var vipTypeValue))
                    tokenResult.User.VipType = vipTypeValue;

                if (userInfoElement.TryGetProperty("updateTime", out var updateTimeEl))
                    tokenResult.User.UpdateTime = updateTimeEl.GetString() ?? string.Empty;

                // The accountType key is copied into the model property as it is spelled there,
                // AccoutType.
                if (userInfoElement.TryGetProperty("accountType", out var accountTypeEl))
                    tokenResult.User.AccoutType = accountTypeEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("lastLoginTime", out var lastLoginTimeEl))
                    tokenResult.User.LastLoginTime = lastLoginTimeEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("score", out var scoreEl) && scoreEl.TryGetInt32(out var scoreValue))
                    tokenResult.User.Score = scoreValue;

                if (userInfoElement.TryGetProperty("trialName", out var trialNameEl))
                    tokenResult.User.TrialName = trialNameEl.GetString() ?? string.Empty;

                if (userInfoElement.TryGetProperty("isActivate", out var isActivateEl) && isActivateEl.TryGetInt32(out var isActivateValue))
                    tokenResult.User.IsActivate = isActivateValue;

                if (userInfoElement.TryGetProperty("registerDate", out var registerDateEl))
                    tokenResult.User.RegisterDate = registerDateEl.GetString() ?? string.Empty;
            }

            // userLinks are attached only when userInfo produced a User. Without one, the links in
            // the payload are ignored.
            if (root.TryGetProperty("userLinks", out var userLinksElement)
                && userLinksElement.ValueKind != JsonValueKind.Null)
            {
                if (tokenResult.User != null)
                {
                    // Each parse starts a fresh UserLinks. For keys with two spellings, the
                    // camelCase key is tried first and the lower-case one only when it is missing,
                    // because the || stops at the first hit.
                    tokenResult.User.UserLinks = new UserLinks();

                    // 支持 fastView/fastview 兼容
                    if ((userLinksElement.TryGetProperty("fastView", out var fastViewEl) || 
                         userLinksElement.TryGetProperty("fastview", out fastViewEl)) && 
                        fastViewEl.ValueKind == JsonValueKind.String)
                        tokenResult.User.UserLinks.FastView = fastViewEl.GetString() ?? string.Empty;

                    if (userLinksElement.TryGetProperty("cad365", out var cad365El) &&
                        cad365El.ValueKind == JsonValueKind.Array)
                    {
                        // The list gets one entry per array element, even if an element holds none
                        // of the recognized fields. A non-array cad365 leaves the list unset.
                        tokenResult.User.UserLinks.Cad365 = new System.Collections.Generic.List<Cad365CompanyInfo>();
                        foreach (var item in cad365El.EnumerateArray())
                        {
                            var info = new Cad365CompanyInfo();
                            // Ids are read as 64-bit. GetInt64 throws for a number with a fraction
                            // or one out of range, which ends the whole parse.
                            if (item.TryGetProperty("id", out var idEl) && idEl.ValueKind == JsonValueKind.Number)
                                info.Id = idEl.GetInt64();
                            // 支持 isCurrent/iscurrent 兼容
                            if ((item.TryGetProperty("isCurrent", out var currentCompanyEl) || 
                                 item.TryGetProperty("iscurrent", out currentCompanyEl)) && 
                                currentCompanyEl.ValueKind == JsonValueKind.Number)
                                info.IsCurrent = currentCompanyEl.GetInt32();
                            if (item.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String)
                                info.Name = n.GetString() ?? string.Empty;
                            if (item.TryGetProperty("conver", out var c) && c.ValueKind == JsonValueKind.String)
                                info.Conver = c.GetString() ?? string.Empty;
                            // Relative links are resolved against GetConfiguredBaseUrl, so a
                            // window with its own base URL changes the stored link.
                            if (item.TryGetProperty("link", out var l) && l.ValueKind == JsonValueKind.String)
                                info.Link = RenbeRen.LoginPlugin.Utils.UrlHelper.ToAbsoluteUrl(l.GetString() ?? string.Empty, GetConfiguredBaseUrl());
                            // hasSwitchCompany is set only from JSON true or false. A string such
                            // as "true" is ignored.
                            if (item.TryGetProperty("hasSwitchCompany", out var hs) && 
                                (hs.ValueKind == JsonValueKind.True || hs.ValueKind == JsonValueKind.False))
                                info.HasSwitchCompany = hs.GetBoolean();
                            tokenResult.User.UserLinks.Cad365.Add(info);
                        }
                    }
                }

                // UserLinks is created whenever a User exists, so this condition matches the one
                // above. Here the lower-case "usercenter" is tried before "userCenter", the
                // opposite order from fastView.
                if (tokenResult.User != null && tokenResult.User.UserLinks != null)
                {
                    // 支持 usercenter/userCenter 兼容
                    if (userLinksElement.TryGetProperty("usercenter", out var userCenterEl) || 
                        userLinksElement.TryGetProperty("userCenter", out userCenterEl))
                        if (userCenterEl.ValueKind == JsonValueKind.String)
                            tokenResult.User.UserLinks.UserCenter = userCenterEl.GetString() ?? string.Empty;

                    // 支持 cad365RegisterUrl/cad365registerurl 兼容
                    if (userLinksElement.TryGetProperty("cad365RegisterUrl", out var cad365E1) || 
                        userLinksElement.TryGetProperty("cad365registerurl", out cad365E1))
                        if (cad365E1.ValueKind == JsonValueKind.String)
                            tokenResult.User.UserLinks.Cad365RegisterUrl = cad365E1.GetString() ?? string.Empty;
                }
            }

            // 解析company信息（兼容字典结构）
            if (root.TryGetProperty("company", out var companyInfoElement) 
                && companyInfoElement.ValueKind != JsonValueKind.Null)
            {
                // company and storage are parsed independently of userInfo. A non-null value
                // creates the object even if none of its fields match.
                tokenResult.Company = new CompanyInfo();

                // companyId checks the value kind before TryGetInt32, so a string id is skipped
                // quietly. The other integer fields rely on TryGetInt32 alone.
                if (companyInfoElement.TryGetProperty("companyId", out var companyIdEl) 
                    && companyIdEl.ValueKind == JsonValueKind.Number 
                    && companyIdEl.TryGetInt32(out var companyIdValue))
                    tokenResult.Company.CompanyId = companyIdValue;

                if (companyInfoElement.TryGetProperty("companyName", out var companyNameEl))
                    tokenResult.Company.CompanyName = companyNameEl.GetString() ?? string.Empty;

                if (companyInfoElement.TryGetProperty("companyStatus", out var companyStatusEl) && companyStatusEl.TryGetInt32(out var companyStatusValue))
                    tokenResult.Company.CompanyStatus = companyStatusValue;

                if (companyInfoElement.TryGetProperty("ownerId", out var ownerIdEl) && ownerIdEl.TryGetInt32(out var ownerIdValue))
                    tokenResult.Company.OwnerId = ownerIdValue;

                if (companyInfoElement.TryGetProperty("role", out var roleEl) && roleEl.TryGetInt32(out var roleValue))
                    tokenResult.Company.Role = roleValue;

                if (companyInfoElement.TryGetProperty("realEndTime", out var realEndTimeEl))
                    tokenResult.Company.RealEndTime = realEndTimeEl.GetString() ?? string.Empty;

                if (companyInfoElement.TryGetProperty("surplusDays", out var surplusDaysEl) && surplusDaysEl.TryGetInt32(out var surplusDaysValue))
                    tokenResult.Company.SurplusDays = surplusDaysValue;

                if (companyInfoElement.TryGetProperty("limitStatus", out var limitStatusEl) && limitStatusEl.TryGetInt32(out var limitStatusValue))
                    tokenResult.Company.LimitStatus = limitStatusValue;

                if (companyInfoElement.TryGetProperty("activeStatus", out var activeStatusEl) && activeStatusEl.TryGetInt32(out var activeStatusValue))
                    tokenResult.Company.ActiveStatus = activeStatusValue;

                if (companyInfoElement.TryGetProperty("freezeStatus", out var freezeStatusEl) && freezeStatusEl.TryGetInt32(out var freezeStatusValue))
                    tokenResult.Company.FreezeStatus = freezeStatusValue;

                // endTime is read as 64-bit, so values larger than the int range still fit.
                if (companyInfoElement.TryGetProperty("endTime", out var endTimeEl) && endTimeEl.TryGetInt64(out var endTimeValue))
                    tokenResult.Company.EndTime = endTimeValue;
            }

            // 解析storage信息（兼容字典结构）
            if (root.TryGetProperty("storage", out var storageInfoElement) 
                && storageInfoElement.ValueKind != JsonValueKind.Null)
            {
                tokenResult.Storage = new StorageInfo();

                // Storage figures are doubles, so both 10 and 10.5 parse.
                if (storageInfoElement.TryGetProperty("total", out var totalEl) && totalEl.TryGetDouble(out var totalValue))
                    tokenResult.Storage.Total = totalValue;

                if (storageInfoElement.TryGetProperty("surplus", out var surplusEl) && surplusEl.TryGetDouble(out var surplusValue))
                    tokenResult.Storage.Surplus = surplusValue;

                if (storageInfoElement.TryGetProperty("used", out var usedEl) && usedEl.TryGetDouble(out var usedValue))
                    tokenResult.Storage.Used = usedValue;

                if (storageInfoElement.TryGetProperty("free", out var freeEl) && freeEl.TryGetDouble(out var freeValue))
                    tokenResult.Storage.Free = freeValue;
            }

            // 委托 SessionManager 状态落地。
            var sessionMgr = LoginPluginManager.Instance?.SessionManager;
            // Without a plugin instance or a session manager, nothing is persisted and the result
            // is returned as parsed. commitLoginState is passed through unchanged.
            if (sessionMgr != null)
            {
                await sessionMgr.HandleLoginSuccessAsync(tokenResult, commitLoginState);
            }

            return tokenResult;
        }

        /// <summary>
        /// 处理用户信息响应
        /// </summary>
        private void HandleUserInfoResponse(JsonElement root)
        {
            // Both callers check IsWaitingForUserInfo before calling, but the check is repeated
            // below so the method refuses unexpected responses by itself.
            try
            {
                LoggingHelper.LogDebug("[PostMessageHandler] HandleUserInfoResponse called");
                
                if (_window != null && !_window.IsWaitingForUserInfo())
                {
                    LoggingHelper.LogWarning("[PostMessageHandler] Not waiting for userinfo, ignoring response");
                    return;
                }

                // 验证响应中的 utoken 是否匹配
                if (!root.TryGetProperty("utoken", out var utokenElement) 
                    || string.IsNullOrEmpty(utokenElement.GetString()))
                {
                    // A missing or empty utoken ends processing silently. No error is shown and
                    // the window keeps waiting.
                    return;
                }

                var responseUToken = utokenElement.GetString() ?? string.Empty;
                // The response is accepted only when its utoken exactly equals the stored access
                // token. With no window, or no stored TokenResult, it is ignored.
                if (_window?.TokenResult == null || _window?.TokenResult.AccessToken != responseUToken)
                {
                    return;
                }

                // 更新用户信息（如果响应中有）
                if (root.TryGetProperty("userInfo", out var userInfoElement) 
                    && userInfoElement.ValueKind != JsonValueKind.Null)
                {
                    // Unlike ParseAndPersistLoginMessageAsync, fields are updated in place on the
                    // existing user. A field missing from the response keeps its earlier value.
                    if (_window.TokenResult.User == null)
                    {
                        _window.TokenResult.User = new UserInfo();
                    }

                    var user = _window.TokenResult.User;

                    if (userInfoElement.TryGetProperty("id", out var idEl) && idEl.TryGetInt32(out var idValue))
                    {
                        user.Id = idValue;
                    }

                    if (userInfoElement.TryGetProperty("name", out var nameEl))
                    {
                        user.Name = nameEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("nickName", out var nickNameEl))
                    {
                        user.NickName = nickNameEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("email", out var emailEl))
                    {
                        user.Email = emailEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("unionId", out var unionIdEl))
                    {
                        user.UnionId = unionIdEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("favicon", out var faviconEl))
                    {
                        user.Favicon = faviconEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("level", out var levelEl) && levelEl.TryGetInt32(out var levelValue))
                    {
                        user.Level = levelValue;
                    }

                    if (userInfoElement.TryGetProperty("trialType", out var trialTypeEl) && trialTypeEl.TryGetInt32(out var trialTypeValue))
                    {
                        user.TrialType = trialTypeValue;
                    }

                    if (userInfoElement.TryGetProperty("sex", out var sexEl))
                    {
                        // The same sex rules apply as in the initial parse: a number or a numeric
                        // string is accepted, anything else leaves the earlier value.
                        if (sexEl.ValueKind == JsonValueKind.Number && sexEl.TryGetInt32(out var sexValue))
                        {
                            user.Sex = sexValue;
                        }
                        else if (sexEl.ValueKind == JsonValueKind.String)
                        {
                            var sexStr = sexEl.GetString();
                            if (!string.IsNullOrEmpty(sexStr) && int.TryParse(sexStr, out var parsedSex))
                            {
                                user.Sex = parsedSex;
                            }
                        }
                    }

                    if (userInfoElement.TryGetProperty("authStatus", out var authStatusEl) && authStatusEl.TryGetInt32(out var authStatusValue))
                    {
                        user.AuthStatus = authStatusValue;
                    }

                    if (userInfoElement.TryGetProperty("vipType", out var vipTypeEl) && vipTypeEl.TryGetInt32(out var vipTypeValue))
                    {
                        user.VipType = vipTypeValue;
                    }

                    if (userInfoElement.TryGetProperty("updateTime", out var updateTimeEl))
                    {
                        user.UpdateTime = updateTimeEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("accountType", out var accountTypeEl))
                    {
                        user.AccoutType = accountTypeEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("lastLoginTime", out var lastLoginTimeEl))
                    {
                        user.LastLoginTime = lastLoginTimeEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("score", out var scoreEl) && scoreEl.TryGetInt32(out var scoreValue))
                    {
                        user.Score = scoreValue;
                    }

                    if (userInfoElement.TryGetProperty("trialName", out var trialNameEl))
                    {
                        user.TrialName = trialNameEl.GetString() ?? string.Empty;
                    }

                    if (userInfoElement.TryGetProperty("isActivate", out var isActivateEl) && isActivateEl.TryGetInt32(out var isActivateValue))
                    {
                        user.IsActivate = isActivateValue;
                    }

                    if (userInfoElement.TryGetProperty("registerDate", out var registerDateEl))
                    {
                        user.RegisterDate = registerDateEl.GetString() ?? string.Empty;
                    }
                }


                // The window is notified that the response arrived before the closing steps start.
                _window.OnUserInfoResponseReceived();

                // 完成登录流程
                LoggingHelper.LogInfo($"[PostMessageHandler] Userinfo response processed, completing login - UserId: {_window?.TokenResult?.User?.Id}, Name: {_window?.TokenResult?.User?.Name}");
                // The close is marshalled through Invoke. When called from the UI thread, WPF runs
                // the delegate inline.
                _window?.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        bool isModal = IsWindowModal(_window);
                        if (isModal)
                        {
                            _window.DialogResult = true;
                            LoggingHelper.LogDebug("[PostMessageHandler] Set DialogResult = true (modal window)");
                        }
                        else
                        {
                            LoggingHelper.LogDebug("[PostMessageHandler] Window is not modal, skipping DialogResult");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.LogWarning($"[PostMessageHandler] Error setting DialogResult: {ex.Message}");
                    }

                    // Close runs even when setting DialogResult failed, because that failure has
                    // its own catch.
                    _window.Close();
                });
            }
            catch (Exception ex)
            {
                // Errors here are shown as text in the window, and the window is left open.
                LoggingHelper.LogError($"[PostMessageHandler] HandleUserInfoResponse error: {ex.Message}", ex);
                _window?.ShowError($"处理用户信息响应失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 处理Web端发送的弹窗配置消息
        /// </summary>
        private void HandlePopupConfigMessage(JsonElement jsonElement)
        {
            try
            {
                // Without a "config" object the message changes nothing.
                if (jsonElement.TryGetProperty("config", out var configElement))
                {
                    // A fresh configuration replaces the previous default entirely. Keys omitted
                    // from the message revert to PopupConfiguration's own defaults instead of
                    // keeping earlier values.
                    var config = new PopupConfiguration();

                    if (configElement.TryGetProperty("title", out var titleElement))
                        config.Title = titleElement.GetString();

                    // GetDouble and GetBoolean throw on the wrong JSON kind. The catch logs the
                    // error, and the stored default is unchanged because assignment happens only
                    // after every field has parsed.
                    if (configElement.TryGetProperty("width", out var widthElement))
                        config.Width = widthElement.GetDouble();
                    if (configElement.TryGetProperty("height", out var heightElement))
                        config.Height = heightElement.GetDouble();
                    if (configElement.TryGetProperty("url", out var urlElement))
                        config.Url = urlElement.GetString();

                    if (configElement.TryGetProperty("showMinimizeButton", out var showMinimizeButtonElement))
                        config.ShowMinimizeButton = showMinimizeButtonElement.GetBoolean();

                    if (configElement.TryGetProperty("showCloseButton", out var showCloseButtonElement))
                        config.ShowCloseButton = showCloseButtonElement.GetBoolean();

                    if (configElement.TryGetProperty("canResize", out var canResizeElement))
                        config.CanResize = canResizeElement.GetBoolean();

                    if (configElement.TryGetProperty("minWidth", out var minWidthElement))
                        config.MinWidth = minWidthElement.GetDouble();
                    if (configElement.TryGetProperty("minHeight", out var minHeightElement))
                        config.MinHeight = minHeightElement.GetDouble();
                    if (configElement.TryGetProperty("maxWidth", out var maxWidthElement))
                        config.MaxWidth = maxWidthElement.GetDouble();
                    if (configElement.TryGetProperty("maxHeight", out var maxHeightElement))
                        config.MaxHeight = maxHeightElement.GetDouble();

                    if (configElement.TryGetProperty("titleIcon", out var titleIconElement))
                        config.TitleIcon = titleIconElement.GetString();
                    if (configElement.TryGetProperty("titleIconSize", out var titleIconSizeElement))
                        config.TitleIconSize = titleIconSizeElement.GetDouble();

                    // With no window, the parsed configuration is only logged.
                    if (_window != null)
                    {
                        _window.DefaultPopupConfiguration = config;
                    }

                    LoggingHelper.LogInfo($"[PostMessageHandler] Updated popup configuration - Title: {config.Title}, Size: {config.Width}x{config.Height}");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogError($"[PostMessageHandler] HandlePopupConfigMessage error: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 处理Web端发送的打开弹窗请求
        /// </summary>
        private void HandleOpenPopupMessage(JsonElement jsonElement)
        {
            try
            {
                if (_window == null) return;

                string? url = null;
                // Cloning keeps this popup's overrides from changing the window's stored default.
                PopupConfiguration config = _window.DefaultPopupConfiguration.Clone();

                // The popup URL comes from the top-level "url", not from config. Any URL in the
                // default is overwritten below.
                if (jsonElement.TryGetProperty("url", out var urlElement))
                {
                    url = urlElement.GetString();
                }

                // Only keys present in config override the cloned defaults. Wrong value kinds
                // throw, and the catch logs them with no popup opened.
                if (jsonElement.TryGetProperty("config", out var configElement))
                {
                    if (configElement.TryGetProperty("title", out var titleElement))
                        config.Title = titleElement.GetString();
                    if (configElement.TryGetProperty("width", out var widthElement))
                        config.Width = widthElement.GetDouble();
                    if (configElement.TryGetProperty("height", out var heightElement))
                        config.Height = heightElement.GetDouble();
                    if (configElement.TryGetProperty("showMinimizeButton", out var showMinimizeButtonElement))
                        config.ShowMinimizeButton = showMinimizeButtonElement.GetBoolean();
                    if (configElement.TryGetProperty("showCloseButton", out var showCloseButtonElement))
                        config.ShowCloseButton = showCloseButtonElement.GetBoolean();
                    if (configElement.TryGetProperty("canResize", out var canResizeElement))
                        config.CanResize = canResizeElement.GetBoolean();
                    if (configElement.TryGetProperty("minWidth", out var minWidthElement))
                        config.MinWidth = minWidthElement.GetDouble();
                    if (configElement.TryGetProperty("minHeight", out var minHeightElement))
                        config.MinHeight = minHeightElement.GetDouble();
                    if (configElement.TryGetProperty("maxWidth", out var maxWidthElement))
                        config.MaxWidth = maxWidthElement.GetDouble();
                    if (configElement.TryGetProperty("maxHeight", out var maxHeightElement))
                        config.MaxHeight = maxHeightElement.GetDouble();
                    if (configElement.TryGetProperty("titleIcon", out var titleIconElement))
                        config.TitleIcon = titleIconElement.GetString();
                    if (configElement.TryGetProperty("titleIconSize", out var titleIconSizeElement))
                        config.TitleIconSize = titleIconSizeElement.GetDouble();
                }

                // A null or empty URL opens nothing and only logs a warning.
                if (!string.IsNullOrEmpty(url))
                {
                    // The log keeps the template with its placeholders, so the substituted token
                    // does not appear in the log.
                    var logUrl = url;
                    url = ReplaceUrlPlaceholders(url);

                    config.Url = url;
                    // The popup shares the plugin's session manager and the login window's
                    // MessageCenter, and it is owned by the login window.
                    var popupWindow = new CustomizablePopupWindow(config, _window, LoginPluginManager.Instance?.SessionManager);
                    popupWindow.Owner = _window;
                    popupWindow.MessageCenter = _window.MessageCenter;
                    LoginPluginManager.Instance?.PositionWindowOnJaldaraScreen(popupWindow, false);
                    // Show opens the popup modeless, so the handler returns while the popup stays
                    // open.
                    popupWindow.Show();

                    LoggingHelper.LogInfo($"[PostMessageHandler] Opened popup window - URL: {logUrl}, Title: {config.Title}");
                }
                else
                {
                    LoggingHelper.LogWarning("[PostMessageHandler] OpenPopup message missing URL");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogError($"[PostMessageHandler] HandleOpenPopupMessage error: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 判断窗口是否为模态窗口
        /// </summary>
        private static bool IsWindowModal(System.Windows.Window window)
        {
            try
            {
                // Treats a window hidden from the taskbar as modal; for example, ShowInTaskbar
                // false returns true. Any exception, such as an access from outside the UI thread,
                // yields false, and the caller then skips DialogResult.
                return !window.ShowInTaskbar;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 发送登录成功消息到 JaldaRa
        /// </summary>
        /// <remarks>
        /// 复用 <see cref="Utils.JaldaraMessageBridge.TrySendLoginSuccess"/> 生成并发送登录成功的业务字段。
        /// </remarks>
        /// <param name="user">用户信息</param>
        private void SendLoginSuccessToJaldara(UserInfo? user)
        {
            try
            {
                // Also returns when the window is null, although the warning mentions only the
                // user.
                if (user == null || _window == null)
                {
                    LoggingHelper.LogWarning("[PostMessageHandler] SendLoginSuccessToJaldara: user is null");
                    return;
                }

                var messageCenter = _window.MessageCenter;
                // Without a MessageCenter there is no channel to send on, so the notice is skipped
                // with a warning.
                if (messageCenter == null)
                {
                    LoggingHelper.LogWarning("[PostMessageHandler] MessageCenter is null, cannot send message to JaldaRa");
                    return;
                }

                // The bridge builds and sends the success payload. The class name is passed so the
                // sender is identified.
                Utils.JaldaraMessageBridge.TrySendLoginSuccess(messageCenter, user, nameof(PostMessageHandler));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so that the login completion steps in the
                // caller proceed.
                LoggingHelper.LogError($"[PostMessageHandler] SendLoginSuccessToJaldara error: {ex.Message}", ex);
            }
        }

    }
}
