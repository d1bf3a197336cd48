/*
 * Supplies a design-time calculator showing "0.25"; each read of Instance creates a new object.
 */
namespace SolbeRex.Dialogs.Calculator.ViewModel.DesignModel
{
    public class CalculatorDesignModel : CalculatorViewModel
    {
        public CalculatorDesignModel()
        {
            CalculatorText = "0.25";
        }

        public static CalculatorDesignModel Instance => new CalculatorDesignModel();
    }
}
