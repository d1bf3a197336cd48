/*
 * The COM class JaldaRa creates to open every dialog of this library. Each call builds the window
 * and its view model on the caller's thread, owns the window to the JaldaRa window it is given,
 * wires the close hooks and returns what the dialog produced: result XML, the signed-in user, the
 * upload result or the chosen path. The animation panel, the collision panel and the general wait
 * window stay open (modeless) and are kept here for the calls that follow. The localised strings
 * all dialogs show are read from a gettext .po file: each entry's msgctxt is "<Type>:<Id or Key>"
 * (e.g. "DialogString:1157" or "Translat:Wall"), msgid the English text and msgstr the
 * translation, which falls back to msgid when it is empty.
 */
using DalneVio;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using SolbeRex;
using SolbeRex.Cloud;
using SolbeRex.Dialogs.BuildingAnimation.Model.Domain;
using SolbeRex.Dialogs.BuildingAnimation.View;
using SolbeRex.Dialogs.BuildingAnimation.ViewModel;
using SolbeRex.Dialogs.Calculator.Model;
using SolbeRex.Dialogs.Calculator.View;
using SolbeRex.Dialogs.Calculator.ViewModel;
using SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.View;
using SolbeRex.Dialogs.CloudBrowseAndDownloadDialog.ViewModel;
using SolbeRex.Dialogs.CollisionPanel.Model.Domain;
using SolbeRex.Dialogs.CollisionPanel.View;
using SolbeRex.Dialogs.CollisionPanel.ViewModel;
using SolbeRex.Dialogs.GeneralWaitDialog.View;
using SolbeRex.Dialogs.GeneralWaitDialog.ViewModel;
using SolbeRex.Dialogs.WaitDialog.View;
using SolbeRex.Dialogs.WaitDialog.ViewModel;
using SolbeRex.Dialogs.WaitDialogForCloudUpload.View;
using SolbeRex.Dialogs.WaitDialogForCloudUpload.ViewModel;
using SolbeRex.Dialogs.WaitDialogTillRegisrtySet.View;
using SolbeRex.Dialogs.WaitDialogTillRegisrtySet.ViewModel;
using SolbeRex.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Serialization;

[assembly: InternalsVisibleTo("SolbeRex.Tests")]

namespace ElnoDor
{
    [Guid("5DD3A73A-2B00-4A6F-8C77-DE55CD1BDF2D")]
    [ComVisible(true)]
    public class DialogCaller : IDialogCaller
    {
        private static readonly CultureInfo NumberCulture = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// The modeless windows, shared by every DialogCaller object the host creates.
        /// </summary>
        private static class Open
        {
            internal static BuildingAnimationWindow GanttWindow;
            internal static BuildingAnimationViewModel GanttViewModel;
            internal static CollisionPanelWindow CollisionWindow;
            internal static CollisionPanelViewModel CollisionViewModel;
            internal static GeneralWaitDialogWindow WaitWindow;
            internal static GeneralWaitDialogViewModel WaitViewModel;
        }

        public string CallCalculatorDialog(string title, double initialData, int screenPositionX, int screenPositionY, double width, double height, long jaldaraHwnd)
        {
            CalculatorViewModel viewModel = new CalculatorViewModel { CalculatorText = initialData.ToString(NumberCulture) };
            CalculatorWindow window = new CalculatorWindow(screenPositionX, screenPositionY) { Title = title, DataContext = viewModel };
            if (width > 0 && height > 0)
            {
                window.Width = width;
                window.Height = height;
            }
            SetOwner(window, jaldaraHwnd);
            viewModel.CloseCalculator += (sender, e) => window.DialogResult = true;
            bool isOk = window.ShowDialog() == true;
            double.TryParse(viewModel.CalculatorText, NumberStyles.Any, NumberCulture, out double value);
            return new CalculatorResult
            {
                IsOk = isOk,
                EnteredValue = isOk ? value : initialData,
                Width = Convert.ToInt32(window.ActualWidth),
                Height = Convert.ToInt32(window.ActualHeight)
            }.ToXML();
        }

