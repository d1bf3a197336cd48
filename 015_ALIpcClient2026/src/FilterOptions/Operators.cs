/*
 * Comparison operators numbered 0 to 7; Less is set to 2, which matches its position.
 */
namespace ALIpcClient_2026.FilterOptions
{
    public enum Operators
    {
        Equal,
        NotEqual,
        Less = 2,
        LessOrEqual,
        Greater,
        GreaterOrEqual,
        Contains,
        Custom
    }
}
