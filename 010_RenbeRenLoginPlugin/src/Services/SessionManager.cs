/*
 * Owns the in-memory UserSession and keeps it in step with session storage and the auth service.
 * InitializeAsync loads the saved session and refreshes tokens that are expired or close to
 * expiry. HandleLoginSuccessAsync builds a session from a TokenResult, saves it and raises
 * OnLoginSuccess. TryRefreshTokenAsync trades the refresh token for a new TokenResult and feeds it
 * back through that same path, or logs out. LogoutAsync clears the session and deletes stored
 * session and state files, and SwitchCompanyAsync and GetCurrentCompanyId work on the IsCurrent
 * flags of the user's Cad365 list.
 */
using System;
using System.IO;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using System.Net.Http;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace RenbeRen.LoginPlugin.Services
{
    /// <summary>
    /// 会话管理服务 - 管理用户登录状态、Token刷新
    /// </summary>
    public class SessionManager : ISessionManager, IDisposable
    {

        // 本地资源存储根目录
        private static readonly string _userAssetsDir = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "RenbeRen",
            "RenbeRen.LoginPlugin",
            "UserAssets");

        private ISessionStorageService _storageService;
        private readonly IAuthService _authService;
        private readonly ILoggingService _loggingService;
        private readonly DownloadService _downloadService;
        private UserSession? _currentSession;
        /// <summary>
        /// Cancelled and disposed by Dispose. Only the background refresh queued in InitializeAsync
        /// looks at it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// 登录成功事件
        /// </summary>
        public event EventHandler<UserSession>? OnLoginSuccess;

        /// <summary>
        /// 登出事件
        /// </summary>
        public event EventHandler? OnLogout;

        /// <summary>
        /// 当前会话（可能为null）
        /// </summary>
        public UserSession? CurrentSession => _currentSession;

        /// <summary>
        /// 是否已登录（且Token未过期）
        /// </summary>
        public bool IsLoggedIn => _currentSession?.IsLogin == true && !_currentSession.IsExpired;

        /// <summary>
        /// When no DownloadService is passed, one is built on the given logger. The UserAssets
        /// folder under the current user's roaming AppData is created here, and a failure to create
        /// it throws from the constructor.
        /// </summary>
        public SessionManager(
            ISessionStorageService storageService,
            IAuthService authService,
            ILoggingService loggingService,
            DownloadService? downloadService = null)
        {
            _storageService = storageService;
            _authService = authService;
            _loggingService = loggingService;
            _downloadService = downloadService ?? new DownloadService(loggingService);
            _cancellationTokenSource = new CancellationTokenSource();

            // 确保本地资源目录存在
            if (!Directory.Exists(_userAssetsDir))
            {
                Directory.CreateDirectory(_userAssetsDir);
            }
        }

        /// <summary>
        /// 初始化（从本地加载保存的会话）
        /// </summary>
        public async Task InitializeAsync()
        {
            try
            {
                _currentSession = await _storageService.LoadSessionAsync();
                // An expired session is refreshed before InitializeAsync returns. One that is only
                // about to expire is refreshed on a thread-pool task that is not awaited. If the
                // auth service returns no result, the refresh logs the user out.
                if (_currentSession?.IsLogin == true)
                {
                    // 检查Token是否过期
                    if (_currentSession.IsExpired)
                    {
                        // 尝试刷新Token
                        await TryRefreshTokenAsync();
                    }
                    else if (_currentSession.IsAboutToExpire)
                    {
                        // 临近过期，后台刷新
                        _ = Task.Run(async () =>
                        {
                            try
                            {
                                // Skips the refresh if Dispose has already cancelled the source.
                                // Passing the same token to Task.Run also stops a task that has
                                // not started yet.
                                if (_cancellationTokenSource?.IsCancellationRequested == false)
                                {
                                    await TryRefreshTokenAsync();
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggingHelper.LogInfo($"[SessionManager] Background refresh failed: {ex.Message}");
                            }
                        }, _cancellationTokenSource?.Token ?? CancellationToken.None);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionManager] Initialize failed: {ex.Message}");
                _currentSession = null;
            }
        }

        /// <summary>
        /// 处理登录成功
        /// </summary>
        public async Task<bool> HandleLoginSuccessAsync(TokenResult tokenResult, bool commitLoginState = true)
        {
            try
            {
                // The session object is replaced rather than edited, which lets a concurrent
                // TryRefreshTokenAsync notice the change and drop its result. ExpireAt is UTC now
                // plus ExpiresIn seconds; for example, 3600 gives one hour ahead.
                _currentSession = new UserSession
                {
                    IsLogin = true,
                    AccessToken = tokenResult.AccessToken,
                    RefreshToken = tokenResult.RefreshToken,
                    ExpireAt = DateTime.UtcNow.AddSeconds(tokenResult.ExpiresIn),
                    CurrentUser = tokenResult.User,
                    CurrentCompany = tokenResult.Company,
                    CurrentStorage = tokenResult.Storage
                };

                // With commitLoginState false, the session exists only in memory: nothing is saved
                // and no event fires.
                if (commitLoginState)
                {
                    // If saving throws, the catch below returns false and OnLoginSuccess does not
                    // fire. _currentSession already holds the new session by then, so IsLoggedIn
                    // can still be true.
                    await _storageService.SaveSessionAsync(_currentSession);

                    LoggingHelper.LogInfo($"[SessionManager] Triggering OnLoginSuccess for user: {_currentSession?.CurrentUser?.Name}");
                    OnLoginSuccess?.Invoke(this, _currentSession ?? new UserSession());
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionManager] HandleLoginSuccess failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 下载用户相关资源：头像、cad365列表conver图片
        /// </summary>
        private async Task DownloadUserAssetsAsync(UserInfo user)
        {
            // Edits the given UserInfo in place. Each successful download replaces a remote http
            // URL with the local path, and a failed one leaves the URL as it was.
            if (user == null) return;

            // ① 下载用户头像
            if (!string.IsNullOrWhiteSpace(user.Favicon) &&
                user.Favicon.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                string? localPath = await TryDownloadToLocalAsync(user.Favicon, "favicon");
                if (!string.IsNullOrEmpty(localPath))
                {
                    LoggingHelper.LogInfo($"[SessionManager] Favicon downloaded: {localPath}");
                    user.Favicon = localPath;
                }
            }

            // ② 下载 cad365 列表中每个公司的 conver
            if (user.UserLinks?.Cad365 != null)
            {
                foreach (var company in user.UserLinks.Cad365)
                {
                    if (!string.IsNullOrWhiteSpace(company.Conver) &&
                        company.Conver.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        // The file name is cad365_, then the Id, then _conver, then the URL's
                        // extension. For example, company 42 with a .jpg URL saves as
                        // cad365_42_conver.jpg, overwritten on each download.
                        string? localPath = await TryDownloadToLocalAsync(
                            company.Conver,
                            $"cad365_{company.Id}_conver");
                        if (!string.IsNullOrEmpty(localPath))
                        {
                            LoggingHelper.LogInfo($"[SessionManager] Cad365 Conver downloaded for company {company.Id}: {localPath}");
                            company.Conver = localPath;  // 将 URL 替换为本地文件路径
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 尝试下载资源到本地
        /// </summary>
        /// <returns>成功返回本地文件路径，失败返回空字符串</returns>
        private async Task<string> TryDownloadToLocalAsync(string url, string baseName)
        {
            try
            {
                // 从 URL 推断扩展名
                string ext = Path.GetExtension(new Uri(url).AbsolutePath);
                // The extension comes from the URL path alone, so a query string does not affect
                // it, and a path without one falls back to .png. A malformed URL throws in the Uri
                // constructor, and the catch then returns an empty string.
                if (string.IsNullOrWhiteSpace(ext)) ext = ".png";

                string savePath = Path.Combine(_userAssetsDir, baseName + ext);
                var result = await _downloadService.DownloadFileAsync(url, savePath);
                return result;
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionManager] TryDownloadToLocal failed for '{baseName}': {ex.Message}");
                return string.Empty;
            }
        }

        /// <summary>
        /// 登出
        /// </summary>
        public async Task LogoutAsync()
        {
            try
            {
                // Clearing the session first makes IsLoggedIn false at once, and makes any
                // TryRefreshTokenAsync still awaiting the server discard its result.
                _currentSession = null;
                await _storageService.DeleteSessionAsync();
                // Deletes the session file at its LocalStoragePaths location, plus the legacy
                // roaming session.dat and two state files. Each failure is logged and the
                // remaining deletions still run.
                DeleteLocalLogoutArtifact(LocalStoragePaths.SessionFilePath);
                DeleteLocalLogoutArtifact(Path.Combine(LocalStoragePaths.LegacyRoamingRootDirectory, "session.dat"));
                DeleteLocalLogoutArtifact(LocalStoragePaths.CountryStateFilePath);
                DeleteLocalLogoutArtifact(LocalStoragePaths.LegacyClientStateFilePath);

                OnLogout?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionManager] Logout failed: {ex.Message}");
            }
        }

        /// <summary>
        /// 尝试刷新Token
        /// </summary>
        public async Task<bool> TryRefreshTokenAsync()
        {
            // Captured so that the check after the network call can tell whether a login, a logout
            // or another refresh replaced the session in the meantime.
            var session = _currentSession;
            if (session == null || string.IsNullOrEmpty(session.RefreshToken))
            {
                return false;
            }

            try
            {
                var refreshResult = await _authService.RefreshTokenAsync(session.RefreshToken);
                if (!ReferenceEquals(_currentSession, session))
                {
                    // 会话已在刷新期间被替换或清除，不覆盖
                    return false;
                }
                // A null result logs the user out. An exception from RefreshTokenAsync lands in
                // the catch instead, keeps the current session and returns false.
                if (refreshResult != null)
                {
                    // 刷新成功，更新会话
                    return await HandleLoginSuccessAsync(refreshResult, commitLoginState: true);
                }
                else
                {
                    // 刷新失败，登出用户
                    await LogoutAsync();
                    return false;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionManager] RefreshToken failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 切换当前公司（更新 UserInfo.UserLinks.Cad365 中的 isCurrent 标志）
        /// </summary>
        /// <param name="companyId">要设置为当前公司的 ID，传 0 清除所有公司的当前标志</param>
        public async Task SwitchCompanyAsync(long companyId)
        {
            // Without a session or a Cad365 list, nothing is changed or saved.
            if (_currentSession?.CurrentUser?.UserLinks?.Cad365 == null)
            {
                LoggingHelper.LogInfo($"[SessionManager] SwitchCompany: no cad365 list in session, companyId={companyId}");
                return;
            }

            var cad365List = _currentSession.CurrentUser.UserLinks.Cad365;
            bool found = false;
            foreach (var company in cad365List)
            {
                // Sets 1 on entries whose Id equals companyId and 0 on all others. For example,
                // Ids 5, 7, 9 with companyId 7 give 0, 1, 0, while 0 or an unknown Id clears every
                // flag. Duplicate Ids would all be marked current.
                company.IsCurrent = company.Id == companyId ? 1 : 0;
                if (company.Id == companyId) found = true;
            }

            if (!found)
            {
                LoggingHelper.LogInfo($"[SessionManager] SwitchCompany: companyId={companyId} not found in cad365 list");
            }
            else
            {
                LoggingHelper.LogInfo($"[SessionManager] SwitchCompany: switched to companyId={companyId}, persisting session");
            }

            // Saved even when no entry matched, which stores the cleared flags. Because
            // SessionStorageService rethrows, a save failure reaches the caller.
            await _storageService.SaveSessionAsync(_currentSession);
        }

        /// <summary>
        /// 获取当前公司 ID，找不到返回 null
        /// </summary>
        public long? GetCurrentCompanyId()
        {
            var cad365 = _currentSession?.CurrentUser?.UserLinks?.Cad365;
            if (cad365 == null) return null;

            // Returns the Id of the first entry flagged 1 in list order, or null when no entry is
            // flagged.
            foreach (var company in cad365)
            {
                if (company.IsCurrent == 1) return company.Id;
            }

            return null;
        }

        /// <summary>
        /// 删除本地登出文件
        /// </summary>
        private void DeleteLocalLogoutArtifact(string filePath)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionManager] Failed to delete logout artifact '{filePath}': {ex.Message}");
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Cancellation only stops the background refresh before its check runs. A refresh
            // already waiting on the auth service keeps running, because no token is passed into
            // it.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
        }
    }
}
