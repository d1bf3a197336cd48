/*
 * Appends each message as one line to log.txt in a folder under the user's roaming application
 * data. The folder is created on demand, and each call opens and closes the file.
 */
using System;
using System.Text;

namespace ALIpcClient_2026
{
    internal static class Log
    {
        static string userAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Cadline\IpcClient\";

        internal static void Add (string message)
        {
            StringBuilder strMessage = new StringBuilder();
            strMessage.Append(message + "\n");

            if (!System.IO.File.Exists(userAppDataFolder))
                System.IO.Directory.CreateDirectory(userAppDataFolder);

            System.IO.File.AppendAllText(userAppDataFolder + @"log.txt", strMessage.ToString());
            strMessage.Clear();
        }
    }

}
