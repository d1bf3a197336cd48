using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;

namespace EvmeRaWPF.Tests
{
    /// <summary>
    /// The host's end of the pipe EvmeRaWPF_&lt;session&gt; for one browser: records each message that the browser
    /// writes and answers it with the line that reply gives (none for null).
    /// </summary>
    internal sealed class HostPipe : IDisposable
    {
        private readonly NamedPipeServerStream _pipe;
        private readonly BlockingCollection<string> _messages = new BlockingCollection<string>();

        public string SessionId { get; } = Guid.NewGuid().ToString("N");

        public HostPipe(Func<string, string> reply = null)
        {
            _pipe = new NamedPipeServerStream("EvmeRaWPF_" + SessionId, PipeDirection.InOut, 1, PipeTransmissionMode.Byte);
            Task.Run(() =>
            {
                _pipe.WaitForConnection();
                var writer = new StreamWriter(_pipe) { AutoFlush = true };
                var buffer = new byte[1024];
                int n;
                while ((n = _pipe.Read(buffer, 0, buffer.Length)) > 0)
                {
                    string message = Encoding.UTF8.GetString(buffer, 0, n);
                    _messages.Add(message);
                    string answer = reply?.Invoke(message);
                    if (answer != null)
                        writer.WriteLine(answer);
                }
            });
        }

        /// <summary>The next message, or null if none comes within 5 seconds.</summary>
        public string Next() => _messages.TryTake(out string message, 5000) ? message : null;

        public void Dispose() => _pipe.Dispose();
    }
}
