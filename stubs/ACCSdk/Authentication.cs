// Stand-in for Autodesk.Authentication (not served): three-legged sign-in with PKCE, token refresh, revoke and the
// sign-out address, as calls to authentication/v2 under the SDK's base address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.Authentication.Model;
using Autodesk.SDKManager;
using Newtonsoft.Json;

namespace Autodesk.Authentication.Model
{
    public enum ResponseType { Code }

    /// <summary>
    /// Only six scopes exist here, while the Autodesk SDK's Scopes has more, such as DataWrite and
    /// ViewablesRead.
    /// </summary>
    public enum Scopes { AccountWrite, OpenId, DataRead, DataSearch, DataCreate, BucketUpdate }

    public enum TokenTypeHint { AccessToken, RefreshToken }

    public class ThreeLeggedToken
    {
        [JsonProperty("access_token")] public string AccessToken { get; set; }
        [JsonProperty("refresh_token")] public string RefreshToken { get; set; }
        [JsonProperty("expires_in")] public long? ExpiresIn { get; set; }
        /// <summary>When the access token expires, in milliseconds since 1970 (set from expires_in on receipt).</summary>
        [JsonIgnore] public long? ExpiresAt { get; set; }
    }
}

namespace Autodesk.Authentication
{
    public class AuthenticationClient
    {
        private readonly SDKManager.SDKManager _sdk;

        public AuthenticationClient(SDKManager.SDKManager sdkManager) => _sdk = sdkManager;

        private static string ScopeName(Scopes scope) => scope switch
        {
            Scopes.AccountWrite => "account:write",
            Scopes.OpenId => "openid",
            Scopes.DataRead => "data:read",
            Scopes.DataSearch => "data:search",
            Scopes.DataCreate => "data:create",
            _ => "bucket:update",
        };

        private static string Query(params (string Name, string? Value)[] pairs)
            => string.Join("&", pairs.Where(p => p.Value != null).Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value!)));

        /// <summary>The address of the sign-in page, which sends the browser back to redirectUri with a code.</summary>
        public string Authorize(string clientId, ResponseType responseType, string redirectUri, List<Scopes> scopes, string? state,
            string? nonce, string? prompt, string? responseMode, string? loginHint, string? codeChallenge, string? codeChallengeMethod)
            => _sdk.BaseAddress + "/authentication/v2/authorize?" + Query(("response_type", "code"), ("client_id", clientId),
                ("redirect_uri", redirectUri), ("scope", string.Join(" ", scopes.Select(ScopeName))), ("state", state),
                ("nonce", nonce), ("prompt", prompt), ("response_mode", responseMode), ("login_hint", loginHint),
                ("code_challenge", codeChallenge), ("code_challenge_method", codeChallengeMethod));

        public Task<ThreeLeggedToken> GetThreeLeggedTokenAsync(string clientId, string code, string redirectUri, string? clientSecret,
            string? codeVerifier, bool throwOnError)
            => TokenAsync(throwOnError, ("grant_type", "authorization_code"), ("code", code), ("redirect_uri", redirectUri),
                ("code_verifier", codeVerifier), ("client_id", clientId), ("client_secret", clientSecret));

        public Task<ThreeLeggedToken> RefreshTokenAsync(string refreshToken, string clientId, string? clientSecret, List<Scopes>? scopes,
            bool throwOnError)
            => TokenAsync(throwOnError, ("grant_type", "refresh_token"), ("refresh_token", refreshToken), ("client_id", clientId),
                ("client_secret", clientSecret), ("scope", scopes == null ? null : string.Join(" ", scopes.Select(ScopeName))));

        public async Task RevokeAsync(string token, string clientId, string? clientSecret, TokenTypeHint tokenTypeHint, bool throwOnError)
        {
            try
            {
                await _sdk.SendForTextAsync(HttpMethod.Post, "/authentication/v2/revoke", null, Form(("token", token), ("client_id", clientId),
                    ("client_secret", clientSecret), ("token_type_hint", tokenTypeHint == TokenTypeHint.AccessToken ? "access_token" : "refresh_token")), Fail);
            }
            catch (HttpRequestException) when (!throwOnError) { }
        }

        /// <summary>The address that ends the browser's session with the sign-in service.</summary>
        public string Logout() => _sdk.BaseAddress + "/authentication/v2/logout";

        private async Task<ThreeLeggedToken> TokenAsync(bool throwOnError, params (string, string?)[] fields)
        {
            try
            {
                string json = await _sdk.SendForTextAsync(HttpMethod.Post, "/authentication/v2/token", null, Form(fields), Fail);
                var token = JsonConvert.DeserializeObject<ThreeLeggedToken>(json)!;
                token.ExpiresAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + token.ExpiresIn.GetValueOrDefault() * 1000;
                return token;
            }
            catch (HttpRequestException) when (!throwOnError)
            {
                return null!;
            }
        }

        private static FormUrlEncodedContent Form(params (string Name, string? Value)[] fields)
            => new FormUrlEncodedContent(fields.Where(f => f.Value != null).Select(f => new KeyValuePair<string, string>(f.Name, f.Value!)));

        private static Exception Fail(HttpResponseMessage response, string body)
            => new HttpRequestException($"Sign-in service: {(int)response.StatusCode} {body}", null, response.StatusCode);
    }
}
