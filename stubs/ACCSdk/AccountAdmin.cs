// Stand-in for Autodesk.Construction.AccountAdmin (not served): adding a user to a project and finding a project's
// users by email (construction/admin/v1/projects/{project}/users). Filters and options that the callers pass as null
// are not sent. A failed call throws ConstructionAccountAdminApiException with the status.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Construction.AccountAdmin.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using static Autodesk.SDKManager.SDKManager;

namespace Autodesk.Construction.AccountAdmin.Model
{
    public enum Region { US, EMEA, AUS }

    [JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
    public enum ProductKeys { Docs }

    [JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
    public enum ProductAccess { Member }

    public class ProjectUserPayloadProducts
    {
        public ProductKeys Key { get; set; }
        public ProductAccess Access { get; set; }
    }

    public class ProjectUserPayload
    {
        public string Email { get; set; }
        public List<ProjectUserPayloadProducts> Products { get; set; }
    }

    public class ProjectUser
    {
        public string Id { get; set; }
    }

    public class ProjectUsers
    {
        public List<ProjectUser> Results { get; set; }
    }
}

namespace Autodesk.Construction.AccountAdmin
{
    public class ConstructionAccountAdminApiException : Exception
    {
        public HttpStatusCode? StatusCode { get; }

        public ConstructionAccountAdminApiException(HttpResponseMessage response, string body)
            : base($"Account admin: {(int)response.StatusCode} {body}") => StatusCode = response.StatusCode;
    }

    public class AdminClient
    {
        private static readonly JsonSerializerSettings Camel = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
        private readonly SDKManager.SDKManager _sdk;

        public AdminClient(SDKManager.SDKManager sdkManager) => _sdk = sdkManager;

        private static Exception Fail(HttpResponseMessage response, string body) => new ConstructionAccountAdminApiException(response, body);

        /// <summary>Adds the user with the payload's email to the project, with the payload's product access.</summary>
        public async Task<ProjectUser> AssignProjectUserAsync(string projectId, ProjectUserPayload projectUserPayload, string? acceptLanguage,
            Region region, string? userId, string accessToken)
            => JsonConvert.DeserializeObject<ProjectUser>(await _sdk.SendForTextAsync(HttpMethod.Post,
                $"/construction/admin/v1/projects/{Escape(projectId)}/users", accessToken,
                new StringContent(JsonConvert.SerializeObject(projectUserPayload, Camel), Encoding.UTF8, "application/json"), Fail, region.ToString()))!;

        /// <summary>The project's users, those with the email filterEmail when it is given.</summary>
        public async Task<ProjectUsers> GetProjectUsersAsync(string projectId, string? acceptLanguage, Region region, string? userId,
            object? filterProducts, string? filterName, string? filterEmail, object? o8, object? o9, object? o10, object? o11,
            object? o12, object? o13, object? o14, object? o15, object? o16, object? o17, object? o18, object? o19, object? o20,
            object? o21, string accessToken)
        {
            // Only filterEmail reaches the request: acceptLanguage, userId, filterName and the
            // other filters are dropped even when given, as AssignProjectUserAsync drops
            // acceptLanguage and userId. The Autodesk SDK sends these as headers and query
            // filters.
            string query = filterEmail == null ? "" : "?filter%5Bemail%5D=" + Escape(filterEmail);
            return JsonConvert.DeserializeObject<ProjectUsers>(await _sdk.SendForTextAsync(HttpMethod.Get,
                $"/construction/admin/v1/projects/{Escape(projectId)}/users{query}", accessToken, null, Fail, region.ToString()))!;
        }
    }
}
