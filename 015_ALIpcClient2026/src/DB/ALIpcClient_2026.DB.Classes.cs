/*
 * Wraps view, building, level and element data received as DTOs in read-only objects, and runs
 * element queries and transactions over an RpcClient. A View fetches its graph with one
 * GetViewGraph call the first time LayerDefinition or Buildings is read, then caches it. Buildings
 * and Levels hand out a fresh wrapper on each access and return null for an out-of-range index.
 * ProjectQuery and ViewQuery differ only in the scope they put into an ExecuteQueryReq. The shared
 * CommonQuery.execute converts the filter tree, sends ExecuteQuery and maps the returned ids.
 * Transactions.Begin opens a transaction with a BeginTransaction call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ALIpcClient_2026.JaldaRaXP.DB.Query;

namespace ALIpcClient_2026.DB
{
    /// <summary>
    /// Holds the summary DTO from construction, and heavier data comes from a graph loaded on
    /// demand, so constructing a View makes no call.
    /// </summary>
    public sealed class View : IView
    {
        private readonly RpcClient _rpc;
        private readonly ViewDto _viewDto;

        /// <summary>
        /// Stays null until EnsureGraph stores a result. LayerDefinition and Buildings share it, so
        /// between them they cost one round trip.
        /// </summary>
        private ViewGraphDto _graph;
        private Elements _elements;
        private Buildings _buildings;
        private LayerDefinition _layerDef;
        private ViewQuery _query;

        internal View(RpcClient rpc, ViewDto viewDto)
        {
            _rpc = rpc;
            _viewDto = viewDto;
        }

        public ViewId Id => new ViewId(_viewDto.Id);
        public string Name => _viewDto.Name;
        public ViewKind Kind => _viewDto.Kind;

        /// <summary>
        /// While _graph is non-null this returns without a call, so a view's graph is fetched once
        /// and reused.
        /// </summary>
        private void EnsureGraph()
        {
            if (_graph != null) return;
            var res = _rpc.Call<GetViewGraphReq, GetViewGraphResponse>(
                "GetViewGraph",
                new GetViewGraphReq { ViewId = _viewDto.Id },
                null);
            _graph = res;
        }

        public ILayerDefinition LayerDefinition
        {
            get
            {
                // Caches the wrapper, so repeated reads return the same LayerDefinition object.
                if (_layerDef == null)
                {
                    EnsureGraph();
                    _layerDef = new LayerDefinition(_graph.LayerDefinition);
                }
                return _layerDef;
            }
        }

        public IBuildings Buildings
        {
            get
            {
                if (_buildings == null)
                {
                    EnsureGraph();
                    _buildings = new Buildings(_graph.Buildings);
                }
                return _buildings;
            }
        }

        /// <summary>
        /// Needs no graph: it is created on first read and bound to this view's id, so its searches
        /// are scoped to this view.
        /// </summary>
        public IQuery Query
        {
            get
            {
                if (_query == null)
                    _query = new ViewQuery(_rpc, Id);
                return _query;
            }
        }
    }

    public sealed class LayerDefinition : ILayerDefinition
    {
        private readonly LayerDefinitionDto _dto;
        /// <summary>
        /// A missing DTO is replaced by a new LayerDefinitionDto, so UsesProjectDefinition reads
        /// that object's value instead of throwing.
        /// </summary>
        internal LayerDefinition(LayerDefinitionDto dto) => _dto = dto ?? new LayerDefinitionDto();

        public bool UsesProjectDefinition => _dto.UsesProjectDefinition;
    }

    public sealed class Buildings : IBuildings
    {
        private readonly List<BuildingDto> _buildings;

        internal Buildings(List<BuildingDto> buildings) => _buildings = buildings ?? new List<BuildingDto>();

        public int Count => _buildings.Count;

        public IBuilding GetAt(int index)
        {
            // An out-of-range index yields null rather than an exception: with Count 3, GetAt(3)
            // and GetAt(-1) both return null. Each call builds a new Building, so two calls for
            // the same index give distinct objects.
            if (index < 0 || index >= _buildings.Count) return null;
            return new Building(_buildings[index]);
        }

        /// <summary>
        /// Iterates by index and wraps each DTO only when it is reached.
        /// </summary>
        public IEnumerator<IBuilding> GetEnumerator()
        {
            for (int i = 0; i < _buildings.Count; i++)
                yield return new Building(_buildings[i]);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Building : IBuilding
    {
        private readonly BuildingDto _dto;
        private readonly Levels _levels;

        internal Building(BuildingDto dto)
        {
            _dto = dto ?? new BuildingDto();
            // Levels is built once, here, because it only wraps the DTO list and makes no call.
            _levels = new Levels(_dto.Levels);
        }

        public int Id => _dto.Id;
        public string Name => _dto.Name;
        public ILevels Levels => _levels;
    }

    public sealed class Levels : ILevels
    {
        private readonly List<LevelDto> _levels;

        internal Levels(List<LevelDto> levels) => _levels = levels ?? new List<LevelDto>();

        public int Count => _levels.Count;

        public ILevel GetAt(int index)
        {
            if (index < 0 || index >= _levels.Count) return null;
            return new Level(_levels[index]);
        }

        public IEnumerator<ILevel> GetEnumerator()
        {
            for (int i = 0; i < _levels.Count; i++)
                yield return new Level(_levels[i]);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Level : ILevel
    {
        private readonly LevelDto _dto;
        internal Level(LevelDto dto) => _dto = dto ?? new LevelDto();

        public int Id => _dto.Id;
        public string Name => _dto.Name;
        public double? Elevation => _dto.Elevation;
    }

    public sealed class Elements : IElements
    {
        private readonly ViewId _viewId;
        private readonly List<ElementDto> _elements;
        /// <summary>
        /// Maps an element's ID within this view to its DTO, so GetById avoids a linear scan.
        /// </summary>
        private readonly Dictionary<int, ElementDto> _byLocalId;

        internal Elements(ViewId viewId, List<ElementDto> elements)
        {
            _viewId = viewId;
            _elements = elements ?? new List<ElementDto>();
            _byLocalId = new Dictionary<int, ElementDto>();
            // Later DTOs overwrite earlier ones with the same ID: IDs 5, 7, 5 give two keys, with
            // 5 mapping to the third DTO, while Count stays 3.
            for (int i = 0; i < _elements.Count; i++)
                _byLocalId[_elements[i].ID] = _elements[i];
        }

        public int Count => _elements.Count;

        public IElement GetAt(int index)
        {
            if (index < 0 || index >= _elements.Count) return null;
            return new Element(_viewId, _elements[index]);
        }

        public IElement GetById(ElementID id)
        {
            // An ElementID carries its view, so an id from another view is rejected before lookup,
            // since the local ID is only searched in this view's set.
            if (id.ViewID.Value != _viewId.Value) throw new ArgumentException("ElementId.View mismatch.");
            // Unlike GetAt, a missing id throws instead of returning null.
            if (!_byLocalId.TryGetValue(id.ID, out var d))
                throw new KeyNotFoundException("Unknown ElementId: " + id.ToString());
            return new Element(_viewId, d);
        }

        public IEnumerator<IElement> GetEnumerator()
        {
            for (int i = 0; i < _elements.Count; i++)
                yield return new Element(_viewId, _elements[i]);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Element : IElement
    {
        private readonly ViewId _viewId;
        private readonly ElementDto _dto;

        internal Element(ViewId viewId, ElementDto dto)
        {
            _viewId = viewId;
            _dto = dto ?? new ElementDto();
        }

        public ElementID Id => new ElementID(_viewId, _dto.ID);
        public ElementKind Kind => _dto.Kind;
        /// <summary>
        /// Pairs the parent's local ID with this element's view: ParentLocalId 12 in view 4 gives
        /// an ElementID for view 4, local 12, and no parent gives null.
        /// </summary>
        public ElementID? ParentId => _dto.ParentLocalId.HasValue ? new ElementID(_viewId, _dto.ParentLocalId.Value) : (ElementID?)null;
        public int LayerId => _dto.LayerId;
        public int? BuildingId => _dto.BuildingId;
        public int? LevelId => _dto.LevelId;
    }


    /// <summary>
    /// Subclasses supply scope and paging in Execute, and execute does the filter conversion and
    /// the call.
    /// </summary>
    public abstract class CommonQuery : IQuery, IQueryExecutor
    {
        public QueryBuilder Builder() => QueryBuilder.New();

        /// <summary>
        /// Rejects a null expression or a missing root before any call is made.
        /// </summary>
        public QueryResponse execute(QueryExpression expr, ExecuteQueryReq req, RpcClient rpc)
        {
            if (expr == null) throw new ArgumentNullException("expr");
            if (expr.Root == null) throw new ArgumentException("QueryExpression.Root is null.", "expr");

            var filter = toFilterDto(expr.Root);
            // Overwrites any Filter already set on req, which mutates the caller's request object.
            req.Filter = filter;
            var rpcRes = rpc.Call<ExecuteQueryReq, ExecuteQueryResponse>("ExecuteQuery", req, null);
            // A null response or a null id list yields an empty Elements array, not null.
            var ids = rpcRes != null && rpcRes.Ids != null ? rpcRes.Ids : new ElementIdDto[0];
            // Failures is passed through as received, and it is null when there was no response.
            return new QueryResponse { Elements = Array.ConvertAll(ids, x => x.ToId()), Failures = rpcRes != null ? rpcRes.Failures : null };
        }

        public abstract QueryResponse Execute(QueryExpression expr, int skip, int take);

        static FilterDto toFilterDto(FilterNode node) => QuerySerializer.ToFilterDto(node);
    }

    /// <summary>
    /// Поиск по всему проекту (все виды).
    /// </summary>
    public sealed class ProjectQuery : CommonQuery
    {
        private readonly RpcClient _rpc;

        internal ProjectQuery(RpcClient rpc) => _rpc = rpc;
        public RpcClient Rpc { get => _rpc; }

        public override QueryResponse Execute(QueryExpression expr, int skip, int take)
        {
            // Scopes the search to the whole project, narrowed by expr.ViewKinds. Skip and take
            // are sent unchanged, for example skip 20 and take 10.
            var req = new ExecuteQueryReq
            {
                Scope = new ScopeDto
                {
                    InProject = true,
                    ViewKinds = expr.ViewKinds
                },
                Paging = new PagingDto
                {
                    Skip = skip,
                    Take = take
                }
            };
            return execute(expr, req, Rpc);
        }
    }

    /// <summary>
    /// Поиск в пределах конкретного вида.
    /// </summary>
    public sealed class ViewQuery : CommonQuery
    {
        /// <summary>
        /// Used only for its Rpc property: the view search never goes through ProjectQuery.Execute.
        /// </summary>
        private readonly ProjectQuery _inner;
        private readonly ViewId _viewId;

        internal ViewQuery(RpcClient rpc, ViewId viewId)
        {
            _inner = new ProjectQuery(rpc);
            _viewId = viewId;
        }

        public override QueryResponse Execute(QueryExpression expr, int skip, int take)
        {
            // InProject is set to null explicitly and the expression's view kinds are not sent, so
            // the view id alone sets the scope.
            var req = new ExecuteQueryReq
            {
                Scope = new ScopeDto
                {
                    InView = _viewId.Value,
                    InProject = null
                },
                Paging = new PagingDto
                {
                    Skip = skip,
                    Take = take
                }
            };
            return execute(expr, req, _inner.Rpc);
        }
       
        static FilterDto ToFilterDto(FilterNode node) => QuerySerializer.ToFilterDto(node);
    }


    public sealed class Transactions : ITransactions
    {
        private readonly RpcClient _rpc;

        internal Transactions(RpcClient rpc) => _rpc = rpc;

        /// <summary>
        /// Sends the name in one BeginTransaction call and gives the returned transaction id and
        /// the same RpcClient to the new Transaction.
        /// </summary>
        public Transaction Begin(string name)
        {
            var res = _rpc.Call<BeginTxReq, BeginTxResponse>("BeginTransaction", new BeginTxReq { Name = name }, null);
            return new Transaction(_rpc, res.TxId);
        }
    }

}
