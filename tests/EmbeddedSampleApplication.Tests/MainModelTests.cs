/*
 * Drives MainModel against a host over a named channel. Each test uses a fresh role name, so
 * parallel tests never share a channel. Most tests run the host service in-process through
 * WithConnectedModel, which connects the model and always closes the model and then stops the
 * host. One test starts the host executable as its own process, to see the model react when that
 * process dies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using EmbeddedSampleApplication.Model;
using EmbeddedSampleApplication.ViewModel.EventArguments;
using JaldaRaHost;
using Xunit;

namespace EmbeddedSampleApplication.Tests
{
    /// <summary>
    /// MainModel against the stand-in host (its sample project) through the real pipe. Mono has no PresentationCore
    /// or PresentationFramework, so what touches them can't run here: the merged properties of a selection
    /// (System.Windows.Media.Color), every MainModel method with a lambda (the compiler keeps them all in one nested
    /// class that also caches a Func returning Color: style names, GetIdsOfSelectedItems), recolouring (it needs the
    /// selection's XML) and the view model's command sending (MessageBox).
    /// </summary>
    public class MainModelTests
    {
        private static readonly IntPtr WindowHandle = new IntPtr(0x2A0B4);

        /// <summary>
        /// A GUID in "N" form makes each channel name unique to one test.
        /// </summary>
        private static string NewRole() => "esa-test-" + Guid.NewGuid().ToString("N");

        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms for up to 10 seconds. The final assertion checks the condition
            // once more, so a timeout fails the test instead of passing silently.
            while (!condition() && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(20);
            Assert.True(condition());
        }

        /// <summary>Runs the body with the host service on a channel of its own and a model connected to it.</summary>
        private static void WithConnectedModel(Action<IpcHostService, MainModel> body)
        {
            var role = NewRole();
            var host = new IpcHostService();
            host.Start(new[] { "-ipc", role });
            var model = new MainModel(role, WindowHandle);
            try
            {
                var failed = false;
                // The handler is attached before Connect so that a failure raised during the
                // connection attempt is recorded.
                model.IpcConnectionFailed += (_, __) => failed = true;
                Assert.True(model.Connect());
                Assert.False(failed);
                body(host, model);
            }
            finally
            {
                // The model is closed before the host is stopped, and this runs even when an
                // assertion in the body fails.
                model.CloseConnection();
                host.Stop();
            }
        }

        [Fact]
        public void Connect_HandsTheWindowToTheHost_AndRemoveAppWindowDetachesIt()
        {
            WithConnectedModel((host, model) =>
            {
                Assert.Equal(WindowHandle.ToString(), host.AppWindow);
                model.RemoveAppWindow();
                Assert.Null(host.AppWindow);
            });
        }

        [Fact]
        public void Connect_WatchesTheHostsProcess_AndNoticesThatItExited()
        {
            var role = NewRole();
            var hostExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JaldaRaHost.exe");
            // Runs the host executable under mono as a separate process. The redirected streams
            // keep it off the test runner's console.
            var hostProcess = Process.Start(new ProcessStartInfo("mono", $"\"{hostExe}\" -ipc {role}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            var model = new MainModel(role, WindowHandle);
            try
            {
                var closed = false;
                model.JaldaRaXPWasClosed += (_, __) => closed = true;
                Assert.True(model.Connect());
                // The short pause shows that connecting alone does not raise the closed event.
                Thread.Sleep(200);
                Assert.False(closed);

                hostProcess.Kill();
                // Killing the process must raise JaldaRaXPWasClosed on its own, with no call from
                // the test.
                WaitFor(() => closed);
            }
            finally
            {
                // If an assertion failed before the kill, the process would still be running, so
                // it is killed here.
                if (!hostProcess.HasExited)
                    hostProcess.Kill();
                model.CloseConnection();
            }
        }

        [Fact]
        public void SendCommandToJaldaRa_ReportsTheHostsAnswer_OrTheFailure()
        {
            WithConnectedModel((host, model) =>
            {
                var succeeded = new List<CommandResultEventArgs>();
                var failed = new List<CommandResultEventArgs>();
                model.CommandSentSuccessfully += (_, e) => succeeded.Add(e);
                model.SendCommandFailed += (_, e) => failed.Add(e);

                model.SendCommandToJaldaRa("select 1:3548 1:3549");
                model.SendCommandToJaldaRa("explode 1:3548");
                Assert.Equal(new[] { "select 1:3548 1:3549", "explode 1:3548" }, succeeded.Select(e => e.SentCommand));
                // An unknown command still counts as sent successfully. The host's error text
                // arrives as the message.
                Assert.Equal(new[] { "2 element(s) selected", "Unknown command: explode" }, succeeded.Select(e => e.Message));
                Assert.True(succeeded.All(e => e.Success));

                // Once the host is stopped, the next command raises SendCommandFailed exactly once
                // and nothing more on the success list.
                host.Stop();
                model.SendCommandToJaldaRa("select 1:3548");
                var failure = Assert.Single(failed);
                Assert.False(failure.Success);
                Assert.Equal("select 1:3548", failure.SentCommand);
            });
        }

        [Fact]
        public void ClearedSelection_RaisesSelectionChangedWithNothingToDisplay()
        {
            WithConnectedModel((host, model) =>
            {
                var changes = new List<SelectionChangedEventArgs>();
                // The event arrives on the model's channel thread, so the list is locked while it
                // is filled.
                model.SelectionChanged += (_, e) => { lock (changes) changes.Add(e); };

                Assert.Equal("0 element(s) selected", host.RunKernelCommand("select"));
                WaitFor(() => changes.Count == 1);
                Assert.Equal(0, changes[0].SelectedItemCount);
                Assert.Null(changes[0].ItemToDisplay);
                // the host's command was acknowledged as finished
                WaitFor(() => host.ClientResults.Count == 1);
                // The model answers the host's command with an empty result.
                Assert.Equal("", host.ClientResults.Values.Single());
            });
        }
    }
}
