using System;
using System.Threading.Tasks;
using RenbeRen.LoginPlugin.Models;

namespace RenbeRen.LoginPlugin.Services
{
    public interface ILoggingService
    {
        void LogInfo(string message);
        void LogError(string message, Exception? exception = null);
        void LogWarning(string message);
        void LogDebug(string message);
    }

    public interface ISessionManager : IDisposable
    {
        UserSession? CurrentSession { get; }
        bool IsLoggedIn { get; }
        event EventHandler<UserSession>? OnLoginSuccess;
        event EventHandler? OnLogout;
        Task InitializeAsync();
        Task<bool> HandleLoginSuccessAsync(TokenResult tokenResult, bool commitLoginState = true);
        Task LogoutAsync();
        Task<bool> TryRefreshTokenAsync();
        Task SwitchCompanyAsync(long companyId);
        long? GetCurrentCompanyId();
    }

    public interface IAuthService
    {
        /// <summary>A new token for the refresh token; null when the sign-in server refuses it.</summary>
        Task<TokenResult?> RefreshTokenAsync(string refreshToken);
    }

    public interface ISessionStorageService
    {
        Task SaveSessionAsync(UserSession session);
        Task<UserSession?> LoadSessionAsync();
        Task DeleteSessionAsync();
    }

    public enum FileChangeType
    {
        Created,
        Deleted,
        Modified,
        Renamed
    }
}
