/*
 * Maps commands to the keywords sent on the channel; the 2024 overload reuses the 2026 table by
 * number.
 */
using System;

namespace ALIpcClient_2026
{
    public static class Constants
    {
        public const int CURRENT_YEAR_OF_PROGRAM = 2026;
    }

    /// <summary>The keyword that names each legacy command on the channel.</summary>
    public static class CommandDictionary
    {
        /// <summary>
        /// Each of the nine 2026 commands has one keyword. Any other value, such as an unnamed
        /// number cast to the enum, throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetCommandKeyword(ALServerCommandType command)
        {
            switch (command)
            {
                case ALServerCommandType.cKernelCommand: return "RunKernelCommand";
                case ALServerCommandType.cGetProperties: return "GetFormProperties";
                case ALServerCommandType.cSetProperties: return "SetFormProperties";
                case ALServerCommandType.cCreateAppWindow: return "CreateApplicationWindow";
                case ALServerCommandType.cGetStyles: return "GetStyles";
                case ALServerCommandType.cRemoveAppWindow: return "RemoveApplicationWindow";
                case ALServerCommandType.cGetPropertiesWithFilter: return "GetFormPropertiesWithFilter";
                case ALServerCommandType.cQueryElements: return "QueryElements";
                case ALServerCommandType.cGeneralRPCCall: return "GeneralRPCCall";
                default: throw new ArgumentOutOfRangeException(nameof(command), command, "Unknown command");
            }
        }

        /// <summary>
        /// The cast through int relies on each 2024 member having its 2026 value:
        /// GET_STYLES_FROM_DB becomes cGetStyles and so "GetStyles".
        /// </summary>
        public static string GetCommandKeyword(ALIpcClient_2024.ALServerCommandType command)
        {
            return GetCommandKeyword((ALServerCommandType)(int)command);
        }
    }
}
