using RenbeRen.LoginPlugin.Models;

namespace RenbeRen.LoginPlugin
{
    /// <summary>Called with the signed-in user and the access token, set by the host.</summary>
    public delegate void SetRenbeRenUserInfoCallback(UserInfo userInfo, string token);

    /// <summary>Called when the user signs out, set by the host.</summary>
    public delegate void ClearRenbeRenUserInfoCallback();
}
