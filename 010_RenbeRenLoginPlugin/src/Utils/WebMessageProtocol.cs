using System;
using System.Collections.Generic;
using System.Text.Json;

namespace RenbeRen.LoginPlugin.Utils
{
    /// <summary>
    /// The JSON messages that the web pages post: {"type": "...", ...}. File messages are handed to the host
    /// (LoginPluginManager.OnFileMessageReceived) instead of being handled by the window.
    /// </summary>
    public static class WebMessageProtocol
    {
        private static readonly HashSet<string> FileMessageTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "sync-files", "export-data", "upload-progress", "upload-file", "import-file", "link-file", "open-file",
            "upload-begin", "batch-download", "save-as-file", "select-folder", "save-settings", "get-settings",
            "get-gray-env", "request-files-sync-status", "close", "get-files"
        };

        public static bool TryGetMessageType(string json, out string type)
        {
            type = null;
            if (string.IsNullOrWhiteSpace(json) || !json.TrimStart().StartsWith("{"))
                return false;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.TryGetProperty("type", out var element) && element.ValueKind == JsonValueKind.String)
                        type = element.GetString();
                }
            }
            catch (JsonException)
            {
                return false;
            }
            return !string.IsNullOrEmpty(type);
        }

        public static bool IsFileMessage(string type) => type != null && FileMessageTypes.Contains(type);

        public static bool IsFileMessagePayload(string json) => TryGetMessageType(json, out var type) && IsFileMessage(type);
    }
}
