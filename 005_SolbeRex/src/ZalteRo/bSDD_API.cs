/*
 * Wraps read-only GET queries against the building-data dictionary service. Each public method
 * turns its optional arguments into a query string on a fixed relative path, then calls
 * GetRequest, which prepends the base URL and sends synchronously through one shared HttpClient.
 * Null or empty strings, false flags and negative numbers are left out of the query so the server
 * applies its own defaults. Every method returns true only for a success status and hands back the
 * raw response text; otherwise apiResponse is empty for an HTTP error or holds exception text.
 */
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;

namespace ZalteRo
{
    public static class bSDD_API
    {
        /// <summary>
        /// Relative paths all begin with "/", so plain concatenation forms the full URI. The
        /// setting (environment variable) BSDD_API_BASE replaces the address, e.g. with a stand-in
        /// on this machine.
        /// </summary>
        static string apiBaseUrl => (Environment.GetEnvironmentVariable("BSDD_API_BASE") ?? "https://api.bsdd.buildingsmart.org").TrimEnd('/');

        /// <summary>
        /// One client instance is reused for every request from this class.
        /// </summary>
        static HttpClient _httpClient = new HttpClient();
        internal static readonly object SecurityProtocolLock = new object();
        static PublicClientApplicationOptions config = new PublicClientApplicationOptions
        {
            TenantId = "YOUR_TENANT_ID",
            ClientId = "YOUR_CLIENT_ID"
        };

        static void LogDebug(string message)
        {
        }

        /// <summary>
        /// Sets TLS 1.2 process-wide for the call and restores the previous setting in finally,
        /// even after an exception. It blocks on .Result, so network failures arrive wrapped and
        /// are caught below. The method never throws; the bool return and the text in apiResponse
        /// carry the outcome.
        /// </summary>
        static bool GetRequest(string reluri, out string apiResponse)
        {
            System.Threading.Monitor.Enter(SecurityProtocolLock);
            var oldSecurityProtocol = System.Net.ServicePointManager.SecurityProtocol;

            try
            {
                System.Net.ServicePointManager.SecurityProtocol =
                    System.Net.SecurityProtocolType.Tls12;

                string uri = apiBaseUrl + reluri;
                // Construct request
                var request = new HttpRequestMessage(HttpMethod.Get, uri);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer");

                // Ensure success
                var response = _httpClient.SendAsync(request).Result;

                if (response.IsSuccessStatusCode)
                {
                    // Return result
                    apiResponse = response.Content.ReadAsStringAsync().Result;
                    return true;
                }
                else
                {
                    // An empty string marks an HTTP failure; the status code itself is not passed
                    // back.
                    apiResponse = string.Empty;
                    return false;
                }
            }
            catch (System.IO.IOException ex)
            {
                apiResponse = ex.ToString();
                return false;
            }
            catch (Exception ex)
            {
                apiResponse = ex.ToString();
                return false;
            }
            finally
            {
                System.Net.ServicePointManager.SecurityProtocol = oldSecurityProtocol;
                System.Threading.Monitor.Exit(SecurityProtocolLock);
            }
        }

