/*
 * Puts each cookie CEF passes to Visit into one list and exposes that list as a task. The task
 * completes on the last cookie, on Dispose, or three seconds after GetCookiesAsync is called,
 * whichever comes first, because TrySetResult ignores later completions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp;

namespace RenbeRen.LoginPlugin.Views.Handlers
{
    /// <summary>Cookie访问器</summary>
    internal class CookieVisitor : ICookieVisitor
    {
        private readonly TaskCompletionSource<List<Cookie>> _tcs = new TaskCompletionSource<List<Cookie>>();
        private readonly List<Cookie> _cookies = new List<Cookie>();

        public bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            _cookies.Add(cookie);

            // count is zero-based, so with total 3 the task completes when count is 2.
            if (count == total - 1)
            {
                _tcs.TrySetResult(_cookies);
            }

            return true;
        }

        public void Dispose()
        {
            _tcs.TrySetResult(_cookies);
        }

        public Task<List<Cookie>> GetCookiesAsync()
        {
            // 使用超时机制，避免无限等待
            Task.Delay(3000).ContinueWith(_ => _tcs.TrySetResult(_cookies));
            return _tcs.Task;
        }
    }
}
