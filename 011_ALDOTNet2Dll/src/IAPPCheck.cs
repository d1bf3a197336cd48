 /*
  * Exposes a COM object whose getID returns the fixed identifier constant, so a COM host can read
  * the identifier this assembly was built with. The interfaces are dual, so callers can bind early
  * or through IDispatch.
  */
 using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ALDOTNet2Dll
{
	[System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsDual)]
	 [Guid("3E26918C-DF02-467A-8976-8814621FBBA3")]
	 public interface IAPPCheck
	 {
		 string getID();
	 }


     [Guid("08FCE353-CE54-41EA-9982-80C13ED83DBB")]
	[ClassInterface(ClassInterfaceType.None)]	
	public class APPCheck : IAPPCheck
	{
        public const string APP_CHECK_ID = "LT2027";
        public string getID()
        {
            var id = APP_CHECK_ID;
            if (!id.Equals(APP_CHECK_ID))
            {
                id = "Inconsistency detected in ALDOTNet2Dll.dll: " + id + " vs " + APP_CHECK_ID;
            }
            return id;
        }
	}
}
