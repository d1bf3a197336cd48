using ALIpcClient_2026.DB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

/// <summary>
/// Query Dto
/// </summary>
namespace ALIpcClient_2026.JaldaRaXP.DB.Query
{
    /// <summary>
    /// Query Request Dto
    /// </summary>
    public sealed class QueryRequestDto
    {
        /// <summary>
        /// Version
        /// </summary>
        [JsonProperty("version")]
        public int Version { get; set; } = 1;
        /// <summary>
        /// Filter Dto
        /// </summary>
        [JsonProperty("query")]
        public FilterDto Query { get; set; }
    }
    /// <summary>
    /// Filter Dto
    /// </summary>
    public sealed class FilterDto
    {
        /// <summary>
        /// Filter Name
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; } // "And" | "Or" | "Not" | "KindIn" | "BuildingEquals" | ...

        /// <summary>
        /// Node Children
        /// </summary>
        [JsonProperty("children")]
        public List<FilterDto> Children { get; set; } // for And/Or

        /// <summary>
        /// Node Child
        /// </summary>
        [JsonProperty("child")]
        public FilterDto Child { get; set; }          // for Not

        /// <summary>
        /// Kinds Property
        /// </summary>
        [JsonProperty("kinds")]
        public List<ElementKind> Kinds { get; set; }

        /// <summary>
        /// BuldingId Property
        /// </summary>
        [JsonProperty("buildingId")]
        public int? BuildingId { get; set; }

        /// <summary>
        /// Level Id Property
        /// </summary>
        [JsonProperty("levelId")]
        public int? LevelId { get; set; }

        /// <summary>
        /// Name Property
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Min Property
        /// </summary>
        [JsonProperty("min")]
        public double? Min { get; set; }

        /// <summary>
        /// Max Property
        /// </summary>
        [JsonProperty("max")]
        public double? Max { get; set; }

        /// <summary>
        /// Value Property
        /// </summary>
        [JsonProperty("value")]
        public string Value { get; set; }
    }
    /// <summary>
    /// Query Response Dto Int
    /// </summary>
    public sealed class QueryResponseDtoInt
    {
        /// <summary>
        /// ElementIds Property
        /// </summary>
        [JsonProperty("elementIds")]
        public UInt32[] ElementIds { get; set; }
    }
    /// <summary>
    /// Query Response Dto String
    /// </summary>
    public sealed class QueryResponseDtoString
    {
        /// <summary>
        /// ElementIds Property
        /// </summary>
        [JsonProperty("elementIds")]
        public string[] ElementIds { get; set; }
    }

    /// <summary>
    /// Query Response
    /// </summary>
    public sealed class QueryResponseDto
    {
        /// <summary>
        /// ElementIds Property
        /// </summary>
        [JsonProperty("elementIds")]
        public ElementID[] ElementIds { get; set; }
    }
    /// <summary>
    /// Query Serializer
    /// </summary>
    public static class QuerySerializer
    {
        static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.None
        };
        /// <summary>
        /// To Json
        /// </summary>
        /// <param name="expr"></param>
        /// <returns>string</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static string ToJson(QueryExpression expr)
        {
            if (expr == null) throw new ArgumentNullException(nameof(expr));

            var dto = new QueryRequestDto
            {
                Version = 1,
                Query = ToFilterDto(expr.Root)
            };

            return JsonConvert.SerializeObject(dto, _settings);
        }
        /// <summary>
        /// Parse Element Ids Int
        /// </summary>
        /// <param name="json"></param>
        /// <returns>UInt32[]</returns>
        public static UInt32[] ParseElementIdsInt(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return Array.Empty<UInt32>();
            var res = JsonConvert.DeserializeObject<QueryResponseDtoInt>(json);
            return res?.ElementIds ?? Array.Empty<UInt32>();
        }
        /// <summary>
        /// Parse Element Ids String
        /// </summary>
        /// <param name="json"></param>
        /// <returns>string[]</returns>
        public static string[] ParseElementIdsString(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return Array.Empty<string>();
            var res = JsonConvert.DeserializeObject<QueryResponseDtoString>(json);
            return res?.ElementIds ?? Array.Empty<string>();
        }
        /// <summary>
        /// Parse Element Ids
        /// </summary>
        /// <param name="json"></param>
        /// <returns>ElementID[]</returns>
        public static ElementID[] ParseElementIds(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return Array.Empty<ElementID>();
            var res = JsonConvert.DeserializeObject<QueryResponseDto>(json);
            return res?.ElementIds ?? Array.Empty<ElementID>();
        }
        /// <summary>
        /// To Filter Dto
        /// </summary>
        /// <param name="node"></param>
        /// <returns>FilterDto</returns>
        /// <exception cref="ArgumentNullException"></exception>
        ///<exception cref="NotSupportedException"></exception>
        public static FilterDto ToFilterDto(FilterNode node)
        {
            if (node == null) throw new ArgumentNullException(nameof(node));

            switch (node)
            {
                case AndFilter a:
                    return new FilterDto { Type = "And", Children = MapChildren(a.Children) };
                case OrFilter o:
                    return new FilterDto { Type = "Or", Children = MapChildren(o.Children) };
                case NotFilter n:
                    return new FilterDto { Type = "Not", Child = ToFilterDto(n.Child) };
                case KindInFilter k:
                    return new FilterDto { Type = "KindIn", Kinds = MapKinds(k.Kinds) };

                case BuildingEqualsFilter b:
                    return new FilterDto { Type = "BuildingEquals", BuildingId = b.BuildingId };
                case LevelEqualsFilter l:
                    return new FilterDto { Type = "LevelEquals", LevelId = l.LevelId };
                case PropertyRangeFilter pr:
                    return new FilterDto { Type = "PropertyInRange", Name = pr.Name, Min = pr.Min, Max = pr.Max };
                case PropertyEqualsFilter pe:
                    return new FilterDto { Type = "PropertyEquals", Name = pe.Name, Value = pe.Value };
                case PropertyContainsFilter pc:
                    return new FilterDto { Type = "PropertyContains", Name = pc.Name, Value = pc.Value };
                default:
                    throw new NotSupportedException("Unknown FilterNode type: " + node.GetType().Name);
            }
        }

        private static List<FilterDto> MapChildren(IReadOnlyList<FilterNode> children)
        {
            var res = new List<FilterDto>(children.Count);
            for (int i = 0; i < children.Count; i++)
                res.Add(ToFilterDto(children[i]));
            return res;
        }

        private static List<ElementKind> MapKinds(IReadOnlyList<ElementKind> kinds)
        {
            var res = new List<ElementKind>(kinds.Count);
            for (int i = 0; i < kinds.Count; i++)
                res.Add(kinds[i]);
            return res;
        }
    }
}
