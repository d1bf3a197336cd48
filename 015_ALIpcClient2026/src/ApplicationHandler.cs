/*
 * Request and response shapes for opening a project, serialized with Newtonsoft.Json. A null Save
 * or Options is left out of the JSON rather than written as null. OpenProjectResponse starts with
 * Result false, so a reply without "result" reads as not opened.
 */
using Newtonsoft.Json;

namespace ALIpcClient_2026
{
    public class CloseProjectOptions
    {
        [JsonProperty("save", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Save { get; set; }
    }
    public class OpenProjectOptions: CloseProjectOptions
    {
    }

    public sealed class OpenProjectReqest
    {
        [JsonProperty("filePath")]
        public string FilePath { get; set; }

        [JsonProperty("options", NullValueHandling = NullValueHandling.Ignore)]
        [NullableResult]
        public OpenProjectOptions Options { get; set; }
    }

    public sealed class OpenProjectResponse : BaseResponse
    {
        [JsonProperty("result")]
        public bool Result { get; set; }

        public OpenProjectResponse()
        {
            Result = false;
        }
    }
}
