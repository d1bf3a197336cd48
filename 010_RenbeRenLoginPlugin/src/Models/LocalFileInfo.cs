/*
 * Describes one file found by a scan: name, full path, size in bytes, MD5 text and last write time
 * in UTC, as listed in FilesSyncStatusMessage.Files.
 */
using System;

namespace RenbeRen.LoginPlugin.Models;

public class LocalFileInfo
{
    /// <summary>文件名</summary>
    public string FileName { get; set; } = string.Empty;

    /// <summary>文件绝对路径</summary>
    public string FullPath { get; set; } = string.Empty;

    /// <summary>文件大小（字节）</summary>
    public long FileSize { get; set; }

    /// <summary>MD5 值</summary>
    public string FileMd5 { get; set; } = string.Empty;

    /// <summary>最后修改时间（UTC）</summary>
    public DateTime LastModifiedUtc { get; set; }
}
