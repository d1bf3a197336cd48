// Stand-in for the CAD host's side of the pipe EvmeRaWPF_<sessionID>, which the browser program (002) reports to:
// "single"/"multiple" after a 3D warehouse or showroom download, "nocommand" when it closes, and the project
// start page's FAV<item> and REM<item> queries. It prints each message and answers as the browser expects: one
// newline-ended line after "multiple" and FAV; for REM a question, and after the YES/NO answer a closing line.
// Started with "-session <sessionID>"; it keeps the favourites and removed items in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace JaldaRaHost
{
    public class EvmeRaWPFPipeService : IHostService
    {
        private readonly HashSet<string> _favourites = new HashSet<string>();
        private readonly HashSet<string> _removed = new HashSet<string>();
        private string _pipeName;
        private string _pendingRemoval;
        private Thread _thread;
        private volatile bool _stopped;

        public void Start(string[] args)
        {
            int i = Array.IndexOf(args, "-session");
            if (i < 0 || i + 1 >= args.Length)
                return;
            _pipeName = "EvmeRaWPF_" + args[i + 1];
            _thread = new Thread(Serve) { IsBackground = true, Name = _pipeName };
            _thread.Start();
            Console.WriteLine(_pipeName + ": waiting for the browser");
        }

        public void Stop()
        {
            if (_thread == null)
                return;
            _stopped = true;
            // Ends a wait for a connection.
            try
            {
                using (var client = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut))
                    client.Connect(500);
            }
            catch (Exception) { }
            _thread.Join(2000);
        }

        private void Serve()
        {
            while (!_stopped)
            {
                try
                {
                    using (var pipe = CreatePipe())
                    {
                        pipe.WaitForConnection();
                        if (_stopped)
                            return;
                        var writer = new StreamWriter(pipe, new UTF8Encoding(false)) { AutoFlush = true };
                        var buffer = new byte[4096];
                        string message;
                        while ((message = ReadMessage(pipe, buffer)) != null)
                        {
                            Console.WriteLine(_pipeName + ": received '" + message + "'");
                            string reply = Answer(message);
                            if (reply == null)
                                continue;
                            Console.WriteLine(_pipeName + ": answered '" + reply + "'");
                            writer.WriteLine(reply);
                        }
                    }
                }
                catch (Exception e) when (!_stopped)
                {
                    Console.WriteLine(_pipeName + ": " + e.Message);
                }
                catch (Exception)
                {
                }
            }
        }

        private NamedPipeServerStream CreatePipe()
        {
            // The browser writes its messages without separators: in message mode each write is one message.
            try
            {
                return new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Message);
            }
            catch (PlatformNotSupportedException)
            {
                return new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte);
            }
        }

        /// <summary>One message, or null when the browser has gone.</summary>
        private static string ReadMessage(NamedPipeServerStream pipe, byte[] buffer)
        {
            var bytes = new MemoryStream();
            do
            {
                int n = pipe.Read(buffer, 0, buffer.Length);
                if (n == 0)
                    return bytes.Length > 0 ? Encoding.UTF8.GetString(bytes.ToArray()) : null;
                bytes.Write(buffer, 0, n);
            }
            while (pipe.ReadMode == PipeTransmissionMode.Message && !pipe.IsMessageComplete);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>The reply line for a message, or null for the messages that the browser expects no reply to.</summary>
        private string Answer(string message)
        {
            if (_pendingRemoval != null && (message == "YES" || message == "NO"))
            {
                string item = _pendingRemoval;
                _pendingRemoval = null;
                if (message == "NO")
                    return "Kept " + item;
                _removed.Add(item);
                _favourites.Remove(item);
                return "Removed " + item;
            }
            if (message == "multiple")
                return "Imported; choose the next download";
            if (message.StartsWith("FAV"))
            {
                string item = message.Substring(3);
                return _favourites.Add(item) ? "Added to favourites: " + item
                    : _favourites.Remove(item) ? "Removed from favourites: " + item : "";
            }
            if (message.StartsWith("REM"))
            {
                _pendingRemoval = message.Substring(3);
                return "Remove " + _pendingRemoval + " from the list?";
            }
            // "single", "nocommand" and anything else: nothing to answer.
            return null;
        }
    }
}
