/*
 * Implements a COM-visible IPC client that exchanges commands with a server over a pipe channel.
 * It also holds a helper that runs one client command on its own thread, a file logger and a UTF-8
 * byte string type used for channel data. Connect creates the channel and starts two background
 * loops. The message thread polls the server for commands, runs synchronous ones inline through
 * the registered native callback and queues asynchronous ones; the process thread starts queued
 * CommandThread instances one at a time and drops each when it finishes. Every channel round trip
 * is serialized by _mtxChannel, and Dispose stops the loops by raising the exit flag they poll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using ALIpcClient_2026;

namespace ALIpcClient_2024
{
    /// <summary>
    /// The fixed GUID gives the COM class a stable identity for registration.
    /// </summary>
    [Guid("76EE1941-BD48-4B89-BA40-ECC1E42E0A86")]
    [ComVisible(true)]
    public class ALIpcClient : IALIpcClient, IDisposable
    {
        #region Private Members
        #region Thread_data
        /// <summary>
        /// Set by Dispose and polled through IsExit by both background loops; nothing in the class
        /// resets it.
        /// </summary>
        private bool _exitThread;
        /// <summary>
        /// Created by Connect, which is also where the background threads start, so the loops only
        /// run once a channel exists.
        /// </summary>
        private Channel _channel;
        /// <summary>
        /// Serializes every SendReceive so that request and reply pairs from the message thread,
        /// the finished-result sender and SendCommand callers never interleave on the channel.
        /// </summary>
        private readonly Mutex _mtxChannel = new Mutex();

        private Thread _clientProcessedThread;
        private Thread _clientMessagesThread;

        private readonly Mutex _mtxCommandThreads = new Mutex();
        /// <summary>
        /// Queued asynchronous client commands keyed by command id; the message thread adds entries
        /// and the process thread starts and removes them, hence the guarding mutex.
        /// </summary>
        private readonly Dictionary<string, CommandThread> _commandThreads = new Dictionary<string, CommandThread>();

        #region Module_Send_Command_Recursion
        /// <summary>
        /// Guards both _lockingSendCommand and _finishedAsyncClientCommands.
        /// </summary>
        private readonly Mutex _mtxFinishedAsyncClientCommands = new Mutex();
        /// <summary>
        /// Ids of synchronous SendCommand calls still waiting for the server; while any are
        /// present, the message thread's wait predicate reports work.
        /// </summary>
        private readonly HashSet<string> _lockingSendCommand = new HashSet<string>();
        /// <summary>
        /// Finished asynchronous results not yet reported to the server; Dictionary.Add throws if
        /// the same id is stored twice before being sent.
        /// </summary>
        private readonly Dictionary<string, IClientCommandResult> _finishedAsyncClientCommands = new Dictionary<string, IClientCommandResult>();

        private readonly Mutex _mtxFinishedServerCommands = new Mutex();
        /// <summary>
        /// Ids of server commands whose finish message has arrived; SendCommand polls this set
        /// while waiting.
        /// </summary>
        private readonly SortedSet<string> _finishedServerCommands = new SortedSet<string>();
        /// <summary>
        /// Result objects keyed by id, registered before sending so that a finish message can copy
        /// its result into the object the caller holds.
        /// </summary>
        private readonly Dictionary<string, ServerCommandResult> _waitingForFinishServerCommands = new Dictionary<string, ServerCommandResult>();
        #endregion
        #region Command_callbacks
        /// <summary>
        /// Native callbacks for incoming commands; when both are set, the indirect one takes
        /// priority, and zero means not registered.
        /// </summary>
        private IntPtr _clientIndirectCommandFunctionPointer = IntPtr.Zero;
        private IntPtr _clientDirectCommandFunctionPointer = IntPtr.Zero;
        #endregion
        #endregion
        #endregion
        #region Constructor_Destructor
        public ALIpcClient() 
        {
            // When idle, the loop tries to start the next unstarted command, then sleeps 10 ms if
            // connected or 1000 ms otherwise. When a command is running, it polls until that
            // command finishes and then loops again without sleeping so the next one starts at
            // once.
            _clientProcessedThread = new Thread(() =>
            {
                
                string strCommandId = string.Empty;
                do
                {
                    if (string.IsNullOrEmpty(strCommandId))
                    {
                        strCommandId = this.StartNextCommand();

                        Thread.Yield();
                        Thread.Sleep(_channel != null && _channel.Connected ? 10 : 1000);
                    }
                    else
                    {
                        // Only fills the ref parameter; IsCommandThreadFinished replaces it with
                        // the thread's own result when the id is still queued.
                        IClientCommandResult result = new ClientCommandResult(this, strCommandId, false);
                        if (this.IsCommandThreadFinished(strCommandId, ref result))
                        {
                            strCommandId = string.Empty;
                            
                            continue;
                        }
                        Thread.Yield();
                        Thread.Sleep(_channel != null && _channel.Connected ? 10 : 1000);
                    }
                }
                while (!this.IsExit());
                return;
            });
            _clientProcessedThread.Name = "Client process thread";
            // Each pass first reports finished asynchronous results, then asks the server for one
            // command, dispatches and closes it, and finally waits for a server event.
            _clientMessagesThread = new Thread(() =>
            {
                while (!this.IsExit())
                {
                    DateTime now = DateTime.UtcNow;

                    bool waitforfinish = false;
                    this.SendAsyncFinishedMessages();
                    // GetCommand returns true with an empty command when the server has nothing to
                    // hand out, and the length check filters those replies.
                    if (this.GetCommand(out string strCommandId, out string strCommand, out string strCommandParameter, out waitforfinish) && strCommand.Length > 0)
                    {
                        if (_clientIndirectCommandFunctionPointer != IntPtr.Zero)
                        {
                            // Asynchronous commands are queued for the process thread, carrying
                            // only the pointer that was chosen here.
                            if (!waitforfinish)
                            {
                                this.AddAsyncCommand(strCommandId, strCommand, strCommandParameter, _clientIndirectCommandFunctionPointer, IntPtr.Zero);
                            }
                            else
                            {
                                // Synchronous commands run inline on this thread, so the loop is
                                // blocked until the callback returns.
                                IndirectClientFunction func = (IndirectClientFunction)Marshal.GetDelegateForFunctionPointer(_clientIndirectCommandFunctionPointer, typeof(IndirectClientFunction));
                                IClientCommandResult result = new ClientCommandResult(this, strCommandId, true);
                                func(strCommand, strCommandParameter, result);
                            }
                        }
                        else if (_clientDirectCommandFunctionPointer != IntPtr.Zero)
                        {
                            if (!waitforfinish)
                            {
                                this.AddAsyncCommand(strCommandId, strCommand, strCommandParameter, IntPtr.Zero, _clientDirectCommandFunctionPointer);
                                
                            }
                            else
                            {
                                DirectClientFunction func = (DirectClientFunction)Marshal.GetDelegateForFunctionPointer(_clientDirectCommandFunctionPointer, typeof(DirectClientFunction));
                                func(strCommand, strCommandParameter);
                            }

                        }
                        // The close message is sent for each received command, even when no
                        // callback is registered.
                        this.CloseCommand(strCommandId, waitforfinish);
                    }

                    // The predicate reads both collections under their mutex and reports pending
                    // results to send, waiting synchronous sends, or shutdown.
                    Events.WaitForEventFromServer(now, _channel.Role, () =>
                    {
                        _mtxFinishedAsyncClientCommands.WaitOne();
                        bool result = _finishedAsyncClientCommands.Any() || _lockingSendCommand.Any() || this.IsExit();
                        _mtxFinishedAsyncClientCommands.ReleaseMutex();
                        return result;
                    });
                }
            });
            _clientMessagesThread.Name = "Client message thread";
        }
        /// <summary>
        /// Polls every 100 ms until both threads have ended. If Connect never ran, both threads are
        /// still Unstarted, IsAlive is false, and the method returns after the first sleep.
        /// </summary>
        public void Dispose()
        {
            _exitThread = true;
            bool allThreadsHasStopped;
            do
            {
                Thread.Yield();
                Thread.Sleep(100);
                allThreadsHasStopped = !_clientProcessedThread.IsAlive;
                allThreadsHasStopped &= !_clientMessagesThread.IsAlive;

            } while (!allThreadsHasStopped);
        }
        #endregion
        #region ALCp_API
        /// <summary>
        /// The pipe channel is created once and reused by later calls. Each thread is started only
        /// while Unstarted, so repeated calls never start it twice; the threads start even when the
        /// connection fails, and the return value is the channel's own result.
        /// </summary>
        public bool Connect(string role)
        {
            if (_channel == null)
            {
                _channel = new PipeChannel();
            }

            bool isConnected = _channel.Connect(role);
            if (_clientProcessedThread.ThreadState == System.Threading.ThreadState.Unstarted)
                _clientProcessedThread.Start();
            if (_clientMessagesThread.ThreadState == System.Threading.ThreadState.Unstarted)
                _clientMessagesThread.Start();

            return isConnected;
        }

        /// <summary>
        /// The background threads keep running after a disconnect and fall back to their 1000 ms
        /// sleep.
        /// </summary>
        public void Disconnect()
        {
            if (_channel != null)
                _channel.Disconnect();
        }

        /// <summary>
        /// Launches the executable without the shell and waits for it to become input idle. The
        /// method returns false if starting it throws, or if its window cannot be embedded into the
        /// host window.
        /// </summary>
        public bool StartJaldara(string jaldaraExecutable, string commandParameters, uint initalizeTimeout,
            IntPtr hToWnd, int widthToWnd, int heightToWnd, out IntPtr hJaldaraWnd)
        {
            hJaldaraWnd = IntPtr.Zero;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = jaldaraExecutable;
            startInfo.Arguments = commandParameters;

            startInfo.UseShellExecute = false;
            
            Process process = null;
            try { 
                process = Process.Start(startInfo);
                process.WaitForInputIdle();
            }
            catch (System.ComponentModel.Win32Exception )
            {
                // Not valid win32 application
                process?.Dispose();
                return false;
            }
            catch (InvalidOperationException)
            {
                process?.Dispose();
                return false;
            }
            // The role comes from the channel, or otherwise from the argument after "-ipc ". For
            // example, "-x -ipc editor -y" gives the remainder "editor -y", which is trimmed,
            // split on spaces and reduced to its first token, "editor".
            if (initalizeTimeout > 0) { 


                string strRole = _channel?.Role;
                if (string.IsNullOrEmpty(strRole))
                {
                    string strIPC = "-ipc ";
                    if (commandParameters.Contains(strIPC)) {
                        int pos = commandParameters.IndexOf(strIPC, 0);
                        strRole = commandParameters.Substring(pos + strIPC.Length).Trim(new char[] { ' '}).Split(' ')[0];
                    }
                }
                Events.WaitingForJaldaRaInitialize(initalizeTimeout, strRole);
            }
            // SetParent returns the previous parent, so it equals the host handle only on a call
            // after the reparenting has taken effect. The loop retries up to 600 times with 100 ms
            // sleeps, about 60 seconds, and refreshes the process each time because
            // MainWindowHandle can be zero before the window exists.
            if (hToWnd != IntPtr.Zero)
            {

                hJaldaraWnd = process.MainWindowHandle;
                Log.Add("Jaldara main handle: " + hJaldaraWnd.ToString());
                Log.Add("Host window handle: " + hToWnd.ToString());
 
                bool result = false;

                int loopCount = 0;
                IntPtr hParent = WinApiFile.SetParent(hJaldaraWnd, hToWnd);
                Log.Add("Current parent window handle: " + hParent.ToString());
                result = hParent == hToWnd;
                while (loopCount < 600 && !result)
                {
                    Thread.Sleep(100);
                    process.Refresh();
                    hJaldaraWnd = process.MainWindowHandle;
                    hParent = WinApiFile.SetParent(hJaldaraWnd, hToWnd);
                    Log.Add("Current parent window handle: " + hParent.ToString());
                    loopCount++;
                    result = hParent == hToWnd;
                }
                
                if (!result)
                {
                    process.Dispose();
                    return false;
                }
                // Index -16 is GWL_STYLE, and writing just WS_VISIBLE replaces the whole style,
                // clearing the caption and border bits.
                WinApiFile.SetWindowLong(hJaldaraWnd, -16, 0x10000000L);  // WS_VISIBLE

                // Places the embedded window at the host's origin with the requested size.
                WinApiFile.MoveWindow(hJaldaraWnd, 0, 0, widthToWnd, heightToWnd, true);
                
            }
            // Releases only the Process object; the launched program keeps running.
            process.Dispose();
            return true;
        }
        /// <summary>
        /// The message thread reads the pointer for each command, so a later registration affects
        /// only the commands that follow; zero unregisters.
        /// </summary>
        public void RegisterIndirectCommandQueue(IntPtr functionPointer)
        {
            _clientIndirectCommandFunctionPointer = functionPointer;
        }

        public void RegisterDirectCommandQueue(IntPtr functionPointer)
        {
            _clientDirectCommandFunctionPointer = functionPointer;
        }
        #endregion
        #region Internal_Client_Thread_Interface
        /// <summary>
        /// A duplicate id is ignored and the first queued command is kept; the thread is not
        /// started here but later by StartNextCommand.
        /// </summary>
        internal void AddAsyncCommand(string id, 
            string command,
            string commandParameter,
            IntPtr indirectFunctionPointer,
            IntPtr directFunctionPointer
            )
        {
            _mtxCommandThreads.WaitOne();

            if (!_commandThreads.ContainsKey(id))
            {
                CommandThread th = new CommandThread( id,
                    commandParameter, command, indirectFunctionPointer, directFunctionPointer, this);

                _commandThreads[id] = th;
            }
            _mtxCommandThreads.ReleaseMutex();

        }
        /// <summary>
        /// Starts the first entry whose thread has not been created yet, under the lock so it
        /// cannot be started twice, and returns its id, or an empty string when none is waiting.
        /// </summary>
        private string StartNextCommand()
        {
            _mtxCommandThreads.WaitOne();
            CommandThread commandThread = _commandThreads.Values.FirstOrDefault(x => x.HasStarted() == false);
            if (commandThread == null)
            {
                _mtxCommandThreads.ReleaseMutex();
                return string.Empty;
            }
            commandThread.Start();
            string strCommand = commandThread.GetId();
            _mtxCommandThreads.ReleaseMutex();
            return strCommand;
        }
        /// <summary>
        /// An unknown id counts as finished so the caller stops waiting. A finished entry is
        /// removed, so each id reports finished once.
        /// </summary>
        private bool IsCommandThreadFinished(string id, ref IClientCommandResult result)
        {
            _mtxCommandThreads.WaitOne();
            if (!_commandThreads.ContainsKey(id))
            {
                _mtxCommandThreads.ReleaseMutex();
                return true;
            }
            CommandThread commandThread = _commandThreads[id];
            bool isFinished = commandThread.IsFinished();
            result = commandThread.Result;
            if (isFinished) _commandThreads.Remove(id);
            _mtxCommandThreads.ReleaseMutex();
            return isFinished;
        }
        /// <summary>
        /// Called with a finished asynchronous result; the message thread picks it up on its next
        /// pass.
        /// </summary>
        internal void OnClientCommandFinished(IClientCommandResult result)
        {
            _mtxFinishedAsyncClientCommands.WaitOne();
            _finishedAsyncClientCommands.Add(result.GetCommandID(), result);
            _mtxFinishedAsyncClientCommands.ReleaseMutex();
        }
        #endregion
        #region Module_Process_Private_API
        bool IsExit()
        {
            return _exitThread;
        }
        #endregion

        #region Module_Process_Send_Command
        /// <summary>
        /// Only the first finish message for an id is recorded; its result is copied into the
        /// waiting SendCommand result if one was registered.
        /// </summary>
        void OnServerCommandFinished(Command incoming)
        {
            _mtxFinishedServerCommands.WaitOne();
            if (_finishedServerCommands.Contains(incoming.id))
            {
                _mtxFinishedServerCommands.ReleaseMutex();
                return;
            }
            _finishedServerCommands.Add(incoming.id);

            if (_waitingForFinishServerCommands.TryGetValue(incoming.id, out ServerCommandResult command))
            {
                command.CopyFrom(incoming._result);
            }
            _mtxFinishedServerCommands.ReleaseMutex();
        }
        bool IsServerCommandFinished(string id)
        {
            _mtxFinishedServerCommands.WaitOne();
            bool isFinished = _finishedServerCommands.Contains(id);
            _mtxFinishedServerCommands.ReleaseMutex();
            return isFinished;
        }
        /// <summary>
        /// Returns a fixed non-empty string when SendCommand succeeds and an empty string
        /// otherwise; the result object is not passed back.
        /// </summary>
        public string SendDirectCommand(ALServerCommandType command, string commandParams, bool waitForFinish)
        {
            IServerCommandResult result = new ServerCommandResult(this, CommandDictionary.GetCommandKeyword(command), waitForFinish);
            return SendCommand(command, commandParams, waitForFinish, out result) ? "Siker!!!" : "";
        }

        /// <summary>
        /// Sends a command under a new GUID id and treats it as accepted only if the reply echoes
        /// that id as a communication message. A failed keyword lookup or channel error returns
        /// false with a null result.
        /// </summary>
        public bool SendCommand(ALServerCommandType command, string commandParams, bool waitForFinish, out IServerCommandResult result)
        {
            Guid commandId = Guid.NewGuid();
            string strCommandId = commandId.ToString();

            Command commandToServer = new Command(strCommandId);
            try
            {
                commandToServer.command = CommandDictionary.GetCommandKeyword(command);
                commandToServer.command_parameters = commandParams;
            }
            catch {
                result = null;
                return false; 
            }
            commandToServer.direction = Command.Direction.toServer;
            commandToServer.type = waitForFinish ? Command.Type.synchron : Command.Type.asynchron;
            bool isSent = false;

            ServerCommandResult serverResult = new ServerCommandResult(this, strCommandId, waitForFinish);
            _mtxFinishedServerCommands.WaitOne();
            _waitingForFinishServerCommands.Add(strCommandId, serverResult);
            _mtxFinishedServerCommands.ReleaseMutex();

            _mtxChannel.WaitOne();
            // A false return is treated as a fatal channel error.
            bool isReceived = _channel.SendReceive(commandToServer.toStream(), out utf8String data);
            _mtxChannel.ReleaseMutex();

            // channel fatal error
            if (!isReceived)
            {
                result = null;
                return false;
            }
            // get lightens answer
            commandToServer.fromStream(data);
            isSent = (commandToServer.id == strCommandId) && commandToServer.isCommunication;

            if (isSent)
            {
                result = serverResult;

                // Polls every 100 ms and calls WinApiFile.TranslateMessages between polls. While
                // waiting, the id sits in _lockingSendCommand, which makes the message thread keep
                // polling; GetCommand then passes the finish message to OnServerCommandFinished.
                // The loop also stops when the channel disconnects.
                if (waitForFinish)
                {
                    bool isFinished = false;
                    while (!isFinished)// wait for finish
                    {
                        isFinished = IsServerCommandFinished(strCommandId);
                        if (isFinished)
                        {
                            _mtxFinishedAsyncClientCommands.WaitOne();
                            if (_lockingSendCommand.Contains(strCommandId))
                            {
                                _lockingSendCommand.Remove(strCommandId);
                            }
                            _mtxFinishedAsyncClientCommands.ReleaseMutex();
                        }
                        else
                        {
                            WinApiFile.TranslateMessages();
                            
                            _mtxFinishedAsyncClientCommands.WaitOne();
                            if (!_lockingSendCommand.Contains(strCommandId))
                            {
                                _lockingSendCommand.Add(strCommandId);
                            }
                            _mtxFinishedAsyncClientCommands.ReleaseMutex();
                            
                            Thread.Yield();
                            Thread.Sleep(100);
                        }
                        bool isConnected = this._channel.Connected;

                        if (isFinished || !isSent || !isConnected)
                            break;
                    }
                    // After an early exit on disconnect, one final check decides the result, so
                    // true means the command really finished.
                    isSent &= isFinished || IsServerCommandFinished(strCommandId);
                }
            }
            else
            {
                result = null;
            }

            return isSent;
        }

        
        /// <summary>
        /// Holds the mutex for the whole pass, so new results wait until it ends. An entry is
        /// removed only after a matching acknowledgement, and failed ones are retried on the next
        /// pass; removal happens after the loop because the dictionary cannot change while it is
        /// being enumerated. An empty set returns true.
        /// </summary>
        bool SendAsyncFinishedMessages()
        {
            bool allSentOrNoReturnNecessary = true;
            _mtxFinishedAsyncClientCommands.WaitOne();
            List<string> sentCommands = new List<string>();
            foreach (KeyValuePair<string, IClientCommandResult> kv in _finishedAsyncClientCommands)
            {
                Command updateMessage = new Command(kv.Key)
                {
                    status = Command.Status.finished,
                    direction = Command.Direction.toServer,
                    type = Command.Type.asynchron,
                };
                ((ClientCommandResult)kv.Value).CopyTo(ref updateMessage._result);
                bool isSent;

                _mtxChannel.WaitOne();
                isSent = _channel.SendReceive(updateMessage.toStream(), out utf8String data);
                _mtxChannel.ReleaseMutex();
                if (isSent)
                {
                    isSent &= updateMessage.fromStream(data) && updateMessage.id == kv.Key && updateMessage.isCommunication;
                }
                allSentOrNoReturnNecessary &= isSent;
                if (isSent)
                    sentCommands.Add(kv.Key);
            }
            foreach (string sentCommand in sentCommands)
                _finishedAsyncClientCommands.Remove(sentCommand);
            _mtxFinishedAsyncClientCommands.ReleaseMutex();
            return allSentOrNoReturnNecessary;
        }
        #endregion
        #region Module_Process_Client_Command_Base
        /// <summary>
        /// Sends an "any command" query and holds the channel mutex for the whole exchange,
        /// including OnServerCommandFinished. No-command, not-closed and echoed-query replies
        /// return true with empty outputs. A reply addressed to the client fills the outputs, and
        /// any other reply is taken as a server command's finish message.
        /// </summary>
        bool GetCommand(out string commandId, out string commmand, out string commandParams, out bool waitForFinish)
        {
            commandId = string.Empty;
            commmand = string.Empty;
            commandParams = string.Empty;
            waitForFinish = false;
            
            _mtxChannel.WaitOne();

            Command isThereAnyCommand = new Command();
            isThereAnyCommand.setIsThereAnyCommand();
            bool isSuccessfullyReceived = _channel.SendReceive(isThereAnyCommand.toStream(), out utf8String data);
            if (isSuccessfullyReceived)
            {
                Command command = new Command();
                command.fromStream(data);
                
                if (command.isNoCommand)
                {
                    _mtxChannel.ReleaseMutex();
                    return true;
                }
                if (command.isNotClosedCommand)
                {
                    _mtxChannel.ReleaseMutex();
                    return true;
                }
                if (command.isThereAnyCommand)
                {
                    _mtxChannel.ReleaseMutex();
                    return true;
                }
                if (command.isToClient)
                {
                    commandId = command.id;
                    commmand = command.command;
                    commandParams = command.command_parameters;
                    waitForFinish = command.isSynchron;
                }
                // server is getting the result of the command
                else { 
                    this.OnServerCommandFinished(command);
                }
            }
            _mtxChannel.ReleaseMutex();
            return isSuccessfullyReceived;
        }
        /// <summary>
        /// Confirms the command to the server; success needs a reply that echoes the id as a
        /// communication message.
        /// </summary>
        bool CloseCommand(string strCommandId, bool waitForFinish)
        {
            Command confirmMessage = new Command();
            confirmMessage.setCloseClientCommand(strCommandId, waitForFinish);

            _mtxChannel.WaitOne();
            bool isSuccessfullyReceived = _channel.SendReceive(confirmMessage.toStream(), out utf8String data);
            _mtxChannel.ReleaseMutex();
            if (isSuccessfullyReceived)
            {
                confirmMessage.fromStream(data);
                isSuccessfullyReceived &= confirmMessage.id == strCommandId && confirmMessage.isCommunication;
                

            }

            return isSuccessfullyReceived;
        }
        #endregion
    }
    #region Command_Thread_Class
    /// <summary>
    /// Runs one client command on a dedicated thread. _finished is volatile because the worker
    /// writes it and the process thread reads it.
    /// </summary>
    public class CommandThread
    {
        #region Private_Members
        private string _id;
        private string _commandParameter;
        private string _command;
        private Thread _thread;
        private volatile bool _finished;
        private ALIpcClient _client;
        private IntPtr _indirectCommandCallBack;
        private IntPtr _directCommandCallBack;
        private IClientCommandResult _result;
        #endregion
        #region Public_Members
        public IClientCommandResult Result { get { return _result; } }
        #endregion
        #region Constructor_Destructor
        public CommandThread(string id, string commandParameter, string command, IntPtr indirectCommandCallBack, IntPtr directCommandCallBack, ALIpcClient client) {
            _thread = null;
            _id = id;
            _commandParameter = commandParameter;
            _indirectCommandCallBack = indirectCommandCallBack;
            _directCommandCallBack = directCommandCallBack;
            _command = command;
            
            _client = client;
        }
        /// <summary>
        /// Waits for an unfinished worker by joining it rather than aborting it.
        /// </summary>
        ~CommandThread() { if( !_finished && _thread != null) this.Terminate(); }
        #endregion
        #region ALCP_API
        /// <summary>
        /// True as soon as Start has created the thread, even before it runs, which stops
        /// StartNextCommand from picking it again.
        /// </summary>
        public bool HasStarted() { return _thread != null; }
        public void Start()
        {
            _thread = new Thread(() =>
            {
                // The result is created on the worker, so Result stays null until the worker has
                // run this line.
                _result = new ClientCommandResult(_client, _id, false);
                // If both pointers are zero, no callback runs and the command is marked finished
                // at once.
                if (_indirectCommandCallBack != IntPtr.Zero)
                {
                    IndirectClientFunction func = (IndirectClientFunction)Marshal.GetDelegateForFunctionPointer(_indirectCommandCallBack, typeof(IndirectClientFunction));
                    func(_command, _commandParameter, _result);

                }
                else if (_directCommandCallBack != IntPtr.Zero)
                {
                    DirectClientFunction func = (DirectClientFunction)Marshal.GetDelegateForFunctionPointer(_directCommandCallBack, typeof(DirectClientFunction));

                    func(_command, _commandParameter);
                }
                _finished = true;
            });
            _thread.Name = "Client command thread(" + _id + ")";
            _thread.Start();
        }


        public bool IsFinished() { return _finished; }

        public void Terminate() {
            _thread.Join(); // terminate directly not possible, it needs lock
        }
        public string GetId() { return _id; }
        #endregion
    }

    /// <summary>
    /// Appends each message as one line to log.txt, creating the folder before writing.
    /// </summary>
    internal static class Log
    {
       
        /// <summary>
        /// The path ends with a separator, so the file name is appended directly.
        /// </summary>
        static string userAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Galvarix\\IpcClient\\";


        internal static void Add(string message)
        {
            

            StringBuilder sb = new StringBuilder();
            sb.Append(message + "\n");
            if (!File.Exists(userAppDataFolder))
            {
                Directory.CreateDirectory(userAppDataFolder);
            }

            File.AppendAllText(userAppDataFolder+ "log.txt", sb.ToString());
            sb.Clear();
        }

    }



    #endregion
    /// <summary>
    /// Wraps a byte buffer in which a null buffer means empty, so Length is 0, ToString gives ""
    /// and Equals matches an empty buffer.
    /// </summary>
    public class utf8String
    {
        byte[] _text;

        internal utf8String()
        {
        }
        /// <summary>
        /// Keeps only the low eight bits of the char, so 'A' becomes the single byte 0x41.
        /// </summary>
        internal utf8String(char c)
        {
            _text = new byte[1];
            Buffer.SetByte(_text, 0, (byte)c);
        }
        internal utf8String(byte[] text)
        {
            _text = text;
        }
        /// <summary>
        /// A null or empty string leaves the buffer null.
        /// </summary>
        internal utf8String(string text)
        {
            if (!string.IsNullOrEmpty(text))
                _text = Encoding.UTF8.GetBytes(text);
        }
        public int Length { get { if (_text != null) return _text.Length; return 0; } }

        public byte[] GetBytes() { return _text; }

        /// <summary>
        /// These operators need a non-null left operand and return a new array. If the right side
        /// is empty, text1 itself is returned; if the left buffer is empty in the utf8String case,
        /// text2 itself is returned.
        /// </summary>
        public static utf8String operator +(utf8String text1, char c)
        {
            if (text1._text == null) return new utf8String(c);
            byte[] temp = new byte[text1._text.Length + 1];

            Buffer.BlockCopy(text1._text, 0, temp, 0, text1._text.Length);
            Buffer.SetByte(temp, text1._text.Length, (byte)c);
            return new utf8String { _text = temp };
        }
        public static utf8String operator +(utf8String text1, string text2)
        {
            if (string.IsNullOrEmpty(text2)) return text1;
            if (text1._text == null) return new utf8String(text2);
            byte[] text = text1._text;
            text = text.Concat(Encoding.UTF8.GetBytes(text2)).ToArray();
            return new utf8String { _text = text };
        }
        public static utf8String operator +(utf8String text1, utf8String text2)
        {
            if (text2.Length == 0) return text1;
            if (text1._text == null) return text2;
            byte[] text = text1._text;
            text = text.Concat(text2._text).ToArray();
            return new utf8String { _text = text };
        }
        /// <summary>
        /// Searches from offset and returns an absolute index; for bytes "ab:c", IndexOf(':', 1)
        /// finds ':' at 1 in "b:c" and returns 2.
        /// </summary>
        public int IndexOf(char c, int offset)
        {
            int index = Array.IndexOf(_text.Skip(offset).ToArray(), (byte)c);
            return index < 0 ? -1 : index + offset;
        }
        /// <summary>
        /// Skip and Take stop at the end of the buffer, so an offset past it gives an empty result.
        /// </summary>
        public utf8String Substring(int offset, int count)
        {
            return new utf8String(_text.Skip(offset).Take(count).ToArray());
        }
        /// <summary>
        /// Decodes and parses the text; non-numeric text or a value out of the int range throws.
        /// </summary>
        public int ToInt32() { return int.Parse(Encoding.UTF8.GetString(_text)); }
        public override bool Equals(object obj)
        {
            return Equals(obj as utf8String);
        }
        /// <summary>
        /// Compares byte by byte, treating a null buffer as zero-length.
        /// </summary>
        public bool Equals(utf8String p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (object.ReferenceEquals(this, p))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (GetType() != p.GetType())
            {
                return false;
            }

            // Return true if the fields match.
            // Note that the base class is not invoked because it is
            // System.Object, which defines Equals as reference equality.
            return (_text ?? new byte[0]).SequenceEqual(p._text ?? new byte[0]);
        }
        /// <summary>
        /// Equal byte sequences decode to equal strings and so hash alike, which keeps the hash
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Encoding.UTF8.GetString(_text ?? new byte[0]).GetHashCode();
        }
        public static bool operator ==(utf8String lhs, utf8String rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }

                // Only the left side is null.
                return false;
            }
            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }
        public static bool operator !=(utf8String lhs, utf8String rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// The string is encoded before comparing, so a non-null empty instance compared with a
        /// null string gives true, since both sides have no bytes.
        /// </summary>
        public static bool operator ==(utf8String lhs, string rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }

                // Only the left side is null.
                return false;
            }
            // Equals handles case of null on right side.
            return lhs.Equals(new utf8String(rhs));
        }
        public static bool operator !=(utf8String lhs, string rhs)
        {
            return !(lhs == rhs);
        }

        public override string ToString()
        {
            return Encoding.UTF8.GetString(_text ?? new byte[0]);
        }
    }

}
