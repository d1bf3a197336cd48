/*
 * Remembers the user's country choice in a small JSON file, together with the client's default
 * country at the time of saving. The constructor first passes the legacy and current paths to
 * LocalStoragePaths.MigrateFileIfNeeded, before any read or write. LoadCountry returns the saved
 * choice only while the recorded default still matches the caller's current default. SaveCountry
 * and ClearCountry write or delete the file, and every method swallows I/O and parse errors.
 */
using System;
using System.IO;
using System.Text.Json;
using RenbeRen.LoginPlugin.Config;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>
    /// 客户端本地状态存储（当前仅负责记住国家选择）
    /// </summary>
    internal sealed class ClientStateStore
    {
        private readonly string _stateFilePath;

        public ClientStateStore()
        {
            _stateFilePath = LocalStoragePaths.CountryStateFilePath;
            LocalStoragePaths.MigrateFileIfNeeded(LocalStoragePaths.LegacyClientStateFilePath, _stateFilePath);
        }

        public string? LoadCountry(string currentDefaultCountry)
        {
            try
            {
                // A missing file, empty Country, unreadable JSON or any I/O error all yield null,
                // meaning no remembered choice.
                if (!File.Exists(_stateFilePath)) return null;
                var json = File.ReadAllText(_stateFilePath);
                var state = JsonSerializer.Deserialize<ClientState>(json);
                if (state == null || string.IsNullOrWhiteSpace(state.Country))
                    return null;

                // 如果客户端编译后的默认国家发生变化，则视为不兼容，直接丢弃旧偏好
                if (string.IsNullOrWhiteSpace(state.DefaultCountry))
                {
                    // 兼容早期没有记录 DefaultCountry 的版本：仅当选中国家等于当前默认国家时才沿用
                    return string.Equals(state.Country, currentDefaultCountry, StringComparison.OrdinalIgnoreCase)
                        ? state.Country
                        : null;
                }

                // Example: a saved Country A with DefaultCountry B returns A while the caller's
                // default is B in any case, and null once it becomes C. With no saved default, A
                // is returned only if A is itself the current default.
                return string.Equals(state.DefaultCountry, currentDefaultCountry, StringComparison.OrdinalIgnoreCase)
                    ? state.Country
                    : null;
            }
            catch
            {
                return null;
            }
        }

        public void SaveCountry(string country, string defaultCountry)
        {
            try
            {
                LocalStoragePaths.EnsureParentDirectoryExists(_stateFilePath);
                var state = new ClientState
                {
                    Country = country,
                    DefaultCountry = defaultCountry
                };
                var json = JsonSerializer.Serialize(state);
                // WriteAllText replaces the whole file, so each save overwrites the previous
                // choice.
                File.WriteAllText(_stateFilePath, json);
            }
            catch
            {
                // 状态记忆只为体验优化，写失败不影响主流程
            }
        }

        public void ClearCountry()
        {
            try
            {
                if (File.Exists(_stateFilePath))
                    File.Delete(_stateFilePath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serialized by System.Text.Json, with the property names as the JSON keys.
        /// </summary>
        private sealed class ClientState
        {
            public string? Country { get; set; }
            public string? DefaultCountry { get; set; }
        }
    }
}
