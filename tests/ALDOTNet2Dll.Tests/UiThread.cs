// Runs the calls that open windows one after the other on one thread, as a host does: Mono's Windows Forms
// serves the windows of one thread only. A window still open after a minute fails the test.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Xunit;

namespace ALDOTNet2Dll.Tests
{
    internal static class UiThread
    {
        private static readonly BlockingCollection<Action> Calls = new BlockingCollection<Action>();

        static UiThread()
        {
            var thread = new Thread(() => { foreach (Action call in Calls.GetConsumingEnumerable()) call(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static T Run<T>(Func<T> call)
        {
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            Calls.Add(() =>
            {
                try { result = call(); }
                catch (Exception ex) { error = ex; }
                done.Set();
            });
            Assert.True(done.Wait(TimeSpan.FromMinutes(1)), "the window did not close");
            if (error != null)
                throw new InvalidOperationException("the call failed", error);
            return result;
        }
    }
}
