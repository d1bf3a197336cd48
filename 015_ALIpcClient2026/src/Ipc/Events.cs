using System;
using System.IO.Pipes;
using System.Threading;

namespace ALIpcClient_2026
{
    /// <summary>
    /// Waiting for the host. On Windows the host signals a named event when it has something for the client; named events
    /// don't cross processes on Linux, so there the wait is a timed poll.
    /// </summary>
    public static class Events
    {
        public static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(50);
        private static readonly TimeSpan BusyPollInterval = TimeSpan.FromMilliseconds(10);

        internal static bool NamedEventsWork { get { return Environment.OSVersion.Platform == PlatformID.Win32NT; } }

        public static string ServerEventName(string role)
        {
            return PipeChannel.PipeName(role) + ".event";
        }

        /// <summary>Waits before the next poll: until the host signals, or the poll interval since start has passed
        /// (the short one while hasWork says that the client is waiting for an answer or has results to send).</summary>
        public static void WaitForEventFromServer(DateTime start, string role, Func<bool> hasWork)
        {
            EventWaitHandle serverEvent = null;
            if (NamedEventsWork && !string.IsNullOrEmpty(role))
                EventWaitHandle.TryOpenExisting(ServerEventName(role), out serverEvent);

            using (serverEvent)
            {
                while (true)
                {
                    TimeSpan elapsed = DateTime.UtcNow - start;
                    if (elapsed >= PollInterval || (elapsed >= BusyPollInterval && hasWork())) return;
                    if (serverEvent != null)
                    {
                        if (serverEvent.WaitOne(5)) return;
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }
            }
        }

        /// <summary>Waits until the host answers on the channel of the role, at most timeout milliseconds.</summary>
        public static bool WaitingForJaldaRaInitialize(uint timeout, string role)
        {
            if (string.IsNullOrEmpty(role)) return false;
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
            do
            {
                using (NamedPipeClientStream probe = new NamedPipeClientStream(".", PipeChannel.PipeName(role), PipeDirection.InOut))
                {
                    try
                    {
                        probe.Connect(100);
                        return true;
                    }
                    catch (Exception e) when (e is TimeoutException || e is System.IO.IOException)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            while (DateTime.UtcNow < end);
            return false;
        }
    }
}
