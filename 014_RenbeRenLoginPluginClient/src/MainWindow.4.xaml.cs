/*
 * Connects the login plugin manager to this window: it restores and saves the chosen country,
 * turns language and country values from front-end messages into standard codes, answers settings
 * and folder requests, and watches local files. The constructor takes the singleton manager and
 * its services, restores the country, and registers this window as the global message center. The
 * Loaded handler then runs silent login and rebuilds per-user services, and only after that
 * subscribes to file messages and to the file-list popup. Opening that popup starts a watcher on a
 * folder derived from the popup URL. File-change events are debounced into a single sync-status
 * push.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Views;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// 
    /// 这是主窗口类，展示如何使用 LoginPluginManager 实现登录功能
    /// 
    /// 功能说明：
    /// 1. 实现 Architect 消息处理（与前端通信）
    /// 2. 管理登录/登出
    /// 3. 处理文件页消息（设置、选择文件夹、关闭窗口）
    /// 4. 监听本地文件变化并推送同步状态
    /// </summary>
    public partial class MainWindow : System.Windows.Window, IJaldaraMessageSender, IWebCountryReceiver
    {
        #region Rescan Debounce

        /// <summary>
        /// Guards the swap of _rescanDebounceCts in OnFilesNeedRescan, so two change events
        /// arriving together cannot both keep a live pending delay.
        /// </summary>
        private readonly object _rescanDebounceLock = new object();

        #endregion

        /// <summary>
        /// Held by DisposeLocalFileServices while it cancels, disposes and clears _fileScanCts, so
        /// the source is never cancelled after it has been disposed under this lock.
        /// </summary>
        private readonly object _fileScanLock = new object();

        /// <summary>
        /// 进行中的文件进度项
        /// </summary>
        private readonly Dictionary<string, FileProgressItem> _activeProgressItems = new Dictionary<string, FileProgressItem>();

        private readonly Dictionary<string, CancellationTokenSource> _progressTimeoutTokens =
            new Dictionary<string, CancellationTokenSource>();

        private readonly object _progressStateLock = new object();
        private string _currentTransferType = string.Empty;

        /// <summary>
        /// JaldaRa 窗口句柄
        /// </summary>
        private nint _jaldaraWindowHandle = IntPtr.Zero;

        /// <summary>
        /// 保护 JaldaRa 窗口探测过程的锁
        /// </summary>
        private readonly object _jaldaraMonitorLock = new object();

        /// <summary>共享 HttpClient</summary>
        private HttpClient _httpClient = new HttpClient();

        /// <summary>导出任务字典：异步等待源对象</summary>
        private Dictionary<string, System.Threading.Tasks.TaskCompletionSource<ExportResult>> _exportTaskSources = new Dictionary<string, System.Threading.Tasks.TaskCompletionSource<ExportResult>>();

        /// <summary>导出词典锁</summary>
        private readonly object _exportTaskLock = new object();
        /// <summary>
        /// A SemaphoreSlim with an initial and maximum count of 1 lets only one caller hold it at a
        /// time.
        /// </summary>
        private readonly SemaphoreSlim _syncFilesDialogLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Same one-holder rule, kept separately so one kind of dialog does not block another kind.
        /// </summary>
        private readonly SemaphoreSlim _batchDownloadDialogLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Same one-holder rule as the two semaphores above, for its own dialog.
        /// </summary>
        private readonly SemaphoreSlim _saveAsDialogLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Persists the selected country between runs; it is read in RestoreClientState, written in
        /// UpdateCountryState when persist is true, and cleared by the two Clear/Delete helpers.
        /// </summary>
        private readonly ClientStateStore _clientStateStore = new ClientStateStore();

        /// <summary>当前应用于 Web Country 的国家/地区代码</summary>
        private string _currentCountry = LoginPluginManager.GetDefaultCountryCode();

        private bool _isShuttingDown = false;
        private readonly object _shutdownLock = new object();

        // 已打开的弹出窗口列表（用于窗口操作广播）
        private readonly List<CustomizablePopupWindow> _openedPopups = new List<CustomizablePopupWindow>();

        /// <summary>
        /// The order of steps matters here. Services are created before InitializeComponent.
        /// RestoreClientState runs after it because ApplyCountrySelection returns early while
        /// CountryComboBox is still null. Silent login is not done here; it waits for the Loaded
        /// event.
        /// </summary>
        public MainWindow()
        {
            try
            {
                // Every window that reads LoginPluginManager.Instance gets this same manager, and
                // logging comes from it, so log output is shared.
                _pluginManager = LoginPluginManager.Instance;
                _loggingService = _pluginManager.LoggingService;
                _downloadService = new DownloadService(_loggingService);
                // Settings start scoped to the "default" user; RefreshUserScopedServices replaces
                // this instance once the restored session reveals the real user id.
                _settingsStorageService = new SettingsStorageService(_loggingService, "default");

                InitializeComponent();
                // Must follow InitializeComponent so the restored country can be shown as the
                // combo box selection.
                RestoreClientState();
                _loggingService.LogInfo($"[MainWindow] Startup country state: default={LoginPluginManager.GetDefaultCountryCode()}, current={_currentCountry}");

                // 设置全局消息中心（供其他服务和窗口使用）
                MessageCenter = this;

                // 同时注册到 LoginPluginManager，供弹出窗口访问
                LoginPluginManager.GlobalMessageCenter = this;

                // LoginStatusControl 绑定到同一份 Manager 实例
                LoginStatus.BindManager(_pluginManager);

                // 监听登录控件请求
                LoginStatus.LoginRequested += OnLoginRequested;
                LoginStatus.LogoutRequested += OnLogoutRequested;

                // 监听插件管理器事件
                _pluginManager.OnLoginSuccess += OnLoginSuccess;
                _pluginManager.OnLogout += OnLogout;

                // 监听进度弹窗关闭事件，用于清空进度服务状态
                _pluginManager.ProgressPopupClosed += OnProgressPopupClosed;

                // Deferred to Loaded so silent login and UI status updates run once the window's
                // controls are live.
                Loaded += OnWindowLoaded;
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so whoever creates the window sees the
                // construction failure instead of getting a half-built window.
                _loggingService.LogError($"[MainWindow] Initialization failed: {ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// 带启动参数的构造（参数被忽略）
        /// </summary>
        public MainWindow(string[] startupArgs) : this()
        {
            _loggingService.LogInfo("[MainWindow] Constructed with startupArgs (ignored)");
        }

        #region 初始化

        /// <summary>
        /// This is async void, so every exception is caught here and shown only in StatusText. The
        /// steps run in order: initialize the manager, rebuild per-user services, refresh the UI,
        /// then attach the listener and subscriptions. If InitializeAsync throws, the file-message,
        /// file-list, Closing and Closed handlers are never attached.
        /// </summary>
        private async void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            StatusText.Text = "正在恢复登录状态...";

            try
            {
                // Swallows its own errors, so a missing or read-only image folder never stops the
                // login restore below.
                CreateDemoImageIfNeeded();

                // 初始化插件管理器（尝试静默登录）
                await _pluginManager.InitializeAsync();
                // Has to run after InitializeAsync, because the current user id is only known once
                // the session has been restored.
                RefreshUserScopedServices();

                if (_pluginManager.IsLoggedIn)
                {
                    StatusText.Text = "已恢复登录状态";
                }
                else
                {
                    StatusText.Text = "就绪";
                }

                // 更新登录状态控件
                LoginStatus.UpdateUI();

                // 注入 Architect 消息监听
                SetupJaldaraListener();

                // Subscribed after SetupJaldaraListener, so file messages are handled only once
                // the message listener is in place.
                _pluginManager.OnFileMessageReceived += OnFileMessageReceived;

                // 检测 FileListWindow 打开，开始监听本地文件
                _pluginManager.OnFileListWindowOpened += OnFileListWindowOpened;

                // 主窗关闭时清理资源
                Closing += OnWindowClosing;
                Closed += OnWindowClosed;
            }
            catch (Exception ex)
            {
                StatusText.Text = "初始化失败: " + ex.Message;
            }
        }

        /// <summary>
        /// 文件消息订阅点：转到 UI 线程交给文件消息处理链
        /// </summary>
        private void OnFileMessageReceived(string message)
        {
            // The manager may raise this event off the UI thread, and InvokeAsync moves handling
            // onto the dispatcher. The returned operation is discarded, so the raiser never waits
            // for handling to finish.
            _ = Dispatcher.InvokeAsync(() =>
            {
                HandleWebFileMessage(message);
            });
        }

        /// <summary>
        /// This is async void, so errors are logged here. When GetWatchRelativePath returns null,
        /// ResolveWatchPath falls back to watching the whole effective save path.
        /// </summary>
        private async void OnFileListWindowOpened(object sender, CustomizablePopupWindow window)
        {
            try
            {
                _loggingService.LogInfo("[MainWindow] FileListWindow opened, starting file sync status push");
                await StartFileWatchingAsync(GetWatchRelativePath(window));
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[MainWindow] OnFileListWindowOpened error: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 进度弹窗关闭回调：清空进度服务状态
        /// </summary>
        private void OnProgressPopupClosed(object sender, EventArgs e)
        {
            // Fires when the progress popup closes, so a later transfer starts from empty progress
            // state.
            ClearProgressState();
        }

        /// <summary>
        /// A blank user id maps to "default". The watcher is stopped but kept along with its event
        /// subscription, while the scan service is dropped. The next InitializeLocalFileServices
        /// then builds a new scan service bound to the new settings service.
        /// </summary>
        private void RefreshUserScopedServices()
        {
            string userId = _pluginManager.GetCurrentUserId();
            string scopedUserId = string.IsNullOrWhiteSpace(userId) ? "default" : userId;
            _settingsStorageService = new SettingsStorageService(_loggingService, scopedUserId);
            _localFileWatcherService?.StopWatching();
            _localFileScanService = null;
            _loggingService.LogInfo($"[MainWindow] Refreshed user-scoped services for user: {scopedUserId}");
        }

        /// <summary>
        /// Maps the popup's URL to a folder under the user's cache folder. For example, a URL path
        /// of "/app/projects/" with cache folder "u1" becomes "u1/SolmeDex365", and "/app/files"
        /// becomes "u1/dwg_fast_view". Any other path, a non-absolute URL, or a user without a
        /// cache folder name gives null.
        /// </summary>
        private string GetWatchRelativePath(CustomizablePopupWindow window)
        {
            string currentUrl = window.GetCurrentUrl();
            if (!Uri.TryCreate(currentUrl, UriKind.Absolute, out Uri uri))
            {
                return null;
            }

            UserInfo currentUser = _pluginManager.CurrentSession?.CurrentUser;
            string userSegment = currentUser?.GetCacheFolderName();

            if (string.IsNullOrWhiteSpace(userSegment))
            {
                return null;
            }

            // The trailing slash is trimmed so that both ".../projects" and ".../projects/" match;
            // the suffix checks ignore case.
            string path = uri.AbsolutePath.TrimEnd('/');
            if (path.EndsWith("/projects", StringComparison.OrdinalIgnoreCase))
            {
                return $"{userSegment}/SolmeDex365";
            }

            if (path.EndsWith("/files", StringComparison.OrdinalIgnoreCase))
            {
                return $"{userSegment}/dwg_fast_view";
            }

            return null;
        }

        /// <summary>
        /// 将值清理为可用作缓存目录名的片段（非法字符替换为 _，去掉末尾的点）；无效时返回 null
        /// </summary>
        private static string SanitizeCachePathSegment(string value)
        {
            // For example, "  a:b. " is trimmed to "a:b.". The ':' is in Windows' invalid
            // file-name set, so it becomes "a_b.", and the trailing dot is removed to give "a_b".
            // An input made only of dots, such as "...", ends up empty and returns null.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            string trimmed = value?.Trim();
            char[] invalidChars = Path.GetInvalidFileNameChars();
            string sanitized = new string(trimmed.Select(ch => invalidChars.Contains(ch) ? '_' : ch).ToArray())
                .Trim()
                .TrimEnd('.');

            return string.IsNullOrWhiteSpace(sanitized) ? null : sanitized;
        }

        private void OnCountryChanged(object sender, SelectionChangedEventArgs e)
        {
            // True only while ApplyCountrySelection is setting SelectedItem from code, so a
            // programmatic selection does not loop back into UpdateCountryState.
            if (_isApplyingCountrySelection)
            {
                return;
            }

            if (CountryComboBox.SelectedItem is ComboBoxItem item &&
                item.Tag is string country)
            {
                // The user's pick updates _currentCountry only. It is neither persisted nor
                // re-selected, because the combo box already shows it.
                UpdateCountryState(country, false, false);
            }
        }

        private void OnLanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LanguageComboBox.SelectedItem is ComboBoxItem item &&
                item.Tag is string lang)
            {
                // The raw Tag value is stored without NormalizeLanguageCode, so the tag text
                // itself becomes the fallback language for later messages.
                _currentLanguage = lang;
            }
        }

        private void RestoreClientState()
        {
            string defaultCountry = GetDefaultCountry();
            // LoadCountry is given the default code; a blank result sends control to the reset
            // branch.
            string persistedCountry = _clientStateStore.LoadCountry(defaultCountry);

            if (!string.IsNullOrWhiteSpace(persistedCountry))
            {
                // Not persisted again, since the value just came from the store; only the combo
                // box is synced.
                UpdateCountryState(persistedCountry, false, true);
            }
            else
            {
                ResetCountryStateToDefault();
            }
        }

        /// <summary>
        /// Clears both the stored value and the in-memory state, including the per-page country
        /// fields.
        /// </summary>
        private void ClearPersistedCountryState()
        {
            _clientStateStore.ClearCountry();
            ResetCountryStateToDefault();
        }

        /// <summary>
        /// Clears only the stored value; _currentCountry and the combo box keep their current
        /// state.
        /// </summary>
        private void DeletePersistedCountryState()
        {
            _clientStateStore.ClearCountry();
        }

        /// <summary>
        /// 更新 Country 状态，可选持久化并同步到 ComboBox UI
        /// </summary>
        /// <param name="country">目标国家/地区代码</param>
        /// <param name="persist">是否持久化到客户端状态</param>
        /// <param name="updateSelection">是否同步 ComboBox 选中项</param>
        private void UpdateCountryState(string country, bool persist = true, bool updateSelection = true)
        {
            // Unknown or blank codes normalize to _currentCountry, so they leave the state as it
            // is. The early return fires only when the current country is itself blank.
            string normalizedCountry = NormalizeCountryCode(country);
            if (string.IsNullOrWhiteSpace(normalizedCountry))
            {
                return;
            }

            _currentCountry = normalizedCountry;

            if (persist)
            {
                // The default code is passed along with the chosen one to SaveCountry.
                _clientStateStore.SaveCountry(normalizedCountry, GetDefaultCountry());
            }

            if (updateSelection)
            {
                ApplyCountrySelection(normalizedCountry);
            }
        }

        /// <summary>
        /// 重置 Country 状态为默认值，清空所有偏离状态
        /// </summary>
        private void ResetCountryStateToDefault()
        {
            // Besides the current country, this nulls _fileListCountry, _projectListCountry and
            // _settingsCountry, and moves the combo box back to the default.
            string defaultCountry = GetDefaultCountry();

            _currentCountry = defaultCountry;

            // 清空所有延迟状态
            _fileListCountry = null;
            _projectListCountry = null;
            _settingsCountry = null;

            ApplyCountrySelection(defaultCountry);
        }

        private static string GetDefaultCountry()
        {
            return LoginPluginManager.GetDefaultCountryCode();
        }

        /// <summary>
        /// Only CN, EU, KR and US are accepted, matched after trimming and upper-casing, so " kr "
        /// becomes "KR". Any other value, such as "JP", and any blank input return _currentCountry,
        /// so the result is never a code outside that list unless the current country already is
        /// one.
        /// </summary>
        private string NormalizeCountryCode(string rawCountry)
        {
            if (string.IsNullOrWhiteSpace(rawCountry))
            {
                return _currentCountry;
            }

            return rawCountry.Trim().ToUpperInvariant() switch
            {
                "CN" => "CN",
                "EU" => "EU",
                "KR" => "KR",
                "US" => "US",
                _ => _currentCountry
            };
        }

        /// <summary>
        /// The first item whose Tag equals the code, ignoring case, is selected. If nothing
        /// matches, the selection stays unchanged.
        /// </summary>
        private void ApplyCountrySelection(string country)
        {
            if (CountryComboBox == null)
            {
                return;
            }

            foreach (object item in CountryComboBox.Items)
            {
                if (item is ComboBoxItem comboBoxItem &&
                    string.Equals(comboBoxItem.Tag as string, country, StringComparison.OrdinalIgnoreCase))
                {
                    // Set inside try/finally so the flag is always cleared, even if the
                    // SelectedItem setter or its change handlers throw.
                    _isApplyingCountrySelection = true;
                    try
                    {
                        CountryComboBox.SelectedItem = comboBoxItem;
                    }
                    finally
                    {
                        _isApplyingCountrySelection = false;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 语言显示名缩写 → 标准语言代码映射表（key 用 OrdinalIgnoreCase 忽略大小写）
        /// 支持显示名直接传递（Eng/Chs/Kor 等）和常见变体
        /// </summary>
        private readonly Dictionary<string, string> _languageCodeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // 用户显示名缩写（优先级最高）
            { "Eng", "en-US" }, { "English", "en-US" }, { "en", "en-US" }, { "us", "en-US" },
            { "Chs", "zh-CN" }, { "Chinese", "zh-CN" }, { "zh", "zh-CN" }, { "chn", "zh-CN" },
            { "Cht", "zh-TW" }, { "Traditional", "zh-TW" },
            { "Kor", "ko-KR" }, { "Korean", "ko-KR" }, { "ko", "ko-KR" },
            { "Jpn", "ja-JP" }, { "Japanese", "ja-JP" }, { "ja", "ja-JP" },
            { "Deu", "de-DE" }, { "Ger", "de-DE" }, { "German", "de-DE" }, { "de", "de-DE" },
            { "Fra", "fr-FR" }, { "Fre", "fr-FR" }, { "French", "fr-FR" }, { "fr", "fr-FR" },
            { "Esp", "es-ES" }, { "Spa", "es-ES" }, { "Spanish", "es-ES" }, { "es", "es-ES" },
            { "Ita", "it-IT" }, { "Italian", "it-IT" }, { "it", "it-IT" },
            { "Rus", "ru-RU" }, { "Russian", "ru-RU" }, { "ru", "ru-RU" },
            { "Ptg", "pt-PT" }, { "Portuguese", "pt-PT" }, { "pt", "pt-PT" },
            { "Pol", "pl-PL" }, { "Polish", "pl-PL" }, { "pl", "pl-PL" },
            { "Cze", "cs-CZ" }, { "Czech", "cs-CZ" }, { "cs", "cs-CZ" },
            { "Hun", "hu-HU" }, { "Hungarian", "hu-HU" }, { "hu", "hu-HU" }
        };

        /// <summary>
        /// 标准化语言代码：支持多种格式
        /// 输入可以是：Eng, Chs, en-US, zh-CN 等
        /// 输出统一为标准格式：en-US, zh-CN
        /// </summary>
        private string NormalizeLanguageCode(string rawLang)
        {
            // A blank input falls back to _currentLanguage. The table lookup ignores case, so
            // "eng" gives "en-US" and "KO" gives "ko-KR". Anything not in the table, such as
            // "en-GB" or "xx", comes back unchanged.
            if (string.IsNullOrWhiteSpace(rawLang))
                return _currentLanguage;

            // 先尝试直接查询映射表
            if (_languageCodeMap.TryGetValue(rawLang, out string normalized))
            {
                return normalized;
            }

            // 如果包含 - 符号，说明已经是标准格式
            if (rawLang.Contains("-"))
            {
                return rawLang;
            }

            // 否则返回原值
            return rawLang;
        }

        /// <summary>
        /// 从前端消息中解析语言和国家参数
        /// 支持格式：
        /// 1. 字符串格式："Eng", "Chs" 等显示名缩写
        /// 2. 标准代码格式："en-US", "zh-CN" 等
        /// 3. JSON格式：{"lang": "Eng"} 或 {"language": "Eng"}
        /// 返回元组 (language, country)
        /// </summary>
        /// <param name="payload">消息内容</param>
        /// <returns>(language, country) 元组</returns>
        private (string language, string country) ParseLanguageAndCountry(string payload)
        {
            // The country in the result is always _currentCountry; only the language is parsed. An
            // empty payload returns both current values.
            if (string.IsNullOrEmpty(payload))
            {
                return (_currentLanguage, _currentCountry);
            }

            try
            {
                // 尝试解析 JSON 格式: {"lang": "Eng"} 或 {"language": "Eng"}
                using var doc = JsonDocument.Parse(payload);
                string langCode = null;

                // "lang" wins over "language" when both are present. For example, {"lang":"Chs"}
                // gives ("zh-CN", current country). A JSON null value reaches
                // NormalizeLanguageCode as null and so yields _currentLanguage.
                if (doc.RootElement.TryGetProperty("lang", out var langElem))
                {
                    langCode = NormalizeLanguageCode(langElem.GetString());
                }
                else if (doc.RootElement.TryGetProperty("language", out var langElem2))
                {
                    langCode = NormalizeLanguageCode(langElem2.GetString());
                }

                // A JSON object with neither key leaves langCode null and falls through to the
                // string path below, where the whole JSON text is treated as the language.
                if (langCode != null)
                {
                    return (langCode, _currentCountry);
                }
            }
            catch
            {
                // 不是 JSON 格式，继续尝试字符串格式
            }

            // 字符串格式：直接作为语言代码
            string directLang = payload.Trim();
            // Plain text such as "Eng" fails JsonDocument.Parse, and the exception is swallowed
            // above. It arrives here and maps to "en-US". A non-string "lang" value makes
            // GetString throw and also ends up here.
            string normalizedLang = NormalizeLanguageCode(directLang);

            return (normalizedLang, _currentCountry);
        }
        #endregion

        #region 本地文件

        /// <summary>
        /// 读取当前设置与存储信息，以 load-settings 消息发送给前端
        /// </summary>
        public async Task SendLoadSettingsMessageAsync()
        {
            // Errors are logged and not rethrown, so awaiting callers always complete normally;
            // when an error occurs, no message reaches the front end.
            try
            {
                UserSettings settings = await _settingsStorageService.LoadSettingsAsync();
                UserSession session = _pluginManager.CurrentSession;
                StorageInfo storage = session?.CurrentStorage;
                // Without a session or storage info, an all-zero storage block is sent, so the
                // front end always receives the storage fields.
                if (storage == null)
                {
                    _loggingService.LogWarning($"[FileHandler] CurrentSession or CurrentStorage is null, session: {(session == null ? "null" : "not null")}, storage: null, using defaults");
                    storage = new StorageInfo { Used = 0, Total = 0, Surplus = 0, Free = 0 };
                }

                // The property names and nesting of this anonymous object are what the front end
                // receives as the load-settings payload.
                await SendMessageToBrowserAsync("load-settings", new
                {
                    type = settings.Type,
                    location = settings.Location,
                    filesDateFormat = settings.FilesDateFormat,
                    storage = new
                    {
                        used = storage.Used,
                        total = storage.Total,
                        surplus = storage.Surplus,
                        free = storage.Free
                    },
                    clickFile = settings.ClickFile,
                    notification = new
                    {
                        progress = settings.Notification.Progress,
                        alert = settings.Notification.Alert,
                        success = settings.Notification.Success,
                        error = settings.Notification.Error
                    }
                });
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] SendLoadSettingsMessageAsync error: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// This is async void, so errors are logged here. The dialog runs on the UI thread and is
        /// pre-filled only when currentPath exists on disk. A cancelled dialog changes nothing and
        /// sends nothing.
        /// </summary>
        private async void HandleSelectFolderMessage(JsonElement root)
        {
            try
            {
                // currentPath is optional; when it is missing, the dialog opens at its own default
                // folder.
                string currentPath = root.TryGetProperty("currentPath", out var pathElement) ? pathElement.GetString() : null;
                _loggingService.LogInfo($"[FileHandler] Received select-folder request, currentPath: {currentPath}");

                string selectedPath = null;
                await Dispatcher.InvokeAsync(() =>
                {
                    using (var dialog = new FolderBrowserDialog())
                    {
                        if (!string.IsNullOrEmpty(currentPath) && Directory.Exists(currentPath))
                        {
                            dialog.SelectedPath = currentPath;
                        }

                        // Z-order enforcement is paused while the modal dialog is open and resumed
                        // in finally, even if ShowDialog throws.
                        SetZOrderEnforcementPaused(true);
                        try
                        {
                            if (dialog.ShowDialog(GetOwnerWindow()) == System.Windows.Forms.DialogResult.OK)
                            {
                                selectedPath = dialog.SelectedPath;
                            }
                        }
                        finally
                        {
                            SetZOrderEnforcementPaused(false);
                        }
                    }
                });

                if (!string.IsNullOrEmpty(selectedPath))
                {
                    _loggingService.LogInfo($"[FileHandler] User selected folder: {selectedPath}");
                    // Settings are reloaded before the change so that only Location is altered.
                    // load-settings is then sent again so the front end shows the new folder.
                    UserSettings settings = await _settingsStorageService.LoadSettingsAsync();
                    settings.Location = selectedPath;
                    await _settingsStorageService.SaveSettingsAsync(settings);
                    await SendLoadSettingsMessageAsync();
                }
                else
                {
                    _loggingService.LogInfo("[FileHandler] User cancelled select-folder dialog");
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleSelectFolderMessage error: {ex.Message}", ex);
            }
        }

        private async void HandleGetSettingsMessage(JsonElement root)
        {
            try
            {
                _loggingService.LogDebug("[FileHandler] Received get-settings request, sending load-settings");
                // get-settings has no parameters and is answered with the same load-settings
                // message used after a folder change.
                await SendLoadSettingsMessageAsync();
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleGetSettingsMessage error: {ex.Message}", ex);
            }
        }

        private void HandleCloseWindowMessage(JsonElement root)
        {
            try
            {
                _loggingService.LogInfo("[FileHandler] Received close window message");
                // Invoke runs Close synchronously on the UI thread, so any Closing or Closed
                // handlers attached in OnWindowLoaded run before this returns.
                Dispatcher.Invoke(() =>
                {
                    _loggingService.LogInfo("[FileHandler] Closing window");
                    Close();
                });
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleCloseWindowMessage error: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Only missing services are created, so repeated calls are cheap. The FilesNeedRescan
        /// handler is attached only when the watcher is created, so it is never subscribed twice.
        /// </summary>
        public void InitializeLocalFileServices()
        {
            try
            {
                if (_localFileScanService == null)
                {
                    _localFileScanService = new LocalFileScanService(_loggingService, _settingsStorageService);
                    _loggingService.LogInfo("[FileHandler] LocalFileScanService initialized");
                }

                if (_localFileWatcherService == null)
                {
                    _localFileWatcherService = new LocalFileWatcherService(_loggingService);
                    _localFileWatcherService.FilesNeedRescan += OnFilesNeedRescan;
                    _loggingService.LogInfo("[FileHandler] LocalFileWatcherService initialized");
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] InitializeLocalFileServices error: {ex.Message}", ex);
            }
        }

        public async Task StartFileWatchingAsync(string relativePath = null)
        {
            try
            {
                InitializeLocalFileServices();
                // Checked again because InitializeLocalFileServices swallows its own errors and
                // can leave either service null.
                if (_localFileScanService == null || _localFileWatcherService == null)
                {
                    return;
                }

                string savePath = await _localFileScanService.GetEffectiveSavePathAsync();
                // The folder returned by GetWatchRelativePath narrows the watch to one subfolder
                // of the effective save path.
                string watchPath = ResolveWatchPath(savePath, relativePath);
                _localFileWatcherService.StartWatching(watchPath);
                _loggingService.LogInfo($"[FileHandler] File watching started for: {watchPath}");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] StartFileWatchingAsync error: {ex.Message}", ex);
            }
        }

        public void StopFileWatching()
        {
            try
            {
                _localFileWatcherService?.StopWatching();
                _loggingService.LogInfo("[FileHandler] File watching stopped");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] StopFileWatching error: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 文件变化回调：防抖后重新扫描并推送同步状态
        /// </summary>
        private void OnFilesNeedRescan(object sender, EventArgs e)
        {
            // Debounces changes. Each event cancels the previous pending delay and starts a new
            // one, so only the last event in a quiet period of RescanDebounceDelayMs triggers a
            // push. With a delay of D, events at 0 and D/2 cause a single push at 1.5D. The push
            // runs on the thread pool and uses whatever _lastRequestedSyncRelativePath holds when
            // it fires.
            CancellationToken token;
            lock (_rescanDebounceLock)
            {
                _rescanDebounceCts?.Cancel();
                _rescanDebounceCts = new CancellationTokenSource();
                token = _rescanDebounceCts.Token;
            }

            _loggingService.LogInfo($"[FileHandler] Files changed, debouncing rescan ({RescanDebounceDelayMs}ms)");
            Task.Delay(RescanDebounceDelayMs, token).ContinueWith(async task =>
            {
                // A newer change event cancelled this delay, so the newer event's continuation
                // handles the push.
                if (task.IsCanceled)
                {
                    return;
                }

                try
                {
                    _loggingService.LogInfo("[FileHandler] Debounce elapsed, triggering rescan and push");
                    // The async lambda's task is not awaited by anything, so its exceptions are
                    // caught here rather than surfacing.
                    await SendFilesSyncStatusAsync(_lastRequestedSyncRelativePath);
                }
                catch (Exception ex)
                {
                    _loggingService.LogError($"[FileHandler] OnFilesNeedRescan error: {ex.Message}", ex);
                }
            }, TaskScheduler.Default);
        }

        public async Task UpdateFileWatchPathAsync()
        {
            try
            {
                // Does nothing until StartFileWatchingAsync has created both services.
                if (_localFileScanService == null || _localFileWatcherService == null)
                {
                    return;
                }

                string newPath = await _localFileScanService.GetEffectiveSavePathAsync();
                // The raw effective save path is used here, without the relative folder that
                // ResolveWatchPath would add.
                _localFileWatcherService.UpdateWatchPath(newPath);
                _loggingService.LogInfo($"[FileHandler] Updated watch path to: {newPath}");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] UpdateFileWatchPathAsync error: {ex.Message}", ex);
            }
        }

        public void DisposeLocalFileServices()
        {
            try
            {
                // Any running scan is cancelled first, under the scan lock, before the watcher is
                // torn down.
                lock (_fileScanLock)
                {
                    _fileScanCts?.Cancel();
                    _fileScanCts?.Dispose();
                    _fileScanCts = null;
                }

                if (_localFileWatcherService != null)
                {
                    // The handler is detached before Dispose so no further rescans are scheduled
                    // from this watcher.
                    _localFileWatcherService.FilesNeedRescan -= OnFilesNeedRescan;
                    _localFileWatcherService.Dispose();
                    _localFileWatcherService = null;
                }

                // Both fields are nulled so a later InitializeLocalFileServices builds fresh
                // instances.
                _localFileScanService = null;
                _loggingService.LogInfo("[FileHandler] Local file services disposed");
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] DisposeLocalFileServices error: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 根据保存目录与相对路径（最多取前两段）得到监听目录；
        /// 若保存目录末尾已是这些片段，则直接使用保存目录
        /// </summary>
        private string ResolveWatchPath(string savePath, string relativePath)
        {
            // A blank relative path returns savePath as given, without calling GetFullPath on it.
            // Matching of the trailing segments ignores case.
            if (string.IsNullOrWhiteSpace(relativePath))
            {
                return savePath;
            }

            string trimmedRelativePath = relativePath?.Trim();
            string[] relativeSegments = (trimmedRelativePath ?? string.Empty)
                .Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Take(2)
                .ToArray();

            // A relative path made only of separators, such as "//", has no segments and also
            // falls back to the save path.
            if (relativeSegments.Length == 0)
            {
                return savePath;
            }

            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // GetFullPath resolves a relative save path against the current directory, and the
            // trailing separators are trimmed so the split has no empty tail.
            string fullSavePath = Path.GetFullPath(savePath).TrimEnd(separators);
            string[] saveSegments = fullSavePath.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            if (relativeSegments.Length <= saveSegments.Length)
            {
                string[] tailSegments = saveSegments.Skip(saveSegments.Length - relativeSegments.Length).ToArray();
                if (tailSegments.SequenceEqual(relativeSegments, StringComparer.OrdinalIgnoreCase))
                {
                    return fullSavePath;
                }
            }

            string watchPath = fullSavePath;
            foreach (string segment in relativeSegments)
            {
                watchPath = Path.Combine(watchPath, segment);
            }

            return watchPath;
        }

        #endregion

        #region private

        /// <summary>
        /// 处理 CheckLogin 窗口打开后的 UserInfoRequest 请求。
        /// 优先使用请求中携带的客户端参数；若不可用则回退到当前会话与语言配置。
        /// </summary>
        /// <param name="payload">JaldaRa 传入的 UserInfoRequest.data 对象</param>
        private async Task HandleCheckLoginRequestAsync(object payload)
        {
            // 无本地会话 → 直接通知 JaldaRa 登出
            string token = _pluginManager.GetAccessToken();
            // Both conditions are needed: the manager must report a login and a non-blank access
            // token must exist. Otherwise JaldaRa is told to log out and no window opens.
            if (!_pluginManager.IsLoggedIn || string.IsNullOrWhiteSpace(token))
            {
                _loggingService.LogInfo("[MainWindow.CheckLogin] No local login session, sending logout to JaldaRa");
                // The logout message carries an empty object as its data.
                SendStructuredMessageToJaldara("logout", new { });
                return;
            }

            // 解析 JaldaRa 可能携带的参数，参数为空则回退本地缓存
            string language = _currentLanguage;
            string country = _currentCountry;
            string clientType = _currentClientType;
            string accountType = null;
            long? companyId = null;

            // The locals start as this window's current values, and only values actually present
            // in the payload replace them.
            TryApplyCheckLoginPayload(payload, ref language, ref country, ref clientType, ref accountType, ref companyId);

            _loggingService.LogInfo($"[MainWindow.CheckLogin] Opening CheckLoginWindow, lang={language}, country={country}, clientType={clientType}, accountType={accountType}, companyId={companyId}");
            await ShowLoginDirectly(language, country, clientType, accountType, companyId, true);
        }

        /// <summary>
        /// 解析 CheckLogin 的 UserInfoRequest.data 参数。
        /// 支持 JsonElement 结构；
        /// 若 payload 被解析成对象字典，也能尽量提取可用字段。
        /// </summary>
        /// <param name="payload">请求参数对象</param>
        /// <param name="language">输出语言，默认沿用调用方传入值</param>
        /// <param name="country">输出国家码，默认沿用调用方传入值</param>
        /// <param name="clientType">输出客户端类型，默认沿用调用方传入值</param>
        /// <param name="accountType">输出账号类型，可为空</param>
        /// <param name="companyId">输出公司 ID，可为空</param>
        private void TryApplyCheckLoginPayload(object payload,
            ref string language,
            ref string country,
            ref string clientType,
            ref string accountType,
            ref long? companyId)
        {
            // Handles JsonElement first and an IDictionary second; any other payload type leaves
            // every ref value unchanged.
            try
            {
                // 标准 JsonElement 结构
                if (payload is JsonElement jsonElement)
                {
                    // A missing language reaches NormalizeLanguageCode as null and yields
                    // _currentLanguage. A missing or unknown country yields _currentCountry from
                    // NormalizeCountryCode.
                    language = NormalizeLanguageCode(GetString(jsonElement, "lang") ?? GetString(jsonElement, "language")) ?? language;
                    country = NormalizeCountryCode(GetString(jsonElement, "country")) ?? country;
                    clientType = GetString(jsonElement, "clientType") ?? clientType;
                    accountType = GetString(jsonElement, "accountType") ?? accountType;

                    // companyId is taken only when it is a JSON number that fits in Int64, so a
                    // quoted "123" or a fraction is ignored.
                    if (jsonElement.TryGetProperty("companyId", out var companyIdElement) &&
                        companyIdElement.ValueKind == JsonValueKind.Number &&
                        companyIdElement.TryGetInt64(out var parsedCompanyId))
                    {
                        companyId = parsedCompanyId;
                    }

                    // Returns here so the dictionary branch is never tried for a JsonElement.
                    return;
                }

                // 兼容某些宿主将 JSON 转成字典后的场景
                if (payload is System.Collections.IDictionary dictionary)
                {
                    language = NormalizeLanguageCode(GetString(dictionary, "lang") ?? GetString(dictionary, "language")) ?? language;
                    country = NormalizeCountryCode(GetString(dictionary, "country")) ?? country;
                    clientType = GetString(dictionary, "clientType") ?? clientType;
                    accountType = GetString(dictionary, "accountType") ?? accountType;

                    // Only boxed integer types are widened to long; a string, double or decimal
                    // companyId is ignored.
                    if (dictionary.Contains("companyId") && dictionary["companyId"] != null)
                    {
                        object rawCompanyId = dictionary["companyId"];
                        if (rawCompanyId is long longCompanyId)
                        {
                            companyId = longCompanyId;
                        }
                        else if (rawCompanyId is int intCompanyId)
                        {
                            companyId = intCompanyId;
                        }
                        else if (rawCompanyId is short shortCompanyId)
                        {
                            companyId = shortCompanyId;
                        }
                        else if (rawCompanyId is byte byteCompanyId)
                        {
                            companyId = byteCompanyId;
                        }
                        else if (rawCompanyId is sbyte sbyteCompanyId)
                        {
                            companyId = sbyteCompanyId;
                        }
                        else if (rawCompanyId is ushort ushortCompanyId)
                        {
                            companyId = ushortCompanyId;
                        }
                        else if (rawCompanyId is uint uintCompanyId)
                        {
                            companyId = uintCompanyId;
                        }
                        else if (rawCompanyId is ulong ulongCompanyId && ulongCompanyId <= long.MaxValue)
                        {
                            companyId = (long)ulongCompanyId;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse failures are logged at info level only. Values assigned before the failure
                // keep their new values, and the caller still opens the window.
                _loggingService.LogInfo($"[MainWindow.CheckLogin] Failed to parse payload: {ex.Message}");
            }
        }

        /// <summary>
        /// Writes Images\settings.png under the app base directory only if it does not exist yet,
        /// so an existing file is never overwritten. Any error, for example a read-only install
        /// folder, is swallowed.
        /// </summary>
        private void CreateDemoImageIfNeeded()
        {
            try
            {
                // 在程序启动目录创建 Images 文件夹（如果不存在）
                var imagesDir = Path.Combine(AppContext.BaseDirectory ?? ".", "Images");
                if (!Directory.Exists(imagesDir)) Directory.CreateDirectory(imagesDir);

                // 如果已存在就不覆盖
                var imgPath = Path.Combine(imagesDir, "settings.png");
                if (File.Exists(imgPath)) return;

                // 绘制简单图标并保存为 PNG（WPF API）
                const int w = 64, h = 64;
                var visual = new System.Windows.Media.DrawingVisual();
                using (var dc = visual.RenderOpen())
                {
                    dc.DrawRectangle(System.Windows.Media.Brushes.Transparent, null, new System.Windows.Rect(0, 0, w, h));
                    // The circle is centred at (32, 32) with radius 0.4 × 64 = 25.6, leaving a
                    // transparent margin of about 6 pixels on each side.
                    dc.DrawEllipse(System.Windows.Media.Brushes.SteelBlue, null, new System.Windows.Point(w / 2.0, h / 2.0), w * 0.4, h * 0.4);
                }

                // At 96 DPI one device-independent unit is one pixel, so the bitmap is exactly 64
                // × 64 pixels.
                var rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(w, h, 96.0, 96.0, System.Windows.Media.PixelFormats.Pbgra32);
                rtb.Render(visual);
                var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rtb));

                using (var fs = File.OpenWrite(imgPath))
                {
                    encoder.Save(fs);
                }
            }
            catch
            {
                // 若保存失败也不影响主流程
            }
        }

        /// <summary>
        /// Fallback language whenever a message or payload carries none; OnLanguageChanged
        /// overwrites it with the combo box tag.
        /// </summary>
        private string _currentLanguage = "zh-CN";
        /// <summary>
        /// Default client type passed to the login window when the CheckLogin payload has no
        /// clientType.
        /// </summary>
        private string _currentClientType = "RenbeRen";

        #endregion
    }
}
