/*
 * Persists a UserSession as JSON encrypted with Windows DPAPI under the current user's scope, at
 * LocalStoragePaths.SessionFilePath. Construction moves a legacy roaming session.dat to that path
 * if needed. Saving rewrites the whole file and rethrows failures. Loading returns null for a
 * missing, unreadable or undecryptable file, and deleting ignores failures. The userId is only
 * logged, and the file path does not depend on it.
 */
using System;
using System.IO;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace RenbeRen.LoginPlugin.Services
{
    /// <summary>
    /// 会话存储服务 - 加密保存到本地文件系统
    /// </summary>
    public class SessionStorageService : ISessionStorageService
    {
        private string _sessionFilePath;
        private readonly ILoggingService? _loggingService;
        private readonly string _userId;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SessionStorageService()
        {
            _userId = "default";
            InitializeStoragePath(_userId);
        }

        /// <summary>
        /// 构造函数，支持指定用户ID（多用户隔离）
        /// </summary>
        /// <param name="loggingService">日志服务</param>
        /// <param name="userId">用户ID</param>
        public SessionStorageService(ILoggingService? loggingService, string userId = "default")
        {
            _loggingService = loggingService;
            _userId = userId;
            InitializeStoragePath(userId);
        }

        /// <summary>
        /// 初始化会话文件路径，并迁移旧位置的会话文件
        /// </summary>
        private void InitializeStoragePath(string userId)
        {
            // Migration runs before anything reads the file, so a session left at the old location
            // is still found after the move.
            string legacyFilePath = Path.Combine(LocalStoragePaths.LegacyRoamingRootDirectory, "session.dat");

            _sessionFilePath = LocalStoragePaths.SessionFilePath;

            LocalStoragePaths.MigrateFileIfNeeded(legacyFilePath, _sessionFilePath);

            _loggingService?.LogInfo($"[SessionStorage] Session storage initialized for user: {userId}, path: {_sessionFilePath}");
        }

        /// <summary>
        /// 保存会话（加密）
        /// </summary>
        public async Task SaveSessionAsync(UserSession session)
        {
            try
            {
                LocalStoragePaths.EnsureParentDirectoryExists(_sessionFilePath);

                string json = JsonSerializer.Serialize(session);
                byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(json);
                // With null entropy and CurrentUser scope, only the same Windows account can
                // decrypt the bytes. Under another account, LoadSessionAsync fails to decrypt and
                // returns null.
                byte[] encryptedBytes = ProtectedData.Protect(plainBytes, null, DataProtectionScope.CurrentUser);

                // FileMode.Create truncates any existing file, and FileShare.None blocks other
                // readers during the write. A partially written file fails to decrypt on load and
                // is reported as no session.
                using (var fileStream = new FileStream(_sessionFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
                {
                    await fileStream.WriteAsync(encryptedBytes, 0, encryptedBytes.Length);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionStorage] Save failed: {ex.Message}");
                // Rethrown after logging, so callers such as HandleLoginSuccessAsync see the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// 加载会话
        /// </summary>
        public async Task<UserSession?> LoadSessionAsync()
        {
            try
            {
                if (!File.Exists(_sessionFilePath))
                {
                    return null;
                }

                byte[] encryptedBytes;
                using (var fileStream = new FileStream(_sessionFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
                {
                    encryptedBytes = new byte[fileStream.Length];
                    await fileStream.ReadAsync(encryptedBytes, 0, encryptedBytes.Length);
                }

                // Unprotect throws for bytes written under another account or bytes that were
                // altered, and the catch maps that to null.
                byte[] plainBytes = ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.CurrentUser);
                string json = System.Text.Encoding.UTF8.GetString(plainBytes);

                // A file holding JSON null also yields null.
                return JsonSerializer.Deserialize<UserSession>(json);
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionStorage] Load failed: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// 删除会话
        /// </summary>
        public Task DeleteSessionAsync()
        {
            try
            {
                if (File.Exists(_sessionFilePath))
                {
                    File.Delete(_sessionFilePath);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[SessionStorage] Delete failed: {ex.Message}");
            }
            // Runs synchronously and returns an already completed task.
            return Task.CompletedTask;
        }

        /// <summary>
        /// 检查会话文件是否存在
        /// </summary>
        public bool SessionExists()
        {
            return File.Exists(_sessionFilePath);
        }
    }
}
