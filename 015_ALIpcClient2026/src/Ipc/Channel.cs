using System;
using System.IO;
using System.IO.Pipes;
using ALIpcClient_2024;

namespace ALIpcClient_2026
{
    /// <summary>
    /// The request/response link to the host. Strictly one reply per request; the client holds a mutex around each exchange.
    /// Each message is one frame: a 4-byte little-endian length, then the bytes (byte mode: message mode and
    /// WaitForPipeDrain are not supported on Mono/Linux).
    /// </summary>
    public abstract class Channel
    {
        public string Role { get; protected set; }
        public abstract bool Connected { get; }
        public abstract bool Connect(string role, int timeOut = 50000);
        public abstract void Disconnect();
        public abstract bool SendReceive(utf8String outgoing, out utf8String incoming);

        public static void WriteFrame(Stream stream, utf8String message)
        {
            byte[] data = message.GetBytes() ?? new byte[0];
            byte[] frame = new byte[4 + data.Length];
            BitConverter.GetBytes(data.Length).CopyTo(frame, 0);
            data.CopyTo(frame, 4);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>Reads one frame; null when the other side has closed the stream.</summary>
        public static utf8String ReadFrame(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null) return null;
            int length = BitConverter.ToInt32(head, 0);
            byte[] data = length < 0 ? null : ReadExactly(stream, length);
            return data == null ? null : new utf8String(data);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }
    }

    /// <summary>The channel over a named pipe whose name is derived from the role (the string after "-ipc ").</summary>
    public class PipeChannel : Channel
    {
        private NamedPipeClientStream _pipe;

        public static string PipeName(string role)
        {
            return "JaldaRaXP.ipc." + role;
        }

        public override bool Connected { get { NamedPipeClientStream pipe = _pipe; return pipe != null && pipe.IsConnected; } }

        public override bool Connect(string role, int timeOut = 50000)
        {
            Disconnect();
            Role = role;
            NamedPipeClientStream pipe = new NamedPipeClientStream(".", PipeName(role), PipeDirection.InOut);
            try
            {
                pipe.Connect(timeOut);
            }
            catch (Exception e) when (e is TimeoutException || e is IOException)
            {
                pipe.Dispose();
                return false;
            }
            _pipe = pipe;
            return true;
        }

        public override void Disconnect()
        {
            NamedPipeClientStream pipe = _pipe;
            _pipe = null;
            if (pipe != null) pipe.Dispose();
        }

        public override bool SendReceive(utf8String outgoing, out utf8String incoming)
        {
            incoming = null;
            NamedPipeClientStream pipe = _pipe;
            if (pipe == null || !pipe.IsConnected) return false;
            try
            {
                WriteFrame(pipe, outgoing);
                incoming = ReadFrame(pipe);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                incoming = null;
            }
            if (incoming is null) Disconnect();
            return !(incoming is null);
        }
    }
}
