/*
 * Flat snapshot of login state with user fields and token expiry flags. Nothing here derives the
 * flags from TokenExpireAt, so whoever fills it must set them consistently.
 */
using System;

namespace RenbeRen.LoginPlugin.Models
{
    public class LoginStatus
    {
        public bool IsLoggedIn { get; set; }
        public bool IsInitialized { get; set; }
        public string? UserId { get; set; }
        public string? UserName { get; set; }
        public string? UserRole { get; set; }
        public string? UserOrg { get; set; }
        public DateTime? TokenExpireAt { get; set; }
        public bool IsTokenExpired { get; set; }
        public bool IsTokenAboutToExpire { get; set; }
    }
}
