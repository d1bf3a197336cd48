namespace ALIpcClient_2026
{
    /// <summary>
    /// The "cmd" names of the JSON commands sent in cGeneralRPCCall.
    /// </summary>
    public static class CommandNames
    {
        public const string OpenProject = "OpenProject";
        public const string GetViews = "GetViews";
        public const string GetViewGraph = "GetViewGraph";
        public const string ExecuteQuery = "ExecuteQuery";
        public const string BeginTransaction = "BeginTransaction";
        public const string Execute = "Execute";
        public const string Commit = "Commit";
        public const string Rollback = "Rollback";
    }
}
