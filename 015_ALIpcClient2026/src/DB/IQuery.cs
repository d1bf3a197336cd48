/*
 * IQuery adds a QueryBuilder factory to IQueryExecutor, which runs an expression with skip and
 * take arguments, both defaulting to zero.
 */
using ALIpcClient_2026.JaldaRaXP.DB.Query;
using ALIpcClient_2026.DB;

namespace ALIpcClient_2026.DB
{
    public interface IQuery : IQueryExecutor
    {
        QueryBuilder Builder();
    }

    public interface IQueryExecutor
    {
        QueryResponse Execute(QueryExpression expr, int skip = 0, int take = 0);
    }
}
