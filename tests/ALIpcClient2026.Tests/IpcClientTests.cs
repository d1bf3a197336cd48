/*
 * Tests the 2024 and 2026 IPC clients against StandInHost, which starts every host service on a
 * channel name unique to each test. The tests read elements as JaldaRaXP XML, change them and send
 * them back. They also cover async commands whose answer comes on a later poll. Another case is a
 * host-sent command that reaches a registered callback, which calls back into the host before
 * answering. Failure when no host is connected or the host has gone is tested, along with the
 * filter XML and the element id string formats. StandInHost.WaitFor polls for conditions that
 * settle on another thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ALIpcClient_2026.DB;
using ALIpcClient_2026.FilterOptions;
using ALIpcClient_2026.XMLParse;
using JaldaRaHost;
using Xunit;
using Client2024 = ALIpcClient_2024.ALIpcClient;
using Command2024 = ALIpcClient_2024.ALServerCommandType;

namespace ALIpcClient2026.Tests
{
    /// <summary>The stand-in host (all its services) with its sample project, on a channel of its own.</summary>
    public sealed class StandInHost : IDisposable
    {
        private readonly List<IHostService> _services;
        /// <summary>
        /// A new GUID per host keeps each test on a channel no other host or leftover client uses.
        /// </summary>
        public readonly string Role = "ipc-test-" + Guid.NewGuid().ToString("N");

        public StandInHost()
        {
            _services = Program.StartServices(new[] { "-ipc", Role });
        }

        /// <summary>
        /// Single throws unless exactly one IPC service was started.
        /// </summary>
        public IpcHostService Ipc { get { return _services.OfType<IpcHostService>().Single(); } }

        public void Dispose()
        {
            foreach (var service in _services)
                service.Stop();
        }

        /// <summary>
        /// Polls every 20 ms for up to 10 s, then checks once more, so a condition that turns true
        /// at the last moment passes and a timeout fails the test.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(20);
            Assert.True(condition());
        }
    }

    public class IpcClientTests
    {
        private static TJaldaRaXP GetProperties(Client2024 client, string ids)
        {
            string xml = "";
            // Sent synchronously (true); both the send and reading the result must succeed before
            // the XML is parsed.
            Assert.True(client.SendCommand(Command2024.GET_ALL_PROPERTIES_FROM_XML, ids, true, out var result) && result.GetResult(ref xml));
            return TJaldaRaXP.FromXML(xml);
        }

        [Fact]
        public void Client2024_GetsTwoElementsChangesOneAndGetsItBackChanged()
        {
            using (var host = new StandInHost())
            {
                var client = new Client2024();
                try
                {
                    Assert.True(client.Connect(host.Role));
                    string pid = "";
                    // The answer is the host's process id, which equals this test process's id
                    // because the host services run in-process.
                    Assert.True(client.SendCommand(Command2024.START_JALDARA_XP_CLIENT, "4242", true, out var created) && created.GetResult(ref pid));
                    Assert.Equal(Process.GetCurrentProcess().Id.ToString(), pid);

                    // Ids are "file:element" pairs separated by spaces; element 3548 comes back
                    // first, so Wall[1] below is 3549.
                    TJaldaRaXP model = GetProperties(client, "1:3548 1:3549");
                    Assert.Equal(new[] { 3548, 3549 }, model.GetIdValues());
                    Assert.Equal("EI30", model.GetGeneralValues()[1].PropertySets.Property_Set[0].Properties.Property[0].Value);

                    // as 001's ChangeColor: mark modified, change, send the whole XML back
                    TxpWall wall = model.Walls.Wall[1];
                    wall.Operation = "modified";
                    wall.GeneralParams.Attributes.Color.R = 7;
                    wall.GeneralParams.Attributes.LayerName = "Fal – ő";
                    // The whole model goes back, 3548 included, but only the wall marked modified
                    // is changed: 3548 keeps its R of 200.
                    Assert.True(client.SendCommand(Command2024.ALTER_PROPERTIES_FROM_XML, model.ToXML(), true, out _));

                    TJaldaRaXP changed = GetProperties(client, "1:3549");
                    Assert.Equal(7, changed.GetGeneralValues().Single().Attributes.Color.R);
                    // The non-ASCII layer name must survive the XML round trip unchanged.
                    Assert.Equal("Fal – ő", changed.GetGeneralValues().Single().Attributes.LayerName);
                    Assert.Equal(200, GetProperties(client, "1:3548").GetGeneralValues().Single().Attributes.Color.R);

                    // an async command returns at once; its answer comes on a later poll
                    Assert.True(client.SendCommand(Command2024.START_COMMAND, "select", false, out var async));
                    StandInHost.WaitFor(async.IsFinished);
                    string message = null;
                    async.GetResult(ref message);
                    // "select" with no ids selects nothing, so the async answer reports 0.
                    Assert.Equal("0 element(s) selected", message);
                }
                finally
                {
                    // In finally, so the client disconnects before the enclosing using stops the
                    // host, even when an assertion fails.
                    client.Disconnect();
                    client.Dispose();
                }
            }
        }

        [Fact]
        public void Client2026_TypedHelpersAndTheCommandLog()
        {
            using (var host = new StandInHost())
            {
                var client = new ALIpcClient_2026.ALIpcClient();
                try
                {
                    // 2026 client: the second argument is a connect timeout in milliseconds.
                    Assert.True(client.Connect(host.Role, 5000));
                    string xml = "";
                    // The element is given in its GUID form; the host resolves it to element 8745.
                    var door = ALIpcClient_2026.Variables.ItemIDArray.FromString("1:6f1c2a3e-0b7d-4c55-9a1e-2d3f4b5c6d03");
                    Assert.True(client.SendGetPropertiesCommand(door, true, out var props) && props.GetResult(ref xml));
                    TJaldaRaXP model = TJaldaRaXP.FromXML(xml);
                    Assert.Equal(new[] { 8745 }, model.GetIdValues());

                    model.Doors.Door[0].Operation = "modified";
                    model.Doors.Door[0].GeneralParams.Attributes.LayerName = "Openings";
                    // The typed helper takes the model object itself instead of its XML.
                    Assert.True(client.SendSetPropertiesCommand(model, true, out _));
                    Assert.True(client.SendGetPropertiesCommand(door, true, out props) && props.GetResult(ref xml));
                    Assert.Equal("Openings", TJaldaRaXP.FromXML(xml).GetGeneralValues().Single().Attributes.LayerName);

                    // Sent async (false), so the result is read only after WaitFor sees it
                    // finished.
                    Assert.True(client.SendGetStylesCommand("wall", false, out var styles));
                    StandInHost.WaitFor(styles.IsFinished);
                    styles.GetResult(ref xml);
                    Assert.Equal(new[] { "Brick 30", "Concrete 20" }, TJaldaRaXP.FromXML(xml).Styles.Style.Select(s => s.Name));

                    string pid = "";
                    // The window handle 77 is just a value to pass; as with
                    // START_JALDARA_XP_CLIENT, the answer is the process id.
                    Assert.True(client.SendCreateAppWindowCommand(new IntPtr(77), true, out var window) && window.GetResult(ref pid));
                    Assert.Equal(Process.GetCurrentProcess().Id.ToString(), pid);

                    // A new GUID per run makes the log search below find this run's entry, not one
                    // from an earlier run.
                    string kernel = "echo " + Guid.NewGuid();
                    Assert.True(client.SendCommand(ALIpcClient_2026.ALServerCommandType.cKernelCommand, kernel, true, out _));
                    // The log file may sit in any folder below the SDK folder of the user's
                    // application data, so all subfolders are searched.
                    string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalvaRix", "JaldaRaXP2026", "SDK");
                    Assert.Contains(Directory.GetFiles(logs, "ipc_client.log", SearchOption.AllDirectories),
                        f => File.ReadAllText(f).Contains("\"command_parameters\": \"" + kernel + "\""));
                }
                finally
                {
                    client.Disconnect();
                    client.Dispose();
                }
            }
        }

        [Fact]
        public void HostCommandReachesTheCallbackWhichAsksBackAndItsResultGoesBack()
        {
            using (var host = new StandInHost())
            {
                var client = new Client2024();
                string received = null;
                // as 001's handler: an on_selection_changed handler that asks the host for the selected elements
                ALIpcClient_2024.IndirectClientFunction handler = (command, parameter, result) =>
                {
                    // Records what the host sent, to be checked after the host reports a result.
                    received = command + " " + parameter;
                    string xml = "";
                    // The callback calls back into the host over the same connection while it is
                    // still handling the host's command.
                    bool ok = client.SendCommand(Command2024.GET_ALL_PROPERTIES_FROM_XML, parameter, true, out var props) && props.GetResult(ref xml);
                    // The result string is the ids joined with commas, or "failed" if the call
                    // back did not succeed.
                    result.SetFinished(true, ok ? string.Join(",", TJaldaRaXP.FromXML(xml).GetIdValues()) : "failed");
                };
                // Only a raw function pointer is handed over, which does not keep the delegate
                // alive; the GC.KeepAlive in finally keeps it reachable until the client is
                // disconnected.
                client.RegisterIndirectCommandQueue(Marshal.GetFunctionPointerForDelegate(handler));
                try
                {
                    Assert.True(client.Connect(host.Role));
                    string message = "";
                    // Selecting two elements makes the host send on_selection_changed with those
                    // ids to the registered callback.
                    Assert.True(client.SendCommand(Command2024.START_COMMAND, "select 1:3548 1:8745", true, out var selected) && selected.GetResult(ref message));
                    Assert.Equal("2 element(s) selected", message);

                    StandInHost.WaitFor(() => host.Ipc.ClientResults.Count == 1);
                    Assert.Equal("on_selection_changed 1:3548 1:8745", received);
                    // The host has stored exactly one result: the ids read back by the callback.
                    Assert.Equal("3548,8745", host.Ipc.ClientResults.Values.Single());
                }
                finally
                {
                    client.Disconnect();
                    client.Dispose();
                    GC.KeepAlive(handler);
                }
            }
        }

        [Fact]
        public void NoHostOnTheChannelOrHostGone_CommandsFail()
        {
            var client = new ALIpcClient_2026.ALIpcClient();
            var client2024 = new Client2024();
            try
            {
                // No host listens on a fresh channel name, so the connect fails after its 300 ms
                // timeout.
                Assert.False(client.Connect("no-host-" + Guid.NewGuid().ToString("N"), 300));
                Assert.False(client.SendGetStylesCommand("wall", true, out var result));
                Assert.Null(result);
                // While not connected, the typed helper returns false with a null result, and
                // SendDirectCommand returns an empty string.
                Assert.Equal("", client.SendDirectCommand(ALIpcClient_2026.ALServerCommandType.cGetStyles, "wall", true));

                using (var host = new StandInHost())
                {
                    Assert.True(client.Connect(host.Role, 5000));
                    Assert.True(client.SendGetStylesCommand("slab", true, out result));
                    // SendDirectCommand returns the host's answer string itself rather than a
                    // result object.
                    Assert.Equal("Siker!!!", client.SendDirectCommand(ALIpcClient_2026.ALServerCommandType.cGetStyles, "slab", true));
                }
                // The host was stopped when its using ended, so the same client now fails.
                Assert.False(client.SendGetStylesCommand("slab", true, out result));

                using (var host = new StandInHost())
                    Assert.True(client2024.Connect(host.Role));
                // With its host gone, the 2024 client's direct command returns an empty string.
                Assert.Equal("", client2024.SendDirectCommand(Command2024.GET_ALL_PROPERTIES_FROM_XML, "1:3548", true));
            }
            finally
            {
                client.Disconnect();
                client.Dispose();
                client2024.Disconnect();
                client2024.Dispose();
            }
        }

        [Fact]
        public void FilterXmlRoundTrip()
        {
            var filters = new TFilters().AddFilterGroup(new TALItemFilterContainerItem("walls of floor 2")
                .AddFilter(TALItemOneFilter.TypeFilter("Wall"))
                .AddFilter(TALItemOneFilter.FloorFilter("2")));
            string xml = filters.ToXML();
            Assert.Contains("<Filters", xml);

            TFilters back = TFilters.FromXML(xml);
            Assert.Equal("walls of floor 2", back._ALItemFilterContainer.Item.Single()._FilterName);
            // Serializing the read-back object gives exactly the same XML as the first time.
            Assert.Equal(xml, back.ToXML());

            // read back empty, a list takes its first group and a group its first filter
            TFilters empty = TFilters.FromXML(new TFilters().ToXML()).AddFilterGroup(new TALItemFilterContainerItem("g"));
            // One group added to an empty read-back list gives a count of 1.
            Assert.Equal(1, empty._ALItemFilterContainer.Count);
            TFilters emptyGroup = TFilters.FromXML(empty.ToXML());
            emptyGroup._ALItemFilterContainer.Item[0].AddFilter(TALItemOneFilter.TypeFilter("Wall"));
            Assert.Equal(1, emptyGroup._ALItemFilterContainer.Item[0]._ALItemFilter.Count);
        }

        [Fact]
        public void AsyncResultIsSentOnce()
        {
            using (var host = new StandInHost())
            {
                var client = new Client2024();
                ALIpcClient_2024.IndirectClientFunction handler = (command, parameter, result) =>
                {
                    // Only the first SetFinished should reach the host; the second one is ignored.
                    result.SetFinished(true, "first");
                    result.SetFinished(true, "second");
                };
                client.RegisterIndirectCommandQueue(Marshal.GetFunctionPointerForDelegate(handler));
                try
                {
                    Assert.True(client.Connect(host.Role));
                    Assert.True(client.SendCommand(Command2024.START_COMMAND, "select 1:3548", true, out _));
                    StandInHost.WaitFor(() => host.Ipc.ClientResults.Count == 1);
                    // The extra 300 ms gives a second answer time to arrive before checking that
                    // only "first" was stored.
                    Thread.Sleep(300);
                    Assert.Equal("first", host.Ipc.ClientResults.Values.Single());
                }
                finally
                {
                    client.Disconnect();
                    client.Dispose();
                    GC.KeepAlive(handler);
                }
            }
        }

        [Fact]
        public void ElementIdStrings()
        {
            const string guid = "6f1c2a3e-0b7d-4c55-9a1e-2d3f4b5c6d03";
            var ids = new ALIpcClient_2024.Variables.ItemIDArray();
            // Each entry is "file:element"; the part after the colon is a number or a GUID, which
            // goes into ID or GUID.
            Assert.True(ids.FromStream("15:3548 3:" + guid));
            Assert.Equal(new[] { 15, 3 }, ids._list.Select(i => i.MetFileID));
            Assert.Equal(3548, ids._list[0].ID);
            Assert.Equal(guid, ids._list[1].GUID);
            // ToStream writes the entries back in the same order and form.
            Assert.Equal("15:3548 3:" + guid, ids.ToStream());

            // An entry without a colon makes the 2024 FromStream return false, while the 2026
            // FromString throws ArgumentException.
            Assert.False(ids.FromStream("15:3548 3548"));
            Assert.Throws<ArgumentException>(() => ALIpcClient_2026.Variables.ItemIDArray.FromString("3548"));
            // An empty array written out and read back has an empty list.
            Assert.Empty(ALIpcClient_2026.Variables.ItemIDArray.FromString(new ALIpcClient_2026.Variables.ItemIDArray().ToStream())._list);

            var element = new ElementID();
            // ElementID uses "view;element", separated by a semicolon; 3 becomes ViewId(3) and the
            // two compare equal by value.
            element.FromString("3;12");
            Assert.Equal(new ElementID(new ALIpcClient_2026.ViewId(3), 12), element);
            Assert.Equal("3;12", element.ToString());
        }
    }
}
