/*
 * Project hands out lazily created views, query and transaction objects that share its one
 * RpcClient. The views are read from the host on first use and cached, and OpenProject drops the
 * cached views so that the next access reads the new project's.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ALIpcClient_2026.DB;

namespace ALIpcClient_2026
{
    /// <summary>
    /// The project open in JaldaRa: its views, project-wide queries, transactions and OpenProject, all over one RpcClient.
    /// </summary>
    public sealed class Project : IProject
    {
        private readonly RpcClient _rpc;
        private Views _views;
        private ProjectQuery _query;
        private Transactions _transactions;

        public Project(RpcClient rpc)
        {
            _rpc = rpc;
        }

        /// <summary>
        /// Each of these three objects is created on first access and reused afterwards.
        /// </summary>
        public IViews Views => _views ?? (_views = new Views(_rpc));

        public IQuery Query => _query ?? (_query = new ProjectQuery(_rpc));

        public ITransactions Transactions => _transactions ?? (_transactions = new Transactions(_rpc));

        public bool OpenProject(string projectFilePath, OpenProjectOptions options = null)
        {
            var res = _rpc.Call<OpenProjectReqest, OpenProjectResponse>(CommandNames.OpenProject,
                new OpenProjectReqest { FilePath = projectFilePath, Options = options });
            // Only Project's reference is dropped, so an IViews taken earlier still holds its own
            // cached list of the previous project.
            _views = null; // the views belong to the project that was open before
            return res.Result;
        }

        public bool Connect(int timeOut = 50000)
        {
            return _rpc.Connect(timeOut);
        }

        public ALIpcClient Client => _rpc.Client;
    }
}

namespace ALIpcClient_2026.DB
{
    /// <summary>
    /// The views of the project, read once with GetViews.
    /// </summary>
    public sealed class Views : IViews
    {
        private readonly RpcClient _rpc;
        private List<View> _views;

        internal Views(RpcClient rpc) => _rpc = rpc;

        private List<View> Items
        {
            get
            {
                // A null views list in the answer gives an empty collection. Later reads reuse the
                // built list without calling the host.
                if (_views == null)
                {
                    var res = _rpc.Call<GetViewsReq, GetViewsResponse>(CommandNames.GetViews, new GetViewsReq());
                    _views = (res.Views ?? new List<ViewDto>()).Select(v => new View(_rpc, v)).ToList();
                }
                return _views;
            }
        }

        public int Count => Items.Count;

        /// <summary>
        /// Out-of-range indexes give null instead of throwing.
        /// </summary>
        public IView GetAt(int index) => index < 0 || index >= Items.Count ? null : Items[index];

        /// <summary>
        /// Compares the Value of the ids and returns the first match, or null when no view matches.
        /// </summary>
        public IView GetById(ViewId id) => Items.FirstOrDefault(v => v.Id.Value == id.Value);

        public IEnumerator<IView> GetEnumerator() => Items.Cast<IView>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
