/*
 * Tests each browser type's service in the order its view model calls it. The services watch
 * address changes and download completions. When one reaches its end, it writes an XML result into
 * the working folder and raises CloseApplication. Services that talk to the host also send it a
 * message over the session's pipe, and some wait for its reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CefSharp;
using EvmeRa.WPF.Model;
using Moq;
using Xunit;

namespace EvmeRaWPF.Tests
{
    /// <summary>Each browser type's service, called in the order that BrowserViewModel calls it.</summary>
    public class BrowserServiceTests : TestFolder
    {
        [Fact]
        public void GeneralPageWritesTheButtonOfTheUrlMarkerAndCloses()
        {
            // Input gives each test its own working folder and points result.xml into it.
            var data = Input<browserData>(BrowserType.General, "https://dialog.test/licence");
            var service = new GenerevmeRaService(data, data.url);
            bool closed = false;
            service.CloseApplication += (s, e) => closed = true;

            service.OnAddressChanged("https://dialog.test/licence");
            // Neither the start address nor a later page carries the answer marker, so no result
            // is written yet.
            service.OnAddressChanged("https://dialog.test/licence?page=2");
            Assert.False(File.Exists(data.resultFile));
            Assert.False(closed);

            // The button is chosen from the marker in the address. Here "$Trial$" maps to the
            // trial button, and only then does the page close.
            service.OnAddressChanged("https://dialog.test/licence?answer=$Trial$");
            Assert.True(closed);
            Assert.Equal((int)generalResult.Buttons.trial, Read<generalResult>(data.resultFile)._selectedButton);
        }

        [Fact]
        public void AlWarehouseDownloadWritesThePathAndTheLastPageAndCloses()
        {
            var data = Input<browserData>(BrowserType.ALWarehouse, "https://warehouse.test/");
            var service = new ALWarehouseBrowserService(data, data.url);
            bool closed = false;
            service.CloseApplication += (s, e) => closed = true;
            string file = Path.Combine(Folder, "sofa.skp");

            service.OnAddressChanged("https://warehouse.test/item/42");
            // The download address is kept apart from the recent page. The result records the last
            // address seen before the download.
            service.OnDownloadCompleted(new DownloadCompletedEventArgs(file, "<html/>", "https://warehouse.test/get/42"), false);

            Assert.True(closed);
            var result = Read<jaldaraWarehouseResult>(data.resultFile);
            Assert.Equal(file, result._downloadedFilePath);
            Assert.Equal("https://warehouse.test/item/42", result._recentUrl);
        }

        [Fact]
        public async Task DownloadHandlerSavesIntoTheWorkingFolderAndReportsThePageOfTheDownload()
        {
            var handler = new CustomDownloadHandler(Folder);
            var callback = new BeforeDownloadCallback();
            // The first request is accepted and sent straight into the handler's folder under the
            // suggested name, with no save dialog.
            Assert.True(handler.OnBeforeDownload(null, null, new DownloadItem { SuggestedFileName = "chair.skp" }, callback));
            Assert.Equal(Path.Combine(Folder, "chair.skp"), callback.DownloadPath);
            Assert.False(callback.ShowDialog);
            // The same handler refuses a second request.
            Assert.False(handler.OnBeforeDownload(null, null, new DownloadItem { SuggestedFileName = "table.skp" }, callback));

            // DefaultValue.Mock makes the chained GetBrowser().MainFrame calls return mocks, so
            // only the source call needs a setup.
            var browser = new Mock<IWebBrowser> { DefaultValue = DefaultValue.Mock };
            browser.Setup(b => b.GetBrowser().MainFrame.GetSourceAsync()).ReturnsAsync("<html>chair</html>");
            var completed = new TaskCompletionSource<DownloadCompletedEventArgs>();
            handler.DownloadCompleted += (s, e) => completed.TrySetResult(e);

            // An update whose item is not complete raises nothing.
            handler.OnDownloadUpdated(browser.Object, null, new DownloadItem { FullPath = callback.DownloadPath }, null);
            Assert.False(completed.Task.IsCompleted);
            handler.OnDownloadUpdated(browser.Object, null,
                new DownloadItem { IsComplete = true, FullPath = callback.DownloadPath, OriginalUrl = "https://warehouse.test/get/7" }, null);

            // The completion event may be raised after an awaited page source fetch, so the test
            // waits for it with a 5-second limit.
            Assert.Same(completed.Task, await Task.WhenAny(completed.Task, Task.Delay(5000)));
            var args = await completed.Task;
            Assert.Equal(callback.DownloadPath, args.FullPath);
            Assert.Equal("<html>chair</html>", args.HtmlSource);
            Assert.Equal("https://warehouse.test/get/7", args.Url);
        }

        [Theory]
        [InlineData(false, "single", true)]
        [InlineData(true, "multiple", false)]
        public async Task Trimble3DWarehouseDownloadWritesTheResultAndTellsTheHost(bool multiple, string message, bool closes)
        {
            // Only the "multiple" message gets a reply from the host.
            using (var host = new HostPipe(m => m == "multiple" ? "imported" : null))
            {
                var data = Input<alWarehouseBrowserData>(BrowserType.Trimble3DWarehouse, "https://3dwarehouse.test/", host.SessionId);
                var service = new Trimble3DWarehouseBrowserService(data, data.url);
                bool closed = false;
                service.CloseApplication += (s, e) => closed = true;
                string file = Path.Combine(Folder, "lamp.skp");

                service.OnAddressChanged("https://3dwarehouse.test/model/7");
                // Case one: a single download sends "single" and closes. Case two: a multiple
                // download sends "multiple", receives "imported" and keeps the window open. Both
                // cases write the result.
                await service.OnDownloadCompletedAsync(new DownloadCompletedEventArgs(file, "<html>lamp</html>", "https://3dwarehouse.test/get/7"), multiple);

                Assert.Equal(message, host.Next());
                Assert.Equal(closes, closed);
                var result = Read<alWarehouseResult>(data.resultFile);
                Assert.Equal(multiple, result._multipleDownload);
                Assert.Equal(file, result._downloadedFilePath);
                Assert.Equal("<html>lamp</html>", result._source);
                Assert.Equal("https://3dwarehouse.test/get/7", result._url);
                // The recent address is the model page visited before the download, not the
                // download's own address.
                Assert.Equal("https://3dwarehouse.test/model/7", result._recentUrl);
            }
        }

        [Fact]
        public async Task ShowroomDownloadWritesTheResultAndTellsTheHostSingle()
        {
            using (var host = new HostPipe())
            {
                var data = Input<browserData>(BrowserType.Showroom, "https://showroom.test/", host.SessionId);
                var service = new ShowroomBrowserService(data, data.url);
                bool closed = false;
                service.CloseApplication += (s, e) => closed = true;
                string file = Path.Combine(Folder, "kitchen.skp");

                // No address is seen first, so only the download address is recorded.
                await service.OnDownloadCompletedAsync(new DownloadCompletedEventArgs(file, "<html/>", "https://showroom.test/get/3"), false);

                // The host sends no reply to "single", and the service closes anyway.
                Assert.Equal("single", host.Next());
                Assert.True(closed);
                var result = Read<showroomResult>(data.resultFile);
                Assert.Equal(file, result._downloadedFilePath);
                Assert.Equal("https://showroom.test/get/3", result._url);
            }
        }

        [Fact]
        public async Task ProjectStartActionWritesTheResultAndTellsTheHostNoCommand()
        {
            using (var host = new HostPipe())
            {
                var data = Input<projectstartBrowserData>(BrowserType.ProjectStart, "https://start.test/", host.SessionId);
                var service = new ProjectStartBrowserService(data, data.url, data.sessionID);
                bool closed = false;
                service.CloseApplication += (s, e) => closed = true;

                await service.OnAddressChangedAsync("https://start.test/");
                // An address without an action writes nothing.
                Assert.False(File.Exists(data.resultFile));
                // The query after "?" is split at the colon into action "GID" and guid "8f2c". For
                // this action the host is told "nocommand" and the window closes.
                await service.OnAddressChangedAsync("https://start.test/?GID:8f2c");

                Assert.Equal("nocommand", host.Next());
                Assert.True(closed);
                var result = Read<projectstartResult>(data.resultFile);
                Assert.Equal("GID", result._action);
                Assert.Equal("8f2c", result._guid);
            }
        }

        [Fact]
        public async Task ProjectStartFavouriteAndRemoveAskTheHost()
        {
            using (var host = new HostPipe(m => m.StartsWith("REM") ? "Remove it from the list?" : "done"))
            {
                var data = Input<projectstartBrowserData>(BrowserType.ProjectStart, "https://start.test/", host.SessionId);
                var service = new ProjectStartBrowserService(data, data.url, data.sessionID);

                await service.OnAddressChangedAsync("https://start.test/?FAV:8f2c");
                // A favourite request is forwarded to the host unchanged. Its reply does not close
                // the window or write a result.
                Assert.Equal("FAV:8f2c", host.Next());

                // The host's question is shown in a Yes/No box; the user answers Yes. In the program the box opens on
                // the WPF thread, which keeps its dispatcher's context: the box must not put WinForms' in its place here.
                System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
                // The answer is queued before the call, because the removal waits on a modal box
                // that would otherwise never close.
                MessageBoxes.AnswerNext(System.Windows.Forms.DialogResult.Yes);
                // Not awaited here: the task stays pending until the box is answered.
                Task removal = service.OnAddressChangedAsync("https://start.test/?REM:8f2c");
                Assert.Equal("REM:8f2c", host.Next());
                // The user's Yes answer is sent back to the host as "YES".
                Assert.Equal("YES", host.Next());
                Assert.Same(removal, await Task.WhenAny(removal, Task.Delay(5000)));
                // Removal writes no result file.
                Assert.False(File.Exists(data.resultFile));
            }
        }

        [Fact]
        public void WebFormWritesTheResultUrlOrThatTheUserClosedIt()
        {
            var data = Input<browserData>(BrowserType.Webform, "https://form.test/");
            var service = new WebFormBrowserService(data, data.url);
            bool closed = false;
            service.CloseApplication += (s, e) => closed = true;

            service.OnAddressChanged("https://form.test/?step=2");
            Assert.False(File.Exists(data.resultFile));
            // An address carrying result_ok is kept as the result. It is written when the window
            // closes, with closedByUser 0.
            service.OnAddressChanged("https://form.test/done?result_ok=1");
            service.OnClosing();
            Assert.True(closed);
            var result = Read<webformResult>(data.resultFile);
            Assert.Equal("https://form.test/done?result_ok=1", result._url);
            Assert.Equal(0, result._closedByUser);

            // A fresh service that never saw a result address records that the user closed it. It
            // writes 1 and the fixed text instead of an address.
            new WebFormBrowserService(data, data.url).OnClosing();
            result = Read<webformResult>(data.resultFile);
            Assert.Equal(1, result._closedByUser);
            Assert.Equal("Closed by user", result._url);
        }
    }
}
