/*
 * Talks to a cloud processing service for COM clients. Authenticate requests the token endpoint,
 * UploadFile sends a file with a token, ProcessFile submits a file ID to the jobs endpoint, and
 * GetJobInfo queries one job. Each method appends its endpoint to the base url and returns the
 * server response as text, or an empty string when ALS.Net.Http reports failure. ALFile sets the
 * ALS log file and grants file rights, and it also repeats the three cloud calls outside its COM
 * interface.
 */
using System;
using System.Runtime.InteropServices;
using ALS_2._0.FTPUploader;
using System.Windows.Forms;

namespace ALDOTNet2Dll
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("1D1CE8BC-3DC8-4D6D-B928-1076FDFA184C")]
    public interface IALCloud
    {
        string Authenticate(
            string url,
            string data
            );

        string UploadFile(string url, string filePath, string token);
        string ProcessFile(string url, string fileID, string token);
        string GetJobInfo(string url, string jobID, string token);

    }

    [Guid("93999256-97DB-4880-B9B2-D8A109A79B83")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ALCloud : IALCloud
    {

        public string Authenticate(string url, string data)
        {
            // The endpoint is appended with no separator, so url must end with a slash; a base of
            // api/ becomes api/token.
            url += "token";

            string serverResponse;

            if (ALS.Net.Http.SendGet(url, data, out serverResponse))
            {
                return serverResponse;
            }
            else
            {
                return "";
            }
        }

        public string UploadFile(string url, string filePath, string token)
        {
            url += "files";
            // ShowDialog blocks until FormForAwait closes, so GetResult is read only after the
            // upload window has finished.
            using (FormForAwait form = new FormForAwait(url, filePath, token))
            {
                form.ShowDialog();
                return form.GetResult();
            }
        }

        public string ProcessFile(string url, string fileID, string token)
        {
            url += "jobs";
            string serverResponse;
            if (ALS.Net.Http.ProcessFileInOpenCloud(url, fileID, token, out serverResponse))
            {
                return serverResponse;
            }
            else
            {
                return "";
            }
        }
        public string GetJobInfo(string url, string jobID, string token)
        {
            url += "jobs/";
            // The job ID goes straight into the path, so jobID 42 on a base ending in api/ gives
            // api/jobs/42.
            url += jobID;
            string serverResponse;
            if (ALS.Net.Http.GetJobInfo(url, token, out serverResponse))
            {
                return serverResponse;
            }
            else
            {
                return "";
            }
        }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B8C9B68A-594E-4865-9FAD-A61247E90B66")]
    public interface IALFile
    {
        void AddEveryoneRights(string file);
        void SetLogFile(string file);
    }

    [Guid("97EF6251-E5E6-47FA-AAA6-203F0857373B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ALFile : IALFile
    {
        public void AddEveryoneRights(string file)
        {
            ALS.IO.FileSystem.AddEveryoneRights(file);
        }

        public void SetLogFile(string file)
        {
            // Writes a marker entry through Log.Error immediately after the log file is set.
            ALS.IO.Log.SetLogFile(file);
            ALS.IO.Log.Error("Net2 log set", true);
        }

        /// <summary>
        /// With ClassInterfaceType.None, COM clients see only IALFile members, so this method and
        /// the next two are reachable only from .NET code; they repeat the ALCloud versions.
        /// </summary>
        public string UploadFile(string url, string filePath, string token)
        {
            url += "files";
            using (FormForAwait form = new FormForAwait(url, filePath, token))
            {
                form.ShowDialog();
                return form.GetResult();
            }
        }

        public string ProcessFile(string url, string fileID, string token)
        {
            url += "jobs";
            string serverResponse;
            if (ALS.Net.Http.ProcessFileInOpenCloud(url, fileID, token, out serverResponse))
            {
                return serverResponse;
            }
            else
            {
                return "";
            }
        }
        public string GetJobInfo(string url, string jobID, string token)
        {
            url += "jobs/";
            url += jobID;
            string serverResponse;
            if (ALS.Net.Http.GetJobInfo(url, token, out serverResponse))
            {
                return serverResponse;
            }
            else
            {
                return "";
            }
        }
    }
}
