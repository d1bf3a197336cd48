/*
 * Notifies the window stored as _jaldaraHwnd through Win32 SendMessage with message id 1135,
 * telling creation, closure and selection changes apart by the lParam values 1, 2 and 5. The
 * creation message passes this dialog's window handle as wParam. The closure and selection
 * messages pass a pointer to a BSTR.
 */
using System;
using System.Runtime.InteropServices;

namespace SolbeRex.Dialogs.CollisionPanel.Model {
    public class CollisionPanelModel : ICollisionPanelModel {

        #region Dll imports

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg,
            long wParam, long lParam
        );

        #endregion

        #region Private readonly members

            private const uint _jaldaRaMessageId = 1135;
            private readonly IntPtr _jaldaraHwnd;
            private readonly long _windowHwnd;
        #endregion

        public CollisionPanelModel(System.IntPtr jaldaraHwnd, long windowHwnd)
        {
            _jaldaraHwnd = jaldaraHwnd;
            _windowHwnd = windowHwnd;
        }

        public void SendMessageAboutDialogCreation()
        {
            SendMessage(_jaldaraHwnd, _jaldaRaMessageId, _windowHwnd, 1);
        }

        public void SendMessageAboutDialogClosure()
        {
            // SendMessage returns only after the receiving window has handled the message, so the
            // BSTR can be freed as soon as the call returns.
            var wpar = Marshal.StringToBSTR("1");
            SendMessage(_jaldaraHwnd, _jaldaRaMessageId, wpar.ToInt64(), 2);
            Marshal.FreeBSTR(wpar);
        }

        public void SendMessageAboutSelectionChanged(int id1, int id2)
        {
            // The ids are joined as "id1:id2"; for example, 3 and 7 give "3:7".
            var wpar = Marshal.StringToBSTR(String.Format("{0}:{1}", id1, id2));
            SendMessage(_jaldaraHwnd, _jaldaRaMessageId, wpar.ToInt64(), 5);
            Marshal.FreeBSTR(wpar);
        }
    }
}
