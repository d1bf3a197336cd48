/*
 * Exposes to COM, under a fixed GUID, calls to outside web services: DeepL translation,
 * Vectorizer.AI image vectorizing and bSDD dictionary lookups. Most calls return a bool and pass
 * the service's reply back through an out string.
 */
using System.Runtime.InteropServices;

namespace ElnoDor
{
    [ComVisible(true)]
    [Guid("B15DFA3B-024E-4B16-BBAA-2C02CCDEDB26")]
    public interface IGeneralFunctions {
        bool DeepLTranslate(string text, string targetLang, bool bFree, string apiKey, out string apiResponse);

        /// <summary>
        /// StartVectorize returns a processID through out, and IsVectorizeFinished takes it as
        /// input, adding success and Error as further outputs. StopVectorize takes no id.
        /// </summary>
        bool VectorizerAI_API_StartVectorize(string imagePath, string resultPath, string apiKEY, out string processID);

        bool VectorizerAI_API_IsVectorizeFinished(string processID, out bool success, out string Error);

        void VectorizerAI_API_StopVectorize();

        /// <summary>
        /// The offset and limit pairs on the bSDD list calls page through the results.
        /// </summary>
        bool bSDD_API_GetDictionary(string uri, bool includeTestDictionaries, int offset, int limit, out string apiResponse);

        bool bSDD_API_GetDictionaryProperties(string uri, string searchText, int offset, int limit, string languageCode, out string apiResponse);

        bool bSDD_API_GetDictionaryClasses(string uri, bool useNestedClasses, string classType, string searchText, string relatedIfcEntity, int offset, int limit, string languageCode, out string apiResponse);

        bool bSDD_API_GetClass(string uri, bool includeClassProperties, bool includeChildClassReferences, bool includeClassRelations, string languageCode, out string apiResponse);

        bool bSDD_API_GetClassProprties(string classUri, string propertySet, string propertyCode, string searchText, int offset, int limit, string languageCode, out string apiResponse);

        bool bSDD_API_GetProperty(string uri, string languageCode, out string apiResponse);

        bool bSDD_API_GetPropertyValue(string uri, string languageCode, out string apiResponse);

        bool bSDD_API_SearchText(string searchText, string typeFilter, string dictionaryUris, out string apiResponse);
    }
}
