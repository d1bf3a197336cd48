using RenbeRen.LoginPlugin.Models;

namespace RenbeRen.LoginPlugin.Client
{
    public static class UserInfoExtensions
    {
        /// <summary>The user's folder under the save folder: the user id, by which the plug-in keeps each user's settings; null without a user.</summary>
        public static string GetCacheFolderName(this UserInfo user)
        {
            return user != null && user.Id > 0 ? user.Id.ToString() : null;
        }
    }
}
