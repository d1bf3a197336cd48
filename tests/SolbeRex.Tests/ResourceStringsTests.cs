/*
 * Loads a small PO file through DialogCaller.InitResourceStrings and reads entries back, both
 * through the caller and through the static DialogResources lookups. Those lookups hold whatever
 * was loaded last, so each test loads the same file again.
 */
using System.IO;
using DalneVio;
using ElnoDor;
using Xunit;

namespace SolbeRex.Tests
{
    public class ResourceStringsTests
    {
        private const string Po = @"# header
msgid """"
msgstr """"
""Content-Type: text/plain; charset=UTF-8\n""

#: dialogs
msgctxt ""DialogString:1157""
msgid ""Close""
msgstr ""Schlie\u00dfen""

msgctxt ""DialogString:11393""
msgid """"
""Insert above {0}?""
msgstr """"
""Oberhalb von {0} ""
""einf\""ugen?\n""
msgctxt ""MessageString:7""
msgid ""Untranslated""
msgstr """"

msgctxt ""Translat:Wall""
msgid ""Wall""
msgstr ""Wand""
";

        private static DialogCaller LoadPo()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Po.Replace("\\u00df", "\u00df"));
            DialogCaller caller = new DialogCaller();
            Assert.True(caller.InitResourceStrings(path, out string result));
            // The result text matches the four msgctxt entries.
            Assert.Equal("4", result);
            File.Delete(path);
            return caller;
        }

        [Fact]
        public void PoFileFeedsTheLookupsByIdAndKey()
        {
            DialogCaller caller = LoadPo();

            Assert.Equal("Schlie\u00dfen", DialogResources.GetDialogString(1157));
            Assert.Equal("Schlie\u00dfen", caller.GetResourceString("DialogString", 1157));
            Assert.Equal("Wand", caller.TranslateResourceString("Translat", "Wall"));
            Assert.Equal("Wand", DialogResources.GetTranslatString("Wall"));
        }

        [Fact]
        public void ContinuedLinesEscapesAndEmptyTranslations()
        {
            DialogCaller caller = LoadPo();

            // Continuation lines join, escapes are read, and an entry without a blank line before
            // the next msgctxt still ends there.
            Assert.Equal("Oberhalb von {0} einf\"ugen?\n", DialogResources.GetDialogString(11393));
            // An empty msgstr falls back to the English msgid.
            Assert.Equal("Untranslated", DialogResources.GetMessageString(7));
        }

        [Fact]
        public void MissingStringsGiveEmptyTextOrTheKey()
        {
            DialogCaller caller = LoadPo();

            // An unknown id, and a context that has no such id, both give empty text.
            Assert.Equal("", caller.GetResourceString("DialogString", 4));
            Assert.Equal("", caller.GetResourceString("PromptString", 1157));
            // A Translat key that is not in the file comes back unchanged.
            Assert.Equal("Roof", caller.TranslateResourceString("Translat", "Roof"));
        }

        [Fact]
        public void UnreadableFileIsReportedAndKeepsTheStrings()
        {
            DialogCaller caller = LoadPo();

            // A failed load returns false with a message, and the strings loaded before stay in
            // place.
            Assert.False(caller.InitResourceStrings(Path.Combine(Path.GetTempPath(), "no-such-dir", "x.po"), out string result));
            Assert.NotEmpty(result);
            Assert.Equal("Wand", DialogResources.GetTranslatString("Wall"));
        }
    }
}
