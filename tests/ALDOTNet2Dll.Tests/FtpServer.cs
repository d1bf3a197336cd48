// Starts Debian's pure-ftpd on a free port of 127.0.0.1 with one virtual user whose home is a new temporary folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ALDOTNet2Dll.Tests
{
    public sealed class FtpServer : IDisposable
    {
        public const string User = "tester";
        public const string Password = "secret";
        /// <summary>
        /// A new folder per server, named with a 32-hex-digit GUID, holds the password files and
        /// the user's home; Dispose deletes all of it.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "ald-ftp-" + Guid.NewGuid().ToString("N"));
        private readonly Process _server;

        public string Home => Path.Combine(_root, "home");
        public string Address { get; }

        public FtpServer()
        {
            Directory.CreateDirectory(Home);
            // The virtual user runs as uid and gid 65534 (see the passwd line), not as this
            // process's user, so the home is opened to all to let uploads be written.
            Run("chmod", "777 " + Home);
            // pure-pw's own hash (argon2) takes seconds per login: the user gets a SHA-512 crypt hash instead.
            string hash = Run("openssl", "passwd -6 " + Password).Trim();
            // One line in pure-pw's text format: name, hash, uid, gid, an empty comment field,
            // home, then empty optional fields.
            File.WriteAllText(Path.Combine(_root, "passwd"), $"{User}:{hash}:65534:65534::{Home}/./::::::::::::\n");
            // Compiles the text file into the puredb file the server reads through -l puredb:.
            Run("pure-pw", $"mkdb {_root}/passwd.pdb -f {_root}/passwd");
            // Binding port 0 lets the OS pick a free port, which is then released for pure-ftpd.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "127.0.0.1:" + port;
            // -E refuses anonymous logins and -H skips host name lookups.
            _server = Process.Start(new ProcessStartInfo("pure-ftpd", $"-S 127.0.0.1,{port} -l puredb:{_root}/passwd.pdb -E -H")
                { UseShellExecute = false });
            // Up to 100 tries 100 ms apart (about 10 s); the first accepted connection ends the
            // constructor.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { }
            }
            throw new InvalidOperationException("pure-ftpd did not start");
        }

        private static string Run(string file, string args)
        {
            var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
            // All output is read before waiting, so the child cannot block on a full pipe.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        public void Dispose()
        {
            // The server is waited on after Kill, so the folder is removed only after the process
            // has exited.
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(_root, true);
        }
    }
}
