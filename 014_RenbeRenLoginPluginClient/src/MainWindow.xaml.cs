/*
 * Bridges this window and an external window whose class name is "JaldaRa.XP_class" using Win32
 * messages. SetupJaldaraListener attaches WndProc once the window handle exists. WndProc decodes
 * each WM_COPYDATA payload as UTF-16 JSON into a WindowMessage and passes it either to
 * OnJaldaraMessageReceived, which goes on to ProcessWindowMessage, or to the popup handler.
 * ProcessWindowMessage dispatches on the message type and menu id, running UI work through the
 * Dispatcher. Outgoing messages go from SendStructuredMessageToJaldara through
 * JaldaraMessageAdapter to SendMessageToJaldara, which copies the text into a WM_COPYDATA. A
 * WM_CLOSE or the custom exit message sets _isShuttingDown once under _shutdownLock and queues
 * RequestShutdown.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Views;
using RenbeRen.LoginPlugin.Utils;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>
    /// FastView365 客户端主窗口
    /// </summary>
    public partial class MainWindow : Window, global::RenbeRen.LoginPlugin.Utils.IJaldaraMessageSender, global::RenbeRen.LoginPlugin.Utils.IWebCountryReceiver
    {
        /// <summary>
        /// Base of the application-defined message range. The two custom ids below are offsets from
        /// it, so the other window must post the same values for them to match.
        /// </summary>
        private const int WM_USER = 0x0400;
        private const int WM_CLOSE = 0x0010;
        private const int WM_FASTVIEW365_TO_JALDARA = WM_USER + 123; // 1147
        private const int WM_BACKGROUND_EXIT = WM_USER + 999; // 2023

        /// <summary>
        /// Set in SetupJaldaraListener from the live window handle; WndProc is attached to it. It
        /// stays null before setup or when HwndSource.FromHwnd finds no source, and every use
        /// checks for null.
        /// </summary>
        private HwndSource _hwndSource;
        /// <summary>
        /// Task and cancellation source for the window-existence monitor that
        /// InitializeBackgroundModeAsync starts as its last step.
        /// </summary>
        private Task? _jaldaraMonitorTask;
        private CancellationTokenSource? _jaldaraMonitorCts;
        private const int JALDARA_CHECK_INTERVAL_MS = 2000; // 每2秒检查一次
        /// <summary>
        /// Worked sizes: the threshold is 2 * 1024 * 1024 = 2,097,152 bytes, each chunk is 5 * 1024
        /// * 1024 = 5,242,880 bytes, and the file stream buffer is 65,536 bytes.
        /// </summary>
        private const int ExportContentChunkThresholdBytes = 2 * 1024 * 1024; // >2MB 改用流式分块
        private const int ExportContentChunkSizeBytes = 5 * 1024 * 1024; // 每chunk 5MB(UTF-8)
        private const int ExportFileStreamBufferSizeBytes = 64 * 1024;
        private DownloadService _downloadService;
        private SettingsStorageService _settingsStorageService;
        /// <summary>
        /// Capacity, in characters, of the StringBuilder passed to GetClassName; nMaxCount caps how
        /// much of the class name is written into it.
        /// </summary>
        private const int MessageBoxClassNameMaxLength = 256;
        private LocalFileScanService _localFileScanService;
        private LocalFileWatcherService _localFileWatcherService;
        private CancellationTokenSource? _fileScanCts;
        private string? _lastRequestedSyncRelativePath;
        /// <summary>
        /// Debounce source for rescans; RescanDebounceDelayMs is 3,000 ms and
        /// ProgressInactivityTimeoutMs is 30,000 ms, both in milliseconds.
        /// </summary>
        private CancellationTokenSource? _rescanDebounceCts;
        private const int RescanDebounceDelayMs = 3000; // 重新扫描防抖延迟
        private const int ProgressInactivityTimeoutMs = 30000; // 30秒无进度更新超时
        /// <summary>
        /// Cached popup windows and the language, country, client type and account type each was
        /// last opened with. HandleSwitchCompanyAsync reopens the project list using
        /// _projectListLanguage and _projectListCountry.
        /// </summary>
        private CustomizablePopupWindow? _fileListWindow;
        private CustomizablePopupWindow? _settingsWindow;
        private CustomizablePopupWindow? _projectListWindow;
        private string? _fileListLanguage;
        private string? _fileListCountry;
        private string? _fileListClientType;
        private string? _fileListAccountType;
        private string? _projectListLanguage;
        private string? _projectListCountry;
        private string? _projectListClientType;
        private string? _settingsLanguage;
        private string? _settingsCountry;
        protected readonly LoginPluginManager _pluginManager;
        protected readonly ILoggingService? _loggingService;
        private bool _isApplyingCountrySelection; // 防止程序化 UI 更新时的事件循环

        /// <summary>
        /// Writes the cursor position in screen pixels into the POINT from ProgressPopupWindow;
        /// ExtractProgressPopupPositionFromPayload falls back to it whenever the payload gives no
        /// usable location.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out RenbeRen.LoginPlugin.Views.ProgressPopupWindow.POINT lpPoint);

        /// <summary>
        /// user32 helpers for enumerating top-level windows and reading each one's class name and
        /// owning process id; GetClassName returns the number of characters it copied.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// EnableWindow returns whether the window was disabled before the call, not whether the
        /// call succeeded; IsWindowEnabled reports the current state.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        [DllImport("user32.dll")]
        private static extern bool IsWindowEnabled(IntPtr hWnd);

        /// <summary>
        /// 设置 JaldaRa 消息监听器（设置窗口消息钩子）
        /// </summary>
        private void SetupJaldaraListener()
        {
            // The hook can only be attached after the HWND exists, so when the handle is still
            // zero the method schedules itself to run again and returns early. Any exception is
            // logged and swallowed, which leaves the window running without a hook.
            try
            {
                // WindowInteropHelper.Handle reads zero until WPF has created the native window,
                // for example when this runs before the window is shown.
                var windowHandle = new WindowInteropHelper(this).Handle;
                if (windowHandle == IntPtr.Zero)
                {
                    _loggingService?.LogWarning("[MainWindow] Window handle is zero, retrying in 100ms...");
                    // 窗口句柄可能还未创建，稍后重试
                    Dispatcher.InvokeAsync(() =>
                    {
                        // After a 100 ms delay the retry continues on the UI synchronization
                        // context, so the next attempt reads the handle on the window's thread. No
                        // counter is kept, so the method retries until it gets a handle.
                        Task.Delay(100).ContinueWith(_ => SetupJaldaraListener(), TaskScheduler.FromCurrentSynchronizationContext());
                    }, DispatcherPriority.Normal);
                    return;
                }

                _loggingService?.LogInfo($"[MainWindow] Setting up message hook for handle: {windowHandle}");
                
                // 设置 WndProc 钩子来捕获 JaldaRa 发送的消息
                _hwndSource = HwndSource.FromHwnd(windowHandle);
                if (_hwndSource != null)
                {
                    // From here on, every message to this HWND passes through WndProc before WPF's
                    // own handling.
                    _hwndSource.AddHook(WndProc);
                    _loggingService?.LogInfo($"[MainWindow] Message hook registered successfully");
                }
                else
                {
                    _loggingService?.LogWarning("[MainWindow] HwndSource.FromHwnd returned null");
                }

                // 查找并保存 JaldaRa 窗口句柄
                _jaldaraWindowHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                if (_jaldaraWindowHandle == IntPtr.Zero)
                {
                    _loggingService?.LogInfo("[MainWindow] JaldaRa window not found by class name");
                }
                else
                {
                    _loggingService?.LogInfo($"[MainWindow] Found JaldaRa window handle: {_jaldaraWindowHandle}");
                }

                // 确保在窗口关闭时移除钩子以免重复触发
                Closed += (s, e) =>
                {
                    try { if (_hwndSource != null) _hwndSource.RemoveHook(WndProc); } catch (Exception ex) { _loggingService?.LogInfo($"[MainWindow] Failed to remove hook on window closed: {ex.Message}"); }
                };
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] SetupJaldaraListener error: {ex.Message}");
            }
        }

        /// <summary>
        /// Acts only on WM_CLOSE, WM_BACKGROUND_EXIT and WM_COPYDATA, marking them handled and
        /// returning zero. For every other message handled stays false, so WPF processes it as
        /// usual.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // 检测窗口关闭消息
                if (msg == WM_CLOSE || msg == WM_BACKGROUND_EXIT)
                {
                    // 使用锁确保线程安全地设置标志
                    lock (_shutdownLock)
                    {
                        // 只处理第一次退出信号
                        if (_isShuttingDown) 
                        {
                            // 已经在处理退出,忽略重复信号
                            handled = true;
                            return IntPtr.Zero;
                        }
                        
                        // The flag is set before the hook is removed and before anything is
                        // queued, so a second signal arriving in between takes the early return
                        // above.
                        _isShuttingDown = true; // 立即设置标志,防止重复触发
                        _loggingService.LogInfo($"[MainWindow] Received exit signal (msg={msg}), scheduling shutdown");
                        
                        // 立即移除消息钩子,确保不会再接收到消息
                        try 
                        {
                            if (_hwndSource != null)
                            {
                                // The hook removes itself from inside its own callback; messages
                                // after this one skip WndProc entirely.
                                _hwndSource.RemoveHook(WndProc);
                                _loggingService.LogInfo("[MainWindow] Removed message hook to stop processing further messages");
                            }
                        }
                        catch (Exception ex)
                        {
                            _loggingService.LogInfo($"[MainWindow] Failed to remove message hook: {ex.Message}");
                        }
                        
                        // ✅ 使用 BeginInvoke 确保与 OnJaldaraMessage 中的退出处理使用相同的方法
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _isShuttingDown = true; // 再次确保标志已设置
                            RequestShutdown();
                        }));
                    }
                    
                    handled = true;
                    return IntPtr.Zero;
                }

                // WM_COPYDATA = 0x004A
                if (msg == 0x004A)
                {
                    try
                    {
                        // lParam points to a COPYDATASTRUCT whose buffer belongs to the sender and
                        // stays valid only during its synchronous SendMessage, so the bytes are
                        // copied out at once.
                        var cds = Marshal.PtrToStructure<Win32Utils.COPYDATASTRUCT>(lParam);
                        if (cds.cbData > 0 && cds.lpData != IntPtr.Zero)
                        {
                            var bytes = new byte[cds.cbData];
                            Marshal.Copy(cds.lpData, bytes, 0, cds.cbData);
                            // Decoded as UTF-16LE, and trailing NULs from the sender's terminator
                            // are trimmed. For example, SendMessageToJaldara sends "{}" as (2+1)*2
                            // = 6 bytes, which decode to "{}\0" and trim to "{}".
                            var rawText = Encoding.Unicode.GetString(bytes).TrimEnd('\0');

                            // 尝试以十六进制展示前 32 字节用于 BOM/编码诊断
                            var hexPrefix = BitConverter.ToString(bytes.Take(Math.Min(32, bytes.Length)).ToArray()).Replace("-", " ");
                            _loggingService?.LogInfo($"[MainWindow] COPYDATA raw bytes (first 32): {hexPrefix}");
                            _loggingService?.LogInfo($"[MainWindow] Received COPYDATA payload (UTF-16 decoded): {rawText}");

                            // JaldaRa发送的可能是非结构化文本,先预处理trimStart
                            try
                            {
                                var trimmed = rawText.TrimStart();
                                // allow empty JSON or non-JSON plain text fallback
                                if (string.IsNullOrWhiteSpace(trimmed) || !trimmed.StartsWith("{"))
                                {
                                    _loggingService?.LogWarning($"[MainWindow] Received non-JSON COPYDATA payload");
                                    Dispatcher.Invoke(() => StatusText.Text = "收到非JSON消息");
                                }
                                else
                                {
                                    // 尝试解析为WindowMessage
                                    var msgObj = System.Text.Json.JsonSerializer.Deserialize<WindowMessage>(rawText);
                                    if (msgObj != null)
                                    {
                                        Dispatcher.Invoke(() => StatusText.Text = "收到消息: " + (msgObj.Type ?? "unknown"));
                                        // 如果 From 字段表明来源于 JaldaRa，按 JaldaRa 消息处理，否则交给弹窗消息处理
                                        if (msgObj.From == "JaldaRa.XP_class" || msgObj.From == "RenbeRen")
                                        {
                                            // 直接作为JaldaRa结构化消息处理
                                            OnJaldaraMessageReceived(msgObj);
                                        }
                                        else
                                        {
                                            OnPopupMessageReceived(null, msgObj);
                                        }
                                    }
                                    else
                                    {
                                        Dispatcher.Invoke(() => StatusText.Text = "收到非结构化消息");
                                    }
                                }
                            }
                            catch (System.Text.Json.JsonException jex)
                            {
                                _loggingService?.LogWarning($"[MainWindow] Failed to parse COPYDATA as JSON: {jex.Message}");
                                // Only the first 200 characters are logged; Math.Min avoids an
                                // out-of-range Substring on shorter payloads.
                                _loggingService?.LogInfo($"[MainWindow] Raw payload (first 200 chars): {rawText.Substring(0, Math.Min(200, rawText.Length))}");
                                Dispatcher.Invoke(() => StatusText.Text = "收到非结构化消息（JSON解析失败）");
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        _loggingService?.LogInfo($"[MainWindow] COPYDATA handling error: {ex2.Message}");
                    }

                    // WM_COPYDATA is marked handled whatever the outcome, including an empty
                    // payload (cbData 0) or a parse failure.
                    handled = true;
                    return IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] WndProc error: {ex.Message}");
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// 处理来自 JaldaRa 的消息
        /// </summary>
        private void OnJaldaraMessageReceived(WindowMessage message)
        {
            try
            {
                _loggingService?.LogInfo($"[JaldaRa Direct] received structured message type={message.Type}, from={message.From}");
                Dispatcher.Invoke(() =>
                {
                    StatusText.Text = $"收到JaldaRa结构化消息: type={message.Type}";
                });

                // 处理来自 JaldaRa 的消息
                ProcessWindowMessage(message);
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] OnJaldaraMessageReceived(structured) error: {ex.Message}");
            }
        }

        /// <summary>
        /// 实现 IJaldaraMessageSender 接口: 发送消息到JaldaRa
        /// </summary>
        public void SendMessageToJaldara(int messageType, string payload)
        {
            try
            {
                if (_jaldaraWindowHandle == IntPtr.Zero)
                {
                    _jaldaraWindowHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                    if (_jaldaraWindowHandle == IntPtr.Zero)
                    {
                        _loggingService?.LogInfo("[MainWindow] Cannot send message: JaldaRa window not found");
                        return;
                    }
                }

                // 发送为COPYDATA（UTF-16 Unicode）,避免编码乱码
                IntPtr strPtr = IntPtr.Zero;
                try
                {
                    if (!string.IsNullOrEmpty(payload))
                    {
                        // StringToHGlobalUni allocates unmanaged UTF-16 text with a terminating
                        // NUL, and cbData counts that terminator. For example, "abc" gives (3+1)*2
                        // = 8 bytes.
                        strPtr = Marshal.StringToHGlobalUni(payload);
                        var cds = new Win32Utils.COPYDATASTRUCT()
                        {
                            dwData = (IntPtr)1001,
                            cbData = (payload.Length + 1) * 2,
                            lpData = strPtr
                        };
                        // SendMessage blocks until the receiver has processed WM_COPYDATA, so the
                        // buffer freed in the finally block is no longer being read.
                        Win32Utils.SendMessage(_jaldaraWindowHandle, 0x004A, IntPtr.Zero, ref cds);
                        _loggingService?.LogInfo($"[MainWindow] Sent message to JaldaRa via WM_COPYDATA: type={messageType}, payload='{payload}'");
                    }
                }
                finally
                {
                    if (strPtr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(strPtr);
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] SendMessageToJaldara error: {ex.Message}");
            }
        }

        /// <summary>
        /// 发送结构化消息到JaldaRa (通过JaldaraMessageAdapter转换)
        /// </summary>
        public void SendStructuredMessageToJaldara(string messageType, object payload)
        {
            // Wraps the payload in a WindowMessage tagged with the local timestamp, lets
            // JaldaraMessageAdapter turn it into a numeric type and a payload string, then sends
            // it. Any failure, including an adapter exception, is logged and swallowed.
            try
            {
                // 构建结构化消息
                var structuredMsg = new WindowMessage
                {
                    Type = messageType,
                    From = "FastView365",
                    Timestamp = DateTime.Now,
                    Payload = payload
                };

                // 使用适配器转换为JaldaRa格式
                var (jaldaraMessageType, jaldaraPayload) = JaldaraMessageAdapter.FormatToJaldara(structuredMsg, "FastView365");

                // 发送转换后的消息
                SendMessageToJaldara(jaldaraMessageType, jaldaraPayload);
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] SendStructuredMessageToJaldara error: {ex.Message}");
            }
        }

        /// <summary>
        /// 处理WindowMessage(from弹窗或JaldaRa结构化消息)
        /// 保持原始消息(包含payload对象),不转换为JSON字符串
        /// </summary>
        private void ProcessWindowMessage(WindowMessage message)
        {
            try
            {
                var normalizedType = (message.Type ?? string.Empty).Trim().ToLowerInvariant();

                switch (normalizedType)
                {
                    case "menuclick":
                        // 处理菜单点击事件(URL解析 + 文件列表窗口)
                        if (message.Payload != null)
                        {
                            var menuid = TryGetMenuIdFromPayload(message.Payload);
                            var (lang, country) = ExtractLanguageAndCountryFromPayload(message.Payload);
                            _loggingService?.LogInfo($"[MainWindow] ProcessWindowMessage menuclick: menuid={menuid}, lang={lang}, country={country}");
                            // Menu ids: 1 opens the project list; 2, 3 and 4 need an access token
                            // and otherwise open the login window; 20, 21 and 22 show, minimize
                            // and move the progress popup; 0 exits. Anything else, including the
                            // -1 returned when parsing fails, only updates the status line.
                            switch (menuid)
                            {
                                case 1:
                                    // InvokeAsync queues the project-list work and the returned
                                    // operation is discarded, so errors inside it are not seen
                                    // here.
                                    _ = Dispatcher.InvokeAsync(() => HandleProjectListClickAsync(lang, country));
                                    break;
                                case 2:
                                    if (!string.IsNullOrEmpty(_pluginManager.GetAccessToken()))
                                    {
                                        Dispatcher.Invoke(() => ShowFileListDirectly(language: lang, country: country));
                                    }
                                    else
                                    {
                                        // Invoke with an async lambda returns once the lambda
                                        // reaches its first await, not when the login flow has
                                        // finished.
                                        Dispatcher.Invoke(async () => await ShowLoginDirectly());
                                    }
                                    break;
                                case 3:
                                    if (!string.IsNullOrEmpty(_pluginManager.GetAccessToken()))
                                    {
                                        Dispatcher.Invoke(() => ShowSyncWindow(lang: lang, country: country));
                                    }
                                    else
                                    {
                                        Dispatcher.Invoke(async () => await ShowLoginDirectly());
                                    }
                                    break;
                                case 4:
                                    if (!string.IsNullOrEmpty(_pluginManager.GetAccessToken()))
                                    {
                                        Dispatcher.Invoke(() => ShowSettingsDirectly(language: lang, country: country));
                                    }
                                    else
                                    {
                                        Dispatcher.Invoke(async () => await ShowLoginDirectly());
                                    }
                                    break;
                                case 20:
                                    // 显示进度提示弹窗(支持位置参数)
                                    {
                                        // The position is resolved on the calling thread, falling
                                        // back to the cursor position, before the popup is shown
                                        // on the UI thread.
                                        var location = ExtractProgressPopupPositionFromPayload(message.Payload);
                                        Dispatcher.Invoke(() => ShowProgressPopup(position: location));
                                    }
                                    break;
                                case 21:
                                    // 隐藏进度提示弹窗
                                    Dispatcher.Invoke(() => MiniProgressPopup());
                                    break;
                                case 22:
                                    // 更新进度弹窗位置
                                    {
                                        var location = ExtractProgressPopupPositionFromPayload(message.Payload);
                                        Dispatcher.Invoke(() => MoveProgressPopup(position: location));
                                    }
                                    break;
                                case 0:
                                    // 退出按鈕只退出FastView365進程,不退出JaldaRa
                                    _ = Dispatcher.InvokeAsync(() => ExitButton_Click(null, null));
                                    break;
                                default:
                                    Dispatcher.Invoke(() =>
                                    {
                                        StatusText.Text = $"点击菜单项: ID={menuid}";
                                    });
                                    break;
                            }
                        }
                        // A menuclick with a null payload is ignored without any status update.
                        break;

                    case "login":
                    case "login-success":
                    case "loginsuccess":
                    case "loginerror":
                    case "logincancel":
                        // 处理登录相关消息 - 保留message对象
                        OnPopupMessageReceived(null, message);
                        break;

                    case "check-login":
                        // 本地JaldaRa前端proxy请求检查登录态
                        _ = Dispatcher.InvokeAsync(async () => await HandleCheckLoginRequestAsync(message.Payload));
                        break;

                    case "export_result":
                        // 云端导出成功
                        Dispatcher.Invoke(() => HandleExportResult(message.Payload));
                        break;

                    case "export_failed":
                        // 云端导出失败
                        Dispatcher.Invoke(() => HandleExportFailed(message.Payload));
                        break;

                    case "current-files":
                        // JaldaRa 发送的当前打开的 rvt 文件列表
                        Dispatcher.Invoke(() => HandleCurrentFiles(message.Payload));
                        break;
                    case "switch-company":
                        // A switch-company message without a payload is dropped here; one whose
                        // payload has no usable id is rejected inside the handler.
                        if (message.Payload != null)
                        {
                            _ = Dispatcher.InvokeAsync(() => HandleSwitchCompanyAsync(message.Payload));
                        }
                        break;

                    default:
                        Dispatcher.Invoke(() =>
                        {
                            StatusText.Text = $"收到未知消息类型: {message.Type}";
                        });
                        break;
                }
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] ProcessWindowMessage error: {ex.Message}");
            }
        }

        // 切换公司：payload JSON { "id": long }
        private async System.Threading.Tasks.Task HandleSwitchCompanyAsync(object payload)
        {
            try
            {
                long companyId = 0;
                if (payload is JsonElement je)
                {
                    if (je.TryGetProperty("id", out var idEl) && idEl.ValueKind == JsonValueKind.Number && idEl.TryGetInt64(out var id))
                        companyId = id;
                }
                else if (payload is System.Collections.IDictionary dict)
                {
                    if (dict.Contains("id"))
                    {
                        var val = dict["id"];
                        if (val is long l) companyId = l;
                        else if (val is int i) companyId = i;
                        else if (val is short s) companyId = s;
                        else if (val is byte b) companyId = b;
                        else if (val is sbyte sb) companyId = sb;
                        else if (val is ushort us) companyId = us;
                        else if (val is uint ui) companyId = ui;
                        else if (val is ulong ul && ul <= long.MaxValue) companyId = (long)ul;
                    }
                }

                if (companyId == 0)
                {
                    _loggingService?.LogWarning("[MainWindow] HandleSwitchCompany: invalid or missing id in payload");
                    return;
                }

                _loggingService?.LogInfo($"[MainWindow] HandleSwitchCompany: switching to companyId={companyId}");
                await _pluginManager.SwitchCompanyAsync(companyId);

                // 如果项目列表窗口打开中，刷新项目列表
                if (_projectListWindow != null && _projectListWindow.IsVisible)
                {
                    _loggingService?.LogInfo($"[MainWindow] HandleSwitchCompany: refreshing project list window with new companyId={companyId}");
                    // Reopens the list with the language and country it was last shown with,
                    // falling back to "zh-CN" and _currentCountry when none were cached.
                    Dispatcher.Invoke(() => ShowProjectListClick(_projectListLanguage ?? "zh-CN", _projectListCountry ?? _currentCountry));
                }
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] HandleSwitchCompanyAsync error: {ex.Message}");
            }
        }

        // ============================================================
        // 消息转换辅助方法
        // ============================================================

        private static int TryGetMenuIdFromPayload(object payload)
        {
            try
            {
                if (payload is System.Collections.IDictionary dict)
                {
                    if (dict.Contains("menuid"))
                    {
                        var menuidObj = dict["menuid"];
                        if (menuidObj is int i) return i;
                        if (menuidObj is long l) return (int)l;
                        if (menuidObj is string s && int.TryParse(s, out var n)) return n;
                    }
                }
                else if (payload is JsonElement je)
                {
                    if (je.TryGetProperty("menuid", out var me) && me.TryGetInt32(out var n)) return n;
                }
            }
            catch { }
            return -1;
        }

        /// <summary>
        /// 从payload提取进度弹窗位置
        /// </summary>
        private Point ExtractProgressPopupPositionFromPayload(object payload)
        {
            try
            {
                // 如果没有 payload 或 payload 为空，使用鼠标位置
                if (payload == null || 
                    (payload is string strEmpty && string.IsNullOrWhiteSpace(strEmpty)))
                {
                    RenbeRen.LoginPlugin.Views.ProgressPopupWindow.POINT cursorPos;
                    if (GetCursorPos(out cursorPos))
                    {
                        var pos = new Point(cursorPos.X, cursorPos.Y);
                        _loggingService?.LogInfo($"[MainWindow.JaldaraHandler] ExtractProgressPopupPositionFromPayload: using cursor position, x={pos.X}, y={pos.Y}");
                        return pos;
                    }
                    return new Point();
                }

                // 如果 payload 是 JsonElement
                if (payload is JsonElement json)
                {
                    // A location that is missing or not an object, or one without both x and y,
                    // skips to the dictionary check; a JsonElement never matches that check, so it
                    // ends at the cursor fallback. A payload JsonElement that isn't an object
                    // makes TryGetProperty throw, and the catch also uses the cursor.
                    if (json.TryGetProperty("location", out var locationEl) && locationEl.ValueKind == JsonValueKind.Object)
                    {
                        // 从 location 对象中读取坐标
                        if (locationEl.TryGetProperty("x", out var xEl) && locationEl.TryGetProperty("y", out var yEl))
                        {
                            double x = 0, y = 0;
                            if (xEl.ValueKind == JsonValueKind.Number)
                            {
                                x = xEl.GetDouble();
                            }
                            else if (xEl.ValueKind == JsonValueKind.String)
                            {
                                // String coordinates are parsed with the invariant culture, so
                                // "120.5" reads the same on every machine. A failed parse sets x
                                // to 0, as does any kind other than number or string.
                                double.TryParse(xEl.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                            }
                            
                            if (yEl.ValueKind == JsonValueKind.Number)
                            {
                                y = yEl.GetDouble();
                            }
                            else if (yEl.ValueKind == JsonValueKind.String)
                            {
                                double.TryParse(yEl.GetString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
                            }
                            
                            var pos = new Point(x, y);
                            _loggingService?.LogInfo($"[MainWindow.JaldaraHandler] ExtractProgressPopupPositionFromPayload: from location object, x={pos.X}, y={pos.Y}");
                            return pos;
                        }
                    }
                }

                // 如果 payload 是字典
                if (payload is System.Collections.IDictionary dict)
                {
                    // Here either coordinate may be missing or null and then stays 0. For example,
                    // a location dictionary holding only x=50 gives (50, 0).
                    if (dict.Contains("location") && dict["location"] is System.Collections.IDictionary locationDict)
                    {
                        double x = 0, y = 0;
                        
                        if (locationDict.Contains("x") && locationDict["x"] != null)
                        {
                            // Unlike the JSON path, this uses the current culture. On a machine
                            // whose decimal separator is a comma, "120.5" can parse differently or
                            // fail and give 0.
                            double.TryParse(locationDict["x"]?.ToString(), out x);
                        }
                        
                        if (locationDict.Contains("y") && locationDict["y"] != null)
                        {
                            double.TryParse(locationDict["y"]?.ToString(), out y);
                        }
                        
                        var pos = new Point(x, y);
                        _loggingService?.LogInfo($"[MainWindow.JaldaraHandler] ExtractProgressPopupPositionFromPayload: from location dictionary, x={pos.X}, y={pos.Y}");
                        return pos;
                    }
                }

                // Fallback 到鼠标位置
                RenbeRen.LoginPlugin.Views.ProgressPopupWindow.POINT fallbackCursorPos;
                if (GetCursorPos(out fallbackCursorPos))
                {
                    var fallbackPos = new Point(fallbackCursorPos.X, fallbackCursorPos.Y);
                    _loggingService?.LogInfo($"[MainWindow.JaldaraHandler] ExtractProgressPopupPositionFromPayload: fallback to cursor, x={fallbackPos.X}, y={fallbackPos.Y}");
                    return fallbackPos;
                }
            }
            catch (Exception ex)
            {
                _loggingService?.LogError($"[MainWindow.JaldaraHandler] ExtractProgressPopupPositionFromPayload error: {ex.Message}");
                // 出错时使用鼠标位置
                RenbeRen.LoginPlugin.Views.ProgressPopupWindow.POINT errorCursorPos;
                if (GetCursorPos(out errorCursorPos))
                {
                    return new Point(errorCursorPos.X, errorCursorPos.Y);
                }
            }
            
            // 如果都失败了，返回默认位置
            return new Point();
        }

        /// <summary>
        /// A non-empty string payload is handed entirely to ParseLanguageAndCountry. Otherwise the
        /// language comes from "lang", or from "language" if "lang" is absent, and is normalized.
        /// The country is always _currentCountry. When no language is found, or on any exception,
        /// the result is (_currentLanguage, _currentCountry).
        /// </summary>
        private (string lang, string country) ExtractLanguageAndCountryFromPayload(object payload)
        {
            try
            {
                // 直接从 payload 中提取 lang 和 country
                if (payload is string strPayload && !string.IsNullOrEmpty(strPayload))
                {
                    return ParseLanguageAndCountry(strPayload);
                }
                
                // 尝试从字典或JsonElement中提取（支持向后兼容旧的 language 字段）
                if (payload is System.Collections.IDictionary dict)
                {
                    string? langValue = null;
                    if (dict.Contains("lang"))
                        langValue = dict["lang"]?.ToString();
                    // For a dictionary, a "lang" key with a null value also falls through to
                    // "language"; in the JsonElement branch, a present "lang" key prevents
                    // "language" from being read.
                    if (langValue == null && dict.Contains("language"))
                        langValue = dict["language"]?.ToString();
                    
                    if (!string.IsNullOrEmpty(langValue))
                    {
                        langValue = NormalizeLanguageCode(langValue);
                    }
                    
                    // An empty result after normalization also falls through to the defaults at
                    // the end.
                    if (!string.IsNullOrEmpty(langValue))
                        return (langValue, _currentCountry);
                }
                else if (payload is JsonElement json)
                {
                    string? langValue = null;
                    if (json.TryGetProperty("lang", out var langElement))
                    {
                        // GetString returns null for a JSON null but throws for numbers or
                        // objects; the catch then returns the defaults.
                        langValue = langElement.GetString();
                    }
                    else if (json.TryGetProperty("language", out var langElement2))
                    {
                        langValue = langElement2.GetString();
                    }
                    
                    if (!string.IsNullOrEmpty(langValue))
                    {
                        langValue = NormalizeLanguageCode(langValue);
                    }
                    
                    if (!string.IsNullOrEmpty(langValue))
                    {
                        _loggingService?.LogInfo($"[MainWindow] ExtractLanguageAndCountry from JsonElement: lang={langValue}, country={_currentCountry}");
                        return (langValue, _currentCountry);
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingService?.LogInfo($"[MainWindow] ExtractLanguageAndCountryFromPayload error: {ex.Message}");
            }
            
            _loggingService?.LogInfo($"[MainWindow] ExtractLanguageAndCountryFromPayload: using defaults, lang={_currentLanguage}, country={_currentCountry}");
            return (_currentLanguage, _currentCountry);
        }

        /// <summary>
        /// The order matters. InitializeAsync restores the saved session first, so IsLoggedIn is
        /// accurate. The listener is attached before login-success is pushed, so any reply to it
        /// can be received. The monitor starts last. SetupJaldaraListener may defer itself when the
        /// handle is still zero, so the hook can be attached after this method returns. Errors are
        /// written to the log and the console and not rethrown.
        /// </summary>
        public async System.Threading.Tasks.Task InitializeBackgroundModeAsync()
        {
            try
            {
                LoggingHelper.LogInfo("[MainWindow] Background mode initializing...");
                
                // 🔑 尝试恢复登录态
                await _pluginManager.InitializeAsync();
                
                // 检查是否已登录(恢复成功)
                if (_pluginManager.IsLoggedIn)
                {
                    LoggingHelper.LogInfo("[MainWindow] Background mode: login state restored");
                    Console.WriteLine("登录状态已恢复");
                }
                else
                {
                    LoggingHelper.LogInfo("[MainWindow] Background mode: saved login state not found");
                    Console.WriteLine("未找到已保存的登录状态");
                }
                
                // 🔑 设置 JaldaRa 监听器
                SetupJaldaraListener();
                
                // 如果已登录，立即推送 login-success 到 JaldaRa（确保前端立即同步登录态）
                if (_pluginManager.IsLoggedIn)
                {
                    LoggingHelper.LogInfo("[MainWindow] Background mode: login state restored, pushing login-success to JaldaRa");
                    // Sent right after SetupJaldaraListener has looked up the other window; if
                    // that lookup found nothing, SendMessageToJaldara repeats it before sending.
                    SendLoginSuccessToJaldara();
                }

                // 启动JaldaRa窗口存在性监控
                StartJaldaraWindowMonitor();
                
                LoggingHelper.LogInfo("[MainWindow] Background mode initialization complete");
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[MainWindow] Background mode initialization error: {ex.Message}");
                Console.WriteLine($"初始化错误: {ex.Message}");
            }
        }
    }
}
