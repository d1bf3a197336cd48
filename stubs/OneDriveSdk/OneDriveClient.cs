// Stand-in for Microsoft.OneDrive.Sdk (not served): the members that MSDriveDll calls. The app folder is a local
// directory (setting ONEDRIVE_APPFOLDER, default <LocalApplicationData>/OneDriveStandIn/AppFolder); an item's id is
// its file name in URL-safe base64, so a replaced file keeps its id. A missing item gives a ServiceException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.OneDrive.Sdk.Authentication;

namespace Microsoft.OneDrive.Sdk
{
    /// <summary>
    /// Builders only carry the client and an id or name; each request checks sign-in and then acts
    /// on the app folder's files directly, where the SDK sends an HTTP request to the OneDrive
    /// service.
    /// </summary>
    internal static class AppFolderStore
    {
        public static string Root => Environment.GetEnvironmentVariable("ONEDRIVE_APPFOLDER")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OneDriveStandIn", "AppFolder");

        public static string IdOf(string name)
            => Convert.ToBase64String(Encoding.UTF8.GetBytes(name)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public static string PathOf(string id)
        {
            try
            {
                string b64 = id.Replace('-', '+').Replace('_', '/');
                string name = Encoding.UTF8.GetString(Convert.FromBase64String(b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=')));
                string path = Path.Combine(Root, name);
                if (name.IndexOfAny(new[] { '/', '\\' }) < 0 && File.Exists(path))
                    return path;
            }
            catch (FormatException) { }
            throw new ServiceException("itemNotFound: " + id, null, 404);
        }

        public static Item ItemOf(string path)
        {
            var info = new FileInfo(path);
            return new Item { Id = IdOf(info.Name), Name = info.Name, Size = info.Length, LastModifiedDateTime = info.LastWriteTimeUtc };
        }
    }

    public class Item
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public long? Size { get; set; }
        public DateTimeOffset? LastModifiedDateTime { get; set; }
    }

    public class OneDriveClient
    {
        private readonly MsaAuthenticationProvider _authenticationProvider;

        /// <summary>
        /// httpProvider is ignored, whereas the SDK's client sends every request through its HTTP
        /// provider.
        /// </summary>
        public OneDriveClient(MsaAuthenticationProvider authenticationProvider, object httpProvider)
        {
            _authenticationProvider = authenticationProvider;
        }

        public DriveRequestBuilder Drive => new DriveRequestBuilder(this);

        internal void CheckSignedIn()
        {
            if (!_authenticationProvider.IsAuthenticated)
                throw new ServiceException("unauthenticated", null, 401);
        }
    }

    public class DriveRequestBuilder
    {
        private readonly OneDriveClient _client;
        internal DriveRequestBuilder(OneDriveClient client) { _client = client; }

        public DriveRequestBuilder Special => this;
        public ItemRequestBuilder AppRoot => new ItemRequestBuilder(_client, null);
        public ItemsRequestBuilder Items => new ItemsRequestBuilder(_client);
    }

    public class ItemsRequestBuilder
    {
        private readonly OneDriveClient _client;
        internal ItemsRequestBuilder(OneDriveClient client) { _client = client; }
        public ItemRequestBuilder this[string id] => new ItemRequestBuilder(_client, id);
    }

    /// <summary>An item by id, or the app folder itself when the id is null.</summary>
    public class ItemRequestBuilder
    {
        private readonly OneDriveClient _client;
        private readonly string _id;
        internal ItemRequestBuilder(OneDriveClient client, string id) { _client = client; _id = id; }

        /// <summary>
        /// Children lists the app folder whatever the item's id; the SDK lists the children of the
        /// item the builder was made for.
        /// </summary>
        public ChildrenRequest Children => new ChildrenRequest(_client, 0);
        public ContentRequest Content => new ContentRequest(_client, _id);
        /// <summary>
        /// The path always starts at the app folder, and PostAsync refuses any name with a slash,
        /// while the SDK resolves folder paths below the item.
        /// </summary>
        public ItemWithPathRequestBuilder ItemWithPath(string path) => new ItemWithPathRequestBuilder(_client, path.TrimStart('/'));
        public ItemRequest Request() => new ItemRequest(_client, _id);
    }

    public class ItemRequest
    {
        private readonly OneDriveClient _client;
        private readonly string _id;
        internal ItemRequest(OneDriveClient client, string id) { _client = client; _id = id; }

        public Task DeleteAsync()
        {
            _client.CheckSignedIn();
            File.Delete(AppFolderStore.PathOf(_id));
            return Task.CompletedTask;
        }
    }

    public class ChildrenRequest
    {
        internal const int PageSize = 100;
        private readonly OneDriveClient _client;
        private readonly int _skip;
        internal ChildrenRequest(OneDriveClient client, int skip) { _client = client; _skip = skip; }

        public ChildrenRequest Request() => this;

        public Task<ChildrenPage> GetAsync()
        {
            _client.CheckSignedIn();
            Directory.CreateDirectory(AppFolderStore.Root);
            // Only files are listed, in ordinal name order; the SDK returns folders among the
            // children too.
            var all = Directory.GetFiles(AppFolderStore.Root).OrderBy(f => f, StringComparer.Ordinal).ToList();
            var page = all.Skip(_skip).Take(PageSize).Select(AppFolderStore.ItemOf).ToList();
            return Task.FromResult(new ChildrenPage
            {
                CurrentPage = page,
                NextPageRequest = _skip + PageSize < all.Count ? new ChildrenRequest(_client, _skip + PageSize) : null
            });
        }
    }

    public class ChildrenPage
    {
        public IList<Item> CurrentPage { get; internal set; }
        public int Count => CurrentPage.Count;
        public ChildrenRequest NextPageRequest { get; internal set; }
    }

    public class ContentRequest
    {
        private readonly OneDriveClient _client;
        private readonly string _id;
        internal ContentRequest(OneDriveClient client, string id) { _client = client; _id = id; }

        public ContentRequest Request() => this;

        /// <summary>The item's content, read into memory.</summary>
        public Task<Stream> GetAsync(CancellationToken cancellationToken, HttpCompletionOption completionOption)
        {
            cancellationToken.ThrowIfCancellationRequested();
            _client.CheckSignedIn();
            return Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(AppFolderStore.PathOf(_id))));
        }
    }

    public class ChunkedUploadSessionDescriptor
    {
        public string Name { get; set; }
    }

    public class ItemWithPathRequestBuilder
    {
        private readonly OneDriveClient _client;
        private readonly string _name;
        internal ItemWithPathRequestBuilder(OneDriveClient client, string name) { _client = client; _name = name; }

        public CreateSessionRequest CreateSession(ChunkedUploadSessionDescriptor descriptor) => new CreateSessionRequest(_client, _name);
    }

    public class CreateSessionRequest
    {
        private readonly OneDriveClient _client;
        private readonly string _name;
        internal CreateSessionRequest(OneDriveClient client, string name) { _client = client; _name = name; }

        public CreateSessionRequest Request() => this;

        public Task<UploadSession> PostAsync()
        {
            _client.CheckSignedIn();
            if (_name.Length == 0 || _name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ServiceException("invalidRequest: " + _name, null, 400);
            Directory.CreateDirectory(AppFolderStore.Root);
            return Task.FromResult(new UploadSession { TargetPath = Path.Combine(AppFolderStore.Root, _name) });
        }
    }

    /// <summary>An upload in progress: chunks go to a part file that replaces the target when complete.</summary>
    public class UploadSession
    {
        internal string TargetPath { get; set; }
        internal string PartPath => TargetPath + ".part";
    }
}
