// Stand-in for Autodesk.DataManagement (not served): hubs, projects, top folders, folder contents, item versions and
// a version (project/v1 and data/v1, JSON:API), and the storage, item and version creation that ACCModule.Helpers
// calls. Filters and options that the callers pass as null are not sent. A failed call throws
// DataManagementApiException with the response.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Autodesk.DataManagement.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Autodesk.SDKManager.SDKManager;

namespace Autodesk.DataManagement.Model
{
    public enum Region { US, EMEA, AUS }

    public class ResourceIdentifier
    {
        public string Id { get; set; }
    }

    /// <summary>A storage location (the object of an upload): also the "storage" relationship of a version.</summary>
    public class Storage
    {
        public ResourceIdentifier Data { get; set; }
    }

    public class HubAttributes
    {
        public string Name { get; set; }
        public Region Region { get; set; }
    }

    public class HubData
    {
        public string Id { get; set; }
        public HubAttributes Attributes { get; set; }
    }

    public class Hubs
    {
        public List<HubData> Data { get; set; }
    }

    public class ProjectAttributes
    {
        public string Name { get; set; }
    }

    public class ProjectData
    {
        public string Id { get; set; }
        public ProjectAttributes Attributes { get; set; }
    }

    public class Projects
    {
        public List<ProjectData> Data { get; set; }
    }

    public class ContentAttributes
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? LastModifiedTime { get; set; }
        public string CreateUserName { get; set; }
    }

    /// <summary>An entry of a folder: a FolderData or an ItemData.</summary>
    public abstract class FolderContentsData
    {
        public string Id { get; set; }
        public ContentAttributes Attributes { get; set; }
    }

    public class FolderData : FolderContentsData { }

    public class ItemData : FolderContentsData { }

    public class TopFolders
    {
        public List<FolderData> Data { get; set; }
    }

    public class FolderContents
    {
        public List<FolderContentsData> Data { get; set; }
    }

    public class VersionAttributes : ContentAttributes
    {
        public int? VersionNumber { get; set; }
        public long? StorageSize { get; set; }
    }

    public class VersionRelationships
    {
        public Storage Storage { get; set; }
    }

    public class VersionData
    {
        public string Id { get; set; }
        public VersionAttributes Attributes { get; set; }
        public VersionRelationships Relationships { get; set; }
    }

    public class Versions
    {
        public List<VersionData> Data { get; set; }
    }

    public class VersionDetails
    {
        public VersionData Data { get; set; }
    }
}

namespace Autodesk.DataManagement
{
    public class DataManagementApiException : Exception
    {
        public HttpResponseMessage HttpResponseMessage { get; }

        public DataManagementApiException(HttpResponseMessage response, string body)
            : base($"Data management: {(int)response.StatusCode} {body}") => HttpResponseMessage = response;
    }

    public class DataManagementClient
    {
        private readonly SDKManager.SDKManager _sdk;

        public DataManagementClient(SDKManager.SDKManager sdkManager) => _sdk = sdkManager;

        private async Task<T> GetAsync<T>(string path, string accessToken)
            => JsonConvert.DeserializeObject<T>(await _sdk.SendForTextAsync(HttpMethod.Get, path, accessToken, null, Fail))!;

        private async Task<JObject> PostAsync(string path, JObject body, string accessToken)
            => JObject.Parse(await _sdk.SendForTextAsync(HttpMethod.Post, path, accessToken,
                new StringContent(body.ToString(), Encoding.UTF8, "application/vnd.api+json"), Fail));

        private static Exception Fail(HttpResponseMessage response, string body) => new DataManagementApiException(response, body);

        private static string Page(int pageNumber, int pageLimit) => $"page%5Bnumber%5D={pageNumber}&page%5Blimit%5D={pageLimit}";

        private static JObject Link(string type, string id) => new JObject { ["data"] = new JObject { ["type"] = type, ["id"] = id } };

        /// <summary>
        /// xUserId and the filter arguments are ignored even when given, here and in the other
        /// reads below, while the Autodesk SDK sends x-user-id as a header and the filters as
        /// filter[...] query parameters.
        /// </summary>
        public Task<Hubs> GetHubsAsync(string? xUserId, object? filterId, object? filterName, object? filterExtensionType, string accessToken)
            => GetAsync<Hubs>("/project/v1/hubs", accessToken);

        public Task<Projects> GetHubProjectsAsync(string hubId, string? xUserId, object? filterId, object? filterExtensionType,
            int pageNumber, int pageLimit, string accessToken)
            => GetAsync<Projects>($"/project/v1/hubs/{Escape(hubId)}/projects?{Page(pageNumber, pageLimit)}", accessToken);

