/*
 * Gives 2024-era callers, including COM ones, the 2026 client under the old names. The enum
 * members take the numeric values of the matching 2026 commands, so a value crosses over by
 * number. The result interfaces and classes inherit the 2026 ones and add only their own type, and
 * ClientCommandResult only redirects its completion notice to the 2024 client.
 */
using System;
using System.Runtime.InteropServices;

namespace ALIpcClient_2024
{
    /// <summary>The 2024 client interface (the one 001 uses); the result types join the 2026 ones.</summary>
    [ComVisible(true)]
    public interface IALIpcClient
    {
        bool Connect(string role);
        void Disconnect();
        bool StartJaldara(string jaldaraExecutable, string commandParameters, uint initalizeTimeout,
            IntPtr hToWnd, int widthToWnd, int heightToWnd, out IntPtr hJaldaraWnd);
        void RegisterIndirectCommandQueue(IntPtr functionPointer);
        void RegisterDirectCommandQueue(IntPtr functionPointer);
        bool SendCommand(ALServerCommandType command, string commandParams, bool waitForFinish, out IServerCommandResult result);
        string SendDirectCommand(ALServerCommandType command, string commandParams, bool waitForFinish);
    }

    /// <summary>The legacy commands under their 2024 names; each has the value of the same 2026 command.</summary>
    [ComVisible(true)]
    public enum ALServerCommandType
    {
        /// <summary>
        /// Each value must stay equal to its 2026 counterpart, because CommandDictionary turns a
        /// 2024 command into a 2026 one by casting through int; START_COMMAND reaches
        /// cKernelCommand only because the numbers match.
        /// </summary>
        START_COMMAND = ALIpcClient_2026.ALServerCommandType.cKernelCommand,
        GET_ALL_PROPERTIES_FROM_XML = ALIpcClient_2026.ALServerCommandType.cGetProperties,
        ALTER_PROPERTIES_FROM_XML = ALIpcClient_2026.ALServerCommandType.cSetProperties,
        START_JALDARA_XP_CLIENT = ALIpcClient_2026.ALServerCommandType.cCreateAppWindow,
        GET_STYLES_FROM_DB = ALIpcClient_2026.ALServerCommandType.cGetStyles,
        FINISH_JALDARA_XP_CLIENT = ALIpcClient_2026.ALServerCommandType.cRemoveAppWindow,
    }

    [ComVisible(true)]
    public interface IServerCommandResult : ALIpcClient_2026.IServerCommandResult { }

    [ComVisible(true)]
    public interface IClientCommandResult : ALIpcClient_2026.IClientCommandResult { }

    [ComVisible(true)]
    public delegate void IndirectClientFunction(string command, string parameter, IClientCommandResult result);

    /// <summary>
    /// The returned string is marshalled to native callers as a BSTR.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    public delegate string DirectClientFunction(string command, string parameter);

    internal class ServerCommandResult : ALIpcClient_2026.ServerCommandResult, IServerCommandResult
    {
        public ServerCommandResult(ALIpcClient client, string commandId, bool waitForFinish) : base(null, commandId, waitForFinish) { }
    }

    internal class ClientCommandResult : ALIpcClient_2026.ClientCommandResult, IClientCommandResult
    {
        private readonly ALIpcClient _client2024;

        /// <summary>
        /// The base receives null for its client, so the 2024 client is kept here instead and used
        /// by Notify.
        /// </summary>
        public ClientCommandResult(ALIpcClient client, string commandId, bool resultSent) : base(null, commandId, resultSent)
        {
            _client2024 = client;
        }

        /// <summary>
        /// Runs when the base reports this client command as finished, and hands the result to the
        /// 2024 client's OnClientCommandFinished.
        /// </summary>
        private protected override void Notify()
        {
            _client2024.OnClientCommandFinished(this);
        }
    }
}

namespace ALIpcClient_2024.Variables
{
    /// <summary>The 2026 ItemIDArray under the 2024 namespace.</summary>
    [ComVisible(true)]
    public class ItemIDArray : ALIpcClient_2026.Variables.ItemIDArray { }
}
