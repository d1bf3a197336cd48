/*
 * Holds one company entry of a user's Cad365 list. SessionManager sets IsCurrent to 1 on the
 * selected entry and 0 on the others, and may replace an http Conver value with the local path of
 * a downloaded file.
 */
using System.Text.Json.Serialization;

namespace RenbeRen.LoginPlugin.Models
{
    public class Cad365CompanyInfo
    {
        public long Id { get; set; } = 0;

        /// <summary>
        /// 是否为当前公司，1=是，0=否
        /// </summary>
        public int IsCurrent { get; set; } = 0;

        public string Name { get; set; } = "";

        public string Conver { get; set; } = "";

        public string Link { get; set; } = "";

        /// <summary>
        /// 内部使用：标记该公司是否有切换权限，为 null 时不序列化
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public bool? HasSwitchCompany { get; set; }
    }
}
