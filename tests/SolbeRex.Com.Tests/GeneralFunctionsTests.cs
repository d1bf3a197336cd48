/*
 * Drives IGeneralFunctions against the local WebServer that the shared StandIn fixture points the
 * API base settings at, and checks each answer by JSON fragments in the out text. Lookup calls
 * return true with the response body. Paging and filter arguments show up as offset, count and
 * totalCount, or as entries left out. A query that the server answers with an error returns false
 * and empty text. Vectorize jobs are started, polled through WaitForJob until finished, and judged
 * by the DXF file they write.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ElnoDor;
using Xunit;

namespace SolbeRex.Com.Tests
{
    /// <summary>
    /// Joining the collection gives these tests the one StandIn instance, created before the first
    /// of them runs, and xUnit does not run tests of one collection in parallel.
    /// </summary>
    [Collection("stand-in")]
    public class GeneralFunctionsTests
    {
        const string Elements = "https://identifier.example.org/uri/standin/elements/1.0";
        readonly IGeneralFunctions _functions = new GeneralFunctions();

        /// <summary>
        /// The fixture is taken only so that xUnit creates it; it is not stored, because the
        /// settings it writes are process-wide environment variables.
        /// </summary>
        public GeneralFunctionsTests(StandIn standIn) { }

        [Fact]
        public void Dictionaries_LeaveTestDictionariesOutUnlessAsked()
        {
            // With the second argument false the list has the elements dictionary but no URI
            // containing /trial/; the call at 28 passes true and gets them.
            Assert.True(_functions.bSDD_API_GetDictionary(null, false, -1, -1, out string response));
            Assert.Contains(Elements, response);
            Assert.DoesNotContain("/trial/", response);

            Assert.True(_functions.bSDD_API_GetDictionary(null, true, -1, -1, out response));
            Assert.Contains("/trial/", response);

            // Offset 1 and count 1 come back in the response's paging fields.
            Assert.True(_functions.bSDD_API_GetDictionary(null, true, 1, 1, out response));
            Assert.Contains("\"offset\":1,\"count\":1", response);
        }

        [Fact]
        public void DictionaryProperties_AreSearchedAndPaged()
        {
            Assert.True(_functions.bSDD_API_GetDictionaryProperties(Elements, "fire", 0, 10, "EN", out string response));
            Assert.Contains("\"code\":\"FireRating\"", response);
            Assert.DoesNotContain("\"code\":\"Width\"", response);

            Assert.True(_functions.bSDD_API_GetDictionaryProperties(Elements, null, 1, 1, null, out response));
            // With no search text nothing is filtered, so totalCount counts all three properties,
            // while offset 1 and count 1 return just the second one.
            Assert.Contains("\"totalCount\":3,\"offset\":1,\"count\":1", response);
        }

        [Fact]
        public void DictionaryClasses_AreFilteredAndNested()
        {
            Assert.True(_functions.bSDD_API_GetDictionaryClasses(Elements, false, null, null, "IfcCurtainWall", -1, -1, null, out string response));
            Assert.Contains("\"code\":\"CurtainWall\"", response);
            Assert.DoesNotContain("\"code\":\"Wall\"", response);

            Assert.True(_functions.bSDD_API_GetDictionaryClasses(Elements, true, "Class", null, null, -1, -1, null, out response));
            // The regex needs CurtainWall inside the first childClasses array after Wall, because
            // [^\]]* cannot pass that array's closing bracket, so the class must be nested under
            // its parent rather than listed beside it.
            Assert.Matches("\"code\":\"Wall\".*\"childClasses\":\\[\\{[^\\]]*\"code\":\"CurtainWall\"", response);
            Assert.DoesNotContain("Concrete", response);
        }

        [Fact]
        public void Class_BringsWhatIsAskedFor()
        {
            // Of the three flags only the middle one is true, and the answer carries child class
            // references but no class properties.
            Assert.True(_functions.bSDD_API_GetClass(Elements + "/class/Wall", false, true, false, null, out string response));
            Assert.Contains("\"childClassReferences\":[{\"uri\":", response);
            Assert.DoesNotContain("classProperties", response);
        }

        [Fact]
        public void ClassProperties_AreFilteredByPropertySet()
        {
            // Naming Pset_WallCommon keeps two properties and drops those of other property sets.
            Assert.True(_functions.bSDD_API_GetClassProprties(Elements + "/class/Wall", "Pset_WallCommon", null, null, -1, -1, null, out string response));
            Assert.Contains("\"totalCount\":2", response);
            Assert.DoesNotContain("Qto_WallBaseQuantities", response);
        }

        [Fact]
        public void PropertyAndPropertyValue_AreFoundByUri()
        {
            Assert.True(_functions.bSDD_API_GetProperty(Elements + "/prop/Width", "EN", out string response));
            Assert.Contains("\"dataType\":\"Real\"", response);

            Assert.True(_functions.bSDD_API_GetPropertyValue(Elements + "/prop/FireRating/value/EI60", null, out response));
            Assert.Contains("\"value\":\"EI 60\"", response);
        }

        [Fact]
        public void TextSearch_KeepsToTheTypeAndDictionaries()
        {
            Assert.True(_functions.bSDD_API_SearchText("wall", "Class", Elements, out string response));
            Assert.Contains("CurtainWall", response);
            Assert.DoesNotContain("Partition", response);
            Assert.Contains("\"properties\":[]", response);
        }

        [Fact]
        public void Query_AnsweredWithAnError_GivesFalseAndNoText()
        {
            // A failed query sets the out text to an empty string, not null.
            Assert.False(_functions.bSDD_API_GetClass(Elements + "/class/Nothing", true, false, false, null, out string response));
            Assert.Equal("", response);
        }

        /// <summary>
        /// Polls every 50 ms for up to 30 seconds and returns true once the job reports finished,
        /// passing on that call's success and error. The out values are set again after the loop
        /// because they must also be assigned on the timeout path.
        /// </summary>
        static bool WaitForJob(IGeneralFunctions functions, string id, out bool success, out string error)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                if (functions.VectorizerAI_API_IsVectorizeFinished(id, out success, out error))
                    return true;
                Thread.Sleep(50);
            }
            success = false;
            error = null;
            return false;
        }

        [Fact]
        public void Vectorize_WritesTheOutlineAsDxf_AndAMissingImageFailsOnlyItsJob()
        {
            // A unique temp name keeps runs apart; the finally block deletes it, and File.Delete
            // does not throw when no file was written.
            string dxf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            try
            {
                // Starting a job on an image that does not exist still returns true; the failure
                // only comes back through that job's error.
                Assert.True(_functions.VectorizerAI_API_StartVectorize("/nowhere/missing.png", dxf, "id:secret", out string missing));
                Assert.True(_functions.VectorizerAI_API_StartVectorize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "shape.png"), dxf, "id:secret", out string id));

                Assert.True(WaitForJob(_functions, missing, out bool success, out string error));
                Assert.False(success);
                Assert.Contains("missing.png", error);

                Assert.True(WaitForJob(_functions, id, out success, out error));
                Assert.True(success, error);
                string text = File.ReadAllText(dxf);
                // Two dark rectangles (columns 3-8, rows 2-6 and 11-13, 8-10 of a 16 x 12 image): four lines each.
                Assert.Equal(8, Regex.Matches(text, "^LINE$", RegexOptions.Multiline).Count);
                // In DXF group codes, 8 is the layer, 10/20/30 the start point and 11/21 the end,
                // so this is a line from (3, 10) to (9, 10). x runs from column 3 to one past
                // column 8, and y is 12 - 2, the top of row 2 counted up from the bottom of the
                // 12-row image.
                Assert.Contains("0\nLINE\n8\n0\n10\n3\n20\n10\n30\n0\n11\n9\n21\n10\n", text);
                Assert.EndsWith("EOF\n", text);
                // Once its result has been read, the id no longer reports as finished.
                Assert.False(_functions.VectorizerAI_API_IsVectorizeFinished(id, out _, out _));
            }
            finally
            {
                File.Delete(dxf);
            }
        }

        [Fact]
        public void DeepLTranslate_AnswersTheTranslation()
        {
            // The response is the server's JSON body, as returned.
            Assert.True(_functions.DeepLTranslate("Hello world", "de", true, "key:fx", out string response));
            Assert.Equal("{\"translations\":[{\"detected_source_language\":\"EN\",\"text\":\"[DE] Hello world\"}]}", response);

            // With an empty key the call returns false.
            Assert.False(_functions.DeepLTranslate("Hello", "de", false, "", out response));
        }

        [Fact]
        public void GetID_NamesThisYearsBuild()
        {
            // The id is compared as a literal string.
            Assert.Equal("LT2027", new APPCheck().getID());
        }
    }
}
