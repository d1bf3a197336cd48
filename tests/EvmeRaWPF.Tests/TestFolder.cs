using System;
using System.IO;
using System.Xml.Serialization;
using EvmeRa.WPF.Model;

namespace EvmeRaWPF.Tests
{
    /// <summary>A working folder per test, and the input data that the host would hand the browser.</summary>
    public abstract class TestFolder : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "EvmeRaWPF.Tests", Guid.NewGuid().ToString("N"));

        protected TestFolder() => Directory.CreateDirectory(Folder);

        protected T Input<T>(BrowserType type, string url, string sessionId = null) where T : browserData, new()
            => new T { type = (byte)type, url = url, sessionID = sessionId, workingFolder = Folder, resultFile = Path.Combine(Folder, "result.xml") };

        /// <summary>Reads a result XML.</summary>
        protected static T Read<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        public virtual void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
