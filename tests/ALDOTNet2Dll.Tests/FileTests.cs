/*
 * Exercises the library's file helpers on real files in a temporary folder: building and filling a
 * zip archive, producing RTF reports and a print cover from an XML file and RTF templates, a
 * screenshot of all monitors, the build id and the log marker. Each test gets a fresh object, and
 * therefore a fresh folder, which Dispose deletes with everything in it. The tests create their
 * input files with MakeFile and read the results back with the framework's own zip, text and image
 * readers.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ALDOTNet2Dll.Tests
{
    public class FileTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ald-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Creates any missing parent folders, so paths such as "folder/sub/deep.txt" work.
        /// </summary>
        private string MakeFile(string relative, string content)
        {
            string path = Path.Combine(_dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void ZipCreateAddFileAndAddFolder()
        {
            IZipCreator zip = new Zip();
            string archive = Path.Combine(_dir, "out.zip");
            string readOnly = MakeFile("plain.txt", "hello");
            // The read-only attribute makes AddFile read a source file that cannot be written to.
            File.SetAttributes(readOnly, FileAttributes.ReadOnly);
            MakeFile("folder/top.txt", "top");
            MakeFile("folder/sub/deep.txt", "deep");

            // Create leaves a valid archive with no entries.
            Assert.True(zip.Create(archive));
            using (ZipArchive empty = ZipFile.OpenRead(archive))
                Assert.Empty(empty.Entries);
            Assert.True(zip.AddFile(archive, "renamed.txt", readOnly));
            File.Delete(readOnly); // the source was closed again
            Assert.True(zip.AddFolder(archive, Path.Combine(_dir, "folder")));
            // A missing archive or a missing folder gives false instead of an exception.
            Assert.False(zip.AddFile(Path.Combine(_dir, "missing.zip"), "x", readOnly));
            Assert.False(zip.AddFolder(archive, Path.Combine(_dir, "no-folder")));

            using (ZipArchive read = ZipFile.OpenRead(archive))
            {
                // AddFolder stores paths relative to the given folder, without its own name.
                // Separators are normalised to '/' so the comparison works with either kind of
                // separator.
                Assert.Equal(new[] { "renamed.txt", "sub/deep.txt", "top.txt" },
                    read.Entries.Select(e => e.FullName.Replace('\\', '/')).OrderBy(n => n, StringComparer.Ordinal));
                using (var reader = new StreamReader(read.GetEntry("renamed.txt").Open()))
                    Assert.Equal("hello", reader.ReadToEnd());
            }
        }

        [Fact]
        public void RtfReportAndCoverAreFilledFromTheData()
        {
            using (var bitmap = new Bitmap(200, 100))
            {
                bitmap.SetResolution(96, 96);
                bitmap.Save(Path.Combine(_dir, "logo.png"));
            }
            MakeFile("data.xml", "<Report><Title>Offer {1} für Café</Title><Logo image=\"small\">logo.png</Logo>" +
                                 "<Items><Item><Name>Door</Name><Price>10</Price></Item><Item><Name>Wall</Name><Price>20</Price></Item></Items></Report>");
            // Each row pairs a key with a template path. The fourth argument of CreateRtf chooses
            // the report row: 0 uses "Report" and 1 uses "Report_1". Each Item element is rendered
            // through "Item", and "EUR" fills %Currency%.
            string[,] templates =
            {
                { "Report", MakeFile("report.rtf", @"{\rtf1\ansi %Title%\par %Logo%\par %Items%}") },
                { "Report_1", MakeFile("report1.rtf", @"{\rtf1\ansi Angebot: %Title%\par %Items%}") },
                { "Item", MakeFile("item.rtf", @"%Name%\tab %Price% %Currency%\par ") },
            };
            string output = Path.Combine(_dir, "out");
            IRTF rtf = new RTFClass();

            rtf.CreateRtf(output, Path.Combine(_dir, "data.xml"), templates, 0, 1.0, 5.0, "EUR");
            string report = File.ReadAllText(Path.Combine(output, "data.rtf"));
            Assert.StartsWith(@"{\rtf1\ansi Offer \{1\} f\u252?r Caf\u233?\par {\pict\pngblip\picw200\pich100\picwgoal566\pichgoal283 89504E47", report);
            Assert.EndsWith(@"Door\tab 10 EUR\par Wall\tab 20 EUR\par }", report);

            rtf.CreateRtf(output, Path.Combine(_dir, "data.xml"), templates, 1, 1.0, 5.0, "EUR");
            Assert.StartsWith(@"{\rtf1\ansi Angebot: Offer", File.ReadAllText(Path.Combine(output, "data.rtf")));

            rtf.CreatePrintQueueCover(output, Path.Combine(_dir, "data.xml"), templates, 0, 1.0, 5.0, Path.Combine(_dir, "plans.pdf"),
                MakeFile("cover.rtf", @"{\rtf1 %PdfFile%: %Title%}"));
            // The cover is named after the PDF with "_cover" added, and %PdfFile% receives the
            // PDF's file name only.
            Assert.Equal(@"{\rtf1 plans.pdf: Offer \{1\} f\u252?r Caf\u233?}", File.ReadAllText(Path.Combine(output, "plans_cover.rtf")));
        }

        [Fact]
        public void ScreenshotCoversTheWholeScreen()
        {
            string path = Path.Combine(_dir, "screen.png");
            new FullScreenshot().GetScreensshotOfAllMonitors(path);
            // VirtualScreen is the rectangle that spans all monitors, so the image must match its
            // full size.
            using (var image = Image.FromFile(path))
                Assert.Equal(SystemInformation.VirtualScreen.Size, image.Size);
        }

        [Fact]
        public void AppCheckGivesTheBuildId() => Assert.Equal("LT2027", new APPCheck().getID());

        [Fact]
        public void SetLogFileWritesTheMarker()
        {
            string log = Path.Combine(_dir, "net2.log");
            new ALFile().SetLogFile(log);
            // The marker line must be the last line of the log, ending with a line break.
            Assert.EndsWith("ERROR: Net2 log set" + Environment.NewLine, File.ReadAllText(log));
        }
    }
}
