using ALIpcClient_2026.DB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Security.Policy;

/// <summary>
/// Query
/// </summary>
namespace ALIpcClient_2026.JaldaRaXP.DB.Query
{
    /// <summary>
    /// Query Response
    /// </summary>
    public sealed class QueryResponse : BaseResponse
    {
        public ElementID[] Elements { get; set; }
    }
    /// <summary>
    /// Query Expression
    /// </summary>
    public sealed class QueryExpression
    {
        public FilterNode Root { get; private set; }
        public HashSet<ViewKind> ViewKinds { get; private set; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="root">FilterNode </param>
        /// <param name="viewKinds"></param>
        public QueryExpression(FilterNode root, HashSet<ViewKind> viewKinds = null)
        {
            Root = root;
            ViewKinds = viewKinds;
        }
    }
    /// <summary>
    /// Filter node
    /// </summary>
    public abstract class FilterNode
    {
        /// <summary>
        /// Ctor
        /// </summary>
        protected FilterNode() { }
    }
    /// <summary>
    /// And Filter
    /// </summary>
    public sealed class AndFilter : FilterNode
    {
        /// <summary>
        /// Children
        /// </summary>
        public IReadOnlyList<FilterNode> Children { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="children"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public AndFilter(IReadOnlyList<FilterNode> children)
        {
            Children = children ?? throw new ArgumentNullException(nameof(children));
        }
    }
    /// <summary>
    /// Or Filter
    /// </summary>
    public sealed class OrFilter : FilterNode
    {
        /// <summary>
        /// Children
        /// </summary>
        public IReadOnlyList<FilterNode> Children { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="children"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public OrFilter(IReadOnlyList<FilterNode> children)
        {
            Children = children ?? throw new ArgumentNullException(nameof(children));
        }
    }
    /// <summary>
    /// Not Filter
    /// </summary>
    public sealed class NotFilter : FilterNode
    {
        /// <summary>
        /// Child
        /// </summary>
        public FilterNode Child { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="child"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public NotFilter(FilterNode child)
        {
            Child = child ?? throw new ArgumentNullException(nameof(child));
        }
    }
    /// <summary>
    /// Kind In Filter
    /// </summary>
    public sealed class KindInFilter : FilterNode
    {
        /// <summary>
        /// Kinds
        /// </summary>
        public IReadOnlyList<ElementKind> Kinds { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="kinds"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public KindInFilter(IReadOnlyList<ElementKind> kinds)
        {
            Kinds = kinds ?? throw new ArgumentNullException(nameof(kinds));
        }
    }
    /// <summary>
    /// Building Equals Filter
    /// </summary>
    public sealed class BuildingEqualsFilter : FilterNode
    {
        /// <summary>
        /// BuildingId
        /// </summary>
        public int BuildingId { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="buildingId"></param>
        public BuildingEqualsFilter(int buildingId) => BuildingId = buildingId;
    }
    /// <summary>
    /// Level Equals Filter
    /// </summary>
    public sealed class LevelEqualsFilter : FilterNode
    {
        /// <summary>
        /// Level Id
        /// </summary>
        public int LevelId { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="levelId"></param>
        public LevelEqualsFilter(int levelId) => LevelId = levelId;
    }
    /// <summary>
    /// Property Range Filter
    /// </summary>
    public sealed class PropertyRangeFilter : FilterNode
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Min
        /// </summary>
        public double Min { get; }
        /// <summary>
        /// Max
        /// </summary>
        public double Max { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public PropertyRangeFilter(string name, double min, double max)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Min = min;
            Max = max;
        }
    }
    /// <summary>
    /// Property Equals Filter
    /// </summary>
    public sealed class PropertyEqualsFilter : FilterNode
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public PropertyEqualsFilter(string name, string value)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }
    }

