// The product's file-system helper for the .NET helpers (011): gives every user full control of a file.
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ALS.IO
{
    public static class FileSystem
    {
        public static void AddEveryoneRights(string file)
        {
            FileSecurity security = File.GetAccessControl(file);
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl, AccessControlType.Allow));
            File.SetAccessControl(file, security);
        }
    }
}
