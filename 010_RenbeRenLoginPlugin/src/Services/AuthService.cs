using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;

namespace RenbeRen.LoginPlugin.Services
{
    /// <summary>
    /// Talks to the sign-in server (AuthConfig.AuthServerBaseUrl): POST /auth/refresh {"refreshToken"} gives a
    /// TokenResult, or 401 when the refresh token is not (or no longer) valid.
    /// </summary>
    public class AuthService : IAuthService, IDisposable
    {
        private readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public async Task<TokenResult?> RefreshTokenAsync(string refreshToken)
        {
            string url = AuthConfig.AuthServerBaseUrl.TrimEnd('/') + "/auth/refresh";
            string body = JsonSerializer.Serialize(new { refreshToken });
            using (var response = await _httpClient.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")))
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                {
                    LoggingHelper.LogWarning("[AuthService] Refresh token refused");
                    return null;
                }
                response.EnsureSuccessStatusCode();
                string json = await response.Content.ReadAsStringAsync();
                var result = JsonSerializer.Deserialize<TokenResult>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                return string.IsNullOrEmpty(result?.AccessToken) ? null : result;
            }
        }

        public void Dispose() => _httpClient.Dispose();
    }
}
