/*
 * JSON envelope types for RPC, with wire names fixed by JsonProperty. RpcRequest carries RpcMeta,
 * a command name and a typed payload. RpcResponse adds an ok flag, error text, failure list and a
 * RespMeta with timing. Constructors set string fields to "" so unset fields serialize as empty
 * strings; ProjectId, Error and Failures stay null. ViewId wraps an int with string conversion.
 */
using System;
using Newtonsoft.Json;

namespace ALIpcClient_2026
{
    public struct ViewId
    {
        public int Value;

        public ViewId(int v) { Value = v; }
        /// <summary>
        /// Int32.Parse turns "42" into 42. It throws FormatException for non-numeric text,
        /// OverflowException outside the int range and ArgumentNullException for null.
        /// </summary>
        public ViewId(string s) { Value = Int32.Parse(s); }
        public override string ToString() { return Value.ToString(); }
        public void FromString(string s) { Value = Int32.Parse(s); }
    }

    public sealed class RpcMeta
    {
        [JsonProperty("sessionId")] public string SessionId { get; set; }
        [JsonProperty("sequence")] public long Sequence { get; set; }

        [JsonProperty("correlationId")] public string CorrelationId { get; set; }
        [JsonProperty("timestampUtc")] public string TimestampUtc { get; set; }

        [JsonProperty("apiVersion")] public string ApiVersion { get; set; }
        [JsonProperty("clientVersion")] public string ClientVersion { get; set; }
        [JsonProperty("engineVersion")] public string EngineVersion { get; set; }

        [JsonProperty("projectId")] public string ProjectId { get; set; }

        public RpcMeta()
        {
            SessionId = "";
            CorrelationId = "";
            TimestampUtc = "";

            ApiVersion = "1.0";
            ClientVersion = "";
            EngineVersion ="";

            // Has no NullValueHandling setting, so a missing project id is written as JSON null.
            ProjectId = null;
        }
    }

    public sealed class RpcRequest<TPayload>
    {
        [JsonProperty("meta")]
        public RpcMeta Meta { get; set; }

        [JsonProperty("cmd")]
        public string Cmd { get; set; }

        [JsonProperty("payload")]
        public TPayload Payload { get; set; }

        public RpcRequest()
        {
            Meta = new RpcMeta();
            Cmd = "";
            Payload = default(TPayload);
        }
    }

    public sealed class RpcResponse<TPayload>
    {
        [JsonProperty("meta")]
        public RespMeta Meta { get; set; }

        [JsonProperty("ok")]
        public bool Ok { get; set; }

        [JsonProperty("cmd")]
        public string Cmd { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        /// <summary>
        /// Stays null unless the reply includes failures; RpcClient checks for null before using
        /// it.
        /// </summary>
        [JsonProperty("failures")]
        public FailureRecord[] Failures { get; set; } = null;

        [JsonProperty("payload")]
        public TPayload Payload { get; set; }

        public RpcResponse()
        {
            Meta = new RespMeta();
            Cmd = "";
            Error = null;
            Failures = null;

            Payload = default(TPayload);
        }

        public sealed class RespMeta
        {
            [JsonProperty("correlationId")]
            public string CorrelationId { get; set; }

            [JsonProperty("sequence")]
            public long Sequence { get; set; }

            [JsonProperty("timestampUtc")]
            public string TimestampUtc { get; set; }

            /// <summary>
            /// Whole milliseconds reported by the other side.
            /// </summary>
            [JsonProperty("durationMs")]
            public int DurationMs { get; set; }

            public RespMeta()
            {
                CorrelationId = "";
                TimestampUtc = "";
            }
        }
    }
}
