/*
 * Implements a COM-visible client that exchanges commands with a server over a Channel, using a
 * PipeChannel unless one was already set. Connect starts two background threads. The message
 * thread polls the server for incoming commands and runs each through a registered native
 * callback, either inline (synchronous) or by queueing a CommandThread (asynchronous). It then
 * closes the command and reports finished asynchronous results. The processing thread starts
 * queued CommandThreads one at a time and waits for each to end. Every channel round trip holds
 * _mtxChannel so request/reply pairs from different threads cannot interleave, and Dispose sets
 * the exit flag and waits for both threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ALIpcClient_2024;

namespace ALIpcClient_2026
{
    /// <summary>
    /// The fixed GUID gives the COM class a stable identity across builds and registrations.
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("551AC7B5-7854-497D-B421-71B3EA0A7D7B")]
    public class ALIpcClient : IALIpcClient, IDisposable
    {
        /// <summary>
        /// Set only by Dispose and read through IsExit; both thread loops test it once per pass.
        /// </summary>
        private bool _exitThread;
        /// <summary>
        /// Created lazily in Connect, before either thread starts, so the message thread's use of
        /// _channel.Role always sees a channel.
        /// </summary>
        private Channel _channel;
        private Thread _clientProcessedThread;
        private Thread _clientMessagesThread;

        /// <summary>
        /// Held for each complete send/receive pair so a request and its reply are never split by
        /// another thread's traffic.
        /// </summary>
        private readonly Mutex _mtxChannel = new Mutex();
        private readonly Mutex _mtxCommandThreads = new Mutex();
        /// <summary>
        /// Asynchronous client commands keyed by command id: AddAsyncCommand adds them unstarted,
        /// StartNextCommand starts them, and IsCommandThreadFinished removes them once done.
        /// </summary>
        private readonly Dictionary<string, CommandThread> _commandThreads = new Dictionary<string, CommandThread>();
        /// <summary>
        /// Guards both _lockingSendCommand and _finishedAsyncClientCommands.
        /// </summary>
        private readonly Mutex _mtxFinishedAsyncClientCommands = new Mutex();
        /// <summary>
        /// Ids of outgoing synchronous commands whose sender is blocked waiting; while non-empty,
        /// the message thread's wait predicate returns true so it keeps polling, which is how the
        /// finish notice for the blocked sender gets read.
        /// </summary>
        private readonly HashSet<string> _lockingSendCommand = new HashSet<string>();
        /// <summary>
        /// Results set by asynchronous command callbacks, waiting to be sent back by
        /// SendAsyncFinishedMessages; an entry is removed only after a successful send, so failed
        /// sends retry on the next pass.
        /// </summary>
        private readonly Dictionary<string, IClientCommandResult> _finishedAsyncClientCommands = new Dictionary<string, IClientCommandResult>();
        /// <summary>
        /// Guards both _finishedServerCommands and _waitingForFinishServerCommands.
        /// </summary>
        private readonly Mutex _mtxFinishedServerCommands = new Mutex();
        /// <summary>
        /// Ids whose finish notice has arrived; nothing here removes entries, so a repeated notice
        /// for the same id is ignored.
        /// </summary>
        private readonly SortedSet<string> _finishedServerCommands = new SortedSet<string>();
        /// <summary>
        /// Result objects for commands this client sent, keyed by id, filled by
        /// OnServerCommandFinished when the notice arrives.
        /// </summary>
        private readonly Dictionary<string, ServerCommandResult> _waitingForFinishServerCommands = new Dictionary<string, ServerCommandResult>();
        /// <summary>
        /// Native callback pointers; when both are set, the indirect one wins at every dispatch
        /// point.
        /// </summary>
        private IntPtr _clientIndirectCommandFunctionPointer = IntPtr.Zero;
        private IntPtr _clientDirectCommandFunctionPointer = IntPtr.Zero;

        /// <summary>
        /// Stamped onto every outgoing Command by SendCommand, together with SessionID.
        /// </summary>
        public string ApiVersion { get; set; } = "2026";
        public string ClientVersion { get; set; } = "2026";
        public string EngineVersion { get; set; } = "?????";

        public string SessionID { get; set; }
        /// <summary>
        /// Builds both threads but leaves them unstarted; Connect starts them.
        /// </summary>
        public ALIpcClient()
        {
            // Holds at most one current command id, so asynchronous commands run one at a time,
            // taken in the dictionary's enumeration order.
            _clientProcessedThread = new Thread(new ThreadStart(() =>
            {
                string commandId = string.Empty;

                do
                {
                    if (string.IsNullOrEmpty(commandId))
                    {
                        commandId = StartNextCommand();

                        Thread.Yield();
                        // Polls every 10 ms while connected and backs off to 1000 ms when there is
                        // no channel or it is down.
                        Thread.Sleep(_channel != null && _channel.Connected ? 10 : 1000);
                    }
                    else
                    {
                        // Created only to satisfy the ref parameter; IsCommandThreadFinished
                        // overwrites it with the thread's own result while the id is still known.
                        IClientCommandResult result = new ClientCommandResult(this, commandId, false);

                        // An id missing from the table also counts as finished, so the loop cannot
                        // stick on an entry that is already gone.
                        if (IsCommandThreadFinished(commandId, ref result))
                        {
                            commandId = string.Empty;
                        }
                        else
                        {
                            Thread.Yield();
                            Thread.Sleep(_channel != null && _channel.Connected ? 10 : 1000);
                        }
                    }
                }
                while (!IsExit());
            }));

            _clientProcessedThread.Name = "Client process thread";

            _clientMessagesThread = new Thread(new ThreadStart(() =>
            {
                while (!IsExit())
                {
                    // Captured before this pass's work and handed to Events.WaitForEventFromServer
                    // at the end of the pass.
                    DateTime start = DateTime.UtcNow;
                    bool waitForFinish;

                    // Reports finished asynchronous results before asking for new work, on every
                    // pass.
                    SendAsyncFinishedMessages();

                    string commandId;
                    string command;
                    string commandParams;

                    // GetCommand also returns true with an empty command for no-command and other
                    // replies, so the length test separates real work from idle polls.
                    if (GetCommand(out commandId, out command, out commandParams, out waitForFinish) && command.Length > 0)
                    {
                        if (_clientIndirectCommandFunctionPointer != IntPtr.Zero)
                        {
                            // The result is created with resultSent true, so the callback's
                            // SetResult returns false and does not queue it for
                            // SendAsyncFinishedMessages.
                            if (waitForFinish)
                            {
                                IndirectClientFunction funcClient = (IndirectClientFunction)Marshal.GetDelegateForFunctionPointer(_clientIndirectCommandFunctionPointer, typeof(IndirectClientFunction));
                                IClientCommandResult result = new ClientCommandResult(this, commandId, true);
                                funcClient(command, commandParams, result);
                            }
                            else
                            {
                                // Only queued here; the processing thread starts it later, and its
                                // result is reported through OnClientCommandFinished.
                                AddAsyncCommand(commandId, command, commandParams, _clientIndirectCommandFunctionPointer, IntPtr.Zero);
                            }

                        }
                        else if (_clientDirectCommandFunctionPointer != IntPtr.Zero)
                        {
                            if (waitForFinish)
                            {
                                DirectClientFunction funcClient = (DirectClientFunction)Marshal.GetDelegateForFunctionPointer(_clientDirectCommandFunctionPointer, typeof(DirectClientFunction));

                                funcClient(command, commandParams);
                            }
                            else
                            {
                                AddAsyncCommand(commandId, command, commandParams, IntPtr.Zero, _clientDirectCommandFunctionPointer);
                            }
                        }

                        // Runs for every received command, even when no callback is registered.
                        // For an asynchronous command it runs right after queueing, before the
                        // callback has executed.
                        CloseCommand(commandId, waitForFinish);
                    }

                    // Blocks until a server event arrives, but the predicate ends the wait early
                    // when results are queued, a sender is blocked, or exit was requested.
                    Events.WaitForEventFromServer(start, _channel.Role, () =>
                    {
                        _mtxFinishedAsyncClientCommands.WaitOne();
                        bool hasWork = _finishedAsyncClientCommands.Any() || _lockingSendCommand.Any() || IsExit();
                        _mtxFinishedAsyncClientCommands.ReleaseMutex();
                        return hasWork;
                    });
                }
            }));

            _clientMessagesThread.Name = "Client message thread";
        }

        /// <summary>
        /// Polls every 100 ms until both threads have ended; if Connect never started them, IsAlive
        /// is false and it returns after one sleep.
        /// </summary>
        public void Dispose()
        {
            _exitThread = true;

            do
            {
                Thread.Yield();
                Thread.Sleep(100);
            }
            while (_clientProcessedThread.IsAlive || _clientMessagesThread.IsAlive);
        }

        /// <summary>
        /// Starts the threads even when the connection fails, so they keep polling at 1 s
        /// intervals. A second call reuses the existing channel.
        /// </summary>
        public bool Connect(string role, int timeOut = 50000)
        {
            // Default PipeChannel
            if (_channel == null) _channel = new PipeChannel();

            bool success = _channel.Connect(role, timeOut);

            // A Thread cannot be restarted, so the state check makes repeated Connect calls start
            // each thread only once.
            if (_clientProcessedThread.ThreadState == System.Threading.ThreadState.Unstarted) _clientProcessedThread.Start();
            if (_clientMessagesThread.ThreadState == System.Threading.ThreadState.Unstarted) _clientMessagesThread.Start();

            return success;
        }

        /// <summary>
        /// Only closes the channel; both threads keep running until Dispose.
        /// </summary>
        public void Disconnect()
        {
            if (_channel != null) _channel.Disconnect();
        }

        /***
        * 
        * Launch the JaldaRa.XP application
        *               jaldaraExecutable: path and name of the executable (ex.: c:\alarch2012\xp\x64\bralabex.exe). Mandatory
        *               commandParameters: command parameters to pass for JaldaRa. If no IPC role is set yet, it is read from the "-ipc " parameter.
        *               initalizeTimeout: timeout to await JaldaRa ready for command processing after successfuly started the executable.
        *                                 0 value: no waiting.
        *               hToWnd: if <<hToWnd>> is NULL (0) the new window wouldn't be resized and it wouldn't be set as a child window.
                        if <<hToWnd>> isn't NULL, set the main window handle as child window with <<hToWnd>> as parent and
                        resize the window with the width and height <<widthToWnd>>, <<heightToWnd>>.
        *               widthToWnd, heightToWnd: width and height to resizing the window.
        *               hJaldaraWnd: window handle of the created jaldara's main window.
        * 
        ***/

        public bool StartJaldara(string jaldaraExecutable, string commandParameters, UInt32 initalizeTimeout, IntPtr hToWnd, int widthToWnd, int heightToWnd, out IntPtr hJaldaraWnd)
        {
            // Set first so that every failure path returns a zero handle.
            hJaldaraWnd = IntPtr.Zero;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = jaldaraExecutable;
            startInfo.Arguments = commandParameters;
            startInfo.UseShellExecute = false;
            Process process = null;

            try
            {
                process = Process.Start(startInfo);
                // WaitForInputIdle throws InvalidOperationException when the process has no
                // graphical message loop; that case is caught below and returns false.
                process.WaitForInputIdle();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                process?.Dispose();
                return false;
            }
            catch (InvalidOperationException)
            {
                process?.Dispose();
                return false;
            }

            // Wait until main window is initialized.
            if (initalizeTimeout > 0)
            {
                // The role comes from the channel if one is set, otherwise from the arguments. For
                // "-a -ipc myRole -b", the text after "-ipc " is "myRole -b", which is cut at the
                // first space to "myRole"; the role stays null if neither source has one.
                string role = _channel?.Role;
                if (string.IsNullOrEmpty(role))
                {
                    string checkString = "-ipc ";
                    if (commandParameters.Contains(checkString))
                    {
                        int indexOfEngineType = commandParameters.IndexOf(checkString, 0);
                        role = commandParameters.Substring(indexOfEngineType + checkString.Length).Trim(new char[] { ' ' });
                        int endOfRole = role.IndexOf(' ');
                        if (endOfRole >= 0) role = role.Substring(0, endOfRole);
                    }
                }

                Events.WaitingForJaldaRaInitialize(initalizeTimeout, role);
            }

            // Child window handling
            if (hToWnd != IntPtr.Zero)
            {
                // MainWindowHandle can still be zero right after start, which is why the loop
                // below refreshes the process and reads the handle again.
                hJaldaraWnd = process.MainWindowHandle;
                Log.Add("Jaldara main handle: " + hJaldaraWnd.ToString());
                Log.Add("Host window handle: " + hToWnd.ToString());
                bool set_child_wnd_success = false;
                int i = 0;

                // SetParent returns the previous parent, so the first call that actually reparents
                // usually returns the old parent and fails the test; a later retry then returns
                // hToWnd and confirms it.
                IntPtr parent = WinApiFile.SetParent(hJaldaraWnd, hToWnd);
                Log.Add("Current parent window handle: " + parent.ToString());
                set_child_wnd_success = parent == hToWnd;


                // Retries every 100 ms, up to 600 times, which is about 60 seconds in all.
                while (i < 600 && !set_child_wnd_success)
                {
                    Thread.Sleep(100);
                    process.Refresh();
                    hJaldaraWnd = process.MainWindowHandle;
                    parent = WinApiFile.SetParent(hJaldaraWnd, hToWnd);
                    Log.Add("Current parent window handle: " + parent.ToString());
                    ++i;
                    set_child_wnd_success = parent == hToWnd;
                }

                // On timeout hJaldaraWnd keeps the last handle read, and the started process keeps
                // running.
                if (!set_child_wnd_success)
                {
                    process.Dispose();
                    return false;
                }

                // Passes WS_VISIBLE as the whole style value, then places the window at the host's
                // top-left corner with the requested size.
                WinApiFile.SetWindowLong(hJaldaraWnd, WinApiFile.GWL_STYLE, WinApiFile.WS_VISIBLE);
                WinApiFile.MoveWindow(hJaldaraWnd, 0, 0, widthToWnd, heightToWnd, true);
            }

            // Releases only the Process object; the launched program keeps running.
            process.Dispose();
            return true;
        }

        /***
        * 
        * Register JaldaRa "Indirect Command Queue". Calls to DLL functions and the 
        * parameters will be passed through this function - the wrapper decodes the 
        * function id and calls the registered function.
        *             
        *             functionPointer: link to function for calling indirect command.
        * 
        */

        public void RegisterIndirectCommandQueue(IntPtr functionPointer)
        {
            // Read by the message thread at each incoming command, so registering takes effect
            // from the next command on.
            _clientIndirectCommandFunctionPointer = functionPointer;
        }

        /***
        * 
        * Register JaldaRa "Direct Command Queue". Calls to DLL functions and the 
        * parameters will be passed through this function - the wrapper decodes the 
        * function id and calls the registered function.
        * 
        *             functionPointer: link to function for calling direct command.
        *                              Direct function declaration (DLLEXPORT):
        *                              typedef DLLEXPORT bool (*directClientFunction)(WCHAR*, WCHAR*);
        * 
        */

        public void RegisterDirectCommandQueue(IntPtr functionPointer)
        {
            // Used only while no indirect callback is registered.
            _clientDirectCommandFunctionPointer = functionPointer;

        }

        /// <summary>
        /// A duplicate id is ignored, so a repeated delivery does not queue the same command twice;
        /// the thread is not started here.
        /// </summary>
        internal void AddAsyncCommand(string id, string command, string commandParameter, IntPtr indirectFunctionPointer, IntPtr directFunctionPointer)
        {
            _mtxCommandThreads.WaitOne();

            if (!_commandThreads.ContainsKey(id))
            {
                CommandThread t = new CommandThread(id, commandParameter, command, indirectFunctionPointer, directFunctionPointer, this);
                _commandThreads[id] = t;
            }

            _mtxCommandThreads.ReleaseMutex();
        }

        /// <summary>
        /// Starts the first unstarted CommandThread and returns its id, or returns an empty string
        /// when none is waiting.
        /// </summary>
        private string StartNextCommand()
        {
            string retVal;

            _mtxCommandThreads.WaitOne();

            CommandThread commandThread = _commandThreads.Values.FirstOrDefault(x => !x.HasStarted());
            if (commandThread != null)
            {
                commandThread.Start();
                retVal = commandThread.GetId();
            }
            else
            {
                retVal = string.Empty;
            }

            _mtxCommandThreads.ReleaseMutex();

            return retVal;
        }

        /// <summary>
        /// A finished entry is removed here, so each id reports finished only once before it
        /// disappears from the table.
        /// </summary>
        private bool IsCommandThreadFinished(string id, ref IClientCommandResult result)
        {
            bool retVal;

            _mtxCommandThreads.WaitOne();

            if (!_commandThreads.ContainsKey(id))
            {
                retVal = true;
            }
            else
            {
                CommandThread commandThread = _commandThreads[id];

                retVal = commandThread.IsFinished();
                result = commandThread.Result;
                if (retVal) _commandThreads.Remove(id);
            }

            _mtxCommandThreads.ReleaseMutex();

            return retVal;
        }

        /// <summary>
        /// Called from ClientCommandResult.Notify on whatever thread set the result. Dictionary.Add
        /// throws if a result with the same id is still queued.
        /// </summary>
        internal void OnClientCommandFinished(IClientCommandResult result)
        {
            _mtxFinishedAsyncClientCommands.WaitOne();
            _finishedAsyncClientCommands.Add(result.GetCommandID(), result);
            _mtxFinishedAsyncClientCommands.ReleaseMutex();
        }

        private bool IsExit()
        {
            return _exitThread;
        }

        /// <summary>
        /// Runs from GetCommand while _mtxChannel is held, so it cannot run between a sender's
        /// channel round trip and that sender registering its waiting result.
        /// </summary>
        private void OnServerCommandFinished(Command incoming)
        {
            _mtxFinishedServerCommands.WaitOne();

            // A repeated notice for an id already marked finished is dropped without touching the
            // stored result.
            if (_finishedServerCommands.Contains(incoming.id))
            {
                _mtxFinishedServerCommands.ReleaseMutex();
                return;
            }

            _finishedServerCommands.Add(incoming.id);

            ServerCommandResult commandResult;
            if (_waitingForFinishServerCommands.TryGetValue(incoming.id, out commandResult))
            {
                commandResult.CopyFrom(incoming._result);
            }

            _mtxFinishedServerCommands.ReleaseMutex();
        }

        private bool IsServerCommandFinished(string id)
        {
            _mtxFinishedServerCommands.WaitOne();

            bool retVal = _finishedServerCommands.Contains(id);

            _mtxFinishedServerCommands.ReleaseMutex();

            return retVal;
        }

        /// <summary>
        /// Returns a fixed non-empty string on success and an empty string on failure. The server
        /// result is not returned to the caller.
        /// </summary>
        public string SendDirectCommand(ALServerCommandType command, string commandParams, bool waitForFinish)
        {
            IServerCommandResult result = new ServerCommandResult(this, CommandDictionary.GetCommandKeyword(command), waitForFinish);

            return SendCommand(command, commandParams, waitForFinish, out result) ? "Siker!!!" : "";
        }

        /// <summary>
        /// The waiting result is registered before _mtxChannel is released, so GetCommand, which
        /// needs the same mutex, cannot handle the finish notice before the result object exists.
        /// The send only counts if the reply echoes the same id and is a communication reply.
        /// </summary>
        public bool SendCommandWithoutLog(Command newCommand, string commandID, bool waitForFinish, out IServerCommandResult result, long Sequence = -1)
        {
            bool success = false;
            _mtxChannel.WaitOne();

            utf8String incomingString;
            success = _channel.SendReceive(newCommand.toStream(), out incomingString);

            ServerCommandResult retVal = new ServerCommandResult(this, commandID, waitForFinish);
            if (success)
            {
                _mtxFinishedServerCommands.WaitOne();
                _waitingForFinishServerCommands[commandID] = retVal;
                _mtxFinishedServerCommands.ReleaseMutex();
            }

            _mtxChannel.ReleaseMutex();

            if (!success)
            {
                result = null;
                return false;
            }

            newCommand.fromStream(incomingString);
            success &= newCommand.id == commandID && newCommand.isCommunication;

            if (success)
            {
                result = retVal;

                if (waitForFinish)
                {
                    bool finish = false;
                    bool connectionAlive;

                    // While waiting, pumps window messages so a UI caller is not frozen, and lists
                    // the id in _lockingSendCommand so the message thread keeps polling. It checks
                    // every 100 ms until the command finishes or the channel drops.
                    do
                    {
                        finish = IsServerCommandFinished(commandID);
                        if (finish)
                        {
                            _mtxFinishedAsyncClientCommands.WaitOne();

                            if (_lockingSendCommand.Contains(commandID))
                            {
                                _lockingSendCommand.Remove(commandID);
                            }

                            _mtxFinishedAsyncClientCommands.ReleaseMutex();
                        }
                        else
                        {
                            WinApiFile.TranslateMessages();

                            _mtxFinishedAsyncClientCommands.WaitOne();

                            if (!_lockingSendCommand.Contains(commandID))
                            {
                                _lockingSendCommand.Add(commandID);
                            }

                            _mtxFinishedAsyncClientCommands.ReleaseMutex();

                            Thread.Yield();
                            Thread.Sleep(100);
                        }

                        connectionAlive = _channel.Connected;

                    } while (!finish && success && connectionAlive);

                    // A last check catches a notice that arrived just as the connection dropped;
                    // otherwise a dropped connection makes the call fail.
                    success &= finish || IsServerCommandFinished(commandID);
                }
            }
            else
            {
                result = null;
            }

            return success;

        }

        /// <summary>
        /// Each command gets a fresh GUID id. A keyword lookup or parameter assignment that throws
        /// makes the call return false with a null result, before anything is logged or sent.
        /// </summary>
        public bool SendCommand(ALServerCommandType command, string commandParams, bool waitForFinish, out IServerCommandResult result, long Sequence = -1)
        {
            Guid guid = Guid.NewGuid();
            string strCommandId = guid.ToString();
            Command newCommand = new Command(strCommandId);
            try
            {
                newCommand.command = CommandDictionary.GetCommandKeyword(command);
                newCommand.command_parameters = commandParams;
            }
            catch
            {
                result = null;
                return false;
            }

            newCommand.direction = Command.Direction.toServer;
            newCommand.ApiVersion = ApiVersion;
            newCommand.ClientVersion = ClientVersion;
            newCommand.EngineVersion = EngineVersion;
            newCommand.SessionId = SessionID;
            newCommand.type = waitForFinish ? Command.Type.synchron : Command.Type.asynchron;
            // Unix time in whole seconds, sent as a decimal string.
            newCommand.TimestampUtc = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            Logger.Logger.LogCommand(newCommand);
            return SendCommandWithoutLog(newCommand, strCommandId, waitForFinish, out result, Sequence);
        }

        /// <summary>
        /// Holds _mtxFinishedAsyncClientCommands for the whole loop and takes _mtxChannel inside
        /// it. No path here takes those two in the reverse order. OnClientCommandFinished blocks
        /// until the flush ends.
        /// </summary>
        private bool SendAsyncFinishedMessages()
        {
            bool success = true;

            _mtxFinishedAsyncClientCommands.WaitOne();
            List<string> sentCommands = new List<string>();

            foreach (KeyValuePair<string, IClientCommandResult> pair in _finishedAsyncClientCommands)
            {
                Command command = new Command(pair.Key);
                command.status = Command.Status.finished;
                command.direction = Command.Direction.toServer;
                command.type = Command.Type.asynchron;
                ((ClientCommandResult)pair.Value).CopyTo(ref command._result);

                bool ok;

                _mtxChannel.WaitOne();

                utf8String incomingString;
                ok = _channel.SendReceive(command.toStream(), out incomingString);

                _mtxChannel.ReleaseMutex();

                if (ok)
                {
                    // Counts as sent only if the reply parses and echoes the same id as a
                    // communication reply.
                    ok &= command.fromStream(incomingString) && command.id == pair.Key && command.isCommunication;
                }

                success &= ok;
                if (ok) sentCommands.Add(pair.Key);
            }

            // Removal happens after the loop because changing a dictionary while enumerating it
            // throws.
            foreach (string sentCommand in sentCommands) _finishedAsyncClientCommands.Remove(sentCommand);

            _mtxFinishedAsyncClientCommands.ReleaseMutex();

            return success;
        }

        /// <summary>
        /// The Send wrappers from here on only build the parameter string for one command type;
        /// none of them passes its sequence argument on.
        /// </summary>
        public bool SendCreateAppWindowCommand(IntPtr windowHandle, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            // IntPtr.ToString writes the handle as a decimal number.
            return SendCommand(ALServerCommandType.cCreateAppWindow, windowHandle.ToString(), waitForFinish, out result);
        }

        public bool SendRemoveAppWindowCommand(bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cRemoveAppWindow, "", waitForFinish, out result);
        }

        public bool SendSetPropertiesCommand(string xmlString, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cSetProperties, xmlString, waitForFinish, out result);
        }
        public bool SendSetPropertiesCommand(XMLParse.TJaldaRaXP data, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cSetProperties, data.ToXML(), waitForFinish, out result);
        }

        public bool SendQueryElementsCommand(string xmlString, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cQueryElements, xmlString, waitForFinish, out result);
        }

        public bool SendGeneralRPCCall(string input, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cGeneralRPCCall, input, waitForFinish, out result);
        }

        public bool SendQueryElementsCommand(FilterOptions.TFilters filters, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cQueryElements, filters.ToXML(), waitForFinish, out result);
        }

        public bool SendGetPropertiesCommand(Variables.ItemIDArray items, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cGetProperties, items.ToStream(), waitForFinish, out result);
        }

        public bool SendGetPropertiesCommandWithFilter(Variables.ItemIDArray items, FilterOptions.PropertyFilterOptions filterOptions, bool waitForFinish, out IServerCommandResult result)
        {
            // The item stream and the encoded filter options are joined with a single ';'.
            return SendCommand(ALServerCommandType.cGetPropertiesWithFilter, items.ToStream() + ";" + filterOptions.Encode(), waitForFinish, out result);
        }

        public bool SendGetStylesCommand(string elementType, bool waitForFinish, out IServerCommandResult result, long sequence = -1)
        {
            return SendCommand(ALServerCommandType.cGetStyles, elementType, waitForFinish, out result);
        }

        /// <summary>
        /// Sends an "is there any command" query. No-command, not-closed and is-there-any replies
        /// return true with empty outputs, and a to-client command fills the outputs. Any other
        /// reply is taken as a finish notice for a command this client sent. It returns false only
        /// when the round trip itself fails.
        /// </summary>
        private bool GetCommand(out string commandId, out string commmand, out string commandParams, out bool waitForFinish)
        {
            commandId = string.Empty;
            commmand = string.Empty;
            commandParams = string.Empty;
            waitForFinish = false;

            _mtxChannel.WaitOne();

            Command newCommand = new Command();
            newCommand.setIsThereAnyCommand();

            bool success;
            utf8String incomingString;
            success = _channel.SendReceive(newCommand.toStream(), out incomingString);

            if (success)
            {
                Command incoming = new Command();
                incoming.fromStream(incomingString);

                if (incoming.isNoCommand)
                {
                    // Each early return releases the mutex itself; the release at the end covers
                    // the remaining paths.
                    _mtxChannel.ReleaseMutex();
                    return true;
                }

                ALIpcClient_2026.Logger.Logger.LogIncomingCommand(incoming);

                if (incoming.isNotClosedCommand)
                {
                    _mtxChannel.ReleaseMutex();
                    return true;
                }

                if (incoming.isThereAnyCommand)
                {
                    _mtxChannel.ReleaseMutex();
                    return true;
                }

                if (incoming.isToClient)
                {
                    commandId = incoming.id;
                    commmand = incoming.command;
                    commandParams = incoming.command_parameters;
                    waitForFinish = incoming.isSynchron;
                }
                else
                {
                    OnServerCommandFinished(incoming);
                }
            }

            _mtxChannel.ReleaseMutex();

            return success;
        }

        /// <summary>
        /// Tells the server that a received command is closed, passing its synchronous flag;
        /// success requires the reply to echo the same id as a communication reply.
        /// </summary>
        private bool CloseCommand(string strCommandId, bool waitForFinish)
        {
            Command newCommand = new Command();
            newCommand.setCloseClientCommand(strCommandId, waitForFinish);

            _mtxChannel.WaitOne();

            bool success;
            utf8String incomingString;
            success = _channel.SendReceive(newCommand.toStream(), out incomingString);

            _mtxChannel.ReleaseMutex();

            if (success)
            {
                newCommand.fromStream(incomingString);
                success &= newCommand.id == strCommandId && newCommand.isCommunication;
            }

            return success;
        }
    }

}
