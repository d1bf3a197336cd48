/*
 * Redirects the runtime's failed loads of Newtonsoft.Json and the OneDrive and Graph SDK
 * assemblies to fixed DLL paths, which lets Newtonsoft.Json 9.0 and 10.0 sit side by side. The
 * static constructor attaches the handler to the current AppDomain once. Callers invoke Register
 * before touching those assemblies so that the constructor has run. Paths are relative to the
 * process's current directory, not to this assembly's location.
 */
using System;
using System.IO;
using System.Reflection;

namespace MSDriveDll
{
    public class AssemblyRegister
    {
        static AssemblyRegister()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string[] nameParts = args.Name.Split(',');
            string assemblyFileName = nameParts[0];
            Version assemblyVersion = nameParts.Length > 1 ? Version.Parse(nameParts[1].Split('=')[1]) : new Version();

            string requestedAssemblyPath;

            if (assemblyFileName == "Newtonsoft.Json" && assemblyVersion.Major == 9 && assemblyVersion.Minor == 0)
            {
                requestedAssemblyPath = new FileInfo("OneDriveApi/Newtonsoft.Json.dll").FullName;
            }
            else if (assemblyFileName == "Newtonsoft.Json" && assemblyVersion.Major == 10 && assemblyVersion.Minor == 0)
            {
                requestedAssemblyPath = new FileInfo("Newtonsoft.Json.dll").FullName;
            }
            else if (assemblyFileName == "Microsoft.Graph.Core")
            {
                requestedAssemblyPath = new FileInfo("OneDriveApi/Microsoft.Graph.Core.dll").FullName;
            }
            else if (assemblyFileName == "Microsoft.OneDrive.Sdk.Authentication.Desktop")
            {
                requestedAssemblyPath = new FileInfo("OneDriveApi/Microsoft.OneDrive.Sdk.Authentication.Desktop.dll").FullName;
            }
            else if (assemblyFileName == "Microsoft.OneDrive.Sdk")
            {
                requestedAssemblyPath = new FileInfo("OneDriveApi/Microsoft.OneDrive.Sdk.dll").FullName;
            }
            else
            {
                return null;
            }

            // If loading fails, such as when the file is absent, the handler returns null, so the
            // runtime reports its usual load failure.
            try
            {
                return Assembly.LoadFile(requestedAssemblyPath);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Do nothing, but implicitly call the static constructor and thus trigger the assembly resolve handler registration
        /// </summary>
        public static void Register()
        {
        }
    }
}
