// Stand-in for the chunked upload helper of Microsoft.OneDrive.Sdk (not served): sends the stream in chunks to the
// session's part file and puts it in place when all are sent.
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.OneDrive.Sdk.Helpers
{
    public class ChunkedUploadProvider
    {
        private const int ChunkSize = 320 * 1024;
        private readonly UploadSession _session;
        private readonly Stream _stream;

        public ChunkedUploadProvider(UploadSession session, OneDriveClient client, Stream uploadStream)
        {
            _session = session;
            _stream = uploadStream;
        }

        public async Task<Item> UploadAsync()
        {
            var buffer = new byte[ChunkSize];
            using (var part = new FileStream(_session.PartPath, FileMode.Create, FileAccess.Write))
            {
                int read;
                while ((read = await _stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    await part.WriteAsync(buffer, 0, read);
            }
            if (File.Exists(_session.TargetPath))
                File.Delete(_session.TargetPath);
            File.Move(_session.PartPath, _session.TargetPath);
            return AppFolderStore.ItemOf(_session.TargetPath);
        }
    }
}
