/*
 * Controls other running copies of this program, watches for the JaldaRa window, shows dialogs
 * over the right owner, tracks per-file transfer progress, and routes JSON file messages from the
 * web page. The static helpers look for other processes with this process's name and ask them to
 * close or kill them. A polling task shuts the app down when the JaldaRa window disappears; its
 * task and cancellation source are shared fields guarded by _jaldaraMonitorLock. Progress items
 * are keyed by file name under _progressStateLock, and each in-progress item has a 20-second timer
 * that marks it failed if no update arrives. BuildProgressData turns that state into popup data,
 * and HandleWebFileMessage clears the state before each new transfer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin.Services;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Utils;
using RenbeRen.LoginPlugin.Views;
using RenbeRen.LoginPlugin.Resources;

using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>
    /// MainWindow - WPF插件主窗口
    /// </summary>
    public partial class MainWindow : Window, IJaldaraMessageSender, IWebCountryReceiver
    {
        // ========== 后台应用控制方法 ==========
        /// <summary>
        /// 关闭后台应用进程 (退出整个程序)
        /// </summary>
        public static bool ShutdownBackgroundProcess()
        {
            // Any exception escaping the lookups below is caught at the end and reported as false,
            // so callers only ever see a boolean.
            try
            {
                Console.WriteLine("[BackgroundControl] 查找后台应用...");
                
                // 方法1：通过标题查找应用窗口
                IntPtr appHandle = Win32Utils.FindWindowByTitlePrefix("FastView365Plugin");
                Console.WriteLine($"[BackgroundControl] 搜索窗口 'FastView365Plugin', 句柄: {appHandle}");
                
                // A nonzero handle means a window matched the title prefix; the custom exit
                // message is sent and success is reported without checking any reply.
                if (appHandle != IntPtr.Zero)
                {
                    Win32Utils.SendMessage(appHandle, WM_BACKGROUND_EXIT, IntPtr.Zero, IntPtr.Zero);
                    Console.WriteLine("[BackgroundControl] 已发送退出信号到后台应用窗口");
                    LoggingHelper.LogInfo("[MainWindow] Exit signal sent to background application");
                    return true;
                }
                
                // 方法2：尝试关闭同名进程
                var currentProcess = Process.GetCurrentProcess();
                // The list includes this process too, which is why each entry's Id is compared
                // with the current one before anything is sent or killed.
                var processes = Process.GetProcessesByName(currentProcess.ProcessName);
                Console.WriteLine($"[BackgroundControl] 找到 {processes.Length} 个同名进程");
                
                // The loop acts on at most one other instance: the first one that is closed or
                // killed without throwing returns true at once. If an attempt throws, it is logged
                // and the next process is tried.
                foreach (var process in processes)
                {
                    if (process.Id != currentProcess.Id)
                    {
                        try
                        {
                            Console.WriteLine($"[BackgroundControl] 检查进程 {process.Id}, MainWindowHandle: {process.MainWindowHandle}");
                            
                            // 尝试发送 WM_CLOSE 关闭进程
                            if (process.MainWindowHandle != IntPtr.Zero)
                            {
                                Win32Utils.SendMessage(process.MainWindowHandle, WM_CLOSE,
                                    IntPtr.Zero, IntPtr.Zero);
                                Console.WriteLine($"[BackgroundControl] 已发送 WM_CLOSE 到进程 {process.Id}");
                                LoggingHelper.LogInfo($"[MainWindow] WM_CLOSE sent to process {process.Id}");
                                return true;
                            }
                            else
                            {
                                // 如果没有窗口句柄，尝试直接终止
                                Console.WriteLine($"[BackgroundControl] 进程 {process.Id} 没有主窗口，尝试终止进程");
                                // Used only when the other instance has no main window, so
                                // WM_CLOSE cannot reach it; failures such as access errors fall
                                // into the catch below.
                                process.Kill();
                                Console.WriteLine($"[BackgroundControl] 已终止进程 {process.Id}");
                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"[BackgroundControl] 关闭进程 {process.Id} 失败: {ex.Message}");
                            LoggingHelper.LogInfo($"[MainWindow] Failed to close process {process.Id}: {ex.Message}");
                        }
                    }
                }
                
                // Reached when no other same-named process exists or every attempt on one threw.
                Console.WriteLine("[BackgroundControl] 未找到运行中的后台应用");
                LoggingHelper.LogInfo("[MainWindow] No running background application found");
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("[BackgroundControl] ShutdownBackgroundProcess 错误: " + ex.Message);
                LoggingHelper.LogInfo("[MainWindow] ShutdownBackgroundProcess error: " + ex.Message);
                return false;
            }
        }
        
        /// <summary>
        /// 检查后台应用是否运行
        /// </summary>
        public static bool IsBackgroundProcessRunning()
        {
            try
            {
                // 检查应用窗口
                IntPtr appHandle = Win32Utils.FindWindowByTitlePrefix("FastView365Plugin");
                Console.WriteLine($"[BackgroundControl] 检查后台应用，窗口句柄: {appHandle}");
                
                // Only the window-title lookup counts here, so an instance with no matching window
                // is reported as not running even if its process exists.
                return appHandle != IntPtr.Zero;
            }
            catch (Exception ex)
            {
                Console.WriteLine("[BackgroundControl] IsBackgroundProcessRunning 错误: " + ex.Message);
                return false;
            }
        }
        
        /// <summary>
        /// 强制终止后台应用进程（暴力终止）
        /// </summary>
        public static bool ForceKillBackgroundProcesses()
        {
            try
            {
                Console.WriteLine("[BackgroundControl] 强制终止所有后台应用进程...");
                
                var currentProcess = Process.GetCurrentProcess();
                // Unlike ShutdownBackgroundProcess, this tries every other same-named process and
                // does not stop after the first.
                var processes = Process.GetProcessesByName(currentProcess.ProcessName);
                
                bool killedSomething = false;
                
                foreach (var process in processes)
                {
                    if (process.Id != currentProcess.Id)
                    {
                        try
                        {
                            Console.WriteLine($"[BackgroundControl] 终止进程 {process.Id}");
                            process.Kill();
                            // Set only after Kill returns without an exception, so a process that
                            // could not be killed does not count.
                            killedSomething = true;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"[BackgroundControl] 终止进程 {process.Id} 失败: {ex.Message}");
                        }
                    }
                }
                
                if (killedSomething)
                {
                    Console.WriteLine("[BackgroundControl] 成功终止后台应用进程");
                }
                else
                {
                    Console.WriteLine("[BackgroundControl] 未找到需要终止的后台应用进程");
                }
                
                // True when at least one Kill call succeeded, even if others failed.
                return killedSomething;
            }
            catch (Exception ex)
            {
                Console.WriteLine("[BackgroundControl] ForceKillBackgroundProcesses 错误: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 启动JaldaRa窗口监听任务
        /// </summary>
        public void StartJaldaraWindowMonitor()
        {
            lock (_jaldaraMonitorLock)
            {
                // A restart is skipped only while the current task is unfinished and its source is
                // not cancelled; after StopJaldaraWindowMonitor a new run starts even if the old
                // task has not exited yet.
                if (_jaldaraMonitorTask != null && !_jaldaraMonitorTask.IsCompleted
                    && _jaldaraMonitorCts != null && !_jaldaraMonitorCts.IsCancellationRequested)
                {
                    _loggingService.LogInfo("[MainWindow] JaldaRa window monitor already running, skipping restart");
                    return;
                }

                // The source is held in a local so the lambda captures this run's token, even if a
                // later Start replaces the field.
                var cts = new CancellationTokenSource();
                _jaldaraMonitorCts = cts;
                _jaldaraMonitorTask = Task.Run(() => MonitorJaldaraWindowAsync(cts.Token));
                _loggingService.LogInfo("[MainWindow] JaldaRa window monitor started");
            }
        }

        /// <summary>
        /// 停止JaldaRa窗口监听任务
        /// </summary>
        public void StopJaldaraWindowMonitor()
        {
            lock (_jaldaraMonitorLock)
            {
                // Only requests cancellation; clearing and disposing the fields happens in the
                // monitor's finally block, and the task is not awaited here.
                if (_jaldaraMonitorCts != null && !_jaldaraMonitorCts.IsCancellationRequested)
                {
                    _jaldaraMonitorCts.Cancel();
                    _loggingService.LogInfo("[MainWindow] Stopped JaldaRa window monitor");
                }
            }
        }
        /// <summary>
        /// 异步监听JaldaRa窗口状态
        /// 轮询间隔：2秒
        /// 如果窗口消失，则退出应用
        /// </summary>
        private async Task MonitorJaldaraWindowAsync(CancellationToken cancellationToken)
        {
            try
            {
                _loggingService.LogInfo($"[MainWindow] JaldaRa window monitor started, class name: {"JaldaRa.XP_class"}, check interval: {JALDARA_CHECK_INTERVAL_MS}ms");
                
                // Each pass looks up the window, then waits one interval; cancellation ends the
                // wait with OperationCanceledException.
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        // 查找JaldaRa窗口句柄
                        IntPtr jaldaraHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
                        
                        // A zero handle means no window of that class exists right now; one missed
                        // lookup is enough to shut down.
                        if (jaldaraHandle == IntPtr.Zero)
                        {
                            // JaldaRa窗口已消失，记录日志并主动退出应用
                            _loggingService.LogError("[MainWindow] JaldaRa window (JaldaRa.XP_class) does not exist, exiting application actively", null);
                            
                            // 在UI线程执行退出
                            this.Dispatcher.Invoke(() =>
                            {
                                RequestShutdown();
                            });
                            
                            // 退出循环
                            break;
                        }
                        
                        // 等待指定间隔
                        await Task.Delay(JALDARA_CHECK_INTERVAL_MS, cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        // 正常取消，退出循环
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Other errors do not stop monitoring; the delay below still applies so a
                        // repeating error does not spin the loop.
                        _loggingService.LogInfo($"[MainWindow] JaldaRa window monitor error: {ex.Message}");
                        // 发生异常时继续轮询，除非被取消
                        try
                        {
                            await Task.Delay(JALDARA_CHECK_INTERVAL_MS, cancellationToken);
                        }
                        catch (OperationCanceledException)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the inner handlers so the task never ends
                // faulted.
                _loggingService.LogInfo($"[MainWindow] JaldaRa window monitor task exception: {ex.Message}");
            }
            finally
            {
                lock (_jaldaraMonitorLock)
                {
                    // The token comparison makes sure a run that was replaced by a newer Start
                    // call does not clear or dispose the newer run's task and source.
                    if (_jaldaraMonitorCts != null && _jaldaraMonitorCts.Token == cancellationToken)
                    {
                        _jaldaraMonitorTask = null;
                        _jaldaraMonitorCts.Dispose();
                        _jaldaraMonitorCts = null;
                    }
                }
                _loggingService.LogInfo("[MainWindow] JaldaRa window monitor stopped");
            }
        }
        
        /// <summary>
        /// 检查JaldaRa窗口是否存在
        /// </summary>
        /// <returns>true表示窗口存在，false表示不存在</returns>
        public bool IsJaldaraWindowExists()
        {
            // A single snapshot lookup by window class, the same check the monitor repeats on each
            // pass.
            IntPtr jaldaraHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
            return jaldaraHandle != IntPtr.Zero;
        }

        private System.Windows.Forms.IWin32Window GetOwnerWindow()
        {
            // Preference order: a visible popup that is active, else the last visible popup in
            // _openedPopups, else any active application window, else this window.
            CustomizablePopupWindow activePopup = _openedPopups.FirstOrDefault(p => p != null && p.IsVisible && p.IsActive);
            if (activePopup == null)
            {
                activePopup = _openedPopups.LastOrDefault(p => p != null && p.IsVisible);
            }

            if (activePopup != null)
            {
                // A popup whose native window is not created yet has a zero handle and falls
                // through to the next choice.
                IntPtr popupHandle = new WindowInteropHelper(activePopup).Handle;
                if (popupHandle != IntPtr.Zero)
                {
                    return new Win32Window(popupHandle);
                }
            }

            Window activeWindow = System.Windows.Application.Current?.Windows.OfType<Window>()
                .FirstOrDefault(w => w.IsActive);
            if (activeWindow != null)
            {
                IntPtr activeHandle = new WindowInteropHelper(activeWindow).Handle;
                if (activeHandle != IntPtr.Zero)
                {
                    return new Win32Window(activeHandle);
                }
            }

            // Last fallback; the handle is taken as is, even if it is zero.
            IntPtr handle = new WindowInteropHelper(this).Handle;
            return new Win32Window(handle);
        }

        /// <summary>
        /// Same popup preference as GetOwnerWindow, but returns the WPF window itself, and the
        /// application-wide fallback must be both visible and active before this window is used.
        /// </summary>
        private Window GetMessageBoxOwnerWindow()
        {
            CustomizablePopupWindow activePopup = _openedPopups.FirstOrDefault(p => p != null && p.IsVisible && p.IsActive);
            if (activePopup == null)
            {
                activePopup = _openedPopups.LastOrDefault(p => p != null && p.IsVisible);
            }

            if (activePopup != null)
            {
                return activePopup;
            }

            return System.Windows.Application.Current?.Windows.OfType<Window>()
                .FirstOrDefault(w => w.IsVisible && w.IsActive) ?? this;
        }

        private void ShowBlockingDownloadErrorMessage(string message)
        {
            // Existing dialogs are closed first so an older box does not stay on top of, or
            // compete with, the new one.
            CloseProcessMessageBoxes();

            Window owner = GetMessageBoxOwnerWindow();
            IntPtr ownerHandle = new WindowInteropHelper(owner).Handle;
            // The message box is created after this pass, so it stays enabled while every other
            // visible, enabled window of this process is disabled and the box acts modal across
            // all of them.
            List<IntPtr> disabledWindows = DisableProcessWindowsExcept(ownerHandle);

            IntPtr jaldaraHandle = Win32Utils.FindWindowByClassName("JaldaRa.XP_class");
            // Remembering whether the JaldaRa window was enabled keeps the finally block from
            // enabling a window that was already disabled before the call.
            bool jaldaraWasEnabled = jaldaraHandle != IntPtr.Zero && IsWindowEnabled(jaldaraHandle);
            if (jaldaraWasEnabled)
            {
                EnableWindow(jaldaraHandle, false);
            }

            try
            {
                // The box has only an OK button, so its result is discarded; the call blocks until
                // the user closes it.
                _ = MessageBox.Show(
                    owner,
                    message,
                    LocalizationManager.GetString("Download.ErrorTitle", null),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            finally
            {
                // Runs even if Show throws, and re-enables exactly the windows this call disabled.
                foreach (IntPtr disabledHandle in disabledWindows)
                {
                    EnableWindow(disabledHandle, true);
                }

                if (jaldaraWasEnabled)
                {
                    EnableWindow(jaldaraHandle, true);
                }
            }
        }

        private void CloseProcessMessageBoxes()
        {
            // Only top-level windows of this process are touched; windows of other processes
            // return true and are skipped.
            uint currentProcessId = (uint)Process.GetCurrentProcess().Id;
            EnumWindows((hWnd, _) =>
            {
                GetWindowThreadProcessId(hWnd, out uint processId);
                if (processId != currentProcessId)
                {
                    return true;
                }

                System.Text.StringBuilder className = new(MessageBoxClassNameMaxLength);
                GetClassName(hWnd, className, className.Capacity);
                // "#32770" is the standard Win32 dialog class, so any such dialog of this process
                // is sent WM_CLOSE, not only message boxes.
                if (className.ToString() == "#32770")
                {
                    Win32Utils.SendMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }

                // Returning true tells EnumWindows to keep enumerating.
                return true;
            }, IntPtr.Zero);
        }

        private List<IntPtr> DisableProcessWindowsExcept(IntPtr exceptHandle)
        {
            List<IntPtr> disabledWindows = new();
            uint currentProcessId = (uint)Process.GetCurrentProcess().Id;
            EnumWindows((hWnd, _) =>
            {
                GetWindowThreadProcessId(hWnd, out uint processId);
                if (processId != currentProcessId || hWnd == exceptHandle)
                {
                    return true;
                }

                // Windows that are hidden or already disabled are left out, so the returned list
                // holds only windows this call changed.
                if (Win32Utils.IsWindowVisible(hWnd) && IsWindowEnabled(hWnd))
                {
                    EnableWindow(hWnd, false);
                    disabledWindows.Add(hWnd);
                }

                return true;
            }, IntPtr.Zero);

            // The caller owns the list and must re-enable each handle, as
            // ShowBlockingDownloadErrorMessage does in its finally block.
            return disabledWindows;
        }

        private void SetZOrderEnforcementPaused(bool paused)
        {
            // ToList takes a snapshot so changes to _openedPopups during the loop cannot break
            // enumeration; an exception from one popup is swallowed so the others still get the
            // flag.
            foreach (CustomizablePopupWindow popup in _openedPopups.ToList())
            {
                try
                {
                    popup?.SetThirdPartyPopupActive(paused);
                }
                catch
                {
                }
            }
        }

        private async Task<string> ShowFolderBrowserDialogAsync(string description)
        {
            string selectedFolder = null;
            // Settings are loaded before switching to the UI thread so the saved location can
            // preselect the folder.
            UserSettings initSettings = await _settingsStorageService.LoadSettingsAsync();
            // Awaiting the dispatcher operation waits until the delegate has run, so
            // selectedFolder is set before it is returned.
            await Dispatcher.InvokeAsync(() =>
            {
                using var folderDialog = new FolderBrowserDialog
                {
                    Description = description
                };

                // The saved location is used only if it is non-blank and still exists; otherwise
                // the dialog opens at its default.
                if (!string.IsNullOrWhiteSpace(initSettings.Location) && Directory.Exists(initSettings.Location))
                {
                    folderDialog.SelectedPath = initSettings.Location;
                }

                // Popups are told to pause before the modal dialog shows, and the finally block
                // resumes them even if ShowDialog throws.
                SetZOrderEnforcementPaused(true);
                try
                {
                    if (folderDialog.ShowDialog(GetOwnerWindow()) == System.Windows.Forms.DialogResult.OK)
                    {
                        selectedFolder = folderDialog.SelectedPath;
                    }
                }
                finally
                {
                    SetZOrderEnforcementPaused(false);
                }
            });

            // Null when the user cancels or closes the dialog without choosing.
            return selectedFolder;
        }

        // ========== 辅助方法：类型图标映射 ==========
        private string GetTypeIcon(string fileName)
        {
            // Path.GetExtension returns null for a null name, so null and names without an
            // extension both map to "folder". Example: "Report.PDF" gives ".pdf", then "pdf";
            // "a.tar.gz" gives "gz".
            string extension = Path.GetExtension(fileName)?.ToLowerInvariant() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(extension))
            {
                return "folder";
            }

            return extension.TrimStart('.');
        }

        // ========== 辅助方法：更新进度状态（线程安全）==========
        private void UpdateProgressState(string fileName, double progress, string status, string transferType = "")
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            // Explicit statuses win over progress: "failed" at 100 stays "error", while an unknown
            // status such as "uploading" at 100 becomes "done" and at 40 becomes "syncing".
            string normalizedStatus = status switch
            {
                "success" or "done" => "done",
                "error" or "failed" => "error",
                _ when progress >= 100 => "done",
                _ => "syncing"
            };

            lock (_progressStateLock)
            {
                // A new non-empty transfer type wipes all items and timers without notifying
                // JaldaRa and then becomes current; an empty type keeps the existing state.
                if (!string.IsNullOrEmpty(transferType) && transferType != _currentTransferType)
                {
                    ResetProgressStateCore(false);
                    _currentTransferType = transferType;
                }

                // Items are keyed by file name, so repeated updates for one name share a single
                // item and its id is created once.
                if (!_activeProgressItems.ContainsKey(fileName))
                {
                    _activeProgressItems[fileName] = new FileProgressItem
                    {
                        id = Guid.NewGuid().ToString(),
                        name = fileName,
                        typeIcon = GetTypeIcon(fileName)
                    };
                }

                // Progress is stored as a fraction: 45 becomes 0.45, and errors are forced to 0.
                _activeProgressItems[fileName].progress = normalizedStatus == "error" ? 0 : progress / 100;
                _activeProgressItems[fileName].status = normalizedStatus;

                // Finished items stop their timer; every in-progress update restarts its 20-second
                // window.
                if (normalizedStatus == "done" || normalizedStatus == "error")
                {
                    CancelProgressTimeoutCore(fileName);
                }
                else
                {
                    RefreshProgressTimeoutCore(fileName, transferType);
                }
            }

            // The popup is refreshed after the lock is released; BuildProgressData takes its own
            // snapshot under the lock.
            if (_pluginManager?.CurrentProgressPopup != null)
            {
                _pluginManager.UpdateProgressPopup(BuildProgressData());
            }
        }

        // ========== 辅助方法：清空进度状态（线程安全）==========
        private void ClearProgressState()
        {
            lock (_progressStateLock)
            {
                // Clearing here also sends the "progress-close" message to JaldaRa.
                ResetProgressStateCore(true);
            }
        }

        private void ResetProgressState(bool notifyJaldara)
        {
            lock (_progressStateLock)
            {
                ResetProgressStateCore(notifyJaldara);
            }
        }

        /// <summary>
        /// Callers must hold _progressStateLock. Cancelling each source makes its pending timeout
        /// task return without marking a failure, and exceptions from Cancel or Dispose are ignored
        /// so one bad source does not stop the reset.
        /// </summary>
        private void ResetProgressStateCore(bool notifyJaldara)
        {
            foreach (var token in _progressTimeoutTokens.Values)
            {
                try
                {
                    token.Cancel();
                }
                catch
                {
                }

                try
                {
                    token.Dispose();
                }
                catch
                {
                }
            }
            _progressTimeoutTokens.Clear();
            _activeProgressItems.Clear();
            // The empty type lets the next non-empty type given to UpdateProgressState be treated
            // as a new transfer.
            _currentTransferType = String.Empty;
            _loggingService.LogInfo($"[FileHandler] Clear Progress state, timestamp: {DateTime.Now}");

            if (!notifyJaldara)
            {
                return;
            }

            // 通知JaldaRa关闭进度条窗口
            var progressCloseData = new Dictionary<string, object> { ["timestamp"] = DateTime.Now };
            // Sent while the caller still holds _progressStateLock.
            SendStructuredMessageToJaldara("progress-close", progressCloseData);
        }

        private void RefreshProgressTimeoutCore(string fileName, string transferType)
        {
            // Cancelling first keeps at most one live timer per file name.
            CancelProgressTimeoutCore(fileName);

            var cts = new CancellationTokenSource();
            var token = cts.Token;
            _progressTimeoutTokens[fileName] = cts;
            // An empty type falls back to the current one, so with "upload" current a timer
            // started with "" reports its failure as "upload".
            string effectiveTransferType = string.IsNullOrWhiteSpace(transferType) ? _currentTransferType : transferType;

            // Fire-and-forget: the timer task is not awaited, and the dictionary entry is the only
            // handle used to cancel it.
            _ = Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(20), token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                // Covers a cancellation that lands just as the delay completes.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // MarkProgressItemAsFailed rechecks the transfer type under the lock, so a timer
                // from a transfer that has since been replaced changes nothing.
                MarkProgressItemAsFailed(fileName, effectiveTransferType, "No status update received within 20 seconds");
            });
        }

        private void CancelProgressTimeoutCore(string fileName)
        {
            // A file without a timer is a no-op.
            if (!_progressTimeoutTokens.TryGetValue(fileName, out var cts))
            {
                return;
            }

            // The entry is removed before cancelling so the dictionary never holds a disposed
            // source.
            _progressTimeoutTokens.Remove(fileName);
            try
            {
                cts.Cancel();
            }
            catch
            {
            }

            try
            {
                cts.Dispose();
            }
            catch
            {
            }
        }

        private void MarkProgressItemAsFailed(string fileName, string transferType, string errorMessage)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            bool updated = false;
            lock (_progressStateLock)
            {
                // A failure tagged with a type other than the current one is dropped; an empty
                // type is always accepted.
                if (!string.IsNullOrWhiteSpace(transferType) && transferType != _currentTransferType)
                {
                    return;
                }

                // A missing item is created so the failure still shows in the list.
                if (!_activeProgressItems.TryGetValue(fileName, out var item))
                {
                    item = new FileProgressItem
                    {
                        id = Guid.NewGuid().ToString(),
                        name = fileName,
                        typeIcon = GetTypeIcon(fileName)
                    };
                    _activeProgressItems[fileName] = item;
                }

                // Items already finished are not overwritten; only a leftover timer is cleaned up.
                if (item.status == "done" || item.status == "error")
                {
                    CancelProgressTimeoutCore(fileName);
                    return;
                }

                item.progress = 0;
                item.status = "error";
                CancelProgressTimeoutCore(fileName);
                updated = true;
            }

            // Logging, the popup refresh and the JaldaRa notice happen only after a real change
            // and outside the lock.
            if (!updated)
            {
                return;
            }

            _loggingService.LogWarning($"[FileHandler] Marked progress item as failed: fileName={fileName}, transferType={transferType}, reason={errorMessage}");
            if (_pluginManager?.CurrentProgressPopup != null)
            {
                _pluginManager.UpdateProgressPopup(BuildProgressData());
            }

            // Without a transfer type there is no message route, so JaldaRa is not told.
            if (!string.IsNullOrWhiteSpace(transferType))
            {
                NotifyProgressFailureToJaldara(fileName, transferType, errorMessage);
            }
        }

        private void NotifyProgressFailureToJaldara(string fileName, string transferType, string errorMessage)
        {
            // "upload" sends an "uploading" message; the four download-style types go through
            // SendDownloadProgressToJaldaraRaw, passing "sync" as is and mapping the other three
            // to "save-as". Any other type sends nothing.
            switch (transferType)
            {
                case "upload":
                    var uploadPayload = new Dictionary<string, object>
                    {
                        ["fileName"] = fileName,
                        ["progress"] = 0,
                        ["status"] = "error",
                        ["transferType"] = "upload",
                        ["error"] = errorMessage
                    };
                    SendStructuredMessageToJaldara("uploading", uploadPayload);
                    break;
                case "save-as":
                case "batch-download":
                case "save-as-file":
                case "sync":
                    SendDownloadProgressToJaldaraRaw(
                        fileName,
                        0,
                        "error",
                        0,
                        null,
                        errorMessage,
                        transferType == "sync" ? "sync" : "save-as");
                    break;
            }
        }

        private ProgressData BuildProgressData()
        {
            List<FileProgressItem> items;
            string transferType;
            lock (_progressStateLock)
            {
                // Items are copied under the lock so later updates cannot change the returned data
                // while the popup uses it.
                items = _activeProgressItems.Values.Select(item => new FileProgressItem
                {
                    id = item.id,
                    name = item.name,
                    typeIcon = item.typeIcon,
                    progress = item.progress,
                    status = item.status
                }).ToList();
                transferType = _currentTransferType;
            }

            // "batch-download" and "save-as-file" have no specific entry and get the generic
            // title.
            string titleKey = transferType switch
            {
                "upload" => "ProgressPopup.Title.Upload",
                "save-as" => "ProgressPopup.Title.SaveAs",
                "sync" => "ProgressPopup.Title.Sync",
                _ => "ProgressPopup.Title"
            };
            string titleFallback = transferType switch
            {
                "upload" => "Upload Progress",
                "save-as" => "Save As Progress",
                "sync" => "Sync Progress",
                _ => "Progress"
            };

            // The initial button text and status are always replaced by the branches below.
            var data = new ProgressData
            {
                files = items,
                buttonText = LocalizationManager.GetString("ProgressPopup.Status.Syncing", "Background syncing"),
                buttonStatus = "syncing",
                title = LocalizationManager.GetString(titleKey, titleFallback)
            };

            // 计算按钮状态
            int doneCount = 0;
            int errorCount = 0;
            foreach (var file in data.files)
            {
                if (file.status == "done") doneCount++;
                if (file.status == "error") errorCount++;
            }

            // Any error wins: 2 done and 1 failed of 3 gives "error" with "1 file(s) failed"; 3 of
            // 3 done gives "done"; an empty list or anything unfinished gives "syncing".
            if (errorCount > 0)
            {
                data.buttonStatus = "error";
                data.buttonText = string.Format(LocalizationManager.GetString("ProgressPopup.Status.ErrorFiles", "{0} file(s) failed"), errorCount);
            }
            else if (data.files.Count > 0 && doneCount == data.files.Count)
            {
                data.buttonStatus = "done";
                data.buttonText = LocalizationManager.GetString("ProgressPopup.Status.Done", "Done");
            }
            else
            {
                data.buttonStatus = "syncing";
                data.buttonText = LocalizationManager.GetString("ProgressPopup.Status.Syncing", "Background syncing");
            }

            return data;
        }

        // ========== Web 发送的 WINDOW_MESSAGE 文件消息（WebView <-> CSharp，通过 jsBridge 通信）==========
        
        public async void HandleWebFileMessage(string message)
        {
            // The method is async void, so every failure, including ones after an await, must be
            // caught here; nothing reaches the caller.
            try
            {
                // Messages that do not start with "{" are ignored without logging, including JSON
                // with leading whitespace.
                if (string.IsNullOrEmpty(message))
                {
                    _loggingService.LogWarning("[FileHandler] Received empty message");
                    return;
                }
                
                // 检查是否是 JSON 格式
                if (message.StartsWith("{"))
                {
                    // JSON 格式，解析并处理
                    using var json = System.Text.Json.JsonDocument.Parse(message);
                    // Clone detaches the root from the document, so the handlers keep working on
                    // an element that does not depend on the document being alive.
                    var root = json.RootElement.Clone();
                    
                    // A message without "type", or with an unknown type, is ignored; a non-string
                    // "type" makes GetString throw, which the outer catch logs.
                    if (root.TryGetProperty("type", out var typeElement))
                    {
                        string type = typeElement.GetString();
                        switch (type)
                        {
                            case "request-files-sync-status":
                                // 实时监听 - 前端请求文件同步状态
                                string requestedRelativePath = null;
                                // A relativePath that is missing or not a string is passed on as
                                // null.
                                if (root.TryGetProperty("relativePath", out var relativePathEl) && relativePathEl.ValueKind == System.Text.Json.JsonValueKind.String)
                                {
                                    requestedRelativePath = relativePathEl.GetString();
                                }
                                await SendFilesSyncStatusAsync(requestedRelativePath);
                                break;
                            case "get-files":
                                HandleGetFilesMessage(root);
                                break;
                            case "sync-files":
                                // Sync, upload-begin, batch-download and save-as-file clear the
                                // progress state first, which also tells JaldaRa to close its
                                // progress window, so each transfer starts with an empty list.
                                ClearProgressState();
                                HandleSyncFilesMessage(root);
                                break;
                            case "export-data":
                                HandleExportDataMessage(root);
                                break;
                            case "upload-begin":
                                ClearProgressState();
                                // Only this handler and the sync-status request are awaited; the
                                // other handlers are called synchronously.
                                await HandleUploadBeginMessage(root);
                                break;
                            case "upload-progress":
                                HandleUploadProgressMessage(root);
                                break;
                            case "batch-download":
                                ClearProgressState();
                                HandleBatchDownloadMessage(root);
                                break;
                            case "save-as-file":
                                ClearProgressState();
                                HandleSaveAsFileMessage(root);
                                break;
                            case "open-file":
                                HandleOpenFileMessage(root);
                                break;
                            case "save-settings":
                                HandleSaveSettingsMessage(root);
                                break;
                            case "get-settings":
                                HandleGetSettingsMessage(root);
                                break;
                            case "select-folder":
                                HandleSelectFolderMessage(root);
                                break;
                            case "close":
                                HandleCloseWindowMessage(root);
                                break;
                            case "import-file":
                                HandleImportFileMessage(root);
                                break;
                            case "link-file":
                                HandleLinkFileMessage(root);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _loggingService.LogError($"[FileHandler] HandleWebFileMessage error: {ex.Message}", ex);
            }
        }
    }
}
