using System.Runtime.CompilerServices;

// The services are internal; the tests drive them as BrowserViewModel does.
[assembly: InternalsVisibleTo("EvmeRaWPF.Tests")]
