// Stand-in for the desktop authentication package of the OneDrive SDK (not served): sign-in is a plain stand-in
// that always succeeds for the configured account (setting ONEDRIVE_ACCOUNT, default the user name); the signed-in
// session is cached in a vault file beside the app folder, so later clients restore it until sign-out.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.OneDrive.Sdk.Authentication
{
    public class CredentialVault
    {
        private readonly string _clientId;

        public CredentialVault(string clientId)
        {
            _clientId = clientId;
        }

        private string VaultPath => Path.Combine(Path.GetDirectoryName(AppFolderStore.Root) ?? ".", _clientId + ".vault");

        internal string RetrieveAccount() => File.Exists(VaultPath) ? File.ReadAllText(VaultPath) : null;

        internal void AddAccount(string account)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(VaultPath));
            File.WriteAllText(VaultPath, account);
        }

        internal void Clear() => File.Delete(VaultPath);
    }

    public class MsaAuthenticationProvider
    {
        private readonly CredentialVault _vault;

        public MsaAuthenticationProvider(string clientId, string returnUrl, string[] scopes, CredentialVault credentialVault)
        {
            _vault = credentialVault;
        }

        public bool IsAuthenticated => Account != null;

        /// <summary>The signed-in account, null when signed out.</summary>
        public string Account { get; private set; }

        public Task<bool> RestoreMostRecentFromCacheAsync()
        {
            Account = _vault.RetrieveAccount();
            return Task.FromResult(IsAuthenticated);
        }

        public async Task RestoreMostRecentFromCacheOrAuthenticateUserAsync()
        {
            if (await RestoreMostRecentFromCacheAsync())
                return;
            Account = Environment.GetEnvironmentVariable("ONEDRIVE_ACCOUNT") ?? Environment.UserName;
            _vault.AddAccount(Account);
        }

        public Task SignOutAsync()
        {
            Account = null;
            _vault.Clear();
            return Task.CompletedTask;
        }
    }
}
