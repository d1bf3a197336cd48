/*
 * Ties an RpcClient to a Project and exposes both connecting and the underlying ALIpcClient
 * through that project. Dispose disposes only the ALIpcClient, which stops its background threads.
 */
using System;

namespace ALIpcClient_2026
{


    public sealed class Application : IApplication, IDisposable
    {
        private readonly Project _project;

        public Application(string ipcChannelID, IRpcLogger logger, string clientVersion, Func<string> engineVersionProvider, string projectId = null)
        {
            RpcClient client = new RpcClient(ipcChannelID, logger, clientVersion, engineVersionProvider, projectId);
            _project = new Project(client);
        }

        public IProject Project => _project;

        public bool Connect(int timeOut = 50000)
        {
            return _project.Connect(timeOut);
        }

        public ALIpcClient Client => _project.Client;

        public void Dispose()
        {
            _project.Client.Dispose();
        }
    }
}
