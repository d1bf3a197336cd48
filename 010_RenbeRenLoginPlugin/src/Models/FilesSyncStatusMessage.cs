/*
 * Reports the result of scanning a local folder: whether it succeeded, an error text when it did
 * not, the scanned path and the files found. ScanTimeUtc defaults to the moment the object is
 * constructed.
 */
using System;
using System.Collections.Generic;

namespace RenbeRen.LoginPlugin.Models;

public class FilesSyncStatusMessage
{
    /// <summary>扫描操作是否成功</summary>
    public bool Success { get; set; } = true;

    /// <summary>错误描述（Success=false 时）</summary>
    public string? Error { get; set; }

    /// <summary>扫描路径（对应 local_path 字段）</summary>
    public string LocalPath { get; set; } = string.Empty;

    /// <summary>文件列表</summary>
    public List<LocalFileInfo> Files { get; set; } = new List<LocalFileInfo>();

    /// <summary>扫描完成时间</summary>
    public DateTime ScanTimeUtc { get; set; } = DateTime.UtcNow;
}
