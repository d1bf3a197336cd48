/*
 * Keeps one process-wide WPF ResourceDictionary of UI strings for the selected language and
 * answers lookups by key. SetLanguage swaps the dictionary and raises LanguageChanged, while
 * GetString loads the dictionary lazily on first use. Loading falls back to the default
 * Strings.xaml, and then to no dictionary at all, in which case every lookup returns its default
 * value or the key itself.
 */
using System;
using System.Resources;
using System.Windows;

namespace RenbeRen.LoginPlugin.Resources
{
    /// <summary>
    /// 本地化管理器 - 管理多语言资源
    /// </summary>
    public static class LocalizationManager
    {
        private static ResourceDictionary? _currentDictionary;
        /// <summary>
        /// Starts as en-US, so calling SetLanguage("en-US") before any lookup returns early, and
        /// the first GetString call loads the default Strings.xaml for it.
        /// </summary>
        private static string _currentLanguage = "en-US";

        /// <summary>
        /// 当前语言
        /// </summary>
        public static string CurrentLanguage => _currentLanguage;

        /// <summary>
        /// 语言变更事件
        /// </summary>
        public static event EventHandler? LanguageChanged;

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="language">语言代码（如 zh-CN, en-US）</param>
        public static void SetLanguage(string language)
        {
            if (_currentLanguage == language)
                return;

            _currentLanguage = language;
            LoadResourceDictionary(language);
            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// 获取本地化字符串
        /// </summary>
        /// <param name="key">资源键</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns>本地化后的字符串</returns>
        public static string GetString(string key, string? defaultValue = null)
        {
            if (_currentDictionary == null)
            {
                // A failed load leaves the dictionary null, so loading is retried on every call
                // until one succeeds.
                LoadResourceDictionary(_currentLanguage);
            }

            if (_currentDictionary != null && _currentDictionary.Contains(key))
            {
                // A key that is present but holds a non-string value also falls back, to
                // defaultValue if one was given and otherwise to the key text.
                return _currentDictionary[key] as string ?? defaultValue ?? key;
            }

            return defaultValue ?? key;
        }

        /// <summary>
        /// 加载资源字典
        /// </summary>
        private static void LoadResourceDictionary(string language)
        {
            try
            {
                string resourcePath = GetResourcePath(language);
                
                var uri = new Uri(resourcePath, UriKind.Relative);
                _currentDictionary = new ResourceDictionary { Source = uri };
            }
            catch
            {
                // 如果加载失败，回退到默认语言
                try
                {
                    // Any exception while loading the requested file lands here, for example a
                    // missing language dictionary, and the default file is tried instead.
                    var uri = new Uri("/RenbeRen.LoginPlugin;component/Resources/Strings.xaml", UriKind.Relative);
                    _currentDictionary = new ResourceDictionary { Source = uri };
                }
                catch
                {
                    _currentDictionary = null;
                }
            }
        }

        /// <summary>
        /// 获取资源文件路径
        /// </summary>
        private static string GetResourcePath(string language)
        {
            // Unknown codes, including en-US and null, map to the default Strings.xaml.
            switch (language)
            {
                case "zh-CN":
                    return "/RenbeRen.LoginPlugin;component/Resources/Strings.zh-CN.xaml";
                case "ko-KR":
                    return "/RenbeRen.LoginPlugin;component/Resources/Strings.ko-KR.xaml";
                case "ja-JP":
                    return "/RenbeRen.LoginPlugin;component/Resources/Strings.ja-JP.xaml";
                default:
                    return "/RenbeRen.LoginPlugin;component/Resources/Strings.xaml";
            }
        }
    }
}
