/*
 * Points the drive base URI at a local port before each test and checks the failure paths. A
 * sign-in that cannot connect still closes the window and leaves LoggedUser empty. A failed upload
 * deletes its temp file without stopping the next upload from showing its dialog.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SolbeRex.Dialogs.WaitDialog.ViewModel;
using SolbeRex.Dialogs.WaitDialogForCloudUpload.Model;
using Xunit;

namespace SolbeRex.Tests
{
    /// <summary>The cloud wait dialogs when the drive can't be reached: nothing listens on port 1.</summary>
    public class CloudWaitDialogTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every one.
        /// </summary>
        public CloudWaitDialogTests() => Environment.SetEnvironmentVariable("GOOGLE_DRIVE_BASEURI", "http://127.0.0.1:1/drive/v3/");

        [Fact]
        public async Task AFailedSignInClosesTheWaitWindowWithNoUser()
        {
            var vm = new WaitDialogViewModel(1, Path.GetTempPath(), "Signing in");
            var closed = new TaskCompletionSource<bool>();
            vm.CloseWindow += (s, e) => closed.TrySetResult(true);
            vm.LoginOnLoad();
            // The window counts as closed only if CloseWindow fires within 10 seconds.
            Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(10000)));
            Assert.Equal("", vm.LoggedUser);
        }

        [Fact]
        public async Task AFailedUploadLeavesNoTempFileAndTheNextUploadShowsItsDialog()
        {
            string tmp = Path.GetTempFileName();
            var model = new WaitDialogModelForUpload(1, Path.GetTempPath(), tmp, "P-1", "House.pro");
            Assert.True(model.NeedToShowDialog);
            Assert.False(await model.Upload());
            Assert.False(File.Exists(tmp));

            string next = Path.GetTempFileName();
            try
            {
                // A second model for the same project still needs its dialog.
                Assert.True(new WaitDialogModelForUpload(1, Path.GetTempPath(), next, "P-1", "House.pro").NeedToShowDialog);
            }
            finally
            {
                File.Delete(next);
            }
        }
    }
}
