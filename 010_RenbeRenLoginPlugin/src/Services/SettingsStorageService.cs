/*
 * Reads and writes a UserSettings object as indented camelCase JSON in plain text, one file per
 * user id at LocalStoragePaths.GetSettingsFilePath. The constructor first moves a legacy
 * userId_settings.json out of the old roaming folder. Loading never throws: a missing, unparsable
 * or null file gives the built-in defaults. Saving logs and rethrows. GetSettingProgressValueAsync
 * reads the settings and returns only their Notification part.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using System.Text;
using System.Text.Json;

namespace RenbeRen.LoginPlugin.Services
{
    /// <summary>
    /// 用户设置存储服务 - 保存设置到本地文件系统（非加密）
    /// 每个用户独立存储设置文件，实现用户级别隔离
    /// </summary>
    public class SettingsStorageService
    {
        private readonly string _settingsFilePath;
        private readonly ILoggingService _loggingService;
        private readonly string _userId;

        /// <summary>
        /// 构造函数，指定用户ID确保每个用户有独立的设置文件
        /// </summary>
        /// <param name="loggingService">日志服务</param>
        /// <param name="userId">用户ID，用于隔离不同用户的设置</param>
        public SettingsStorageService(ILoggingService loggingService, string userId = "default")
        {
            _loggingService = loggingService;
            _userId = userId;
            // For example, userId "default" looks for default_settings.json in the legacy roaming
            // root before migrating it.
            string legacyPath = Path.Combine(LocalStoragePaths.LegacyRoamingRootDirectory, _userId + "_settings.json");
            _settingsFilePath = LocalStoragePaths.GetSettingsFilePath(_userId);

            LocalStoragePaths.MigrateFileIfNeeded(legacyPath, _settingsFilePath);

            _loggingService.LogInfo($"[SettingsStorage] Settings storage initialized for user: {_userId}, path: {_settingsFilePath}");
        }

        /// <summary>
        /// 保存设置到本地文件（JSON格式，非加密）
        /// </summary>
        public async Task SaveSettingsAsync(UserSettings settings)
        {
            try
            {
                LocalStoragePaths.EnsureParentDirectoryExists(_settingsFilePath);

                // Loading uses the same camelCase policy, so the names written here read back.
                // Changing only one side would make the next load miss those properties and leave
                // them at their initial values.
                var options = new JsonSerializerOptions
                {
                    WriteIndented = true,
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                };

                string json = JsonSerializer.Serialize(settings, options);

                // Passing false overwrites the file. Encoding.UTF8 writes a byte-order mark, which
                // the UTF-8 StreamReader in LoadSettingsAsync strips again.
                using (var writer = new StreamWriter(_settingsFilePath, false, Encoding.UTF8))
                {
                    await writer.WriteAsync(json);
                }

                _loggingService.LogInfo($"[SettingsStorage] Settings saved successfully to {_settingsFilePath}");

            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[SettingsStorage] Save failed: {ex.Message}", ex);
                // Rethrown after logging, so callers know the settings were not stored.
                throw;
            }
        }

        /// <summary>
        /// 从本地文件加载设置（JSON格式，非加密）
        /// </summary>
        public async Task<UserSettings> LoadSettingsAsync()
        {
            try
            {
                // A missing file gives the defaults, and nothing is written to disk.
                if (!File.Exists(_settingsFilePath))
                {
                    _loggingService.LogInfo("[SettingsStorage] Settings file not found, returning default settings");
                    return GetDefaultSettings();
                }

                string json;
                using (var reader = new StreamReader(_settingsFilePath, Encoding.UTF8))
                {
                    json = await reader.ReadToEndAsync();
                }

                var options = new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                };

                // Properties absent from the file keep whatever UserSettings initializes them to,
                // not the values in GetDefaultSettings. A file containing literal null falls back
                // to the defaults below.
                UserSettings? settings = JsonSerializer.Deserialize<UserSettings>(json, options);

                _loggingService.LogInfo($"[SettingsStorage] Settings loaded successfully from {_settingsFilePath}");

                return settings ?? GetDefaultSettings();
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[SettingsStorage] Load failed: {ex.Message}, returning default settings", ex);
                // A malformed file is neither deleted nor repaired, so defaults are returned on
                // every load until the next save overwrites it.
                return GetDefaultSettings();
            }
        }

        /// <summary>
        /// 删除设置文件
        /// </summary>
        public Task DeleteSettingsAsync()
        {
            try
            {
                if (File.Exists(_settingsFilePath))
                {
                    File.Delete(_settingsFilePath);
                    _loggingService.LogInfo("[SettingsStorage] Settings file deleted successfully");
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[SettingsStorage] Delete failed: {ex.Message}", ex);
            }
            // Completes synchronously. Failures are logged, not thrown.
            return Task.CompletedTask;
        }

        /// <summary>
        /// 检查设置文件是否存在
        /// </summary>
        public bool SettingsExists()
        {
            return File.Exists(_settingsFilePath);
        }

     

        /// <summary>
        /// 返回默认设置
        /// </summary>
        private UserSettings GetDefaultSettings()
        {
            // Builds a fresh object on each call, so callers can modify the result without
            // affecting later defaults. Location is a fixed machine-wide folder under ProgramData.
            return new UserSettings
            {
                Type = "local",
                Location = @"C:\ProgramData\Norlafen\RenbeRen2027\GCADCloudService",
                ClickFile = "openfile",
                FilesDateFormat = "YYYY-MM-DD HH:mm",
                Notification = new NotificationSettings
                {
                    Progress = true,
                    Alert = true,
                    Success = true,
                    Error = true
                }
            };
        }


        /// <summary>
        /// 获取云服务扫描进度上报设置（progress 字段）
        /// </summary>
        public async Task<NotificationSettings> GetSettingProgressValueAsync()
        {
            // Only exceptions fall back to the defaults. A stored file that sets notification to
            // null is returned as is, so the result can be null.
            try
            {
                UserSettings settings = await LoadSettingsAsync();
                return settings.Notification;
            }
            catch (Exception ex)
            {
                _loggingService.LogError("[LocalFileScan] GetSettingProgressValueAsync error: " + ex.Message, ex);
                return GetDefaultSettings().Notification;
            }
        }

    }
}
