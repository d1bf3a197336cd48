/*
 * Sends JSON RPC requests over ALIpcClient's general RPC command. Call wraps the payload in an
 * envelope with session id, an incrementing sequence, a fresh correlation id, a timestamp and
 * version fields. It sends the envelope synchronously through Transport, logs both sides and
 * deserializes the reply into RpcResponse<TResp>. A failed send yields an empty string, which
 * deserializes to null and throws InvalidOperationException. A reply with ok false also throws.
 */
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ALIpcClient_2026
{
    public class BaseResponse
    {
        public FailureRecord[] Failures { get; set; }

        /// <summary>
        /// Starts with an empty array so response types never expose a null Failures unless the
        /// JSON sets it.
        /// </summary>
        public BaseResponse() {
            Failures = Array.Empty<FailureRecord>();
        }
    }

    public sealed class RpcClient
    {
        private readonly string _ipcChannelID;
        public ALIpcClient Client => _client;

        private readonly ALIpcClient _client;
        private readonly IRpcLogger _logger;

        private readonly string _sessionId;
        private long _sequence;

        private readonly string _apiVersion;
        private readonly string _clientVersion;
        private readonly Func<string> _engineVersionProvider;
        private readonly string _projectId;

        public RpcClient(string ipcChannelID, IRpcLogger logger, string clientVersion, Func<string> engineVersionProvider, string projectId = null, string apiVersion = "1.0", string sessionId = null)
        {
            // Only the version provider is required; a null logger becomes NullLogger and a null
            // client version becomes "Client".
            if (engineVersionProvider == null) throw new ArgumentNullException(nameof(engineVersionProvider));

            _ipcChannelID = ipcChannelID;
            _client = new ALIpcClient();
            _logger = logger ?? new NullLogger();

            _clientVersion = clientVersion ?? "Client";
            _engineVersionProvider = engineVersionProvider;
            _projectId = projectId;

            _apiVersion = apiVersion ?? "1.0";
            // One session id per RpcClient, sent unchanged in every request.
            _sessionId = sessionId ?? Guid.NewGuid().ToString("D");
            _sequence = 0;
        }

        public bool Connect(int timeOut = 50000)
        {
            return _client.Connect(_ipcChannelID, timeOut);
        }

        internal string Transport(string input)
        {
            string response = "";

            // Sent as a synchronous command, so the result holds the server reply once the call
            // returns; a send failure or a null reply gives an empty string.
            if (!Client.SendGeneralRPCCall(input, true, out IServerCommandResult result) || !result.GetResult(ref response))
                return string.Empty;
            return response;
        }

        public TResp Call<TReq, TResp>(string cmd, TReq payload, string operationId = null) where TResp : BaseResponse
        {
            // Interlocked keeps concurrent calls on distinct numbers; the first call gets 1.
            long seq = Interlocked.Increment(ref _sequence);
            string correlationId = Guid.NewGuid().ToString("D");

            var req = new RpcRequest<TReq>
            {
                Meta = new RpcMeta
                {
                    SessionId = _sessionId,
                    Sequence = seq,
                    CorrelationId = correlationId,
                    TimestampUtc = DateTime.UtcNow.ToString("o"),
                    ApiVersion = _apiVersion,
                    ClientVersion = _clientVersion,
                    EngineVersion = _engineVersionProvider.Invoke(),
                    ProjectId = _projectId
                },
                Cmd = cmd,
                Payload = payload
            };

            var requestString = JsonConvert.SerializeObject(req);

            var responseString = this.Transport(requestString);
            _logger.Log(requestString, responseString);

            // Collects Newtonsoft's trace of the deserialization, which is then logged as both
            // arguments of the logger.
            var traceWriter = new MemoryTraceWriter();
            var jsonSettings = new JsonSerializerSettings
            {
                TraceWriter = traceWriter
            };

            var resp = JsonConvert.DeserializeObject<RpcResponse<TResp>>(responseString, jsonSettings);

            _logger.Log(traceWriter.ToString(), traceWriter.ToString());
            if (resp == null)
                throw new InvalidOperationException("Invalid JSON response.");

            // Joined failure texts take precedence over the error string; with neither present,
            // the message names the command.
            if (!resp.Ok) {
                if (resp.Failures != null && resp.Failures.Length > 0) 
                throw new InvalidOperationException(String.Join("; ", resp.Failures.Select(f => f.ToString()).ToArray()));
                else throw new InvalidOperationException(resp.Error ?? $"Native error in cmd={cmd}");
            }

            return resp.Payload;
        }

    }
}
