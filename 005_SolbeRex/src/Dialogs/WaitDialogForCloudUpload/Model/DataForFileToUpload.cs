/*
 * Holds the inputs for one upload: the temporary file whose bytes are sent, the project ID tag,
 * and the original path that gives the cloud file its name.
 */
namespace SolbeRex.Dialogs.WaitDialogForCloudUpload.Model
{
    class DataForFileToUpload
    {
        public string TmpFilePath { get; set; }
        public string ProjectID { get; set; }
        public string OriginalPath { get; set; }

        public DataForFileToUpload(string tmpFilePath, string projectID, string originalFilePath)
        {
            TmpFilePath = tmpFilePath;
            ProjectID = projectID;
            OriginalPath = originalFilePath;
        }
    }
}
