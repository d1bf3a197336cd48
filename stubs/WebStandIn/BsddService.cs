// Stand-in for the building-data dictionary server that 005's ZalteRo.bSDD_API queries: it answers the eight GET
// queries from the small dictionary file Data/bsdd.json (embedded), filtering by the query's parameters and
// paging with Offset/Limit. An unknown Uri gets 404, a missing one 400. The answers are JSON in the file's shape.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace WebStandIn
{
    public sealed class BsddService : IWebService
    {
        private readonly XElement _data;

        public BsddService()
        {
            var assembly = typeof(BsddService).Assembly;
            using (var stream = assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().First(n => n.EndsWith("bsdd.json"))))
                _data = JsonXml.Load(stream);
        }

        private IEnumerable<XElement> Dictionaries => _data.Element("dictionaries").Elements();

        private IEnumerable<(XElement Dictionary, XElement Class)> Classes =>
            Dictionaries.SelectMany(d => d.Element("classes").Elements().Select(c => (d, c)));

        private IEnumerable<(XElement Dictionary, XElement Property)> Properties =>
            Dictionaries.SelectMany(d => d.Element("properties").Elements().Select(p => (d, p)));

        private static string Text(XElement e, string name) => (string)e.Element(name) ?? "";

        private static bool Contains(XElement e, string text, params string[] fields) =>
            string.IsNullOrEmpty(text) || fields.Any(f => Text(e, f).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);

        private static bool Flag(HttpListenerContext c, string name) => string.Equals(c.Request.QueryString[name], "true", StringComparison.OrdinalIgnoreCase);

        /// <summary>A copy of the element without the named members.</summary>
        private static XElement Without(XElement e, params string[] names)
        {
            var copy = new XElement(e);
            copy.Elements().Where(x => names.Contains(x.Name.LocalName)).Remove();
            return copy;
        }

        /// <summary>A copy of the element with more members.</summary>
        private static XElement With(XElement e, params object[] members)
        {
            var copy = new XElement(e);
            copy.Add(members);
            return copy;
        }

        /// <summary>The items of one page (Offset, Limit) as array `name`, with totalCount, offset and count.</summary>
        private static object[] Page(HttpListenerContext c, string name, IEnumerable<XElement> items)
        {
            var all = items.ToList();
            int offset = int.TryParse(c.Request.QueryString["Offset"], out int o) ? o : 0;
            int limit = int.TryParse(c.Request.QueryString["Limit"], out int l) ? l : 100;
            var page = all.Skip(offset).Take(limit).ToList();
            return new object[] { JsonXml.Array(name, page), JsonXml.Number("totalCount", all.Count), JsonXml.Number("offset", offset), JsonXml.Number("count", page.Count) };
        }

        /// <summary>The element whose uri is the query's `parameter`; replies 400 or 404 and gives null when there is none.</summary>
        private static T Find<T>(HttpListenerContext c, string parameter, IEnumerable<T> items, Func<T, XElement> element)
        {
            string uri = c.Request.QueryString[parameter];
            if (string.IsNullOrEmpty(uri))
            {
                WebServer.Reply(c, 400, "{\"error\":\"" + parameter + " is required\"}");
                return default;
            }
            foreach (var item in items)
                if (string.Equals(Text(element(item), "uri"), uri, StringComparison.OrdinalIgnoreCase))
                    return item;
            WebServer.Reply(c, 404, "{\"error\":\"" + parameter + " not found\"}");
            return default;
        }

        public void Register(WebServer server)
        {
            server.Map("GET", "/api/Dictionary/v1", (c, m) =>
            {
                string uri = c.Request.QueryString["Uri"];
                var found = Dictionaries.Where(d => (Flag(c, "IncludeTestDictionaries") || !(bool)d.Element("isTestDictionary"))
                                                    && (string.IsNullOrEmpty(uri) || string.Equals(Text(d, "uri"), uri, StringComparison.OrdinalIgnoreCase)));
                JsonXml.Reply(c, JsonXml.Object(Page(c, "dictionaries", found.Select(d => Without(d, "classes", "properties")))));
            });
            server.Map("GET", "/api/Dictionary/v1/Properties", (c, m) =>
            {
                var dictionary = Find(c, "Uri", Dictionaries, d => d);
                if (dictionary == null)
                    return;
                var found = dictionary.Element("properties").Elements().Where(p => Contains(p, c.Request.QueryString["SearchText"], "code", "name"));
                JsonXml.Reply(c, With(Without(dictionary, "classes", "properties"), Page(c, "properties", found)));
            });
            server.Map("GET", "/api/Dictionary/v1/Classes", (c, m) =>
            {
                var dictionary = Find(c, "Uri", Dictionaries, d => d);
                if (dictionary == null)
                    return;
                var q = c.Request.QueryString;
                var all = dictionary.Element("classes").Elements().Select(x => Without(x, "classProperties", "classRelations")).ToList();
                var found = all.Where(x => (string.IsNullOrEmpty(q["ClassType"]) || string.Equals(Text(x, "classType"), q["ClassType"], StringComparison.OrdinalIgnoreCase))
                                           && Contains(x, q["SearchText"], "code", "name")
                                           && (string.IsNullOrEmpty(q["RelatedIfcEntity"]) || x.Element("relatedIfcEntityNames").Elements().Any(e => string.Equals(e.Value, q["RelatedIfcEntity"], StringComparison.OrdinalIgnoreCase))));
                if (Flag(c, "UseNestedClasses"))
                {
                    // Top classes only, each with its children nested (the filters apply to the top classes).
                    XElement Nest(XElement x) => With(x, JsonXml.Array("childClasses", all.Where(ch => Text(ch, "parentClassCode") == Text(x, "code")).Select(Nest)));
                    found = found.Where(x => Text(x, "parentClassCode") == "").Select(Nest);
                }
                JsonXml.Reply(c, With(Without(dictionary, "classes", "properties"), Page(c, "classes", found)));
            });
            server.Map("GET", "/api/Class/v1", (c, m) =>
            {
                var (dictionary, cls) = Find(c, "Uri", Classes, x => x.Class);
                if (cls == null)
                    return;
                var answer = Without(cls, "classProperties", "classRelations");
                answer.Add(JsonXml.String("dictionaryUri", Text(dictionary, "uri")));
                if (Flag(c, "IncludeClassProperties"))
                    answer.Add(new XElement(cls.Element("classProperties")));
                if (Flag(c, "IncludeChildClassReferences"))
                    answer.Add(JsonXml.Array("childClassReferences", dictionary.Element("classes").Elements()
                        .Where(ch => Text(ch, "parentClassCode") == Text(cls, "code"))
                        .Select(ch => JsonXml.Object(JsonXml.String("uri", Text(ch, "uri")), JsonXml.String("code", Text(ch, "code")), JsonXml.String("name", Text(ch, "name"))))));
                if (Flag(c, "IncludeClassRelations"))
                    answer.Add(cls.Element("classRelations") != null ? new XElement(cls.Element("classRelations")) : JsonXml.Array("classRelations", new XElement[0]));
                JsonXml.Reply(c, answer);
            });
            server.Map("GET", "/api/Class/Properties/v1", (c, m) =>
            {
                var (_, cls) = Find(c, "ClassUri", Classes, x => x.Class);
                if (cls == null)
                    return;
                var q = c.Request.QueryString;
                var found = cls.Element("classProperties").Elements()
                    .Where(p => (string.IsNullOrEmpty(q["PropertySet"]) || string.Equals(Text(p, "propertySet"), q["PropertySet"], StringComparison.OrdinalIgnoreCase))
                                && (string.IsNullOrEmpty(q["PropertyCode"]) || string.Equals(Text(p, "propertyCode"), q["PropertyCode"], StringComparison.OrdinalIgnoreCase))
                                && Contains(p, q["SearchText"], "propertyCode", "name"));
                JsonXml.Reply(c, JsonXml.Object(JsonXml.String("classUri", Text(cls, "uri")), Page(c, "classProperties", found)));
            });
            server.Map("GET", "/api/Property/v4", (c, m) =>
            {
                var (dictionary, property) = Find(c, "Uri", Properties, x => x.Property);
                if (property != null)
                    JsonXml.Reply(c, With(property, JsonXml.String("dictionaryUri", Text(dictionary, "uri"))));
            });
            server.Map("GET", "/api/PropertyValue/v2", (c, m) =>
            {
                var (_, property, value) = Find(c, "Uri", Properties.SelectMany(x => x.Property.Element("allowedValues").Elements().Select(v => (x.Dictionary, x.Property, v))), x => x.v);
                if (value != null)
                    JsonXml.Reply(c, With(value, JsonXml.String("propertyUri", Text(property, "uri"))));
            });
            server.Map("GET", "/api/TextSearch/v1", (c, m) =>
            {
                var q = c.Request.QueryString;
                string filter = q["TypeFilter"] ?? "All";
                var uris = (q["DictionaryUris"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim()).ToList();
                bool InDictionary(XElement d) => uris.Count == 0 || uris.Contains(Text(d, "uri"), StringComparer.OrdinalIgnoreCase);
                XElement Hit((XElement Dictionary, XElement Item) x) => JsonXml.Object(JsonXml.String("uri", Text(x.Item, "uri")), JsonXml.String("code", Text(x.Item, "code")),
                    JsonXml.String("name", Text(x.Item, "name")), JsonXml.String("dictionaryUri", Text(x.Dictionary, "uri")));
                var classes = filter.Equals("Property", StringComparison.OrdinalIgnoreCase) ? new XElement[0]
                    : Classes.Where(x => InDictionary(x.Dictionary) && Contains(x.Class, q["SearchText"], "code", "name", "definition")).Select(x => Hit(x)).ToArray();
                var properties = filter.Equals("Class", StringComparison.OrdinalIgnoreCase) ? new XElement[0]
                    : Properties.Where(x => InDictionary(x.Dictionary) && Contains(x.Property, q["SearchText"], "code", "name", "definition")).Select(x => Hit(x)).ToArray();
                JsonXml.Reply(c, JsonXml.Object(JsonXml.Array("classes", classes), JsonXml.Array("properties", properties),
                    JsonXml.Number("totalCount", classes.Length + properties.Length)));
            });
        }
    }

    /// <summary>JSON as XML (the framework's JSON reader and writer): elements carry type="object|array|string|number".</summary>
    internal static class JsonXml
    {
        public static XElement Load(Stream stream)
        {
            using (var reader = JsonReaderWriterFactory.CreateJsonReader(stream, XmlDictionaryReaderQuotas.Max))
                return XElement.Load(reader);
        }

        public static string Write(XElement element)
        {
            var root = new XElement(element) { Name = "root" };
            using (var ms = new MemoryStream())
            {
                using (var writer = JsonReaderWriterFactory.CreateJsonWriter(ms, Encoding.UTF8, false))
                    root.WriteTo(writer);
                return Encoding.UTF8.GetString(ms.ToArray()).Replace("\\/", "/"); // the writer escapes every slash
            }
        }

        public static void Reply(HttpListenerContext context, XElement element) => WebServer.Reply(context, 200, Write(element));

        public static XElement Object(params object[] members) => new XElement("item", new XAttribute("type", "object"), members);

        public static XElement Array(string name, IEnumerable<XElement> items) =>
            new XElement(name, new XAttribute("type", "array"), items.Select(i => new XElement(i) { Name = "item" }));

        public static XElement String(string name, string value) => new XElement(name, new XAttribute("type", "string"), value);

        public static XElement Number(string name, int value) => new XElement(name, new XAttribute("type", "number"), value);
    }
}
