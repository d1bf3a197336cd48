/*
 * Defines the message that travels over the channel and its text encoding. A Command carries
 * either a real command or a control kind, and toStream and fromStream move all thirteen fields
 * through one length-prefixed utf8String in the order Fields gives.
 */
using System;
using System.Collections.Generic;
using ALIpcClient_2024;

namespace ALIpcClient_2026
{
    public struct ResultType
    {
        public string _result;
    }

    /// <summary>
    /// One message of the channel. Its stream form is the fields in a fixed order, each as "length:bytes"
    /// (UTF-8; length -1 for null).
    /// </summary>
    public class Command
    {
        public enum Direction { toServer, toClient }
        public enum Type { synchron, asynchron }
        public enum Status { created, finished }
        /// <summary>What the message is: a command (or its finished result), or one of the channel's control messages.</summary>
        public enum Kind { command, isThereAnyCommand, noCommand, notClosedCommand, communication, closeClientCommand }

        public Kind kind = Kind.command;
        public string id = string.Empty;
        public string command = string.Empty;
        public string command_parameters = string.Empty;
        public Direction direction = Direction.toServer;
        public Type type = Type.synchron;
        public Status status = Status.created;
        public ResultType _result;
        public string ApiVersion;
        public string ClientVersion;
        public string EngineVersion;
        public string SessionId;
        public string TimestampUtc;

        public Command() { }
        public Command(string id) { this.id = id; }

        public bool isCommunication { get { return kind == Kind.communication; } }
        public bool isNoCommand { get { return kind == Kind.noCommand; } }
        public bool isNotClosedCommand { get { return kind == Kind.notClosedCommand; } }
        public bool isThereAnyCommand { get { return kind == Kind.isThereAnyCommand; } }
        /// <summary>
        /// True only for real commands headed to the client; a control message with direction
        /// toClient does not count.
        /// </summary>
        public bool isToClient { get { return kind == Kind.command && direction == Direction.toClient; } }
        public bool isSynchron { get { return type == Type.synchron; } }

        public void setIsThereAnyCommand()
        {
            kind = Kind.isThereAnyCommand;
        }

        /// <summary>
        /// Turns this instance into a close message for the given command id; only kind, id and
        /// type change, and the other fields keep their values.
        /// </summary>
        public void setCloseClientCommand(string commandId, bool synchron)
        {
            kind = Kind.closeClientCommand;
            id = commandId;
            type = synchron ? Type.synchron : Type.asynchron;
        }

        /// <summary>
        /// The wire order of the fields. fromStream reads them back by these same positions, so
        /// adding, removing or reordering one changes the format on both sides.
        /// </summary>
        private string[] Fields()
        {
            return new[] { ((int)kind).ToString(), id, command, command_parameters, ((int)direction).ToString(), ((int)type).ToString(),
                ((int)status).ToString(), _result._result, ApiVersion, ClientVersion, EngineVersion, SessionId, TimestampUtc };
        }

        /// <summary>
        /// Each field becomes its length, a colon and its text, with no separator. For example,
        /// kind command (0), id "ab" and an empty command begin "1:0" + "2:ab" + "0:", and a null
        /// field such as a default _result writes "-1:" with no text.
        /// </summary>
        public utf8String toStream()
        {
            utf8String stream = new utf8String();
            foreach (string field in Fields())
            {
                if (field == null)
                {
                    stream = stream + "-1:";
                    continue;
                }
                utf8String value = new utf8String(field);
                stream = stream + value.Length.ToString() + ':' + value;
            }
            return stream;
        }

        public bool fromStream(utf8String stream)
        {
            if (stream is null || stream.Length == 0) return false;
            List<string> f = new List<string>();
            try
            {
                int pos = 0;
                while (pos < stream.Length)
                {
                    int colon = stream.IndexOf(':', pos);
                    // Fails when no colon is found at or after pos, that is, when a field has no
                    // length prefix.
                    if (colon < pos) return false;
                    int length = stream.Substring(pos, colon - pos).ToInt32();
                    pos = colon + 1;
                    if (length < 0) { f.Add(null); continue; }
                    // A length running past the end means a truncated message.
                    if (pos + length > stream.Length) return false;
                    f.Add(length == 0 ? string.Empty : stream.Substring(pos, length).ToString());
                    pos += length;
                }
                // Exactly thirteen fields are required, and a message with fewer or more is
                // rejected before any field is assigned.
                if (f.Count != Fields().Length) return false;
                kind = (Kind)int.Parse(f[0]);
                id = f[1];
                command = f[2];
                command_parameters = f[3];
                direction = (Direction)int.Parse(f[4]);
                type = (Type)int.Parse(f[5]);
                status = (Status)int.Parse(f[6]);
                _result._result = f[7];
                ApiVersion = f[8];
                ClientVersion = f[9];
                EngineVersion = f[10];
                SessionId = f[11];
                TimestampUtc = f[12];
                return true;
            }
            catch (FormatException)
            {
                // A non-numeric kind, direction, type or status makes int.Parse throw
                // FormatException, which ends here as false. Fields assigned before the failing
                // one keep their new values.
                return false;
            }
        }
    }
}
