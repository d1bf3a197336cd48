/*
 * Describes a popup window that hosts a WebView: its title and icon, its size and size limits,
 * which buttons it shows, the URL to load, whether to recover a u_token from a third-party
 * callback, and optional sizing to the page content. The defaults give a resizable 600 by 400
 * window with both buttons, a 300 by 200 minimum and no upper bound. When AutoResizeEnabled is
 * set, AutoResizeMode picks the dimension to adjust, and the nullable MinAuto and MaxAuto bounds
 * limit it; those bounds are null by default. Clone lets a caller adjust a copy without touching a
 * shared instance.
 */
namespace RenbeRen.LoginPlugin.Models
{
    /// <summary>
    /// 弹窗与第三方桥接配置类
    /// </summary>
    public class PopupConfiguration
    {
        #region 基础窗口属性

        /// <summary>弹窗标题</summary>
        public string? Title { get; set; }

        /// <summary>标题图标（相对或绝对路径）</summary>
        public string? TitleIcon { get; set; }

        /// <summary>标题图标显示大小（像素）</summary>
        public double TitleIconSize { get; set; } = 24.0;

        #endregion

        #region 窗口尺寸配置

        /// <summary>窗口宽度（逻辑像素）</summary>
        public double Width { get; set; } = 600.0;

        /// <summary>窗口高度（逻辑像素）</summary>
        public double Height { get; set; } = 400.0;

        #endregion

        #region 内容与桥接设置

        /// <summary>要加载的 WebView URL</summary>
        public string? Url { get; set; }

        /// <summary>是否开启第三方回调（Tourl）恢复 URL 里的 u_token 功能</summary>
        public bool EnableThirdPartyCallbackUtokenRecovery { get; set; } = false;

        #endregion

        #region 窗口按钮与行为设置

        /// <summary>是否显示最小化按钮</summary>
        public bool ShowMinimizeButton { get; set; } = true;

        /// <summary>是否显示关闭按钮</summary>
        public bool ShowCloseButton { get; set; } = true;

        /// <summary>窗口是否允许调整大小</summary>
        public bool CanResize { get; set; } = true;

        /// <summary>最小宽度（当 CanResize 为 true 时有效）</summary>
        public double MinWidth { get; set; } = 300.0;

        /// <summary>最小高度（当 CanResize 为 true 时有效）</summary>
        public double MinHeight { get; set; } = 200.0;

        /// <summary>最大宽度（当 CanResize 为 true 时有效）</summary>
        public double MaxWidth { get; set; } = double.PositiveInfinity;

        /// <summary>最大高度（当 CanResize 为 true 时有效）</summary>
        public double MaxHeight { get; set; } = double.PositiveInfinity;

        #endregion

        #region 内容自适应配置（基于 WebView 内容高度）

        /// <summary>是否启用基于 WebView 内容的自适应大小</summary>
        public bool AutoResizeEnabled { get; set; } = false;

        /// <summary>自适应模式：Width/Height/Both（决定调整哪个维度）</summary>
        public AutoResizeMode AutoResizeMode { get; set; } = AutoResizeMode.Height;

        /// <summary>自适应时可用的最大宽度</summary>
        public double? MaxAutoWidth { get; set; }

        /// <summary>自适应时可用的最大高度</summary>
        public double? MaxAutoHeight { get; set; }

        /// <summary>自适应时可用的最小宽度</summary>
        public double? MinAutoWidth { get; set; }

        /// <summary>自适应时可用的最小高度</summary>
        public double? MinAutoHeight { get; set; }

        #endregion

        /// <summary>
        /// 克隆当前配置实例（浅拷贝）
        /// </summary>
        /// <returns>新的 PopupConfiguration 实例，属性被复制</returns>
        public PopupConfiguration Clone()
        {
            // Copies each property by hand, so a property added to the class must also be added
            // here, or clones will silently carry its default value. The copied string, bool and
            // double values cannot be changed through the source afterwards, so editing a clone's
            // fields never alters the original.
            return new PopupConfiguration
            {
                Title = Title,
                TitleIcon = TitleIcon,
                TitleIconSize = TitleIconSize,
                Width = Width,
                Height = Height,
                Url = Url,
                EnableThirdPartyCallbackUtokenRecovery = EnableThirdPartyCallbackUtokenRecovery,
                ShowMinimizeButton = ShowMinimizeButton,
                ShowCloseButton = ShowCloseButton,
                CanResize = CanResize,
                MinWidth = MinWidth,
                MinHeight = MinHeight,
                MaxWidth = MaxWidth,
                MaxHeight = MaxHeight,
                AutoResizeEnabled = AutoResizeEnabled,
                AutoResizeMode = AutoResizeMode,
                MaxAutoWidth = MaxAutoWidth,
                MaxAutoHeight = MaxAutoHeight,
                MinAutoWidth = MinAutoWidth,
                MinAutoHeight = MinAutoHeight
            };
        }
    }
}
