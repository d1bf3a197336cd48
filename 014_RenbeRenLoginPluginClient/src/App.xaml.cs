/*
 * Boots the WPF client. The constructor finds a CefSharp folder beside the install tree, adds it
 * to the process PATH, hooks assembly resolution, preloads the core CefSharp assemblies and wires
 * three global exception handlers. OnStartup reads the gray-environment flag from HKCU and passes
 * it to LoginPluginManager. It handles the status, shutdown and kill switches without a window,
 * takes a system-wide mutex, initializes CEF synchronously on the UI thread and creates MainWindow
 * in background, direct or normal mode. OnExit cancels the token source, disposes the mutex and
 * shuts CEF down. The constructor's steps must come before any CefSharp type is used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin;
using RenbeRen.LoginPlugin.Client;

namespace RenbeRen.LoginPlugin.Client
{
    /// <summary>
    /// FastView 客户端应用程序
    /// </summary>
    public partial class App : Application
    {
        #region 全局灰度环境标记

        // 灰度环境标记（进程级）：
        // - true  : 使用灰度接口
        // - false : 使用正式接口（缺省）
        // - 每次启动时从注册表 HKCU 读取
        // - 注册表值：
        //     * "RenbeRen_Gray_Env_V0" => false（正式环境）
        //     * "RenbeRen_Gray_Env_V1" => true（灰度环境）
        //     * 其他值 => false；不存在或为空 => 写入 V0 => false
        public static bool GrayEnv { get; private set; }

        /// <summary>
        /// Key path under HKEY_CURRENT_USER. CreateSubKey below opens it, or creates it on first
        /// run, so the same path serves reading and writing.
        /// </summary>
        private const string GrayEnvRegistryPath = @"Software\RenbeRen\FastViewPluginClient";
        private const string GrayEnvRegistryName = "FastViewPluginClient_Gray_Env";
        /// <summary>
        /// Written back when the value is missing or blank, so after a successful first launch the
        /// registry holds an explicit setting rather than nothing.
        /// </summary>
        private const string GrayEnvDefaultValue = "RenbeRen_Gray_Env_V0";
        private const string GrayEnvEnabledValue = "RenbeRen_Gray_Env_V1";

        /// <summary>
        /// 从注册表初始化灰度环境标记：
        /// - 读取 FastViewPluginClient_Gray_Env
        /// - V1 => GrayEnv = true
        /// - 缺失/为空 => GrayEnv = false 且将注册表写为 V0
        /// - 其他值 => GrayEnv = false
        /// </summary>
        private static void InitializeGrayEnvFlag()
        {
            // Any registry failure, such as denied access, is caught and leaves GrayEnv false, so
            // a registry problem falls back to the production endpoints instead of stopping
            // startup.
            try
            {
                // CreateSubKey rather than OpenSubKey guarantees a writable key for the default
                // write below, even when the path did not exist yet.
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GrayEnvRegistryPath))
                {
                    // A null key cannot be read, so it is treated like the default case but
                    // nothing is written.
                    if (key == null)
                    {
                        GrayEnv = false;
                        return;
                    }

                    var value = key.GetValue(GrayEnvRegistryName) as string;
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        key.SetValue(GrayEnvRegistryName, GrayEnvDefaultValue, Microsoft.Win32.RegistryValueKind.String);
                        GrayEnv = false;
                        return;
                    }

                    // The comparison ignores case, so the enabled constant in any casing turns the
                    // flag on. Every other non-blank value, including the default constant, gives
                    // false and stays in the registry unchanged.
                    GrayEnv = string.Equals(value, GrayEnvEnabledValue, StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                GrayEnv = false;
                Console.Error.WriteLine("[App] InitializeGrayEnvFlag failed: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// 构造函数中集中订阅全局异常事件
        /// </summary>
        public App()
        {
            // 设置CefSharp环境
            SetupCefSharpEnvironment();
            
            // 订阅全局异常事件
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            // These two handlers cover exceptions raised off the dispatcher thread, which
            // DispatcherUnhandledException does not see.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
        }

        /// <summary>
        /// 单一进程的标识
        /// 使用全局Mutex确保整个系统中只有一个应用实例运行
        /// </summary>
        private static System.Threading.Mutex? _singleInstanceMutex = null;

        /// <summary>
        /// 可以用来通知后台任务的取消令牌
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _cancellationTokenSource = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// 存储CefSharp路径以便在应用程序退出时清理
        /// </summary>
        private string? _cefSharpPath = null;

        /// <summary>
        /// 设置CefSharp环境，包括路径和依赖解析
        /// </summary>
        private void SetupCefSharpEnvironment()
        {
            // Every failure here is logged and rethrown. A missing or incomplete CefSharp folder
            // therefore makes the App constructor itself throw, and startup never reaches
            // OnStartup.
            try
            {
                // 设置CefSharp路径
                _cefSharpPath = FindCefSharpPath();
                // FindCefSharpPath reports both a missing folder and a missing required file as an
                // empty string, so both end in this exception.
                if (string.IsNullOrEmpty(_cefSharpPath))
                {
                    throw new System.IO.DirectoryNotFoundException("找不到 CefSharp 目录");
                }
                
                // PATH is set first, then the resolver is registered, then assemblies are
                // preloaded. All three read the _cefSharpPath field set just above.
                Console.WriteLine($"CefSharp 路径: {_cefSharpPath}");
                
                // 只添加路径，不提前初始化CefSharp
                SetupPathOnly();
                
                // 添加程序集解析（关键）
                SetupAssemblyResolution();
                
                // 预加载关键程序集
                PreloadAssemblies();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"设置 CefSharp 环境失败: {ex}");
                throw;
            }
        }

        /// <summary>
        /// 查找CefSharp DLL路径
        /// </summary>
        private string FindCefSharpPath()
        {
            // Walks up from the executable's folder until it meets a folder with the expected
            // client name, compared case-insensitively. For example, a base of
            // ...\<client>\bin\Debug stops two levels up at <client>.
            var di = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (di != null && !di.Name.Equals("FastViewPluginClient", StringComparison.OrdinalIgnoreCase))
            {
                di = di.Parent;
            }
            
            // No matching ancestor (di is null) and a match at a drive root (no parent) both mean
            // there is no sibling folder to search.
            if (di?.Parent == null) return string.Empty;
            
            // The CefSharp files are expected in a sibling of the matched client folder, not
            // inside it.
            var evmeRaPath = System.IO.Path.Combine(di.Parent.FullName, "EvmeRa.WPF");
            
            if (System.IO.Directory.Exists(evmeRaPath))
            {
                // 检查必需文件
                var requiredFiles = new[] { 
                    "CefSharp.BrowserSubprocess.exe", 
                    "CefSharp.Core.dll", 
                    "CefSharp.Wpf.dll",
                    "vk_swiftshader.dll",
                    "vulkan-1.dll"
                };
                
                // All five files must be present. The first missing one is logged and the whole
                // folder is rejected, even if the other four exist.
                foreach (var file in requiredFiles)
                {
                    var filePath = System.IO.Path.Combine(evmeRaPath, file);
                    if (!System.IO.File.Exists(filePath))
                    {
                        Console.Error.WriteLine($"缺失文件: {file}");
                        return string.Empty;
                    }
                }
                
                return evmeRaPath;
            }
            
            // The sibling folder does not exist.
            return string.Empty;
        }

        /// <summary>
        /// 只设置路径，不预加载CefSharp
        /// </summary>
        private void SetupPathOnly()
        {
            // 将路径添加到 PATH 环境变量
            if (!string.IsNullOrEmpty(_cefSharpPath))
            {
                // A missing PATH variable is treated as empty, so the result is just the CefSharp
                // folder followed by a separator.
                var existingPath = Environment.GetEnvironmentVariable("PATH") ?? "";
                // The substring check stops repeated calls from adding the folder twice.
                // Prepending places it ahead of every other PATH entry when native DLLs are
                // searched by name.
                if (!existingPath.Contains(_cefSharpPath))
                {
                    // No target is given, so only this process's environment changes, and
                    // processes it starts afterwards inherit it. The user and machine PATH stay
                    // untouched.
                    Environment.SetEnvironmentVariable("PATH", _cefSharpPath + ";" + existingPath);
                    Console.WriteLine($"已将 {_cefSharpPath} 添加到 PATH");
                }
            }
        }

        /// <summary>
        /// 添加程序集解析机制
        /// </summary>
        private void SetupAssemblyResolution()
        {
            if (string.IsNullOrEmpty(_cefSharpPath)) return;
            
            // The runtime raises this event only after normal probing fails to locate an assembly.
            // The handler stays registered for the process lifetime and reads _cefSharpPath each
            // time it runs.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                // args.Name is a full display name, and AssemblyName extracts the simple name. For
                // example, "CefSharp.Wpf, Version=..., Culture=neutral" gives CefSharp.Wpf, which
                // maps to CefSharp.Wpf.dll in the CefSharp folder.
                var requestedAssembly = new System.Reflection.AssemblyName(args.Name);
                Console.WriteLine($"需要程序集: {requestedAssembly.Name}");
                
                // 如果是CefSharp相关程序集，尝试从我们指定的路径加载
                if (requestedAssembly.Name?.StartsWith("CefSharp", StringComparison.OrdinalIgnoreCase) == true)
                {
                    var assemblyPath = System.IO.Path.Combine(_cefSharpPath, $"{requestedAssembly.Name}.dll");
                    Console.WriteLine($"  尝试从 {assemblyPath} 加载");
                    
                    if (System.IO.File.Exists(assemblyPath))
                    {
                        try
                        {
                            // LoadFrom loads by path, so the runtime can also find that assembly's
                            // dependencies in the same folder.
                            var assembly = System.Reflection.Assembly.LoadFrom(assemblyPath);
                            Console.WriteLine($"成功加载: {requestedAssembly.Name}");
                            return assembly;
                        }
                        catch (Exception ex)
                        {
                            // A load error is only logged, and the handler then returns null.
                            Console.Error.WriteLine($"加载失败: {ex.Message}");
                        }
                    }
                    else
                    {
                        Console.Error.WriteLine($"文件不存在: {assemblyPath}");
                    }
                }
                
                // Returning null leaves the request to any other handler, or lets the load fail in
                // the usual way.
                return null;
            };
        }

        /// <summary>
        /// 预加载关键程序集
        /// </summary>
        private void PreloadAssemblies()
        {
            if (string.IsNullOrEmpty(_cefSharpPath)) return;
            
            // Loaded eagerly so that later references to these names bind to the copies in the
            // CefSharp folder. A missing file is skipped silently and a load error is only logged,
            // so preloading cannot stop startup.
            var assembliesToLoad = new[] { "CefSharp.Core.dll", "CefSharp.dll", "CefSharp.Wpf.dll" };
            
            foreach (var assemblyName in assembliesToLoad)
            {
                var assemblyPath = System.IO.Path.Combine(_cefSharpPath, assemblyName);
                if (System.IO.File.Exists(assemblyPath))
                {
                    try
                    {
                        var asm = System.Reflection.Assembly.LoadFrom(assemblyPath);
                        // The logged version comes from the loaded assembly's own name, which
                        // shows which copy was actually picked up.
                        Console.WriteLine($"预加载: {assemblyName} (v{asm.GetName().Version})");
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine($"预加载失败 {assemblyName}: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// 检查是否为直接启动模式
        /// </summary>
        private static bool IsDirectStartupMode(string[] args)
        {
            // All five argument checks share this shape. Null or empty args give false, and one
            // matching token anywhere in the list gives true.
            if (args == null || args.Length == 0)
            {
                return false;
            }

            // 检查是否有直接启动相关的参数
            foreach (string arg in args)
            {
                // ToLower makes matching case-insensitive, so -L matches like -l.
                string lowerArg = arg.ToLower();
                // 支持的直接启动参数
                if (lowerArg == "--login" || lowerArg == "-l" ||
                    lowerArg == "--filelist" || lowerArg == "-f" ||
                    lowerArg == "--settings" || lowerArg == "-s" ||
                    lowerArg == "--logout" || lowerArg == "-o")
                {
                    // The first match returns at once. The full args array still goes to
                    // MainWindow, which receives every argument.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查是否为后台守护进程模式
        /// </summary>
        private static bool IsBackgroundMode(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return false;
            }

            foreach (string arg in args)
            {
                string lowerArg = arg.ToLower();
                // 支持的后台模式参数
                if (lowerArg == "--daemon" || lowerArg == "-d" ||
                    lowerArg == "--background" || lowerArg == "-b")
                {
                    // Background switches; when one is present, OnStartup uses it in preference to
                    // any direct-mode switch.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查是否为退出后台应用命令
        /// </summary>
        private static bool IsShutdownCommand(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return false;
            }

            foreach (string arg in args)
            {
                string lowerArg = arg.ToLower();
                // 支持的退出命令参数
                if (lowerArg == "--shutdown" ||
                    lowerArg == "--stop" || lowerArg == "--exit")
                {
                    // Shutdown switches; OnStartup checks them first, ahead of status and kill.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查是否为状态检查命令
        /// </summary>
        private static bool IsStatusCommand(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return false;
            }

            foreach (string arg in args)
            {
                string lowerArg = arg.ToLower();
                // 支持的状态检查参数
                if (lowerArg == "--status" || lowerArg == "--check")
                {
                    // Status switches only print whether a background instance runs; they never
                    // start one.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查是否为强制终止命令
        /// </summary>
        private static bool IsKillCommand(string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return false;
            }

            foreach (string arg in args)
            {
                string lowerArg = arg.ToLower();
                // 支持的强制终止参数
                if (lowerArg == "--kill" || lowerArg == "--force-kill")
                {
                    // Kill switches; these are checked after shutdown and status, so a shutdown or
                    // status switch in the same command line wins.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 应用程序启动事件处理
        /// </summary>
        /// <param name="e">启动事件参数</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Any exception escaping this try, including a failed CEF initialization or the
            // 15-second wait timeout, is reported with the localized CEF failure dialog, and the
            // app exits with code -1.
            try
            {
                // 启动时读取注册表灰度环境标记（默认 false）
                InitializeGrayEnvFlag();

                // 同步灰度标记到登录插件管理器
                LoginPluginManager.Instance.SetGrayEnvEnabled(GrayEnv);

                // 检查命令行参数
                string[] allArgs = Environment.GetCommandLineArgs();
                // GetCommandLineArgs puts the executable path at index 0, so it is dropped. For
                // example, "client.exe --status" yields args = ["--status"].
                string[] args = allArgs.Length > 1 ? allArgs.Skip(1).ToArray() : Array.Empty<string>();

                // 检查是否为退出后台应用命令
                if (IsShutdownCommand(args))
                {
                    // The three control commands are checked before the single-instance mutex, so
                    // they work while another instance holds it. None of them initializes CEF or
                    // creates a window.
                    Console.WriteLine("[App] 收到退出后台应用命令");
                    // Only the boolean outcome of the MainWindow helper is reported, and the
                    // process exits either way.
                    if (RenbeRen.LoginPlugin.Client.MainWindow.ShutdownBackgroundProcess())
                    {
                        Console.WriteLine("后台应用退出信号已发送");
                    }
                    else
                    {
                        Console.WriteLine("未找到运行中的后台应用");
                    }
                    // 退出命令后直接关闭程序，不显示任何窗口
                    Shutdown(0);
                    // Returning skips CEF initialization, window creation and base.OnStartup.
                    // Shutdown(0) ends the application with exit code 0.
                    return;
                }

                // 检查是否为状态检查命令
                if (IsStatusCommand(args))
                {
                    // A pure query: the result is printed and the process exits with 0 whether or
                    // not an instance was found.
                    if (RenbeRen.LoginPlugin.Client.MainWindow.IsBackgroundProcessRunning())
                    {
                        Console.WriteLine("后台应用正在运行");
                    }
                    else
                    {
                        Console.WriteLine("后台应用未运行");
                    }

                    // 状态查询后直接关闭程序，不显示任何窗口
                    Shutdown(0);
                    return;
                }

                // 检查是否为强制终止命令
                if (IsKillCommand(args))
                {
                    Console.WriteLine("[App] 收到强制终止后台应用命令");
                    // Reports only whether the helper found something to terminate; the exit code
                    // is 0 in both cases.
                    if (RenbeRen.LoginPlugin.Client.MainWindow.ForceKillBackgroundProcesses())
                    {
                        Console.WriteLine("后台应用已被强制终止");
                    }
                    else
                    {
                        Console.WriteLine("未找到运行中的后台应用");
                    }
                    // 强制终止后直接关闭程序，不显示任何窗口
                    Shutdown(0);
                    return;
                }
                
                // 确保只有一个客户端实例运行
                if (!EnsureSingleInstance())
                {
                    // A duplicate launch exits quietly with code 0, after EnsureSingleInstance has
                    // tried to bring the first instance forward.
                    Shutdown(0);
                    return;
                }
                
                // 同步初始化CefSharp（必须在GUI线程上）
                InitializeCef();
                
                // 等待CEF初始化完成
                var startTime = DateTime.Now;
                // Polls Cef.IsInitialized every 100 ms on the UI thread, blocking it, and gives up
                // after 15000 ms. This is an extra wait after InitializeCef has returned.
                while (Cef.IsInitialized != true)
                {
                    if ((DateTime.Now - startTime).TotalMilliseconds > 15000)
                    {
                        // The outer catch below turns this timeout into the CEF failure dialog and
                        // exit code -1.
                        throw new TimeoutException("CEF初始化超时，请检查系统环境");
                    }
                    System.Threading.Thread.Sleep(100);
                }
                
                try
                {
                    // 创建主窗口并显示
                    MainWindow mainWindow;
                    
                    // 首先检查是否为直接启动模式
                    bool isDirectMode = IsDirectStartupMode(args);
                    // 检查是否为后台模式
                    bool isBackgroundMode = IsBackgroundMode(args);

                    // Any argument at all selects the args constructor, even one that none of the
                    // mode checks recognized.
                    if (args.Length > 0)
                    {
                        mainWindow = new MainWindow(args);
                    }
                    else
                    {
                        mainWindow = new MainWindow();
                    }
                    
                    // 根据模式配置窗口显示行为
                    if (isBackgroundMode)
                    {
                        // 后台模式：完全隐藏窗口，作为后台服务运行
                        Console.WriteLine("[App] 后台模式：启动为隐藏的后台应用");
                        
                        // 设置窗口属性
                        mainWindow.WindowStyle = WindowStyle.None;
                        // Background mode makes the window borderless, fully transparent, 1x1,
                        // minimized, hidden and moved off-screen. Show therefore creates it
                        // without anything appearing on screen or in the taskbar.
                        mainWindow.ShowInTaskbar = false;
                        // WPF only allows AllowsTransparency to change before a window is first
                        // shown, which is why all styling comes before Show.
                        mainWindow.AllowsTransparency = true;
                        mainWindow.Opacity = 0;
                        mainWindow.Width = 1;
                        mainWindow.Height = 1;
                        // -32000 places the window far outside the visible area of any usual
                        // monitor layout.
                        mainWindow.Left = -32000;
                        mainWindow.Top = -32000;
                        mainWindow.WindowState = WindowState.Minimized;
                        mainWindow.Visibility = Visibility.Hidden;
                        
                        // 在CEF完全初始化后再显示窗口
                        try
                        {
                            // A Show failure is only logged. The background initialization below
                            // is still started.
                            mainWindow.Show();
                        }
                        catch (Exception showEx)
                        {
                            Console.WriteLine($"[App] 后台模式显示窗口失败: {showEx.Message}");
                        }
                        
                        // 在后台线程中初始化后台模式
                        _ = System.Threading.Tasks.Task.Run(async () =>
                        {
                            try
                            {
                                // Task.Run starts InitializeBackgroundModeAsync on a thread-pool
                                // thread and is not awaited, so OnStartup continues at once. Its
                                // exceptions are logged inside the lambda instead of reaching the
                                // unobserved-task handler.
                                await mainWindow.InitializeBackgroundModeAsync();
                                Console.WriteLine("[App] 后台模式初始化完成");
                            }
                            catch (Exception initEx)
                            {
                                Console.WriteLine($"[App] 后台模式初始化失败: {initEx.Message}");
                            }
                        });
                    }
                    else if (isDirectMode)
                    {
                        // 直接启动模式：完全隐藏窗口
                        mainWindow.WindowStyle = WindowStyle.None;
                        // Reached only when no background switch is present, so background mode
                        // wins when both kinds of switch are given. Unlike background mode, the
                        // size and position are left as they are.
                        mainWindow.ResizeMode = ResizeMode.NoResize;
                        mainWindow.ShowInTaskbar = false;
                        mainWindow.AllowsTransparency = true;
                        mainWindow.Opacity = 0;
                        
                        // 必须先显示窗口，让HWND初始化
                        // 窗口会立即隐藏，只执行逻辑初始化
                        try
                        {
                            // Show followed at once by Hide creates the native window handle.
                            // Opacity 0 keeps that brief appearance invisible.
                            mainWindow.Show();
                            // 立即隐藏窗口
                            mainWindow.Hide();
                        }
                        catch (Exception showEx)
                        {
                            // A show or hide failure is reported in a localized dialog, but
                            // startup continues.
                            MessageBox.Show(
                                string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.DirectModeShowHideFailed", "Failed to briefly show and hide the main window in direct mode: {0}"), showEx.Message),
                                RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", "Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        // 正常模式：显示窗口
                        mainWindow.Show();
                    }
                }
                catch (Exception windowEx)
                {
                    // Failures while constructing or showing MainWindow are reported with message
                    // and stack trace, and shutdown is requested with code -1.
                    MessageBox.Show(
                        string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.MainWindowCreateFailed", "Failed to create the main window:{0}{0}{1}{0}{0}Stack trace:{0}{2}"), Environment.NewLine, windowEx.Message, windowEx.StackTrace ?? string.Empty),
                        RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", "Error"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    Shutdown(-1);
                }
            }
            catch (Exception ex)
            {
                // 显示详细错误信息
                string errorDetails = string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.CefInitializationFailed", "CEF initialization failed:{0}{1}{0}{0}Please try:{0}1. Check whether Visual C++ Redistributable is installed{0}2. Run the application as administrator{0}3. Check firewall settings"), Environment.NewLine, ex.Message);
                
                // The dialog always uses the CEF troubleshooting text, whatever exception arrived
                // here. Only ex.Message varies.
                MessageBox.Show(
                    errorDetails,
                    RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", "Error"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                Shutdown(-1);
                // Returning after Shutdown(-1) skips base.OnStartup.
                return;
            }
            
            // base.OnStartup raises the Startup event, so subscribers run only after the window
            // has been created.
            base.OnStartup(e);
        }

        /// <summary>
        /// 应用程序退出事件处理
        /// </summary>
        /// <param name="e">退出事件参数</param>
        protected override void OnExit(ExitEventArgs e)
        {
            // 通知后台任务退出
            _cancellationTokenSource.Cancel();
            
            // 释放单一进程锁
            try 
            { 
                // Disposing closes this process's handle to the named mutex. Errors are swallowed
                // so that CEF cleanup still runs.
                _singleInstanceMutex?.Dispose();
                _singleInstanceMutex = null;
            } 
            catch { }

            // 清理CefSharp资源
            try
            {
                // Cef.Shutdown runs only when CEF was initialized. Control commands and duplicate
                // launches exit without initializing it, so they skip this step.
                if (Cef.IsInitialized == true)
                {
                    Cef.Shutdown();
                }
            }
            catch
            {
                // 忽略清理时的异常
            }
            
            // Called last, so the Exit event is raised after CEF shutdown has been attempted.
            base.OnExit(e);
        }

        /// <summary>
        /// 初始化 CefSharp 运行时
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeCef(bool useSwiftShader = false)
        {
            // Up to 3 Cef.Initialize attempts with 2000 ms pauses between them. In the worst case
            // that adds 4000 ms of sleep on the UI thread before the last error is rethrown.
            const int maxRetries = 3;
            const int retryDelayMs = 2000;

            try
            {
                Console.WriteLine($"[App] 开始配置CEF设置...");

                // 使用公司级目录，避免每次启动重新创建缓存
                // 统一使用 LocalApplicationData\RenbeRen\CefCache 目录
                string userDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RenbeRen", "CefCache");
                // CreateDirectory does nothing when the folder already exists, so cached browser
                // data carries over between launches.
                System.IO.Directory.CreateDirectory(userDataPath);
                Console.WriteLine($"[App] CEF缓存路径: {userDataPath}");

                // 确定子进程路径
                string? browserSubprocessPath = null;
                var baseDir = AppDomain.CurrentDomain.BaseDirectory;
                Console.WriteLine($"[App] 应用程序目录: {baseDir}");

                // 优先检查 runtimes\win-x64\native 目录
                var runtimesPath = System.IO.Path.Combine(baseDir, "runtimes", "win-x64", "native", "CefSharp.BrowserSubprocess.exe");
                Console.WriteLine($"[App] 检查路径 (win-x64): {runtimesPath}, 存在: {System.IO.File.Exists(runtimesPath)}");
                // Subprocess lookup order: runtimes\win-x64\native first, then the application
                // folder, then a wider candidate list.
                if (System.IO.File.Exists(runtimesPath))
                {
                    browserSubprocessPath = runtimesPath;
                }
                else
                {
                    // 检查应用程序根目录
                    var rootPath = System.IO.Path.Combine(baseDir, "CefSharp.BrowserSubprocess.exe");
                    Console.WriteLine($"[App] 检查路径 (root): {rootPath}, 存在: {System.IO.File.Exists(rootPath)}");
                    if (System.IO.File.Exists(rootPath))
                    {
                        browserSubprocessPath = rootPath;
                    }
                    else
                    {
                        // 尝试所有可能的路径
                        var possiblePaths = new List<string>
                        {
                            runtimesPath,
                            System.IO.Path.Combine(baseDir, "runtimes", "win-x86", "native", "CefSharp.BrowserSubprocess.exe"),
                            System.IO.Path.Combine(baseDir, "runtimes", "win-arm64", "native", "CefSharp.BrowserSubprocess.exe"),
                            rootPath,
                            System.IO.Path.GetFullPath(System.IO.Path.Combine(_cefSharpPath!, "CefSharp.BrowserSubprocess.exe"))
                        };

                        Console.WriteLine($"[App] 搜索所有候选路径:");
                        foreach (var path in possiblePaths)
                        {
                            Console.WriteLine($"[App]   {path} - 存在: {System.IO.File.Exists(path)}");
                        }

                        // The first existing candidate wins, so in this branch a win-x86 copy
                        // beats win-arm64, and both beat the CefSharp folder found at
                        // construction. _cefSharpPath is non-empty here because the constructor
                        // throws when it is empty.
                        var existingPaths = possiblePaths.Where(System.IO.File.Exists).ToList();
                        if (existingPaths.Any())
                        {
                            browserSubprocessPath = existingPaths.First();
                            Console.WriteLine($"[App] 使用路径: {browserSubprocessPath}");
                        }
                        else
                        {
                            // The message lists every path checked. The exception goes through the
                            // catch below and on to OnStartup.
                            throw new System.IO.FileNotFoundException($"CEF子进程文件不存在。已检查路径:\n{string.Join("\n", possiblePaths)}");
                        }
                    }
                }

                Console.WriteLine($"[App] CEF子进程路径: {browserSubprocessPath}");

                // Verbose CEF logging goes to cef.log inside the cache folder, next to the cached
                // browser data.
                var settings = new CefSettings
                {
                    LogSeverity = LogSeverity.Verbose,
                    CachePath = userDataPath,           // 使用公司级缓存路径
                    LogFile = System.IO.Path.Combine(userDataPath, "cef.log"),
                    BrowserSubprocessPath = browserSubprocessPath
                };

                // 完全禁用GPU，使用纯软件渲染
                settings.CefCommandLineArgs.Add("disable-features", "VizDisplayCompositor");
                // These switches turn off hardware GPU use. The use-gl and use-angle values below
                // choose SwiftShader in both branches.
                settings.CefCommandLineArgs.Add("disable-gpu");
                settings.CefCommandLineArgs.Add("disable-software-rasterizer");
                

                // OnStartup calls this method with the default false, so the else branch is the
                // one taken there. The true branch also adds disable-gpu-compositing.
                if (useSwiftShader)
                {
                    // 使用SwiftShader软件渲染
                    settings.CefCommandLineArgs.Add("use-gl", "swiftshader");
                    settings.CefCommandLineArgs.Add("use-angle", "swiftshader"); // 如果使用ANGLE
                    settings.CefCommandLineArgs.Add("disable-gpu");
                    settings.CefCommandLineArgs.Add("disable-gpu-compositing");
                }
                else
                {
                    settings.CefCommandLineArgs.Add("use-gl", "swiftshader");
                    settings.CefCommandLineArgs.Add("use-angle", "swiftshader");
                }


                // 大幅简化其他设置
                // 完全禁用沙箱，避免权限问题
                settings.CefCommandLineArgs.Add("no-sandbox");
                // no-sandbox starts the CEF subprocesses without the Chromium sandbox.
                settings.CefCommandLineArgs.Add("disable-dev-shm-usage");
                
                // 禁用不必要的功能
                settings.CefCommandLineArgs.Add("disable-extensions");
                settings.CefCommandLineArgs.Add("disable-plugins");
                settings.CefCommandLineArgs.Add("do-not-de-elevate", "1");

                Console.WriteLine($"[App] 开始初始化CEF...");

                // 实施重试机制
                Exception? lastException = null;
                for (int attempt = 1; attempt <= maxRetries; attempt++)
                {
                    try
                    {
                        // 参数：settings、执行依赖检查、不使用自定义的 IBrowserProcessHandler
                        var initResult = Cef.Initialize(settings, true, (IBrowserProcessHandler)null);

                        // A false result counts as a failed attempt, just like an exception. It is
                        // stored in lastException and retried after the delay unless it was the
                        // last attempt.
                        if (initResult)
                        {
                            return; // 初始化成功，直接返回
                        }
                        else
                        {
                            lastException = new InvalidOperationException($"Cef.Initialize 返回 false (尝试 {attempt}/{maxRetries})");
                            // No sleep follows the final attempt, so failure is reported as soon
                            // as it is known.
                            if (attempt < maxRetries)
                            {
                                System.Threading.Thread.Sleep(retryDelayMs);
                            }
                        }
                    }
                    catch (Exception attemptEx)
                    {
                        lastException = attemptEx;
                        // Each failed attempt is logged with its type and inner message before the
                        // retry, so all three causes appear in the console.
                        Console.WriteLine($"[App] CEF初始化异常 (尝试 {attempt}/{maxRetries}): {attemptEx.Message}");
                        Console.WriteLine($"[App] 异常类型: {attemptEx.GetType().FullName}");

                        if (attemptEx.InnerException != null)
                        {
                            Console.WriteLine($"[App] 内部异常: {attemptEx.InnerException.Message}");
                        }

                        if (attempt < maxRetries)
                        {
                            Console.WriteLine($"[App] 等待 {retryDelayMs}ms 后重试...");
                            System.Threading.Thread.Sleep(retryDelayMs);
                        }
                    }
                }

                // 所有重试都失败
                if (lastException != null)
                {
                    // The last attempt's error is rethrown, not the first, so the caller sees the
                    // most recent cause.
                    throw lastException;
                }
                else
                {
                    throw new InvalidOperationException("Cef.Initialize 返回 false，请检查系统环境和依赖项");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[App] CEF初始化最终异常: {ex.Message}");
                Console.WriteLine($"[App] 异常类型: {ex.GetType().FullName}");
                Console.WriteLine($"[App] 堆栈跟踪: {ex.StackTrace}");

                if (ex.InnerException != null)
                {
                    Console.WriteLine($"[App] 内部异常: {ex.InnerException.Message}");
                }
                // The outer catch only logs type, stack trace and inner message. A bare throw
                // keeps the original stack, and OnStartup's handler decides what the user sees.
                throw;
            }
        }

        /// <summary>
        /// 处理应用程序UI线程中未捕获的异常
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Console.WriteLine($"[App] DispatcherUnhandledException: {e.Exception.Message}");
            Console.WriteLine($"[App] 异常类型: {e.Exception.GetType().FullName}");
            Console.WriteLine($"[App] 堆栈跟踪: {e.Exception.StackTrace}");

            // Marking the exception handled keeps the dispatcher running. The failed UI operation
            // is abandoned but the application stays open, with only console output as a trace.
            e.Handled = true; // 设置为true以阻止应用程序崩溃
        }

        /// <summary>
        /// 处理AppDomain中未捕获的异常
        /// </summary>
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // 不弹出提示，避免阻塞终端和卡死当前对话窗口
        }

        /// <summary>
        /// 处理任务异常
        /// </summary>
        private void OnUnobservedTaskException(object? sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            // Shows a modal dialog with the full exception text. e.Exception is formatted through
            // ToString, so stack and inner exceptions are included.
            MessageBox.Show(
                string.Format(RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.TaskException", "Task exception:{0}{1}"), Environment.NewLine, e.Exception),
                RenbeRen.LoginPlugin.Resources.LocalizationManager.GetString("Error.Title", "Error"),
                MessageBoxButton.OK,
                MessageBoxImage.Error);
            // SetObserved marks the task exception as observed, so it is not treated as unobserved
            // any further.
            e.SetObserved();
        }

        /// <summary>
        /// 确保只有一个客户端实例运行
        /// 使用全局Mutex实现单一进程限制
        /// 当检测到进程已运行时，静默激活已有窗口
        /// </summary>
        private static bool EnsureSingleInstance()
        {
            try
            {
                // 使用全局命名Mutex确保整个系统中只有一个应用实例
                bool createdNew;
                // initiallyOwned is true, so the process that creates the mutex also owns it. The
                // Global\ prefix makes the name visible across all sessions, so a launch in
                // another user session also counts as a duplicate. The static field keeps the
                // handle alive until OnExit.
                _singleInstanceMutex = new System.Threading.Mutex(true, "Global\\RenbeRen_LoginPlugin_Client_SingleInstance", out createdNew);

                // createdNew false means another process already created the name. The field still
                // holds a handle, and OnExit disposes it after the Shutdown(0) that follows.
                if (!createdNew)
                {
                    // 进程已存在，尝试激活已有窗口
                    if (TryActivateExistingInstance())
                    {
                        // 成功激活已有实例，当前进程应退出
                    }
                    else
                    {
                        // 激活失败（可能是后台模式进程没有窗口），静默退出当前进程
                    }
                    // The activation result does not change the outcome: every duplicate launch
                    // returns false.
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"[App] 检查单一进程时出错: {ex}");
                // If the mutex cannot be created, startup continues as if this were the only
                // instance, so a mutex error does not block the client.
                return true;
            }
        }

        /// <summary>
        /// 尝试激活已运行的客户端实例
        /// 恢复最小化状态并置于前台
        /// </summary>
        private static bool TryActivateExistingInstance()
        {
            try
            {
                // 查找与当前进程同名的其他进程
                var currentProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                // Matching is by process name only, so any other process with the same executable
                // name is a candidate.
                var existingProcesses = System.Diagnostics.Process.GetProcessesByName(currentProcessName);

                foreach (var process in existingProcesses)
                {
                    // The current process is skipped. The first other process with a non-zero
                    // MainWindowHandle is restored and brought forward, and the rest are not
                    // examined.
                    if (process.Id != System.Diagnostics.Process.GetCurrentProcess().Id)
                    {
                        // 尝试激活该进程的主窗口
                        if (process.MainWindowHandle != IntPtr.Zero)
                        {
                            // 恢复最小化状态
                            ShowWindow(process.MainWindowHandle, SW_RESTORE);
                            // 将窗口置于前台
                            SetForegroundWindow(process.MainWindowHandle);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"激活现有实例时出错: {ex}");
            }

            // False when no other process had a usable main window, or when process enumeration
            // threw.
            return false;
        }

        /// <summary>
        /// user32 imports used only by TryActivateExistingInstance to restore and focus another
        /// instance's window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Win32 ShowWindow command that restores a minimized or maximized window to its normal
        /// size and position.
        /// </summary>
        private const int SW_RESTORE = 9;
    }
}
