/*
 * Result holders for the two directions. ServerCommandResult holds the server's answer to a
 * command this client sent; it is filled by CopyFrom when the finish notice arrives.
 * ClientCommandResult carries the answer of a locally run command back: the first SetResult stores
 * the value and queues the object on the client, and SendAsyncFinishedMessages later reads it
 * through CopyTo.
 */
namespace ALIpcClient_2026
{
    internal class ServerCommandResult : IServerCommandResult
    {
        private string _commandID;
        private string _statusMessage;
        private bool _waitForFinish;
        private volatile string _resultOfServer;
        private volatile bool _finished;

        public ServerCommandResult(ALIpcClient client, string commandId, bool waitForFinish)
        {
            _commandID = commandId;
            _waitForFinish = waitForFinish;
            _statusMessage = "";
        }

        ~ServerCommandResult()
        {
            RemoveFromRetrieval();
        }

        public string GetCommandID()
        {
            return _commandID;
        }

        public bool IsFinished()
        {
            return _finished;
        }

        public bool GetResult(ref string result)
        {
            result = _resultOfServer;

            // Reports success only for synchronous commands whose answer has arrived; for
            // asynchronous ones it still copies the value out but returns false.
            return _waitForFinish && _resultOfServer != null;
        }

        internal void CopyFrom(ResultType result)
        {
            _resultOfServer = result._result;
            _finished = true;
        }

        private void RemoveFromRetrieval()
        {
            _resultOfServer = null;
        }
    }

    internal class ClientCommandResult : IClientCommandResult
    {
        private ALIpcClient _client;
        /// <summary>
        /// When true from the constructor, SetResult never notifies the client; inline synchronous
        /// commands use this.
        /// </summary>
        private bool _resultSent;
        private volatile string _result;
        private volatile string _commandID;

        public ClientCommandResult(ALIpcClient client, string commandId, bool resultSent)
        {
            _commandID = commandId;
            _client = client;
            _resultSent = resultSent;
            _result = ("");
        }

        ~ClientCommandResult()
        {
            PrepareToSend();
        }

        public string GetCommandID()
        {
            return _commandID;
        }

        /// <summary>
        /// Only the first call stores the value and notifies; any later call returns false and
        /// leaves the stored value unchanged.
        /// </summary>
        public bool SetResult(string result)
        {
            if (!PrepareToSend())
            {
                return false;
            }

            _result = result;
            Notify();

            return true;
        }

        /// <summary>
        /// bValue is not used; the call is the same as SetResult(strValue).
        /// </summary>
        public void SetFinished(bool bValue, string strValue)
        {
            SetResult(strValue);
        }

        internal void CopyTo(ref ResultType result)
        {
            result._result = _result;
        }

        private bool PrepareToSend()
        {
            if (_resultSent)
            {
                return false;
            }

            _resultSent = true;
            return true;
        }

        private protected virtual void Notify()
        {
            _client.OnClientCommandFinished(this);
        }
    }
}
