/*
 * Exposes to COM, under a fixed interface GUID, one method that returns a string.
 */
using System.Runtime.InteropServices;

namespace ElnoDor
{
    [Guid("697F86E5-42C1-4E83-8237-1877B1EDC438")]
    [ComVisible(true)]
    public interface IAPPCheck
    {
        string getID();
    }
}
