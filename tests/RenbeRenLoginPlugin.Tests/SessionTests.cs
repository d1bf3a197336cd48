using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;
using Xunit;

namespace RenbeRenLoginPlugin.Tests
{
    /// <summary>The session manager as LoginPluginManager builds it, with the sign-in stand-in as the sign-in server.</summary>
    public class SessionTests : IDisposable
    {
        private readonly WebStandIn.WebServer _signIn = WebStandIn.WebServer.StartOnFreePort();
        private readonly LoggingService _log = new LoggingService();

        public SessionTests()
        {
            AuthConfig.AuthServerBaseUrl = _signIn.Prefix + "renberen";
            // Starting without a session file keeps an earlier test's login from being restored.
            File.Delete(LocalStoragePaths.SessionFilePath);
        }

        public void Dispose()
        {
            File.Delete(LocalStoragePaths.SessionFilePath);
            _signIn.Dispose();
        }

        /// <summary>
        /// Fresh storage and auth services for each manager, so nothing is shared in memory between
        /// managers.
        /// </summary>
        private SessionManager NewSessionManager() => new SessionManager(new SessionStorageService(), new AuthService(), _log);

        /// <summary>
        /// Company 7 is marked current and 9 is not, so GetCurrentCompanyId gives 7 until a switch.
        /// </summary>
        private static TokenResult Token(string access, string refresh, int expiresIn) => new TokenResult
        {
            AccessToken = access,
            RefreshToken = refresh,
            ExpiresIn = expiresIn,
            User = new UserInfo
            {
                Name = "ann",
                UserLinks = new UserLinks
                {
                    Cad365 = new List<Cad365CompanyInfo>
                    {
                        new Cad365CompanyInfo { Id = 7, IsCurrent = 1 },
                        new Cad365CompanyInfo { Id = 9 }
                    }
                }
            }
        };

        private async Task<TokenResult> SignInAtStandIn(string name)
        {
            using (var client = new HttpClient())
            {
                var response = await client.PostAsync(AuthConfig.AuthServerBaseUrl + "/auth/login",
                    new StringContent("{\"name\":\"" + name + "\"}", Encoding.UTF8, "application/json"));
                return JsonSerializer.Deserialize<TokenResult>(await response.Content.ReadAsStringAsync(),
                    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            }
        }

        [Fact]
        public async Task LoginSuccess_IsSavedEncryptedAndRestoredByANewSessionManager()
        {
            var first = NewSessionManager();
            UserSession raised = null;
            first.OnLoginSuccess += (s, session) => raised = session;

            Assert.True(await first.HandleLoginSuccessAsync(Token("access-1", "refresh-1", 3600)));
            Assert.True(first.IsLoggedIn);
            Assert.Equal("ann", raised?.CurrentUser?.Name);
            // The raw file bytes must not contain the access token in plain text.
            Assert.DoesNotContain("access-1", Encoding.UTF8.GetString(File.ReadAllBytes(LocalStoragePaths.SessionFilePath)));

            var second = NewSessionManager();
            await second.InitializeAsync();
            Assert.True(second.IsLoggedIn);
            Assert.Equal("access-1", second.CurrentSession.AccessToken);
            Assert.Equal("ann", second.CurrentSession.CurrentUser.Name);
            Assert.Equal(7, second.GetCurrentCompanyId());
        }

        [Fact]
        public async Task LoginWithoutCommit_IsNeitherSavedNorAnnounced()
        {
            var manager = NewSessionManager();
            bool raised = false;
            manager.OnLoginSuccess += (s, session) => raised = true;

            // With commitLoginState false the session lives in memory only: the manager counts as
            // logged in, but no event fires and nothing is written.
            Assert.True(await manager.HandleLoginSuccessAsync(Token("access-1", "refresh-1", 3600), commitLoginState: false));
            Assert.True(manager.IsLoggedIn);
            Assert.False(raised);
            Assert.False(File.Exists(LocalStoragePaths.SessionFilePath));
        }

        [Fact]
        public async Task ExpiredSession_IsRefreshedAtTheSignInServerOnRestore()
        {
            var signedIn = await SignInAtStandIn("bob");
            // Expiring in zero seconds makes the stored session count as expired, so the first
            // manager reports not logged in.
            signedIn.ExpiresIn = 0;
            var first = NewSessionManager();
            await first.HandleLoginSuccessAsync(signedIn);
            Assert.False(first.IsLoggedIn);

            var second = NewSessionManager();
            // On restore, the expired session is refreshed with its stored refresh token, which
            // yields a new access token for the same user.
            await second.InitializeAsync();
            Assert.True(second.IsLoggedIn);
            Assert.NotEqual(signedIn.AccessToken, second.CurrentSession.AccessToken);
            Assert.Equal("bob", second.CurrentSession.CurrentUser.Name);

            // A third manager restores the refreshed token as is, which shows the refresh result
            // was saved.
            var third = NewSessionManager();
            await third.InitializeAsync();
            Assert.Equal(second.CurrentSession.AccessToken, third.CurrentSession.AccessToken);
        }

        [Fact]
        public async Task RefusedRefresh_LogsOut()
        {
            var manager = NewSessionManager();
            bool loggedOut = false;
            manager.OnLogout += (s, e) => loggedOut = true;
            await manager.HandleLoginSuccessAsync(Token("access-1", "not-issued", 0));

            // A refused refresh logs out fully: the event is raised, the session is cleared and
            // the file is removed.
            Assert.False(await manager.TryRefreshTokenAsync());
            Assert.True(loggedOut);
            Assert.Null(manager.CurrentSession);
            Assert.False(File.Exists(LocalStoragePaths.SessionFilePath));
        }

        [Fact]
        public async Task SwitchCompany_MarksTheCompanyCurrentAndSaves()
        {
            var manager = NewSessionManager();
            await manager.HandleLoginSuccessAsync(Token("access-1", "refresh-1", 3600));

            // The switch is saved at once, so a new manager restores company 9 as current.
            await manager.SwitchCompanyAsync(9);
            var restored = NewSessionManager();
            await restored.InitializeAsync();
            Assert.Equal(9, restored.GetCurrentCompanyId());

            // Zero clears the current company rather than selecting a company with that id.
            await manager.SwitchCompanyAsync(0);
            Assert.Null(manager.GetCurrentCompanyId());
            var cleared = NewSessionManager();
            await cleared.InitializeAsync();
            Assert.Null(cleared.GetCurrentCompanyId());
        }

        [Fact]
        public async Task Logout_ClearsTheSessionFiles()
        {
            var manager = NewSessionManager();
            await manager.HandleLoginSuccessAsync(Token("access-1", "refresh-1", 3600));
            // The country state file is written here to show that logout removes it along with the
            // session file.
            LocalStoragePaths.EnsureParentDirectoryExists(LocalStoragePaths.CountryStateFilePath);
            File.WriteAllText(LocalStoragePaths.CountryStateFilePath, "{}");

            await manager.LogoutAsync();
            Assert.False(manager.IsLoggedIn);
            Assert.False(File.Exists(LocalStoragePaths.SessionFilePath));
            Assert.False(File.Exists(LocalStoragePaths.CountryStateFilePath));

            var restored = NewSessionManager();
            await restored.InitializeAsync();
            Assert.False(restored.IsLoggedIn);
        }
    }
}
