/*
 * Tests the project API of Application over RPC against host services that have the house project
 * loaded. The areas covered are views with their buildings and levels, element queries,
 * transactions, and errors the host refuses. One HostAndApplication fixture with one connection is
 * shared by the whole class. Each test's constructor reopens the house file, so changes made by an
 * earlier test do not carry over. Ids returns the matching element ids in the order the query
 * gives them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALIpcClient_2026;
using ALIpcClient_2026.DB;
using JaldaRaHost;
using Xunit;

// The host's JSON handler is one static hook: tests that start host services must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALIpcClient2026.Tests
{
    /// <summary>The stand-in host (all its services) on a channel of its own, and an Application connected to it.</summary>
    public sealed class HostAndApplication : IDisposable
    {
        private readonly List<IHostService> _services;
        public readonly Application App;

        public HostAndApplication()
        {
            string role = "rpc-test-" + Guid.NewGuid().ToString("N");
            // The host gets its own channel name and loads the house XML as its project.
            _services = Program.StartServices(new[] { "-ipc", role, "-project", QueryAndXmlTests.HouseXml });
            App = new Application(role, null, "Tests 1.0", () => "Stand-in", "house");
            // Connects with a 10 s timeout; the fixture fails if the host cannot be reached.
            Assert.True(App.Connect(10000));
        }

        public void Dispose()
        {
            // The application disconnects before the host services it talks to are stopped.
            App.Dispose();
            foreach (var service in _services)
                service.Stop();
        }
    }

    public class ProjectRpcTests : IClassFixture<HostAndApplication>
    {
        private readonly IProject _project;

        public ProjectRpcTests(HostAndApplication host)
        {
            _project = host.App.Project;
            Assert.True(_project.OpenProject(QueryAndXmlTests.HouseXml)); // every test starts from the file as it is
        }

        private int[] Ids(IQuery query, Func<ALIpcClient_2026.JaldaRaXP.DB.Query.QueryBuilder, ALIpcClient_2026.JaldaRaXP.DB.Query.QueryBuilder> where, int skip = 0, int take = 0)
        {
            // With take left at 0 all matches come back, as the multi-id results in these tests
            // show; skip drops that many from the front.
            return query.Execute(where(query.Builder()).Build(), skip, take).Elements.Select(e => e.ID).ToArray();
        }

        [Fact]
        public void ViewsCarryTheBuildingsAndLevelsOfTheProject()
        {
            Assert.Equal(1, _project.Views.Count);
            IView view = _project.Views.GetAt(0);
            // Looking a view up by id returns the very object held in the list.
            Assert.Same(view, _project.Views.GetById(new ViewId(1)));
            Assert.Equal("House", view.Name);
            Assert.Equal(ViewKind.ViewTop, view.Kind);
            Assert.True(view.LayerDefinition.UsesProjectDefinition);
            IBuilding building = view.Buildings.Single();
            Assert.Equal("Main house", building.Name);
            Assert.Equal(new[] { "Ground floor", "First floor" }, building.Levels.Select(l => l.Name));
            Assert.Equal(3.0, building.Levels.GetAt(1).Elevation);
            // An index past the two levels returns null instead of throwing.
            Assert.Null(building.Levels.GetAt(2));
        }

        [Fact]
        public void QueriesByKindAndPropertyRangeReturnTheMatchingIds()
        {
            // Width in [0.2, 2] matches wall 11 and window 21; the kind filter keeps only 11.
            Assert.Equal(new[] { 11 }, Ids(_project.Query, b => b.WhereKindIn(ElementKind.Wall).WherePropertyInRange("Width", 0.2, 2)));
            Assert.Equal(new[] { 11, 21 }, Ids(_project.Query, b => b.WherePropertyInRange("Width", 0.2, 2)));
            IQuery inView = _project.Views.GetAt(0).Query;
            // Walls and windows in the view are 11, 12 and 21; skip 1 drops 11.
            Assert.Equal(new[] { 12, 21 }, Ids(inView, b => b.WhereKindIn(ElementKind.Wall, ElementKind.Window), skip: 1));
            Assert.Equal(new[] { 21, 31 }, Ids(inView, b => b.WhereNot(n => n.WhereKindIn(ElementKind.Wall))));
            // Either condition is enough in an OR group; only 31 matches one of them.
            Assert.Equal(new[] { 31 }, Ids(inView, b => b.WhereGroupOr(o => o.WherePropertyContains("Maker", "Oak").WherePropertyEquals("Width", "9"))));
        }

        [Fact]
        public void CommittedChangesStayAndRolledBackOnesAreDropped()
        {
            Transaction tx = _project.Transactions.Begin("Thicker wall, no table");
            tx.Execute("Update", new { id = 12, properties = new { Width = "0.35" } });
            tx.Execute("Delete", new { id = 31 });
            CommitResponse commit = tx.Commit();
            Assert.True(commit.IsCommitted());
            Assert.Equal(new[] { 12 }, commit.ChangeSet.Modified.Select(e => e.Id));
            Assert.Equal(new[] { 31 }, commit.ChangeSet.Deleted.Select(e => e.Id));
            // Once committed, the transaction refuses further commands.
            Assert.Throws<InvalidOperationException>(() => tx.Execute("Delete", new { id = 11 }));
            // the legacy commands answer from the same project
            string xml = "";
            // The legacy properties command sees the width committed above.
            Assert.True(_project.Client.SendGetPropertiesCommand(ALIpcClient_2026.Variables.ItemIDArray.FromString("1:12"), true, out var props) && props.GetResult(ref xml));
            Assert.Equal("0.35", ALIpcClient_2026.XMLParse.TJaldaRaXP.FromXML(xml).GetGeneralValues().Single().PropertySets.Property_Set[0].Properties.Property[0].Value);

            Transaction undone = _project.Transactions.Begin("Thin wall");
            undone.Execute("Update", new { id = 11, properties = new { Width = "0.01" } });
            undone.Rollback();

            // 12 now has width 0.35, so it joins 11 and 21, which were the only matches before the
            // commit; 11 keeps its width because that change was rolled back.
            Assert.Equal(new[] { 11, 12, 21 }, Ids(_project.Query, b => b.WherePropertyInRange("Width", 0.2, 2)));
            // 31 was deleted above, so no element of kind Object is left.
            Assert.Empty(Ids(_project.Query, b => b.WhereKindIn(ElementKind.Object)));
        }

        [Fact]
        public void RefusedCommandsReachTheCallerAsErrorsWithTheHostsFailure()
        {
            Transaction tx = _project.Transactions.Begin("Bad");
            var e = Assert.Throws<InvalidOperationException>(() => tx.Execute("Delete", new { id = 99 }));
            // The host's failure reaches the caller as "Error [code]: message".
            Assert.Equal("Error [UnknownElement]: The project has no element 99.", e.Message);
            // Rolled back so no transaction is left open on the host.
            tx.Rollback();

            Assert.Throws<InvalidOperationException>(() => _project.Views.GetAt(0).Query.Execute(_project.Query.Builder().WhereLevel(1).Build()));
            // A path that does not exist is refused; the check below shows the open project is
            // still loaded.
            Assert.Throws<InvalidOperationException>(() => _project.OpenProject("/no/such/project.xml"));
            Assert.Equal(new[] { 11 }, Ids(_project.Query, b => b.WherePropertyEquals("Width", "0.30"))); // the open project stays
        }
    }
}
