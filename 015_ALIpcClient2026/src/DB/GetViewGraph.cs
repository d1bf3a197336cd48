/*
 * Defines the JSON requests and responses for listing views, for fetching one view's graph of
 * layer definition, buildings and levels, and for running a paged element query. GetViewGraphReq
 * names a view by id, and the reply is a ViewGraphDto with nothing added. ExecuteQueryReq combines
 * a scope, a filter and paging, and its reply lists matching ids as ElementIdDto. Constructors
 * preset strings, lists and nested objects to empty values, so members whose keys are missing from
 * the JSON stay non-null.
 */
using ALIpcClient_2026.JaldaRaXP.DB.Query;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ALIpcClient_2026.DB
{
  public sealed class ViewDto
  {
    [JsonProperty("id")] public int Id { get; set; }
    [JsonProperty("name")] public string Name { get; set; }
    [JsonProperty("kind")] public ViewKind Kind { get; set; }

    public ViewDto()
    {
      Name = "";
      Kind = ViewKind.Unknown;
    }
  }
  public sealed class LayerDefinitionDto
  {
    [JsonProperty("usesProjectDefinition")]
    public bool UsesProjectDefinition { get; set; }
  }

  public sealed class LevelDto
  {
    [JsonProperty("id")] public int Id { get; set; }
    [JsonProperty("name")] public string Name { get; set; }
    /// <summary>
    /// Null when the response has no elevation, which keeps it distinct from a real elevation of 0.
    /// </summary>
    [JsonProperty("elevation")] public double? Elevation { get; set; }

    public LevelDto()
    {
      Id = 0;
      Name = "";
      Elevation = null;
    }
  }

  public sealed class BuildingDto
  {
    [JsonProperty("id")] public int Id { get; set; }
    [JsonProperty("name")] public string Name { get; set; }
    [JsonProperty("levels")] public List<LevelDto> Levels { get; set; }

    public BuildingDto()
    {
      Id = 0;
      Name = "";
      Levels = new List<LevelDto>();
    }
  }

  // legacy compatible ID shape
  public sealed class ElementDto
  {
    [JsonProperty("viewId")] public int ViewId { get; set; }  // CmdTaggedElementID::ViewID
    /// <summary>
    /// Serialized as "localId", while ElementIdDto uses "Id" for the same value, so the two types
    /// are not interchangeable on the wire.
    /// </summary>
    [JsonProperty("localId")] public int ID { get; set; }

    [JsonProperty("kind")] public ElementKind Kind { get; set; } // "Element","Area","Group","Grid","Sheet","Unknown"
    [JsonProperty("parentLocalId")] public int? ParentLocalId { get; set; } // group primary vs. other area parent

    [JsonProperty("layerId")] public int LayerId { get; set; }
    [JsonProperty("buildingId")] public int? BuildingId { get; set; }
    [JsonProperty("levelId")] public int? LevelId { get; set; }

    public ElementDto()
    {
      ViewId = 0;
      ID = 0;
      Kind = ElementKind.NotDefined;
      ParentLocalId = null;
      LayerId = 0;
      BuildingId = null;
      LevelId = null;
    }
  }

  /// <summary>
  /// Base of GetViewGraphResponse, which adds no members, so both deserialize the same JSON.
  /// </summary>
  public class ViewGraphDto: BaseResponse 
  {
    [JsonProperty("view")] public ViewDto View { get; set; }

    [JsonProperty("layerDefinition")] public LayerDefinitionDto LayerDefinition { get; set; }
    [JsonProperty("buildings")] public List<BuildingDto> Buildings { get; set; }

    public ViewGraphDto()
    {
      this.View = new ViewDto();
      this.LayerDefinition = new LayerDefinitionDto();
      this.Buildings = new List<BuildingDto>();
    }
  }

  public sealed class GetViewsReq
  {
  }

  public sealed class GetViewsResponse: BaseResponse
  {
    [JsonProperty("views")] public List<ViewDto> Views { get; set; }

    public GetViewsResponse()
    {
      this.Views = new List<ViewDto>();
    }
  }


  public sealed class GetViewGraphReq
  {
    [JsonProperty("viewId")] public int ViewId { get; set; }

    public GetViewGraphReq()
    {
      // A new request asks for view 0 unless the caller sets ViewId.
      ViewId = 0;
    }
  }

  public sealed class GetViewGraphResponse: ViewGraphDto
  {
  }

  public sealed class ExecuteQueryReq
  {
    [JsonProperty("scope")] public ScopeDto Scope { get; set; }
    [JsonProperty("filter")] public FilterDto Filter { get; set; }
    [JsonProperty("paging")] public PagingDto Paging { get; set; }
  }

  public sealed class ScopeDto
  {
    /// <summary>
    /// Null scope members are left out of the JSON instead of being sent as null, so a scope
    /// carries only the restrictions it sets.
    /// </summary>
    [JsonProperty("inView", NullValueHandling = NullValueHandling.Ignore)] public int? InView { get; set; }
    [JsonProperty("inProject", NullValueHandling = NullValueHandling.Ignore)] public bool? InProject { get; set; }
    [JsonProperty("viewKinds", NullValueHandling = NullValueHandling.Ignore)] public HashSet<ViewKind> ViewKinds { get; set; }
  }

  public sealed class PagingDto
  {
    /// <summary>
    /// Unlike QuerySpec, this has no constructor defaults, so a new PagingDto sends skip 0 and take
    /// 0.
    /// </summary>
    [JsonProperty("skip")] public int Skip { get; set; }
    [JsonProperty("take")] public int Take { get; set; }
  }

  public sealed class ExecuteQueryResponse: BaseResponse
  {
    /// <summary>
    /// No constructor assigns this, so it stays null when the reply has no ids key.
    /// </summary>
    [JsonProperty("ids")] public ElementIdDto[] Ids { get; set; }
  }
}
