using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RenbeRenLoginPluginClient.Tests")]
