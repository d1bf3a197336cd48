/*
 * A window that opens a logout page in an embedded CefSharp browser and then closes itself. On
 * Loaded, it waits for CEF by polling every 100 ms for up to 5 seconds. It then sets the address
 * to LogoutUrl with the escaped token appended and starts a 5-second timer that closes the window
 * whatever the page does. The page can close it earlier by posting a JSON message whose type is
 * logout, loginCancel or close, which also sets DialogResult to true. OnClosed detaches the
 * browser handlers.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Text.Json;
using CefSharp;
using CefSharp.Wpf;
using RenbeRen.LoginPlugin.Config;
using RenbeRen.LoginPlugin.Services;

namespace RenbeRen.LoginPlugin.Views
{
    public partial class LogoutWindow : Window
    {
        private readonly string _utoken;

        public LogoutWindow(string utoken)
        {
            _utoken = utoken;
            InitializeComponent();
            Title = "Force Logout";
            
            Closing += OnWindowClosing;
            
            // 绑定JavaScript消息接收事件
            WebBrowser.JavascriptMessageReceived += OnJavascriptMessageReceived;
            // Page load events are used only for logging.
            WebBrowser.FrameLoadEnd += OnFrameLoadEnd;
            
            // Load URL after initialization
            this.Loaded += OnWindowLoaded;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Run initialization on UI thread but don't block
            this.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    // 等待CEF初始化完成
                    var startTime = DateTime.Now;
                    // The loop keeps waiting while the value is anything other than true.
                    while (Cef.IsInitialized != true)
                    {
                        // After more than 5000 ms, the thrown timeout is caught below, logged, and
                        // the window is closed.
                        if ((DateTime.Now - startTime).TotalMilliseconds > 5000)
                        {
                            throw new TimeoutException("CEF初始化超时");
                        }
                        await Task.Delay(100);
                    }

                    // Load the logout URL
                    var url = AuthConfig.LogoutUrl + Uri.EscapeDataString(_utoken);
                    // The token is escaped with EscapeDataString, so a token "a b" is appended as
                    // "a%20b".
                    WebBrowser.Address = url;
                    WebBrowser.Visibility = Visibility.Visible;

                    // 添加超时保护，防止窗口永远不关闭
                    // Run timeout on background thread
                    _ = Task.Run(async () => 
                    {
                        // The 5 seconds count from when the address is set, not from when the page
                        // finishes loading.
                        await Task.Delay(5000);
                        // The delay runs on a thread-pool thread, so Close is marshalled back to
                        // the window's own dispatcher; the catch absorbs any exception from Close
                        // if a message already closed the window.
                        this.Dispatcher.Invoke(() => 
                        {
                            try { Close(); } catch { }
                        });
                    });
                }
                catch (Exception ex)
                {
                    LoggingHelper.LogInfo($"[LogoutWindow] Initialization failed: {ex.Message}");
                    // This catch runs inside the dispatcher callback, so Close is already on the
                    // UI thread.
                    Close();
                }
            });
        }

        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // 只处理主框架的加载完成事件
            if (e.Frame.IsMain)
            {
                // Subframe loads are ignored, so each page produces one log line.
                LoggingHelper.LogInfo($"[LogoutWindow] Page loaded: {e.Url}");
            }
        }

        private void OnJavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            try
            {
                var message = e.Message;
                LoggingHelper.LogInfo($"[LogoutWindow] Received message: {message}");

                // Non-string messages are ignored; invalid JSON throws and is only logged by the
                // outer catch.
                if (message is string jsonString)
                {
                    using var doc = System.Text.Json.JsonDocument.Parse(jsonString);
                    var root = doc.RootElement;

                    // GetString throws when "type" is not a JSON string, and that case also ends
                    // in the logging catch.
                    if (root.TryGetProperty("type", out var type) &&
                        (type.GetString() == "logout" || type.GetString() == "loginCancel" || type.GetString() == "close"))
                    {
                        LoggingHelper.LogInfo($"[LogoutWindow] Received expected message, closing window");
                        // The window is touched only through its dispatcher, since this handler
                        // may run off the UI thread.
                        this.Dispatcher.Invoke(() =>
                        {
                            // WPF rejects setting DialogResult unless the window was opened with
                            // ShowDialog; the catch lets Close go ahead in either case.
                            try { DialogResult = true; } catch { }
                            Close();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.LogInfo($"[LogoutWindow] Error processing message: {ex.Message}");
            }
        }

        private void OnWindowClosing(object? sender, CancelEventArgs e)
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            // Detaching the handlers stops browser events from reaching the closed window.
            if (WebBrowser != null)
            {
                WebBrowser.JavascriptMessageReceived -= OnJavascriptMessageReceived;
                WebBrowser.FrameLoadEnd -= OnFrameLoadEnd;
            }
            base.OnClosed(e);
        }
    }
}
