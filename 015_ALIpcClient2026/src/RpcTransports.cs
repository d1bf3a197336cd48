/*
 * FuncTransport adapts any string-to-string delegate to IRpcTransport and rejects a null delegate
 * at construction. NullLogger satisfies IRpcLogger by discarding everything; RpcClient falls back
 * to it when no logger is given.
 */
using System;

namespace ALIpcClient_2026
{
    public sealed class FuncTransport : IRpcTransport
    {
        private readonly Func<string, string> _call;

        public FuncTransport(Func<string, string> call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            _call = call;
        }

        public string Call(string requestJson)
        {
            return _call(requestJson);
        }
    }

    public sealed class NullLogger : IRpcLogger
    {
        public void Log(string requestJson, string responseJson) { }
    }
}
