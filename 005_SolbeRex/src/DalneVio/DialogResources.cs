/*
 * Looks up display and translation strings in a settable static ResourceStrings collection,
 * matching entries by a type name plus either a numeric id or a string key. The typed wrapper
 * methods only fix the type name before calling one of the two lookups. Resources must be assigned
 * before use; while it is null, every lookup takes the fallback value.
 */
using SolbeRex;
using System;
using System.Linq;

namespace DalneVio
{
    // Статичний клас для доступу до ресурсів
    public static class DialogResources
    {
        // Властивість для доступу до ресурсів
        public static ResourceStrings Resources { get; set; }

        // Метод для отримання рядка за типом та ID
        public static string GetString(string type, int id)
        {
            // The null-conditional stops the search when Resources is null, which leaves res null.
            // When several entries share a type and id, FirstOrDefault returns the first one in
            // list order.
            var res = Resources?.ResourceList.FirstOrDefault(c => c.Type == type && c.Id == id);
            // A missing id produces an empty string, so callers get blank text rather than null.
            return res != null ? res.Text : "";
        }

        // Метод для отримання рядка за типом та ключем
        public static string GetString(string type, string key)
        {
            // This matches on Key instead of Id but otherwise searches the same way as the id
            // overload.
            var res = Resources?.ResourceList.FirstOrDefault(c => c.Type == type && c.Key == key);
            // Unlike the id overload, a missing key returns the key itself, so an untranslated
            // entry still shows readable text.
            return res != null ? res.Text : key;
        }

        // Методи-обгортки використовують універсальний метод
        public static string GetDialogString(int id) => GetString("DialogString", id);
        public static string GetMessageString(int id) => GetString("MessageString", id);
        public static string GetPromptString(int id) => GetString("PromptString", id);
        public static string GetTridDlgString(int id) => GetString("TridDlgString", id);
        public static string GetTridPromptString(int id) => GetString("TridPromptString", id);
        public static string GetExplPromptKwString(int id) => GetString("ExplPromptKwString", id);
        /// <summary>
        /// The string-key wrappers from here down inherit the fall-back-to-key behaviour, while the
        /// id wrappers above return an empty string when nothing matches.
        /// </summary>
        public static string GetTranslatString(string key) => GetString("Translat", key);
        public static string GetTranslatCollectionString(string key) => GetString("Collection", key);
        public static string GetTranslatInterfaceString(string key) => GetString("Interface", key);
        public static string GetTranslatMaterialString(string key) => GetString("Material", key);
        public static string GetTranslatSetString(string key) => GetString("Set", key);
        public static string GetTranslatTooltipString(string key) => GetString("Tooltip", key);
        public static string GetTranslatEnergeticsString(string key) => GetString("Energetics", key);
        public static string GetTranslatPGString(string key) => GetString("PG", key);
    }
}
