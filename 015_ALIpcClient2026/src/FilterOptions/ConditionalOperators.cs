/*
 * Logical operators for filter options, with AND as 0 and OR as 1.
 */
namespace ALIpcClient_2026.FilterOptions
{
    public enum ConditionalOperators
    {
        AND = 0,
        OR = 1
    }
}
