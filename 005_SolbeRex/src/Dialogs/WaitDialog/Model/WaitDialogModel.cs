/*
 * Creates the cloud manager for the chosen provider, signs in through it and can cancel that
 * sign-in.
 */
using SolbeRex.Cloud;
using System;
using System.Threading.Tasks;

namespace SolbeRex.Dialogs.WaitDialog.Model
{
    internal class WaitDialogModel
    {
        private ICloudManager CloudManager;
        public int Provider { get; set; }
        public string CloudSettingsPathInModel { get; set; }
        public WaitDialogModel(int provider, string cloudSettingsPath)
        {
            Provider = provider;
            CloudSettingsPathInModel = cloudSettingsPath;
        }

        /// <summary>
        /// Returns an empty string for an unknown provider or when creating the manager throws;
        /// exceptions from the manager's own SignIn are not caught here.
        /// </summary>
        public async Task<string> SignIn()
        {
            if (Provider == 1)//google
            {
                try
                {
                    CloudManager = new GoogleDriveManager() { CloudSettingsPath = CloudSettingsPathInModel };
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else if (Provider == 2)//onedrive
            {
                try
                {
                    CloudManager = new OneDriveManager() { CloudSettingsPath = CloudSettingsPathInModel };
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
            return await CloudManager.SignIn();
        }

        internal void CancelToken()
        {
            // All exceptions are swallowed, including the one raised when no manager exists yet
            // because SignIn never created it.
            try
            {
                CloudManager.Cancellation.Cancel();
                CloudManager.Cancellation.Dispose();
            }
            catch { }
        }
    }
}
