// Stand-in for the CAD host's JSON commands (sent in cGeneralRPCCall): it answers OpenProject, GetViews, GetViewGraph,
// ExecuteQuery and the transaction commands from the JaldaRaXP project file that it has loaded, and answers ok:false
// with a failure for what it cannot do. It works on the project that IpcHostService has loaded ("-project <file>",
// else SampleProject.xml, or the file of OpenProject), so that the legacy and the JSON commands see each other's
// changes. The project shows as one view (id 1) holding all of its buildings and levels.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ALIpcClient_2026.Variables;
using ALIpcClient_2026.XMLParse;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JaldaRaHost
{
    public class ProjectRpcService : IHostService
    {
        private const int ProjectViewId = 1;
        private readonly Dictionary<int, List<JObject>> _transactions = new Dictionary<int, List<JObject>>();
        private int _lastTxId;
        private IpcHostService _host;

        /// <summary>The host's project as the typed model, read again for each request.</summary>
        private TJaldaRaXP _model;

        public void Start(string[] args)
        {
            IpcHostService.GeneralRpcHandler = Handle;
        }

        public void Stop() { }

        private sealed class Refusal : Exception
        {
            public readonly string Code;
            public Refusal(string code, string message) : base(message) { Code = code; }
        }

        /// <summary>Answers one JSON request on the host's project with the JSON envelope {meta, ok, cmd, error, failures, payload}.</summary>
        public string Handle(IpcHostService host, string request)
        {
            var watch = Stopwatch.StartNew();
            JObject req = null;
            JToken payload = null;
            string error = null, code = null;
            try
            {
                req = JObject.Parse(request);
                _host = host;
                _model = TJaldaRaXP.FromXML(host.Model.ToString());
                payload = Run((string)req["cmd"], req["payload"] as JObject ?? new JObject());
            }
            catch (Refusal e) { error = e.Message; code = e.Code; }
            catch (Exception e) { error = e.Message; code = e is JsonException ? "BadRequest" : "Failed"; }

            var meta = req?["meta"] as JObject;
            return new JObject
            {
                ["meta"] = new JObject
                {
                    ["correlationId"] = meta?["correlationId"] ?? "",
                    ["sequence"] = meta?["sequence"] ?? 0,
                    ["timestampUtc"] = DateTime.UtcNow.ToString("o"),
                    ["durationMs"] = (int)watch.ElapsedMilliseconds
                },
                ["ok"] = error == null,
                ["cmd"] = req?["cmd"],
                ["error"] = error,
                ["failures"] = error == null ? null : new JArray(new JObject { ["severity"] = 2, ["code"] = code, ["message"] = error }),
                ["payload"] = payload
            }.ToString(Formatting.None);
        }

        private JToken Run(string cmd, JObject p)
        {
            switch (cmd)
            {
                case "OpenProject":
                    if (p["options"]?["save"]?.Type == JTokenType.Boolean && (bool)p["options"]["save"])
                        _host.Model.Save(_host.ProjectPath);
                    Open((string)p["filePath"]);
                    return new JObject { ["result"] = true };
                case "GetViews":
                    return new JObject { ["views"] = new JArray(ViewJson()) };
                case "GetViewGraph":
                    RequireView((int?)p["viewId"]);
                    return new JObject
                    {
                        ["view"] = ViewJson(),
                        ["layerDefinition"] = new JObject { ["usesProjectDefinition"] = true },
                        ["buildings"] = new JArray((_model.Buildings?.Building ?? new TxpBuilding[0]).Select(b => new JObject
                        {
                            ["id"] = b.Identifier,
                            ["name"] = b.Name,
                            ["levels"] = new JArray((b.Floors?.Floor ?? new TxpFloor[0]).Select(f => new JObject
                            {
                                ["id"] = f.Level,
                                ["name"] = f.Name,
                                ["elevation"] = f.ElevationSpecified ? f.Elevation : (double?)null
                            }))
                        }))
                    };
                case "ExecuteQuery":
                    return Query(p);
                case "BeginTransaction":
                    _transactions[++_lastTxId] = new List<JObject>();
                    return new JObject { ["txId"] = _lastTxId };
                case "Execute":
                    var ops = Transaction(p);
                    Check(p, ops);
                    ops.Add(p);
                    return new JObject { ["status"] = "Ok" };
                case "Commit":
                    return Commit(p);
                case "Rollback":
                    Transaction(p);
                    _transactions.Remove((int)p["txId"]);
                    return new JObject { ["result"] = "RolledBack" };
                default:
                    throw new Refusal("UnknownCommand", "The host has no command " + cmd + ".");
            }
        }

        private void Open(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new Refusal("FileNotFound", "Project file not found: " + path);
            if (TJaldaRaXP.FromXML(File.ReadAllText(path)) == null)
                throw new Refusal("NoProject", "The file holds no project: " + path);
            _host.Open(path);
            _transactions.Clear();
        }

        private void RequireView(int? viewId)
        {
            if (viewId != ProjectViewId)
                throw new Refusal("UnknownView", "The project has no view " + viewId + ".");
        }

        private JObject ViewJson()
        {
            return new JObject
            {
                ["id"] = ProjectViewId,
                ["name"] = _model.ProjectProperties?.ProjName ?? Path.GetFileNameWithoutExtension(_host.ProjectPath),
                ["kind"] = 0 // ViewTop
            };
        }

        /// <summary>Every element of the project: its ID and its general part (kind, property sets).</summary>
        private List<KeyValuePair<int, TGeneralParams>> Elements()
        {
            return _model.GetIdValues().Zip(_model.GetGeneralValues(), (id, gp) => new KeyValuePair<int, TGeneralParams>(id, gp)).ToList();
        }

        private static IEnumerable<TxpProperty> Properties(TGeneralParams gp, string name)
        {
            return (gp?.PropertySets?.Property_Set ?? new TxpPropertySet[0])
                .SelectMany(s => s.Properties?.Property ?? new TxpProperty[0])
                .Where(x => x.Name == name);
        }

        private JObject Query(JObject p)
        {
            var scope = p["scope"] as JObject;
            if (scope?["inView"] != null)
                RequireView((int?)scope["inView"]);
            var kinds = scope?["viewKinds"] as JArray;
            var filter = p["filter"] as JObject ?? throw new Refusal("BadFilter", "The query has no filter.");
            var found = kinds != null && !kinds.Values<int>().Contains(0)
                ? new List<int>()
                : Elements().Where(e => Matches(filter, e.Value)).Select(e => e.Key).ToList();

            int skip = (int?)p["paging"]?["skip"] ?? 0, take = (int?)p["paging"]?["take"] ?? 0;
            var page = found.Skip(skip).Take(take > 0 ? take : int.MaxValue);
            return new JObject { ["ids"] = new JArray(page.Select(id => new JObject { ["viewId"] = ProjectViewId, ["Id"] = id })) };
        }

        private static bool Matches(JObject f, TGeneralParams gp)
        {
            var values = Properties(gp, (string)f["name"]).Select(x => x.Value);
            switch ((string)f["type"])
            {
                case "And": return f["children"].Children<JObject>().All(c => Matches(c, gp));
                case "Or": return f["children"].Children<JObject>().Any(c => Matches(c, gp));
                case "Not": return !Matches((JObject)f["child"], gp);
                case "KindIn": return f["kinds"].Values<int>().Contains(gp?.PrimitiveType ?? 0);
                case "PropertyInRange":
                    return values.Any(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
                                           && d >= (double)f["min"] && d <= (double)f["max"]);
                case "PropertyEquals": return values.Any(v => v == (string)f["value"]);
                case "PropertyContains": return values.Any(v => v != null && v.Contains((string)f["value"]));
                case "BuildingEquals":
                case "LevelEquals":
                    throw new Refusal("NotSupported", "The project file does not tell on which building or level an element stands.");
                default:
                    throw new Refusal("BadFilter", "Unknown filter type " + f["type"] + ".");
            }
        }

        private List<JObject> Transaction(JObject p)
        {
            if (p["txId"]?.Type != JTokenType.Integer || !_transactions.TryGetValue((int)p["txId"], out var ops))
                throw new Refusal("UnknownTransaction", "No open transaction " + p["txId"] + ".");
            return ops;
        }

        /// <summary>Checks an operation before it is kept: Update {id, properties:{name:value}} and Delete {id} of an element that is there.</summary>
        private void Check(JObject p, List<JObject> ops)
        {
            string op = (string)p["op"];
            if (op != "Update" && op != "Delete")
                throw new Refusal("NotSupported", "The host cannot " + op + " elements.");
            int id = (int?)p["args"]?["id"] ?? 0;
            var element = Elements().Where(e => e.Key == id).Select(e => e.Value).FirstOrDefault();
            if (element == null || ops.Any(o => (string)o["op"] == "Delete" && (int)o["args"]["id"] == id))
                throw new Refusal("UnknownElement", "The project has no element " + id + ".");
            if (op == "Update")
                foreach (var name in ((p["args"]["properties"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>()).Select(x => x.Name))
                    if (!Properties(element, name).Any())
                        throw new Refusal("UnknownProperty", "Element " + id + " has no property " + name + ".");
        }

        private JObject Commit(JObject p)
        {
            var ops = Transaction(p);
            _transactions.Remove((int)p["txId"]);
            var ids = ops.Select(o => (int)o["args"]["id"]).ToList();
            var elements = Elements();
            bool committed = ids.All(id => elements.Any(e => e.Key == id)); // another commit may have deleted one meanwhile
            if (committed)
                foreach (var o in ops)
                {
                    XElement element = _host.FindElement(new ItemID(0, (int)o["args"]["id"]));
                    if ((string)o["op"] == "Delete")
                    {
                        element.Parent.SetAttributeValue("Count", element.Parent.Elements().Count() - 1);
                        element.Remove();
                    }
                    else
                        foreach (var x in (o["args"]["properties"] as JObject ?? new JObject()).Properties())
                            foreach (var property in element.Elements("GeneralParams").Elements("PropertySets").Elements("Property_Set")
                                         .Elements("Properties").Elements("Property").Where(e => (string)e.Attribute("Name") == x.Name))
                                property.SetAttributeValue("Value", (string)x.Value);
                }

            var deleted = committed ? ops.Where(o => (string)o["op"] == "Delete").Select(o => (int)o["args"]["id"]).ToList() : new List<int>();
            var modified = committed ? ids.Except(deleted).Distinct() : new int[0];
            Func<IEnumerable<int>, JArray> idList = list => new JArray(list.Select(id => new JObject { ["viewId"] = ProjectViewId, ["Id"] = id }));
            return new JObject
            {
                ["result"] = committed ? "Committed" : "Aborted",
                ["changeSet"] = new JObject { ["created"] = new JArray(), ["modified"] = idList(modified), ["deleted"] = idList(deleted) }
            };
        }
    }
}