        /// <summary>
        /// Opens the animation panel, or refills it when it is open; returns the panel's window
        /// handle, which JaldaRa also gets with the creation message.
        /// </summary>
        public string CallGanttDialog(string jaldaraProcessId, long jaldaraHwnd, string animationData, string colorTablesXmlLocation)
        {
            ConstructionAnimation data = FromXml<ConstructionAnimation>(animationData);
            if (Open.GanttWindow != null)
            {
                Open.GanttViewModel.FillActivities(data, false);
                Open.GanttViewModel.RefreshBarSizesAndPositions();
                Open.GanttWindow.Activate();
                return Open.GanttWindow.GetWindowHwnd().ToInt64().ToString(CultureInfo.InvariantCulture);
            }
            BuildingAnimationWindow window = new BuildingAnimationWindow();
            SetOwner(window, jaldaraHwnd);
            IntPtr windowHwnd = window.GetWindowHwnd();
            BuildingAnimationViewModel viewModel = new BuildingAnimationViewModel(new IntPtr(jaldaraHwnd), windowHwnd.ToInt64(), data, colorTablesXmlLocation);
            // The panel's Close menu item closes the window; closing it by any means tells JaldaRa.
            DelegateCommand notifyClosure = viewModel.ClosePanelCommand;
            DelegateCommand closeWindow = new DelegateCommand(_ => window.Close());
            foreach (MenuItemViewModel item in viewModel.MenuPoints.SelectMany(point => point.MenuItems).Where(item => item.Command == notifyClosure))
                item.Command = closeWindow;
            viewModel.ClosePanelCommand = closeWindow;
            window.Closed += (sender, e) =>
            {
                notifyClosure.Execute(null);
                Open.GanttWindow = null;
                Open.GanttViewModel = null;
            };
            window.DataContext = viewModel;
            Open.GanttWindow = window;
            Open.GanttViewModel = viewModel;
            window.Show();
            return windowHwnd.ToInt64().ToString(CultureInfo.InvariantCulture);
        }

        public string GetGanttDialogData(bool templateSave)
        {
            return Open.GanttViewModel?.ConvertActivitiesToAnimationData(templateSave) ?? "";
        }

