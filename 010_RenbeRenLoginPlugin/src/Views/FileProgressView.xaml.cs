/*
 * Data holders for per-file progress rows and the wrapper that carries them, together with button
 * and title text. The property names are lowercase, so under a serializer's default naming the
 * keys come out exactly as written.
 */
using System.Collections.Generic;

namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>
    /// 文件进度项
    /// </summary>
    public class FileProgressItem
    {
        public string id { get; set; }
        
        public string name { get; set; }
        
        public string typeIcon { get; set; }
        
        /// <summary>
        /// No range is enforced here; the value is passed on as given.
        /// </summary>
        public double progress { get; set; }
        
        public string status { get; set; }
    }

    /// <summary>
    /// 进度数据模型，用于向JavaScript传递数据
    /// </summary>
    public class ProgressData
    {
        public List<FileProgressItem>? files { get; set; }
        
        public string? buttonText { get; set; }
        
        public string? buttonStatus { get; set; }
        
        public string? title { get; set; }
    }
}
