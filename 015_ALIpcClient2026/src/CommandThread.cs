/*
 * Runs one asynchronous client command on its own thread. ALIpcClient creates it unstarted, starts
 * it from its processing thread, and then polls IsFinished. The thread gives a fresh
 * ClientCommandResult to the indirect callback, or calls the direct callback with only the command
 * and parameters, and then sets _finished.
 */
using System;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;



namespace ALIpcClient_2026
{
    public class CommandThread
    {
        private string _id;
        private string _commandParameter;
        private string _command;
        private Thread _thread;
        /// <summary>
        /// Volatile so the polling processing thread sees the flag written by the command thread.
        /// </summary>
        private volatile bool _finished;
        private ALIpcClient _client;
        private IntPtr _indirectCommandCallBack;
        private IntPtr _directCommandCallBack;
        private IClientCommandResult _result;
        /// <summary>
        /// Stays null until the thread body runs, so callers that read it early get null.
        /// </summary>
        public IClientCommandResult Result { get { return _result; } }

        public CommandThread(string id, string commandParameter, string command, IntPtr indirectCommandCallBack, IntPtr directCommandCallBack, ALIpcClient client)
        {
            _thread = null;
            _id = id;
            _commandParameter = commandParameter;
            _indirectCommandCallBack = indirectCommandCallBack;
            _directCommandCallBack = directCommandCallBack;
            _command = command;
            _client = client;
        }

        ~CommandThread()
        {
            if (!_finished && _thread != null)
            {
                Terminate();
            }
        }

        /// <summary>
        /// A non-null thread means Start was called; StartNextCommand uses this to pick commands
        /// not yet run.
        /// </summary>
        public bool HasStarted()
        {
            return _thread != null;
        }

        public void Start()
        {
            _thread = new Thread(new ThreadStart(() =>
            {
                // Created with resultSent false, so the indirect callback's first SetResult queues
                // it for reporting to the server.
                _result = new ClientCommandResult(_client, _id, false);

                if (_indirectCommandCallBack != IntPtr.Zero)
                {
                    IndirectClientFunction funcClient = (IndirectClientFunction)Marshal.GetDelegateForFunctionPointer(_indirectCommandCallBack, typeof(IndirectClientFunction));
                    funcClient(_command, _commandParameter, _result);
                }
                else if (_directCommandCallBack != IntPtr.Zero)
                {
                    DirectClientFunction funcClient = (DirectClientFunction)Marshal.GetDelegateForFunctionPointer(_directCommandCallBack, typeof(DirectClientFunction));
                    // The direct callback receives no result object, so nothing from it reaches
                    // the finished-results queue.
                    funcClient(_command, _commandParameter);
                }

                _finished = true;
            }));

            _thread.Name = "Client command thread(" + _id + ")";

            _thread.Start();
        }

        public bool IsFinished()
        {
            return _finished;
        }

        public void Terminate()
        {
            _thread.Join();
        }

        public string GetId()
        {
            return _id;
        }
    }
}
