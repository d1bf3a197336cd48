using Newtonsoft.Json;

namespace ALIpcClient_2026
{
    /// <summary>
    /// One failure that the host reports with an answer (the "failures" of the envelope and of a payload).
    /// </summary>
    public sealed class FailureRecord
    {
        [JsonProperty("severity")] public FailureSeverity Severity { get; set; }
        [JsonProperty("code")] public string Code { get; set; }
        [JsonProperty("message")] public string Message { get; set; }

        public FailureRecord()
        {
            Severity = FailureSeverity.Error;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Code) ? $"{Severity}: {Message}" : $"{Severity} [{Code}]: {Message}";
        }
    }
}
