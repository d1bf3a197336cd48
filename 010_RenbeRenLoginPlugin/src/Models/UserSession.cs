using System;
using System.Text.Json.Serialization;

namespace RenbeRen.LoginPlugin.Models
{
    /// <summary>The signed-in state that is kept in the encrypted session file.</summary>
    public class UserSession
    {
        public bool IsLogin { get; set; }
        public string AccessToken { get; set; } = string.Empty;
        public string RefreshToken { get; set; } = string.Empty;
        /// <summary>When the access token expires (UTC).</summary>
        public DateTime ExpireAt { get; set; }
        public UserInfo? CurrentUser { get; set; }
        public CompanyInfo? CurrentCompany { get; set; }
        public StorageInfo? CurrentStorage { get; set; }

        [JsonIgnore]
        public bool IsExpired => DateTime.UtcNow >= ExpireAt;

        /// <summary>Less than five minutes left.</summary>
        [JsonIgnore]
        public bool IsAboutToExpire => DateTime.UtcNow.AddMinutes(5) >= ExpireAt;
    }
}
