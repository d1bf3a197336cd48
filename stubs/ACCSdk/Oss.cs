// Stand-in for Autodesk.Oss (not served): puts and gets the bytes of a stored object
// (oss/v2/buckets/{bucket}/objects/{object}). A failed call throws HttpRequestException with the status.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Oss.Model;
using Newtonsoft.Json;
using static Autodesk.SDKManager.SDKManager;

namespace Autodesk.Oss.Model
{
    public class ObjectDetails
    {
        public string BucketKey { get; set; }
        public string ObjectKey { get; set; }
        public string ObjectId { get; set; }
        public long Size { get; set; }
    }
}

namespace Autodesk.Oss
{
    public class OssClient
    {
        private readonly SDKManager.SDKManager _sdk;

        public OssClient(SDKManager.SDKManager sdkManager) => _sdk = sdkManager;

        private static string Path(string bucketKey, string objectKey) => $"/oss/v2/buckets/{Escape(bucketKey)}/objects/{Escape(objectKey)}";

        private static Exception Fail(HttpResponseMessage response, string body)
            => new HttpRequestException($"Object storage: {(int)response.StatusCode} {body}", null, response.StatusCode);

        /// <summary>Uploads the stream as the object's content; the token cancels it (OperationCanceledException).</summary>
        public async Task<ObjectDetails> UploadObjectAsync(string bucketKey, string objectKey, Stream sourceToUpload,
            CancellationToken cancellationToken, string accessToken)
        {
            using HttpResponseMessage response = await _sdk.SendAsync(HttpMethod.Put, Path(bucketKey, objectKey), accessToken,
                new StreamContent(sourceToUpload), Fail, cancellationToken);
            return JsonConvert.DeserializeObject<ObjectDetails>(await response.Content.ReadAsStringAsync(cancellationToken))!;
        }

        /// <summary>The object's whole content as a stream (the callers pass "" and null for the two options).</summary>
        public async Task<Stream> DownloadObjectAsync(string bucketKey, string objectKey, CancellationToken cancellationToken,
            string requestIdPrefix, object? progress, string accessToken)
        {
            HttpResponseMessage response = await _sdk.SendAsync(HttpMethod.Get, Path(bucketKey, objectKey), accessToken, null, Fail, cancellationToken);
            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }
    }
}
