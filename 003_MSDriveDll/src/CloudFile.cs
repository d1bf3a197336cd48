/*
 * Plain data holders for a cloud file and its earlier revisions; OneDriveService fills CloudFile
 * from drive items, and a revision points back to its file through OriginalFileId.
 */
using System;
using System.Collections.Generic;

namespace MSDriveDll
{
    public class CloudRevisionFile
    {
        public string RevisionId { get; set; }
        public string OriginalFileId { get; set; }
        public DateTime ModificationDate { get; set; }
        public long SizeInBytes { get; set; }
    }
    public class CloudFile
    {
        public string Id { get; set; }
        public string FileNameWithExtension { get; set; }
        public string FileNameWithoutExtension { get; set; }
        public DateTime ModificationDate { get; set; }
        public long SizeInBytes { get; set; }
        public List<CloudRevisionFile> RevisionList { get; set; }
    }
}