        /// <summary>
        /// Picks the separator by whether a '?' is already present, then appends name=value
        /// unencoded, so callers must encode the value. Example: "/api/Class/v1" plus Uri "x" gives
        /// "/api/Class/v1?Uri=x", and a later languageCode "en" adds "&amp;languageCode=en".
        /// </summary>
        static void AppendParam(ref string uri, string variableName, string value)
        {
            // Add "?" or "&" as needed
            if (!uri.Contains('?'))
            {
                uri += "?";
            }
            else
            {
                uri += "&";
            }

            // Append parameter
            uri += variableName;
            uri += "=";
            uri += value;

        }
        /// <summary>
        /// The test flag is written as a literal query start, so a following Uri is joined with
        /// '&amp;'. Example: true and "x" give
        /// "/api/Dictionary/v1?IncludeTestDictionaries=true&amp;Uri=x".
        /// </summary>
        public static bool GetDictionary(string uri, bool includeTestDictionaries, int offset, int limit, out string apiResponse)
        {
            // Construct URI
            string r = "/api/Dictionary/v1";
            if (includeTestDictionaries)
                r += "?IncludeTestDictionaries=true";
            if (!String.IsNullOrEmpty(uri))
                AppendParam(ref r, "Uri", WebUtility.UrlEncode(uri));
            if (offset > -1)
                AppendParam(ref r, "Offset", WebUtility.UrlEncode(offset.ToString()));
            if (limit > -1)
                AppendParam(ref r, "Limit", WebUtility.UrlEncode(limit.ToString()));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
        /// <summary>
        /// Queries the properties of one dictionary, with optional search text, paging and
        /// language.
        /// </summary>
        public static bool GetDictionaryProperties(string uri, string searchText, int offset, int limit, string languageCode, out string apiResponse)
        {
            // Construct URI
            string r = "/api/Dictionary/v1/Properties";
            if (!String.IsNullOrEmpty(uri))
                AppendParam(ref r, "Uri", WebUtility.UrlEncode(uri));
            if (!String.IsNullOrEmpty(searchText))
                AppendParam(ref r, "SearchText", WebUtility.UrlEncode(searchText));
            // Zero counts as a real value; pass -1 to omit. Example: offset 0 and limit 20 append
            // "Offset=0&Limit=20".
            if (offset > -1)
                AppendParam(ref r, "Offset", WebUtility.UrlEncode(offset.ToString()));
            if (limit > -1)
                AppendParam(ref r, "Limit", WebUtility.UrlEncode(limit.ToString()));
            if (!String.IsNullOrEmpty(languageCode))
                AppendParam(ref r, "languageCode", WebUtility.UrlEncode(languageCode));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
        /// <summary>
        /// Queries the classes of one dictionary; the same skipping rules apply to each filter.
        /// </summary>
        public static bool GetDictionaryClasses(string uri, bool useNestedClasses, string classType, string searchText, string relatedIfcEntity, int offset, int limit, string languageCode, out string apiResponse)
        {
            // Construct URI
            string r = "/api/Dictionary/v1/Classes";
            if (!String.IsNullOrEmpty(uri))
                AppendParam(ref r, "Uri", WebUtility.UrlEncode(uri));
            // A flag is sent only when true, and bool.ToString renders it as "True"; false leaves
            // the parameter out entirely.
            if (useNestedClasses)
                AppendParam(ref r, "UseNestedClasses", WebUtility.UrlEncode(useNestedClasses.ToString()));
            if (!String.IsNullOrEmpty(classType))
                AppendParam(ref r, "ClassType", WebUtility.UrlEncode(classType));
            if (!String.IsNullOrEmpty(searchText))
                AppendParam(ref r, "SearchText", WebUtility.UrlEncode(searchText));
            if (!String.IsNullOrEmpty(relatedIfcEntity))
                AppendParam(ref r, "RelatedIfcEntity", WebUtility.UrlEncode(relatedIfcEntity));
            if (offset > -1)
                AppendParam(ref r, "Offset", WebUtility.UrlEncode(offset.ToString()));
            if (limit > -1)
                AppendParam(ref r, "Limit", WebUtility.UrlEncode(limit.ToString()));
            if (!String.IsNullOrEmpty(languageCode))
                AppendParam(ref r, "languageCode", WebUtility.UrlEncode(languageCode));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
        /// <summary>
        /// Fetches one class, with optional inclusion flags for its properties, child class
        /// references and relations.
        /// </summary>
        public static bool GetClass(string uri, bool includeClassProperties, bool includeChildClassReferences, bool includeClassRelations, string languageCode, out string apiResponse)
        {
            // Construct URI
            string r = "/api/Class/v1";
            if (!String.IsNullOrEmpty(uri))
                AppendParam(ref r, "Uri", WebUtility.UrlEncode(uri));
            if (includeClassProperties)
                AppendParam(ref r, "IncludeClassProperties", WebUtility.UrlEncode(includeClassProperties.ToString()));
            if (includeChildClassReferences)
                AppendParam(ref r, "IncludeChildClassReferences", WebUtility.UrlEncode(includeChildClassReferences.ToString()));
            if (includeClassRelations)
                AppendParam(ref r, "IncludeClassRelations", WebUtility.UrlEncode(includeClassRelations.ToString()));
            if (!String.IsNullOrEmpty(languageCode))
                AppendParam(ref r, "languageCode", WebUtility.UrlEncode(languageCode));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
        /// <summary>
        /// Takes the class address under the parameter name ClassUri rather than Uri, unlike the
        /// other lookups.
        /// </summary>
        public static bool GetClassProprties(string classUri, string propertySet, string propertyCode, string searchText, int offset, int limit, string languageCode, out string apiResponse)
        {
            // Construct URI
            string r = "/api/Class/Properties/v1";
            if (!String.IsNullOrEmpty(classUri))
                AppendParam(ref r, "ClassUri", WebUtility.UrlEncode(classUri));
            if (!String.IsNullOrEmpty(propertySet))
                AppendParam(ref r, "PropertySet", WebUtility.UrlEncode(propertySet));
            if (!String.IsNullOrEmpty(propertyCode))
                AppendParam(ref r, "PropertyCode", WebUtility.UrlEncode(propertyCode));
            if (!String.IsNullOrEmpty(searchText))
                AppendParam(ref r, "SearchText", WebUtility.UrlEncode(searchText));
            if (offset > -1)
                AppendParam(ref r, "Offset", WebUtility.UrlEncode(offset.ToString()));
            if (limit > -1)
                AppendParam(ref r, "Limit", WebUtility.UrlEncode(limit.ToString()));
            if (!String.IsNullOrEmpty(languageCode))
                AppendParam(ref r, "languageCode", WebUtility.UrlEncode(languageCode));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
        /// <summary>
        /// Fetches one property; it shares the two-parameter shape of GetPropertyValue but uses a
        /// different path.
        /// </summary>
        public static bool GetProperty(string uri, string languageCode, out string apiResponse)
        {
            // Construct URI
            string r = "/api/Property/v4";
            if (!String.IsNullOrEmpty(uri))
                AppendParam(ref r, "Uri", WebUtility.UrlEncode(uri));
            if (!String.IsNullOrEmpty(languageCode))
                AppendParam(ref r, "languageCode", WebUtility.UrlEncode(languageCode));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
        public static bool GetPropertyValue(string uri, string languageCode, out string apiResponse)
        {
            // Construct URI
            string r = "/api/PropertyValue/v2";
            if (!String.IsNullOrEmpty(uri))
                AppendParam(ref r, "Uri", WebUtility.UrlEncode(uri));
            if (!String.IsNullOrEmpty(languageCode))
                AppendParam(ref r, "languageCode", WebUtility.UrlEncode(languageCode));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
        /// <summary>
        /// WebUtility.UrlEncode turns spaces into '+', so "wall type" is sent as
        /// "SearchText=wall+type". dictionaryUris is encoded as one string, which also encodes any
        /// separators inside it.
        /// </summary>
        public static bool SearchText(string searchText, string typeFilter, string dictionaryUris, out string apiResponse)
        {
            // Construct URI
            string r = "/api/TextSearch/v1";
            if (!String.IsNullOrEmpty(searchText))
                AppendParam(ref r, "SearchText", WebUtility.UrlEncode(searchText));
            if (!String.IsNullOrEmpty(typeFilter))
                AppendParam(ref r, "TypeFilter", WebUtility.UrlEncode(typeFilter));
            if (!String.IsNullOrEmpty(dictionaryUris))
                AppendParam(ref r, "DictionaryUris", WebUtility.UrlEncode(dictionaryUris));

            // Make request
            bool success = GetRequest(r, out apiResponse);

            return success;
        }
    }
}
