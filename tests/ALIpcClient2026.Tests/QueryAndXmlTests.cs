/*
 * Tests the query builder and serializer, and the project XML round trip. The builder chains
 * conditions into an And tree, and Build turns that tree into a query. The serializer writes the
 * tree as versioned JSON, or writes a single node as one filter object. The project parser reads
 * House.xml, writes it back out and reads the result again.
 */
using System;
using System.IO;
using System.Linq;
using ALIpcClient_2026.DB;
using ALIpcClient_2026.JaldaRaXP.DB.Query;
using ALIpcClient_2026.XMLParse;
using Xunit;

namespace ALIpcClient2026.Tests
{
    public class QueryAndXmlTests
    {
        /// <summary>
        /// The path is resolved against the run folder, so the Data folder must be copied next to
        /// the test assembly.
        /// </summary>
        internal static readonly string HouseXml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "House.xml");

        [Fact]
        public void QueryTreeSerializesToTheFilterJson()
        {
            var expr = QueryBuilder.New()
                .WhereKindIn(ElementKind.Wall, ElementKind.Window)
                .WhereGroupOr(g => g.WherePropertyInRange("Width", 0.2, 2).WherePropertyContains("Maker", "Oak"))
                .WhereNot(n => n.WhereLevel(1))
                .Build();

            // Top-level conditions become children of one And node. Element kinds are written as
            // numbers (Wall as 27, Window as 21), and a whole-number bound is written as 2.0.
            Assert.Equal("{\"version\":1,\"query\":{\"type\":\"And\",\"children\":["
                + "{\"type\":\"KindIn\",\"kinds\":[27,21]},"
                + "{\"type\":\"Or\",\"children\":[{\"type\":\"PropertyInRange\",\"name\":\"Width\",\"min\":0.2,\"max\":2.0},"
                + "{\"type\":\"PropertyContains\",\"name\":\"Maker\",\"value\":\"Oak\"}]},"
                + "{\"type\":\"Not\",\"child\":{\"type\":\"LevelEquals\",\"levelId\":1}}]}}",
                QuerySerializer.ToJson(expr));
        }

        [Fact]
        public void OneConditionIsTheRootAndAnEmptyQueryIsRefused()
        {
            var dto = QuerySerializer.ToFilterDto(QueryBuilder.New().WhereBuilding(4).Build().Root);
            Assert.Equal("BuildingEquals", dto.Type);
            Assert.Equal(4, dto.BuildingId);
            // Building with no condition, or adding a group with none, throws instead of giving an
            // empty filter.
            Assert.Throws<InvalidOperationException>(() => QueryBuilder.New().Build());
            Assert.Throws<InvalidOperationException>(() => QueryBuilder.New().WhereGroupOr(g => { }));
        }

        [Fact]
        public void ABuiltQueryStaysAsTheBuilderGoesOn()
        {
            var builder = QueryBuilder.New().WhereKindIn(ElementKind.Wall).WhereLevel(1);
            QueryExpression first = builder.Build();
            // Conditions added after Build must leave the earlier query with its two children, so
            // Build cannot share the builder's list.
            builder.WhereBuilding(2);
            Assert.Equal(2, ((AndFilter)first.Root).Children.Count);
        }

        [Fact]
        public void ProjectFileRoundTripsThroughTJaldaRaXP()
        {
            var first = TJaldaRaXP.FromXML(File.ReadAllText(HouseXml));
            // Values are checked on the re-parsed copy, so anything that ToXML drops or changes
            // makes an assertion here fail.
            var again = TJaldaRaXP.FromXML(first.ToXML());

            Assert.Equal(new[] { 11, 12, 21, 31 }, again.GetIdValues());
            // There is one general entry per element, in the same order as the ids above.
            Assert.Equal(new[] { 27, 27, 21, 29 }, again.GetGeneralValues().Select(g => g.PrimitiveType));
            var wall = again.Walls.Wall[0].GeneralParams;
            Assert.Equal("w-11", wall.GUID);
            Assert.Equal(20, wall.Attributes.Color.G);
            Assert.Equal("Walls", wall.Attributes.LayerName);
            Assert.Equal("0.30", wall.PropertySets.Property_Set[0].Properties.Property[0].Value);
            Assert.Equal("Oak table", again.Objects.Object[0].GeneralParams.PropertySets.Property_Set[0].Properties.Property[0].Value);
            Assert.Equal(new[] { "Ground floor", "First floor" }, again.Buildings.Building[0].Floors.Floor.Select(f => f.Name));
            Assert.Equal(3.0, again.Buildings.Building[0].Floors.Floor[1].Elevation);
            Assert.Equal("House", again.ProjectProperties.ProjName);
        }
    }
}
