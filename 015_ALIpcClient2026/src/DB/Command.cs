/*
 * Holds the wire shape of an element ID, the default settings for a paged query, and a client-side
 * transaction handle. A Transaction wraps an RpcClient and a server-issued transaction id. Execute
 * can run any number of times while the transaction is open. The first Commit or Rollback closes
 * it, and after that every call throws InvalidOperationException.
 */
using Newtonsoft.Json;
using ALIpcClient_2026.DB;
using ALIpcClient_2026.FilterOptions;
using System;

namespace ALIpcClient_2026.DB
{
  public sealed class ElementIdDto
  {
    [JsonProperty("viewId")] public int ViewId { get; set; }
    [JsonProperty("Id")] public int Id { get; set; }

    /// <summary>
    /// Wraps the numeric ViewId in a ViewId value and pairs it with the local Id.
    /// </summary>
    public ElementID ToId()
    {
      var view = new ViewId(this.ViewId);
      return new ElementID(view, Id);
    }
  }

  public sealed class QuerySpec
  {
    public ViewId? InView;
    public string[] Kinds;      // ["Element","Area",...] optional
    public int? LayerId;        // optional
    public int? ParentLocalId;  // optional
    public int Skip;
    public int Take;

    // optional, for cancellation
    public string OperationId;

    public QuerySpec()
    {
      InView = null;
      Kinds = null;
      LayerId = null;
      ParentLocalId = null;
      Skip = 0;
      // Null fields stay unset, and paging defaults to the first 200 results from offset 0.
      Take = 200;
      OperationId = null;
    }
  }


  public sealed class Transaction
  {
    private readonly RpcClient _rpc;
    private readonly int _txId;
    private bool _closed;

    internal Transaction(RpcClient rpc, int txId)
    {
      _rpc = rpc;
      _txId = txId;
      _closed = false;
    }

    public int TxId => _txId;

    public void Execute(string op, object args)
    {
      if (_closed)
        throw new InvalidOperationException("Transaction is closed.");

      var execReq = new ExecuteReq
      {
        TxId = _txId,
        Op = op,
        Args = args
      };

      var resp = _rpc.Call<ExecuteReq, ExecuteResponse>(
          "Execute",
          execReq);
    }

    public CommitResponse Commit()
    {
      if (_closed)
        throw new InvalidOperationException("Transaction is closed.");

      // The handle is marked closed before the RPC. If Call throws, the handle stays closed and
      // cannot be committed or rolled back again.
      _closed = true;

      var commitReq = new CommitReq { TxId = _txId };
      var result = _rpc.Call<CommitReq, CommitResponse>(
          "Commit",
          commitReq);

      return result;
    }

    public void Rollback()
    {
      if (_closed)
        throw new InvalidOperationException("Transaction is closed.");

      // As in Commit, the handle is closed first, so a failed Rollback call still ends the handle.
      _closed = true;

      var rollbackReq = new RollbackReq { TxId = _txId };
      var resp = _rpc.Call<RollbackReq, RollbackResponse>(
          "Rollback",
          rollbackReq);
    }
  }
}
