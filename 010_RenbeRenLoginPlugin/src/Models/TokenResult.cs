/*
 * Maps the body of the login and refresh responses, with the camelCase JSON names fixed by
 * attribute. SessionManager.HandleLoginSuccessAsync turns it into a UserSession.
 */
using System.Text.Json.Serialization;

namespace RenbeRen.LoginPlugin.Models
{
    /// <summary>
    /// 登录返回的 TokenResult
    /// </summary>
    public class TokenResult
    {
        [JsonPropertyName("accessToken")]
        public string AccessToken { get; set; } = string.Empty; // 登录token

        [JsonPropertyName("refreshToken")]
        public string RefreshToken { get; set; } = string.Empty; // 刷新token

        /// <summary>
        /// ExpireAt becomes UTC now plus this many seconds. For example, 7200 puts it two hours
        /// after the response is handled, and 0 puts it at that same moment.
        /// </summary>
        [JsonPropertyName("expiresIn")]
        public int ExpiresIn { get; set; } // 有效期（秒）

        [JsonPropertyName("user")]
        public UserInfo? User { get; set; } // 用户信息

        [JsonPropertyName("company")]
        public CompanyInfo? Company { get; set; } // 公司信息

        [JsonPropertyName("storage")]
        public StorageInfo? Storage { get; set; } // 可用存储空间信息
    }
}
