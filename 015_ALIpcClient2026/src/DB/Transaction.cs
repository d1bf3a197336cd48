/*
 * Defines the JSON messages of the transaction protocol. The txId from BeginTxResponse is carried
 * back in ExecuteReq, CommitReq and RollbackReq. Response constructors preset the success values
 * "Ok", "RolledBack" and "Committed", plus empty change-set arrays. As a result, a reply that
 * omits those keys reads as success.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ALIpcClient_2026.JaldaRaXP.DB.Query;
using ALIpcClient_2026.DB;
using ALIpcClient_2026.JaldaRaXP.DB;
using static ALIpcClient_2026.CommandNames;

namespace ALIpcClient_2026.DB
{
  public sealed class BeginTxReq
  {
    [JsonProperty("name")] public string Name { get; set; } // optional
    public BeginTxReq()
    {
      Name = "";
    }
  }
  public sealed class BeginTxResponse: BaseResponse
  {
    [JsonProperty("txId")] public int TxId { get; set; }
  }

  public sealed class ExecuteReq
  {
    [JsonProperty("txId")] public int TxId { get; set; }
    [JsonProperty("op")] public string Op { get; set; }     // "Create"|"Update"|"Delete"
    /// <summary>
    /// Serialized as whatever object the caller passes, and a null Args is written as JSON null.
    /// </summary>
    [JsonProperty("args")] public object Args { get; set; }

    public ExecuteReq()
    {
      Op = "";
      Args = null;
    }
  }

  public sealed class ExecuteResponse: BaseResponse
  {
    [JsonProperty("status")] public string Status { get; set; } // "Ok"
    public ExecuteResponse()
    {
      Status = "Ok";
    }
  }

  public sealed class CommitReq
  {
    [JsonProperty("txId")] public int TxId { get; set; }
  }
  public sealed class RollbackReq
  {
    [JsonProperty("txId")] public int TxId { get; set; }
  }
  public sealed class RollbackResponse: BaseResponse
  {
    [JsonProperty("result")] public string Result { get; set; } // "RolledBack"
    public RollbackResponse()
    {
      Result = "RolledBack";
    }
  }

  public sealed class RegenDiagnostics
  {
    [JsonProperty("dirtyFlags")] public string[] DirtyFlags { get; set; }
    public RegenDiagnostics()
    {
      DirtyFlags = new string[] { };
    }
  }

  public sealed class CommitResponse: BaseResponse
  {
    [JsonProperty("result")] public string Result { get; set; } // "Committed" | "Aborted"
    [JsonProperty("changeSet")] public ChangeSetDto ChangeSet { get; set; }
    /// <summary>
    /// Kept as a raw JObject with no fixed shape. It stays null unless the reply includes it.
    /// </summary>
    [JsonProperty("diagnostics")] public JObject Diagnostics { get; set; }   // optional
    public CommitResponse()
    {
      Result = "Committed";
      ChangeSet = new ChangeSetDto();
      Diagnostics = null;
    }

    /// <summary>
    /// Compares case-insensitively, so "committed" counts as committed, while "Aborted" or a null
    /// Result gives false.
    /// </summary>
    public bool IsCommitted()
    {
      return string.Equals(Result, "Committed", StringComparison.OrdinalIgnoreCase);
    }
  }
  /// <summary>
  /// LW-repr. of changeset
  /// </summary>
  public sealed class ChangeSetDto
  {
    [JsonProperty("created")] public ElementIdDto[] Created { get; set; }
    [JsonProperty("modified")] public ElementIdDto[] Modified { get; set; }
    [JsonProperty("deleted")] public ElementIdDto[] Deleted { get; set; }
    public ChangeSetDto()
    {
      // Arrays start empty rather than null, so callers can enumerate them unless the reply
      // explicitly sends null.
      Created = new ElementIdDto[] { };
      Modified = new ElementIdDto[] { };
      Deleted = new ElementIdDto[] { };
    }
  }
}
