/*
 * Exposes two COM-visible classes that forward calls to static members of ZalteRo. APPCheck builds
 * an identifier string from a shared constant. GeneralFunctions wraps DeepL translation, a
 * vectorization job API and bSDD lookup calls. Almost every wrapper returns a bool and passes
 * results out through out parameters. For vectorization, StartVectorize returns a process id in an
 * out parameter, IsVectorizeFinished is then called with that id, and StopVectorize takes no id.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using DalneVio;
using Xceed.Wpf.Toolkit;
using System.Net.Http;

namespace ElnoDor
{
    public static class StaticDatas
    {
        /// <summary>
        /// getID appends this string to the "LT" prefix, so changing it changes the identifier
        /// reported to COM callers.
        /// </summary>
        public readonly static string THIS_YEAR = "2027";
    }

    /// <summary>
    /// The fixed Guid is the class identity that COM clients bind to, so changing it breaks
    /// existing registrations.
    /// </summary>
    [Guid("9E230C82-AEE7-4B61-8A89-BC1405CA2748")]
    [ComVisible(true)]
    public class APPCheck : IAPPCheck
    {
        public string getID()
        {
            return "LT" + StaticDatas.THIS_YEAR;
        }
    }

    [Guid("5957C336-D617-482A-9422-0F60B67CD43A")]
    [ComVisible(true)]
    public class GeneralFunctions : IGeneralFunctions
    {
        /// <summary>
        /// The text, target language, bFree flag and API key are passed to ZalteRo.Net unchanged,
        /// and its result and response string are returned as they are.
        /// </summary>
        public bool DeepLTranslate(string text, string targetLang, bool bFree, string apiKey, out string apiResponse)
        {
            return ZalteRo.Net.DeepLTranslate(text, targetLang, bFree, apiKey, out apiResponse);
        }
        public bool VectorizerAI_API_StartVectorize(string imagePath, string resultPath, string apiKEY, out string processID)
        {
            return ZalteRo.VectorizerAI_API.StartVectorize(imagePath, resultPath, apiKEY, out processID);
        }
        public bool VectorizerAI_API_IsVectorizeFinished(string processID, out bool success, out string Error)
        {
            // The JobResult from ZalteRo is turned into two plain out values that a COM caller can
            // read.
            bool isSuccess = ZalteRo.VectorizerAI_API.IsVectorizeFinished(processID, out ZalteRo.VectorizerAI_API.JobResult response);
            if (isSuccess)
            {
                // Success and Error are copied only when the underlying call returns true.
                success = response.Success;
                Error = response.Error;
                return isSuccess;
            }

            // C# requires every out parameter to be assigned on every path, so a false result sets
            // success to false and Error to an empty string.
            success = false;
            Error = string.Empty;
            return isSuccess;
        }
        /// <summary>
        /// This wrapper takes no process id and passes none on.
        /// </summary>
        public void VectorizerAI_API_StopVectorize()
        {
            ZalteRo.VectorizerAI_API.StopVectorize();
        }
        /// <summary>
        /// Each bSDD wrapper passes its arguments, including offset and limit, through unchanged
        /// and returns the raw API response string in apiResponse.
        /// </summary>
        public bool bSDD_API_GetDictionary(string uri, bool includeTestDictionaries, int offset, int limit, out string apiResponse)
        {
            return ZalteRo.bSDD_API.GetDictionary(uri, includeTestDictionaries, offset, limit, out apiResponse);
        }
        public bool bSDD_API_GetDictionaryProperties(string uri, string searchText, int offset, int limit, string languageCode, out string apiResponse)
        {
            return ZalteRo.bSDD_API.GetDictionaryProperties(uri, searchText, offset, limit, languageCode, out apiResponse);
        }
        public bool bSDD_API_GetDictionaryClasses(string uri, bool useNestedClasses, string classType, string searchText, string relatedIfcEntity, int offset, int limit, string languageCode, out string apiResponse)
        {
            return ZalteRo.bSDD_API.GetDictionaryClasses(uri, useNestedClasses, classType, searchText, relatedIfcEntity, offset, limit, languageCode, out apiResponse);
        }
        public bool bSDD_API_GetClass(string uri, bool includeClassProperties, bool includeChildClassReferences, bool includeClassRelations, string languageCode, out string apiResponse)
        {
            return ZalteRo.bSDD_API.GetClass(uri, includeClassProperties, includeChildClassReferences, includeClassRelations, languageCode, out apiResponse);
        }
        public bool bSDD_API_GetClassProprties(string classUri, string propertySet, string propertyCode, string searchText, int offset, int limit, string languageCode, out string apiResponse)
        {
            return ZalteRo.bSDD_API.GetClassProprties(classUri, propertySet, propertyCode, searchText, offset, limit, languageCode, out apiResponse);
        }
        public bool bSDD_API_GetProperty(string uri, string languageCode, out string apiResponse)
        {
            return ZalteRo.bSDD_API.GetProperty(uri, languageCode, out apiResponse);
        }
        public bool bSDD_API_GetPropertyValue(string uri, string languageCode, out string apiResponse)
        {
            return ZalteRo.bSDD_API.GetPropertyValue(uri, languageCode, out apiResponse);
        }
        public bool bSDD_API_SearchText(string searchText, string typeFilter, string dictionaryUris, out string apiResponse)
        {
            return ZalteRo.bSDD_API.SearchText(searchText, typeFilter, dictionaryUris, out apiResponse);
        }
    }
}
