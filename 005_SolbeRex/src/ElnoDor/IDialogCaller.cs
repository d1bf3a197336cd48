/*
 * Exposes to COM, under a fixed GUID, the calls that open and query the program's dialogs. These
 * cover the calculator, the Gantt animation, the collision panel, the color picker, cloud sign-in,
 * upload and browse, and wait dialogs, plus resource string and text encoding helpers. Window
 * handles cross the boundary as long values, and most calls return a string or a bool.
 */
using System.Runtime.InteropServices;

namespace ElnoDor
{
    [ComVisible(true)]
    [Guid("46E2F5C5-2EB2-4B57-8BDA-95E250C87BB7")]
    public interface IDialogCaller
    {
        string CallCalculatorDialog(string title, double initialData, int screenPositionX, int screenPositionY, double width, double height, long jaldaraHwnd);

        string CallGanttDialog(string jaldaraProcessId, long jaldaraHwnd, string animationData, string colorTablesXmlLocation);

        string CallCollisionPanel(string jaldaraProcessId, long jaldaraHwnd, string collisionData);

        string GetGanttDialogData(bool templateSave);

        string GanttDialogSetAnimationDate(string date);

        string GanttDialogStopAnimation();

        string CallColorDialog(int initColor, bool hasNo, bool autoCadMode, string xmlLocation, int languageMode, string registryKeyPrefix, long callerHwnd);

        string CallCloudLoginDialog(int provider, string cloudSettingsPath);

        bool CallCloudLogoutDialog(string cloudSettingsPath);

        bool CallCloudUploadDialog(int provider, string cloudSettingsPath, string fileToUpload, string projectID, string originalFileName, bool modal);

        bool IsUploadDialogOpened();

        void CloseCloudUploadDialog();

        bool IsLoggedUser(int provider, string cloudSettingsPath);

        string CallBrowseAndDownloadDialog(int provider, string cloudSettingsPath, string defaultDownloadDir);

        /// <summary>
        /// Returns a bool and also passes a string back through result, so the caller gets both
        /// from one call.
        /// </summary>
        bool InitResourceStrings(string poFilePath, out string result);

        string GetResourceString(string type, int id);

        string TranslateResourceString(string type, string id);

        long GetYear();

        bool CallWaitDialogTillResistrySet(string registryKeyPath, string registryKeyName, string msgToShow, string dlgTitle);

        long CallWaitDialogWithMessage(string jaldaraProcessId, long jaldaraHwnd, string header, string message);

        void CloseWaitDialog();

        /// <summary>
        /// UnicodeToMBCS and MBCSToUnicode form a pair that converts between a .NET string and a
        /// byte array.
        /// </summary>
        byte[] UnicodeToMBCS(string source);

        string MBCSToUnicode(byte[] bytes);
    }
}
