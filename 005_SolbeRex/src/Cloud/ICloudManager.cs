/*
 * Declares the contract for a cloud file store: signing in, uploading, downloading, removing and
 * listing files, all asynchronous, with a settable cancellation source and settings path plus
 * progress events for uploads and downloads.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MSDriveDll;
using System;

namespace SolbeRex.Cloud
{
public interface ICloudManager
{
    string CloudSettingsPath { get; set; }
    CancellationTokenSource Cancellation { get; set; }
    event EventHandler<ProgressChangedEventArgs> UploadProgressChanged;
    event EventHandler<ProgressChangedEventArgs> DownloadProgressChanged;
    Task<string> SignIn();
    Task<bool> UploadFile(string fileToUpload, string projectID, string originalFilePath);
    Task<string> DownloadFile(string originalFileName, string fileId, long totalSizeInBytes, string revisionId, string defaultDownloadDirectory);
    Task<bool> RemoveFile(string fileId);
    Task<List<CloudFile>> GetUploadedProjects();
}
}
