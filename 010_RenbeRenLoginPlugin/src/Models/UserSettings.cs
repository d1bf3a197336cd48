namespace RenbeRen.LoginPlugin.Models
{
    /// <summary>The settings page's values, kept per user by SettingsStorageService.</summary>
    public class UserSettings
    {
        public string Type { get; set; } = string.Empty;
        public string Location { get; set; } = string.Empty;
        public string ClickFile { get; set; } = string.Empty;
        public string FilesDateFormat { get; set; } = string.Empty;
        public NotificationSettings Notification { get; set; } = new NotificationSettings();
    }

    public class NotificationSettings
    {
        public bool Progress { get; set; }
        public bool Alert { get; set; }
        public bool Success { get; set; }
        public bool Error { get; set; }
    }

}
