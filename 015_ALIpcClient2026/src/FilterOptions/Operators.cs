namespace ALIpcClient_2026.FilterOptions
{
    public enum Operators
    {
        Equal,
        NotEqual,
        Custom,
        Less = 2,
        LessOrEqual,
        Greater,
        GreaterOrEqual,
        Contains
    }
}
