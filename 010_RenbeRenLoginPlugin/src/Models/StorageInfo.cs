using System.Text.Json.Serialization;

namespace RenbeRen.LoginPlugin.Models
{
    /// <summary>
    /// 存储空间信息模型
    /// </summary>
    public class StorageInfo
    {
        /// <summary>
        /// 总容量
        /// </summary>
        public double Total { get; set; }

        /// <summary>
        /// 剩余容量
        /// </summary>
        public double Surplus { get; set; }

        /// <summary>
        /// 已使用容量
        /// </summary>
        public double Used { get; set; }

        /// <summary>
        /// 可用容量
        /// </summary>
        public double Free { get; set; }
    }
}
