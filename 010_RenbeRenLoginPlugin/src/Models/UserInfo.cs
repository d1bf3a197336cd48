/*
 * Holds the user record of a login response. SessionManager stores it as the session's
 * CurrentUser, and it is saved together with its nested UserLinks.
 */
using System.Text.Json.Serialization;

namespace RenbeRen.LoginPlugin.Models
{
    /// <summary>
    /// User data model for login response.
    /// 登录返回的完整 User 模型。
    /// </summary>
    public class UserInfo
    {
        public int Id { get; set; }

        public string Name { get; set; } = string.Empty;

        public string NickName { get; set; } = string.Empty;

        public string Email { get; set; } = string.Empty;

        public string UnionId { get; set; } = string.Empty;

        public int Level { get; set; }

        public int TrialType { get; set; }

        public string TrialName { get; set; } = string.Empty;

        public int Sex { get; set; }

        public int AuthStatus { get; set; }

        public int VipType { get; set; }

        /// <summary>
        /// DownloadUserAssetsAsync can replace an http URL here with a local file path, so this
        /// field may hold either one.
        /// </summary>
        public string Favicon { get; set; } = string.Empty;

        public int Score { get; set; }

        public string AccoutType { get; set; } = string.Empty;

        public int IsActivate { get; set; }

        public string UpdateTime { get; set; } = string.Empty;

        public string RegisterDate { get; set; } = string.Empty;

        public string LastLoginTime { get; set; } = string.Empty;

        /// <summary>
        /// Initialized so that reading UserLinks.Cad365 finds an empty list when the JSON has no
        /// such field. An explicit JSON null still replaces it with null, which SessionManager
        /// guards against with null checks.
        /// </summary>
        public UserLinks UserLinks { get; set; } = new UserLinks();
    }
}
