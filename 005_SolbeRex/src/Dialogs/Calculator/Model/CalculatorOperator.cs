/*
 * Calculator key actions as int values, with None at 0 and the rest counting up.
 */
namespace SolbeRex.Dialogs.Calculator.Model
{
    public enum CalculatorOperator : int
    {
        None = 0,
        Add,
        Subtract,
        Divide,
        Multiply,
        Decimal,
        Reset,
        Negate,
        Calculate,
        Close
    }
}
