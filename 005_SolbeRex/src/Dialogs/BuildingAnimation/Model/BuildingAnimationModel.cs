/*
 * Notifies a host window about dialog events through Win32 SendMessage. Every call sends the same
 * message ID and puts an event code in lParam. In the creation notice, wParam carries this
 * dialog's own window handle. In every other notice, wParam carries the address of a newly
 * allocated BSTR that holds a string argument: a guid, a file path, a time value, "1" or an empty
 * string. The class keeps only the two handles given to its constructor and no other state.
 */
using System;
using System.Runtime.InteropServices;

namespace SolbeRex.Dialogs.BuildingAnimation.Model
{
    public class BuildingAnimationModel : IBuildingAnimationModel
    {
        /// <summary>
        /// Every notification uses this one message ID, and lParam tells the event kinds apart, so
        /// a new notification needs a new lParam code rather than a new message ID.
        /// </summary>
        private const uint _jaldaRaMessageId = 1132;

        /// <summary>
        /// Handle of the window that receives every notification sent by this class.
        /// </summary>
        private readonly IntPtr _jaldaraHwnd;
        /// <summary>
        /// This dialog's own window handle, kept as a 64-bit integer so it can be passed directly
        /// as wParam in the creation notice.
        /// </summary>
        private readonly Int64 _windowHwnd;
        public BuildingAnimationModel(IntPtr jaldaraHwnd, Int64 windowHwnd)
        {
            this._jaldaraHwnd = jaldaraHwnd;
            this._windowHwnd = windowHwnd;
        }

        /// <summary>
        /// The creation notice is the only one whose wParam holds a window handle instead of a
        /// string pointer; lParam 1 marks it.
        /// </summary>
        public void SendMessageAboutDialogCreation()
        {
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, this._windowHwnd, 0x00000001);
        }

        public void SendMessageAboutFilterCreation(String guid)   // Anim_GuidChange_Guid
        {
            // StringToBSTR allocates unmanaged memory for the string and returns its address, and
            // that address, widened to 64 bits, becomes wParam. For example, a guid is copied into
            // a BSTR and its address is sent with lParam 3.
            var p = Marshal.StringToBSTR(guid);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000003);
        }

        public void SendMessageAboutPeriodSelection(String guid) // Anim_GuidChange_PeriodGuid
        {
            var p = Marshal.StringToBSTR(guid);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000004);
        }
        public void SendMessageAboutItemSelection(String guid) // Anim_GuidSelect_Guid
        {
            var p = Marshal.StringToBSTR(guid);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000005);
        }
        public void SendMessageAboutItemDeletion(String guid) // Anim_GuidDelete_Guid
        {
            var p = Marshal.StringToBSTR(guid);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000006);
        }
        public void SendMessageAboutXlsExport()   // Anim_XlsExport 
        {
            // Even without a payload, an empty BSTR is allocated so that wParam still holds a
            // string pointer, as in the other string notices.
            var p = Marshal.StringToBSTR(String.Empty);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000007);
        }
        public void SendMessageAboutSaveTemplate(String filePath) // Anim_SaveTemplate_FileName
        {
            var p = Marshal.StringToBSTR(filePath);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000017);
        }
        public void SendMessageAboutLoadTemplate(String filePath)  //  Anim_LoadTemplate_FileName
        {
            var p = Marshal.StringToBSTR(filePath);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000018);
        }
        public void SendMessageAboutDialogClosure()  // 2
        {
            // The closure notice sends the fixed text "1" rather than an empty string.
            var p = Marshal.StringToBSTR("1");
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000002);
        }
        public void SendMessageAboutPlayAnimation(ulong time)  // 8
        {
            // The time is sent as decimal text, so 500 becomes the string "500" instead of a raw
            // number in wParam.
            var p = Marshal.StringToBSTR(time.ToString());  // API_Sleep time param should be an ulong
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000008);
        }
        public void SendMessageAboutStopAnimation()  // 15
        {
            var p = Marshal.StringToBSTR(String.Empty);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x0000000f);
        }

        public void SendMessageAboutPauseAnimation()
        {
            var p = Marshal.StringToBSTR(String.Empty);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000009);
        }

        public void SendMessageAboutPeriodDeletion(String guid)   // 14     Anim_PeriodDelete_Guid
        {
            var p = Marshal.StringToBSTR(guid);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x0000000e);
        }
        public void SendMessageAboutPeriodReset(String guid)   // 20    Anim_PeriodReset_Guid
        {
            var p = Marshal.StringToBSTR(guid);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000014);
        }
        public void SendMessageAboutChange()   // 16   Anim_Change
        {
            var p = Marshal.StringToBSTR(String.Empty);
                SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000010);
        }
        public void SendMessageAboutProgressFinished()    // 17  Anim_Finished
        {
            var p = Marshal.StringToBSTR(String.Empty);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000011);
        }
        public void SendMessageAboutSaveToAvi(String filePath)    //   18   Anim_SaveToAvi_filePath 
        {
            var p = Marshal.StringToBSTR(filePath);
            SendMessage(this._jaldaraHwnd, _jaldaRaMessageId, p.ToInt64(), 0x00000012);
        }
        /// <summary>
        /// SendMessage blocks until the target window's procedure has handled the message; no
        /// caller here uses the returned int.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, Int64 wParam, Int64 lParam);
    }
}
