/*
 * Queues image-vectorising jobs and runs them one at a time on a single background thread. Each
 * job posts an image to a web service and writes the returned drawing file. Callers enqueue with
 * StartVectorize, which returns a new ID and starts the thread on first use, then poll
 * IsVectorizeFinished with that ID to collect the result once. The pending and finished
 * dictionaries are shared between caller threads and the worker, and they are only touched while
 * the one mutex is held. The HTTP call itself runs outside that lock, and StopVectorize cancels a
 * token that ends the worker loop and aborts any request in flight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ZalteRo
{
    public class VectorizerAI_API
    {
        /// <summary>
        /// Pending jobs keyed by process ID; the worker takes whichever entry First() yields, so
        /// processing order follows the dictionary's enumeration order.
        /// </summary>
        static Dictionary<string, Job> _todoJobs = new Dictionary<string, Job>();
        /// <summary>
        /// Completed jobs, exposed only as JobResult, stay here until IsVectorizeFinished collects
        /// and removes them.
        /// </summary>
        static Dictionary<string, JobResult> _finishedJobs = new Dictionary<string, JobResult>();

        //Threading stuff
        static CancellationTokenSource _tokenSource = new CancellationTokenSource();  //cancellation token for external thread stopping
        /// <summary>
        /// A Thread object can be started only once, so this one instance serves the whole process;
        /// StartVectorize starts it only while it is still Unstarted.
        /// </summary>
        static Thread _thread = new Thread(ThreadCore); // thread
        static Mutex _mtxThread = new Mutex();  //mutex for dictionaries

        //max jedna nit koristimo zbog maksimalnog broja zahteva po jedinici vremena
        private static void ThreadCore()
        {
            // The loop ends once the shared token is cancelled; it then runs no further queued
            // jobs.
            while (_thread.IsAlive && !_tokenSource.Token.IsCancellationRequested)
            {
                //critical area
                if (_mtxThread.WaitOne(100))
                {
                    // The mutex must be released before continuing, because a Mutex is owned by
                    // the thread that acquired it and holding it would block StartVectorize and
                    // IsVectorizeFinished.
                    if (_todoJobs.Count == 0)
                    {
                        _mtxThread.ReleaseMutex();
                        continue;
                    }

                    Job job = _todoJobs.First().Value;
                    // Removing the job while still under the lock guarantees each job is executed
                    // exactly once.
                    _todoJobs.Remove(job._processID);

                    _mtxThread.ReleaseMutex();

                    // Running the upload without the lock lets callers enqueue and poll during a
                    // long request.
                    job.Execute();//krace trajanje za kriticnu oblast, pa izvlacimo ovde

                    _mtxThread.WaitOne();
                    // Keys are fresh GUID strings, so Add does not meet a duplicate here.
                    _finishedJobs.Add(job._processID, job);
                    _mtxThread.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Always returns true; the image file is read only when the worker reaches the job, so it
        /// must still exist at that time, not just at this call.
        /// </summary>
        public static bool StartVectorize(string imagePath, string resultPath, string apiKEY, out string processID)
        {
            Job request = new Job(imagePath, resultPath, apiKEY);
            processID = request._processID;
            _mtxThread.WaitOne();
            _todoJobs.Add(processID, request);
            _mtxThread.ReleaseMutex();
            if (_thread.ThreadState == ThreadState.Unstarted)
                _thread.Start();
            return true;
        }


        /// <summary>
        /// Returns false while the job is pending or the ID is unknown; once true, the entry is
        /// removed, so a second call with the same ID returns false.
        /// </summary>
        public static bool IsVectorizeFinished(string processID, out JobResult result)
        {
            _mtxThread.WaitOne();
            bool found = _finishedJobs.TryGetValue(processID, out result);
            if (found) //kad se trazi, valjda
                _finishedJobs.Remove(processID);
            _mtxThread.ReleaseMutex();
            return found;
        }

        /// <summary>
        /// Cancellation of the static token is one-way: the worker loop stops and cannot be
        /// restarted in this process.
        /// </summary>
        public static void StopVectorize()
        {
            _tokenSource.Cancel();
        }

        /// <summary>
        /// The setting (environment variable) VECTORIZER_API_BASE replaces the service's address,
        /// e.g. with a stand-in on this machine.
        /// </summary>
        static string ApiBaseUrl => (Environment.GetEnvironmentVariable("VECTORIZER_API_BASE") ?? "https://vectorizer.ai").TrimEnd('/');

        /// <summary>
        /// Deriving from JobResult lets the worker store the finished Job object itself while
        /// callers see only Error and Success.
        /// </summary>
        private class Job : JobResult
        {
            public string _processID { get; }
            private string _resultPath;
            private string _imagePath;
            private string _apiKey;

            public Job(string imagePath, string resultPath, string apiKEY)
            {
                _processID = Guid.NewGuid().ToString();
                _imagePath = imagePath;
                _resultPath = resultPath;
                _apiKey = apiKEY;
            }

            /// <summary>
            /// Builds a multipart form holding the image bytes plus fixed processing and output
            /// options, sends it synchronously, and records the outcome in Success and Error
            /// instead of throwing from the request.
            /// </summary>
            public void Execute()
            {
                try
                {
                    // Build request
                    HttpClient client = new HttpClient();
                    MultipartFormDataContent request = new MultipartFormDataContent();

                    // The stored key is sent as-is as the Basic credential value.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                    // Read inside the try: a missing image ends this job with its error, not the worker.
                    request.Add(new ByteArrayContent(File.ReadAllBytes(_imagePath)), "image", _imagePath);
                    request.Add(new StringContent("2"), "processing.max_colors");
                    request.Add(new StringContent("dxf"), "output.file_format");
                    request.Add(new StringContent("lines_only"), "output.dxf.compatibility_level");
                    request.Add(new StringContent("stroke_edges"), "output.draw_style");

                    // TLS 1.2
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                    // Make request, write response to file
                    HttpResponseMessage response = client.PostAsync(ApiBaseUrl + "/api/v1/vectorize", request, _tokenSource.Token).Result;
                    // On success the response body is streamed into the result path, replacing any
                    // existing file; Wait ensures the stream is closed before Success is set, and a
                    // failed copy ends the job with its error.
                    if (response.IsSuccessStatusCode)
                    {
                        FileStream outStream = new FileStream(_resultPath, FileMode.Create, FileAccess.Write, FileShare.None);
                        response.Content.CopyToAsync(outStream).ContinueWith(
                             delegate (Task copyTask) {
                                 outStream.Close();
                                 copyTask.GetAwaiter().GetResult();
                             }
                         ).Wait();
                        Success = true;
                    }
                    else
                    {
                        // On an HTTP error nothing is written, and Error holds only the reason
                        // phrase.
                        Error = response.ReasonPhrase;
                        Success = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception raised inside the try, including a cancellation through the
                    // token, ends here with the full exception text.
                    Success = false;
                    Error = ex.ToString();
                }
            }
        }

        /// <summary>
        /// Setters are protected, so only Job can fill in the outcome; callers read it.
        /// </summary>
        public class JobResult
        {
            public string Error { get; protected set; }
            public bool Success { get; protected set; }
        }
    }
}