    /// <summary>
    /// Property Contains Filter
    /// </summary>
    public sealed class PropertyContainsFilter : FilterNode
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public PropertyContainsFilter(string name, string value)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }
    }
    /// <summary>
    /// Query Builder
    /// </summary>
    public sealed class QueryBuilder
    {
        private readonly List<FilterNode> _andNodes = new List<FilterNode>();
        /// <summary>
        /// Ctor
        /// </summary>
        private QueryBuilder() { }
        /// <summary>
        /// New
        /// </summary>
        /// <returns></returns>
        public static QueryBuilder New() => new QueryBuilder();
        /// <summary>
        /// Build
        /// </summary>
        /// <returns>QueryExpression</returns>
        public QueryExpression Build(HashSet<ViewKind> viewKinds = null)
        {
            if (_andNodes.Count == 0) throw new InvalidOperationException("Empty query");

            FilterNode root = _andNodes.Count == 1 ? _andNodes[0] : new AndFilter(new List<FilterNode>(_andNodes));
            return new QueryExpression(root, viewKinds);
        }
        /// <summary>
        /// Where Kind In
        /// </summary>
        /// <param name="kinds"></param>
        /// <returns>QueryBuilder</returns>
        /// <exception cref="ArgumentException"></exception>
        public QueryBuilder WhereKindIn(params ElementKind[] kinds)
        {
            if (kinds == null || kinds.Length == 0) throw new ArgumentException("kinds must not be empty", nameof(kinds));
            _andNodes.Add(new KindInFilter(kinds));
            return this;
        }
        /// <summary>
        /// Where Kind In
        /// </summary>
        /// <param name="kinds"></param>
        /// <returns>QueryBuilder</returns>
        /// <exception cref="ArgumentException"></exception>
        public QueryBuilder WhereKindIn(IEnumerable<ElementKind> kinds)
        {
            if (kinds == null) throw new ArgumentNullException(nameof(kinds));
            _andNodes.Add(new KindInFilter(new List<ElementKind>(kinds)));
            return this;
        }
        /// <summary>
        /// Where Building
        /// </summary>
        /// <param name="buildingId"></param>
        /// <returns>QueryBuilder</returns>
        public QueryBuilder WhereBuilding(int buildingId)
        {
            _andNodes.Add(new BuildingEqualsFilter(buildingId));
            return this;
        }
        /// <summary>
        /// Where Level
        /// </summary>
        /// <param name="levelId"></param>
        /// <returns>QueryBuilder</returns>
        public QueryBuilder WhereLevel(int levelId)
        {
            _andNodes.Add(new LevelEqualsFilter(levelId));
            return this;
        }
        /// <summary>
        /// Where Property InRange
        /// </summary>
        /// <param name="name"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns>QueryBuilder</returns>
        public QueryBuilder WherePropertyInRange(string name, double min, double max)
        {
            _andNodes.Add(new PropertyRangeFilter(name, min, max));
            return this;
        }
        /// <summary>
        /// Where Property Equals
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns>QueryBuilder</returns>
        public QueryBuilder WherePropertyEquals(string name, string value)
        {
            _andNodes.Add(new PropertyEqualsFilter(name, value));
            return this;
        }
        /// <summary>
        /// Where Property Contains
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns>QueryBuilder</returns>
        public QueryBuilder WherePropertyContains(string name, string value)
        {
            _andNodes.Add(new PropertyContainsFilter(name, value));
            return this;
        }
        /// <summary>
        /// Where Group Or
        /// </summary>
        /// <param name="groupBuilder"></param>
        /// <returns>QueryBuilder</returns>
        /// <exception cref="ArgumentNullException"></exception>
        ///<exception cref="InvalidOperationException"></exception>
        public QueryBuilder WhereGroupOr(Action<QueryBuilder> groupBuilder)
        {
            if (groupBuilder == null) throw new ArgumentNullException(nameof(groupBuilder));

            // sub-builder пишет в отдельный список
            var sub = new QueryBuilder();
            groupBuilder(sub);

            if (sub._andNodes.Count == 0)
                throw new InvalidOperationException("Empty OR group");

            // OR(... ) как одно выражение внутри текущего AND
            var orNode = new OrFilter(new List<FilterNode>(sub._andNodes));
            _andNodes.Add(orNode);

            return this; // чтобы можно было цеплять дальше
        }
        /// <summary>
        /// Where Not
        /// </summary>
        /// <param name="groupBuilder"></param>
        /// <returns>QueryBuilder</returns>
        /// <exception cref="ArgumentNullException"></exception>
        ///<exception cref="InvalidOperationException"></exception>
        public QueryBuilder WhereNot(Action<QueryBuilder> groupBuilder)
        {
            if (groupBuilder == null) throw new ArgumentNullException(nameof(groupBuilder));

            // sub-builder пишет в отдельный список
            var sub = new QueryBuilder();
            groupBuilder(sub);

            if (sub._andNodes.Count == 0)
                throw new InvalidOperationException("Empty NOT group");

            // если в группе больше одного условия — оборачиваем в AND
            FilterNode inner =
                sub._andNodes.Count == 1
                    ? sub._andNodes[0]
                    : new AndFilter(new List<FilterNode>(sub._andNodes));

            var notNode = new NotFilter(inner);
            _andNodes.Add(notNode);

            return this; // чтобы можно было цеплять дальше
        }
    }
}