        public Task<TopFolders> GetProjectTopFoldersAsync(string hubId, string projectId, string? xUserId, bool excludeDeleted,
            bool projectFilesOnly, string accessToken)
            => GetAsync<TopFolders>($"/project/v1/hubs/{Escape(hubId)}/projects/{Escape(projectId)}/topFolders?excludeDeleted={excludeDeleted}&projectFilesOnly={projectFilesOnly}", accessToken);

        public async Task<FolderContents> GetFolderContentsAsync(string projectId, string folderId, string? xUserId, object? filterType,
            object? filterId, object? filterExtensionType, object? filterLastModifiedTime, int pageNumber, int pageLimit,
            bool includeHidden, string accessToken)
        {
            var json = await GetAsync<JObject>($"/data/v1/projects/{Escape(projectId)}/folders/{Escape(folderId)}/contents?{Page(pageNumber, pageLimit)}&includeHidden={includeHidden}", accessToken);
            return new FolderContents
            {
                Data = json["data"]!.Select(d => (string?)d["type"] == "folders"
                    ? (FolderContentsData)d.ToObject<FolderData>()! : d.ToObject<ItemData>()!).ToList()
            };
        }

        public Task<Versions> GetItemVersionsAsync(string projectId, string itemId, object? filterType, object? filterId,
            object? filterExtensionType, object? filterVersionNumber, int pageNumber, int pageLimit, string accessToken)
            => GetAsync<Versions>($"/data/v1/projects/{Escape(projectId)}/items/{Escape(itemId)}/versions?{Page(pageNumber, pageLimit)}", accessToken);

        public Task<VersionDetails> GetVersionAsync(string projectId, string versionId, string? xUserId, string accessToken)
            => GetAsync<VersionDetails>($"/data/v1/projects/{Escape(projectId)}/versions/{Escape(versionId)}", accessToken);

        /// <summary>Reserves a storage object for a file that goes into the folder.</summary>
        public async Task<Storage> CreateStorageAsync(string projectId, string fileName, string folderId, string accessToken)
        {
            // The Autodesk SDK's CreateStorageAsync takes a ready StoragePayload; this stub builds
            // the JSON:API body itself from the file name and the target folder.
            var body = new JObject
            {
                ["data"] = new JObject
                {
                    ["type"] = "objects",
                    ["attributes"] = new JObject { ["name"] = fileName },
                    ["relationships"] = new JObject { ["target"] = Link("folders", folderId) }
                }
            };
            return (await PostAsync($"/data/v1/projects/{Escape(projectId)}/storage", body, accessToken)).ToObject<Storage>()!;
        }

        /// <summary>Creates an item in the folder whose first version is the stored object; 409 if the name is taken.</summary>
        public async Task<ItemData> CreateItemAsync(string projectId, string folderId, string displayName, string storageId, string accessToken)
        {
            // The Autodesk SDK takes an ItemPayload and returns the whole response with the
            // included version; this stub builds the body itself and returns only its data part.
            var body = new JObject
            {
                ["data"] = new JObject
                {
                    ["type"] = "items",
                    ["attributes"] = new JObject { ["displayName"] = displayName },
                    ["relationships"] = new JObject { ["tip"] = Link("versions", "1"), ["parent"] = Link("folders", folderId) }
                },
                ["included"] = new JArray(new JObject
                {
                    ["type"] = "versions",
                    ["id"] = "1",
                    ["attributes"] = new JObject { ["name"] = displayName },
                    ["relationships"] = new JObject { ["storage"] = Link("objects", storageId) }
                })
            };
            return (await PostAsync($"/data/v1/projects/{Escape(projectId)}/items", body, accessToken))["data"]!.ToObject<ItemData>()!;
        }

        /// <summary>Adds a version, the stored object, to the item.</summary>
        public async Task<VersionData> CreateVersionAsync(string projectId, string itemId, string name, string storageId, string accessToken)
        {
            // As with items, the Autodesk SDK takes a payload object and returns the whole
            // response; this stub builds the body and returns only the data part.
            var body = new JObject
            {
                ["data"] = new JObject
                {
                    ["type"] = "versions",
                    ["attributes"] = new JObject { ["name"] = name },
                    ["relationships"] = new JObject { ["item"] = Link("items", itemId), ["storage"] = Link("objects", storageId) }
                }
            };
            return (await PostAsync($"/data/v1/projects/{Escape(projectId)}/versions", body, accessToken))["data"]!.ToObject<VersionData>()!;
        }
    }
}
