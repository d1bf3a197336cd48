using System;
using WebStandIn;
using Xunit;

namespace SolbeRex.Com.Tests
{
    /// <summary>The web stand-in on a free port, with the settings of 005's web services pointed at it.</summary>
    public sealed class StandIn : IDisposable
    {
        public WebServer Server { get; } = WebServer.StartOnFreePort();

        public StandIn()
        {
            foreach (var setting in new[] { "BSDD_API_BASE", "VECTORIZER_API_BASE", "DEEPL_API_BASE", "DEEPL_FREE_API_BASE" })
                Environment.SetEnvironmentVariable(setting, Server.Prefix);
        }

        public void Dispose()
        {
            // The vectorizer's worker is a foreground thread: stop it, as the host does on closing.
            ZalteRo.VectorizerAI_API.StopVectorize();
            Server.Dispose();
        }
    }

    [CollectionDefinition("stand-in")]
    public sealed class StandInCollection : ICollectionFixture<StandIn> { }
}
