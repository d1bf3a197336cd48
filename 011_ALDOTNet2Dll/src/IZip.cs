/*
 * Builds zip archives for COM clients in steps: Create writes a new archive file, then AddFile and
 * AddFolder reopen it in update mode to append entries. Each call opens and closes the file
 * itself, so no handle is kept between calls, and the archive must exist before anything is added.
 * Failures are reported as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Compression;

namespace ALDOTNet2Dll
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("861F9874-426B-4994-8880-1CF5960C2BFE")]
    public interface IZipCreator
    {
        bool Create(string zipFilePath);
        bool AddFile(string zipFilePath, string fileName, string filePath);
        bool AddFolder(string zipFilePath, string folderPath);
    }

    [Guid("A353D6BC-2520-4E74-9A54-82FD22CD2F8C")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Zip : IZipCreator
    {
        public bool Create(string zipFilePath)
        {
            try
            {
                // FileMode.Create replaces any file already at this path.
                using (FileStream zipStream = new FileStream(zipFilePath, FileMode.Create))
                {
                    using (ZipArchive zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Create))
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        public bool AddFile(string zipFilePath, string fileName, string filePath)
        {
            if (File.Exists(zipFilePath))
            {
                try
                {
                    using (FileStream zipStream = new FileStream(zipFilePath, FileMode.Open))
                    using (ZipArchive zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Update))
                    {
                        // CreateEntry does not check for an existing name, so adding the same
                        // fileName twice stores two entries.
                        ZipArchiveEntry zipEntry = zipArchive.CreateEntry(fileName);
                        using (Stream stream = zipEntry.Open())
                        {
                            // The whole source file is read into memory and copied into the entry
                            // only if Read returns its full length; a shorter read leaves the
                            // entry empty but still returns true.
                            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                            {
                            long length = fs.Length;
                            byte[] bytes = new byte[length];
                            if (fs.Read(bytes, 0, (int)length) == length)
                            {
                                using (MemoryStream ms = new MemoryStream(bytes))
                                {
                                    ms.CopyTo(stream);
                                } 
                            }
                            }
                        }
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else return false;
        }
        public bool AddFolder(string zipFilePath, string folderPath)
        {
            if (File.Exists(zipFilePath))
            {
                if (Directory.Exists(folderPath))
                {
                    // Entry names are the paths relative to folderPath. The
                    // result of each AddFile is ignored, so true means only that both paths
                    // existed.
                    foreach (var fileName in Directory.EnumerateFiles(folderPath, "*.*", SearchOption.AllDirectories))
                    {
                        this.AddFile(zipFilePath, fileName.Substring(folderPath.Length).TrimStart('\\', '/'), fileName);
                    }
                    return true;
                }
                else return false;                
            }
            else return false;
        }
    }
}