        /// <summary>
        /// date: seconds since 1970-01-01, as JaldaRa plays the animation.
        /// </summary>
        public string GanttDialogSetAnimationDate(string date)
        {
            if (Open.GanttViewModel == null || !double.TryParse(date, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                return "";
            Open.GanttViewModel.SetCurrentAnimationDate(seconds);
            return date;
        }

        public string GanttDialogStopAnimation()
        {
            Open.GanttViewModel?.StopCurrentAnimation();
            return "";
        }

        /// <summary>
        /// Opens the collision panel, or shows the new list in the open one; returns its window handle.
        /// </summary>
        public string CallCollisionPanel(string jaldaraProcessId, long jaldaraHwnd, string collisionData)
        {
            Collisions collisions = FromXml<Collisions>(collisionData);
            if (Open.CollisionWindow != null)
            {
                Open.CollisionViewModel.UpdateCollisionData(collisions);
                Open.CollisionWindow.Activate();
                return Open.CollisionWindow.GetWindowHwnd().ToInt64().ToString(CultureInfo.InvariantCulture);
            }
            CollisionPanelWindow window = new CollisionPanelWindow();
            SetOwner(window, jaldaraHwnd);
            IntPtr windowHwnd = window.GetWindowHwnd();
            CollisionPanelViewModel viewModel = new CollisionPanelViewModel(new IntPtr(jaldaraHwnd), windowHwnd.ToInt64(), collisions);
            DelegateCommand notifyClosure = viewModel.ClosePanelCommand;
            viewModel.ClosePanelCommand = new DelegateCommand(_ => window.Close());
            window.Closed += (sender, e) =>
            {
                notifyClosure.Execute(null);
                Open.CollisionWindow = null;
                Open.CollisionViewModel = null;
            };
            window.DataContext = viewModel;
            Open.CollisionWindow = window;
            Open.CollisionViewModel = viewModel;
            window.Show();
            return windowHwnd.ToInt64().ToString(CultureInfo.InvariantCulture);
        }

        public string CallColorDialog(int initColor, bool hasNo, bool autoCadMode, string xmlLocation, int languageMode, string registryKeyPrefix, long callerHwnd)
        {
            return ShowColorDialog(initColor, hasNo, autoCadMode, xmlLocation, languageMode, registryKeyPrefix, new IntPtr(callerHwnd));
        }

        /// <summary>
        /// Shows the colour picker modally and returns its ColorResult XML (ResultOK false when
        /// cancelled).
        /// </summary>
        internal static string ShowColorDialog(int initColor, bool hasNo, bool autoCadMode, string xmlLocation, int languageMode, string registryKeyPrefix, IntPtr callerHwnd)
        {
            ColorDialogViewModel viewModel = new ColorDialogViewModel(initColor, hasNo, autoCadMode, xmlLocation, languageMode);
            ColorDialog dialog = new ColorDialog(registryKeyPrefix, callerHwnd);
            SetOwner(dialog, callerHwnd.ToInt64());
            viewModel.ChangeFrame += dialog.ChangeFrameContent;
            viewModel.CreatePages(ref dialog.ColorTableTree);
            // Bound once the pages exist, so the spinners and swatches show the initial colour.
            dialog.DataContext = viewModel;
            return viewModel.GetResultInXML(dialog.ShowDialog() == true);
        }

        /// <summary>
        /// Signs in to Google Drive (1) or OneDrive (2) while a wait window shows; returns the
        /// account, or "" when sign-in did not finish.
        /// </summary>
        public string CallCloudLoginDialog(int provider, string cloudSettingsPath)
        {
            WaitDialogViewModel viewModel = new WaitDialogViewModel(provider, cloudSettingsPath, DialogResources.GetDialogString(9241));
            WaitDialogForCloudLogin window = new WaitDialogForCloudLogin { DataContext = viewModel };
            viewModel.CloseWindow += window.CloseWindow;
            window.ShowDialog();
            return viewModel.LoggedUser ?? "";
        }

        /// <summary>
        /// Forgets the stored sign-in of both providers.
        /// </summary>
        public bool CallCloudLogoutDialog(string cloudSettingsPath)
        {
            try
            {
                new FileDataStore(cloudSettingsPath, true).DeleteAsync<TokenResponse>("user").Wait();
                new OneDriveManager { CloudSettingsPath = cloudSettingsPath }.SignOut();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Queues a temporary copy of a project for upload. When no upload runs, a window uploads
        /// the queue (waiting for it when modal); otherwise the running upload takes the file.
        /// </summary>
        public bool CallCloudUploadDialog(int provider, string cloudSettingsPath, string fileToUpload, string projectID, string originalFileName, bool modal)
        {
            WaitDialogViewModelForUpload viewModel = new WaitDialogViewModelForUpload(provider, cloudSettingsPath, DialogResources.GetDialogString(9241), fileToUpload, projectID, originalFileName);
            if (!viewModel.NeedToShowDialog())
                return File.Exists(fileToUpload);
            WaitDialogForCloudUpload window = new WaitDialogForCloudUpload { DataContext = viewModel };
            WaitDialogViewModelForUpload.CloseWindow += window.CloseWindow;
            window.Closed += (sender, e) => WaitDialogViewModelForUpload.CloseWindow -= window.CloseWindow;
            if (!modal)
            {
                window.Show();
                return true;
            }
            window.ShowDialog();
            return viewModel.Result;
        }

        public bool IsUploadDialogOpened()
        {
            return WaitDialogForCloudUpload.uploadDialogOpened;
        }

        public void CloseCloudUploadDialog()
        {
            WaitDialogViewModelForUpload.InvokeCloseWindow();
        }

        public bool IsLoggedUser(int provider, string cloudSettingsPath)
        {
            try
            {
                if (provider == 1)
                    return new FileDataStore(cloudSettingsPath, true).GetAsync<TokenResponse>("user").Result != null;
                if (provider == 2)
                    return new OneDriveManager { CloudSettingsPath = cloudSettingsPath }.IsUserSignedIn();
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the path of the downloaded project the user chose to open, or "".
        /// </summary>
        public string CallBrowseAndDownloadDialog(int provider, string cloudSettingsPath, string defaultDownloadDir)
        {
            BrowseAndDownloadViewModel viewModel = new BrowseAndDownloadViewModel(provider, cloudSettingsPath, defaultDownloadDir);
            BrowseAndDownloadWindow window = new BrowseAndDownloadWindow { DataContext = viewModel };
            viewModel.CloseDialogAndOpenProject += window.CloseDialogAndOpenProFile;
            window.ShowDialog();
            return viewModel.SelectedPath ?? "";
        }

        /// <summary>
        /// Loads the strings of a .po file into DialogResources; result holds the number of strings
        /// read, or why the file could not be read.
        /// </summary>
        public bool InitResourceStrings(string poFilePath, out string result)
        {
            try
            {
                ResourceStrings strings = ReadPoFile(poFilePath);
                DialogResources.Resources = strings;
                result = strings.ResourceList.Count.ToString(CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e)
            {
                result = e.Message;
                return false;
            }
        }

        public string GetResourceString(string type, int id)
        {
            return DialogResources.GetString(type, id);
        }

        public string TranslateResourceString(string type, string id)
        {
            return DialogResources.GetString(type, id);
        }

        public long GetYear()
        {
            return long.Parse(StaticDatas.THIS_YEAR, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Waits until the registry value is set (by another program) or the user cancels; true
        /// when it was seen being set.
        /// </summary>
        public bool CallWaitDialogTillResistrySet(string registryKeyPath, string registryKeyName, string msgToShow, string dlgTitle)
        {
            WaitDialogTillRegisrtySetViewModel viewModel = new WaitDialogTillRegisrtySetViewModel(registryKeyPath, registryKeyName, msgToShow);
            WaitDialogTillRegistrySet window = new WaitDialogTillRegistrySet { Title = dlgTitle, DataContext = viewModel };
            viewModel.WindowCanBeClosed += window.CloseDialog;
            window.ShowDialog();
            return viewModel.RegistryWasSetAutomatically;
        }

        /// <summary>
        /// Shows (or updates) the modeless wait window and returns its window handle.
        /// </summary>
        public long CallWaitDialogWithMessage(string jaldaraProcessId, long jaldaraHwnd, string header, string message)
        {
            if (Open.WaitWindow == null)
            {
                Open.WaitViewModel = new GeneralWaitDialogViewModel();
                Open.WaitWindow = new GeneralWaitDialogWindow { DataContext = Open.WaitViewModel };
                SetOwner(Open.WaitWindow, jaldaraHwnd);
                Open.WaitWindow.Closed += (sender, e) => Open.WaitWindow = null;
            }
            Open.WaitViewModel.Title = header;
            Open.WaitViewModel.Message = message;
            Open.WaitWindow.Show();
            return Open.WaitWindow.GetWindowHwnd().ToInt64();
        }

        public void CloseWaitDialog()
        {
            Open.WaitWindow?.Close();
        }

        /// <summary>
        /// To and from the system's ANSI code page.
        /// </summary>
        public byte[] UnicodeToMBCS(string source)
        {
            return Encoding.Default.GetBytes(source ?? "");
        }

        public string MBCSToUnicode(byte[] bytes)
        {
            return bytes == null ? "" : Encoding.Default.GetString(bytes);
        }

        internal static ResourceStrings ReadPoFile(string poFilePath)
        {
            ResourceStrings strings = new ResourceStrings();
            Dictionary<string, StringBuilder> entry = new Dictionary<string, StringBuilder>();
            StringBuilder current = null;
            foreach (string rawLine in File.ReadLines(poFilePath, Encoding.UTF8).Concat(new[] { "" }))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("\""))
                {
                    current?.Append(Unescape(line));
                    continue;
                }
                int space = line.IndexOf(' ');
                string keyword = line.StartsWith("#") || space < 0 ? "" : line.Substring(0, space);
                // A blank line, or a new context or id after a translation, starts the next entry.
                if (line.Length == 0 || ((keyword == "msgctxt" || keyword == "msgid") && entry.ContainsKey("msgstr")))
                {
                    AddEntry(strings, entry);
                    entry.Clear();
                }
                current = null;
                if (keyword.Length == 0)
                    continue;
                if (keyword == "msgstr[0]")
                    keyword = "msgstr";
                current = new StringBuilder(Unescape(line.Substring(space + 1).Trim()));
                entry[keyword] = current;
            }
            return strings;
        }

        private static void AddEntry(ResourceStrings strings, Dictionary<string, StringBuilder> entry)
        {
            if (!entry.TryGetValue("msgctxt", out StringBuilder context) || !entry.TryGetValue("msgid", out StringBuilder id))
                return;
            string text = entry.TryGetValue("msgstr", out StringBuilder translation) && translation.Length > 0 ? translation.ToString() : id.ToString();
            string ctx = context.ToString();
            int colon = ctx.IndexOf(':');
            string key = colon < 0 ? id.ToString() : ctx.Substring(colon + 1);
            strings.ResourceList.Add(new ResourceStringItem
            {
                Type = colon < 0 ? ctx : ctx.Substring(0, colon),
                Key = key,
                Id = int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : 0,
                Text = text
            });
        }

        private static string Unescape(string quoted)
        {
            if (quoted.Length >= 2 && quoted.StartsWith("\"") && quoted.EndsWith("\""))
                quoted = quoted.Substring(1, quoted.Length - 2);
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < quoted.Length; i++)
            {
                char c = quoted[i];
                if (c == '\\' && i + 1 < quoted.Length)
                {
                    c = quoted[++i];
                    text.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c);
                }
                else
                    text.Append(c);
            }
            return text.ToString();
        }

        private static T FromXml<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml ?? ""))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        private static void SetOwner(Window window, long ownerHwnd)
        {
            if (ownerHwnd != 0)
                new WindowInteropHelper(window).Owner = new IntPtr(ownerHwnd);
        }
    }
}
