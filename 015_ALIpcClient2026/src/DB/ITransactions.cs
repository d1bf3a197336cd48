/*
 * Starts a named Transaction through Begin; nothing else is exposed here.
 */
namespace ALIpcClient_2026.DB
{
    public interface ITransactions
    {
        Transaction Begin(string name);
    }
}
