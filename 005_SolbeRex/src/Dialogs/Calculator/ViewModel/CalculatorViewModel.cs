/*
 * Implements a four-function calculator whose commands (digits, decimal point, backspace, reset,
 * sign change, operators and apply) edit the display text plus a pending first operand and
 * operator. Operators chain left to right: a new operator first folds the pending operation into
 * the display, so 3 + 4 X shows 7 before the multiplication starts. Numbers are parsed and printed
 * with en-US culture, so the display uses "." as its decimal separator. ApplyContent switches
 * between an equal-sign and an OK-sign geometry. ApplyCommand uses that choice either to compute
 * the result or to raise CloseCalculator.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace SolbeRex.Dialogs.Calculator.ViewModel
{
    public class CalculatorViewModel : BaseViewModel
    {
        /// <summary>
        /// These are the two apply-button geometries. ApplyCommand compares ApplyContent against
        /// this exact instance to decide whether to calculate.
        /// </summary>
        private readonly Geometry _equalSignPathData;
        private readonly Geometry _okSignPathData;
        /// <summary>
        /// When true, the next digit replaces the display instead of being appended. It is set
        /// after a reset and after a result is computed.
        /// </summary>
        private bool _resetValueOnNumber;
        private string _calculatorText;
        private Model.CalculatorOperator _operator;
        /// <summary>
        /// Left operand captured when an operator is pressed. It is combined with the display value
        /// on the next operator or on apply.
        /// </summary>
        private double _firstValue;
        private bool _operatorWasActivated;

        public CalculatorViewModel()
        {
            _equalSignPathData = Geometry.Parse("M25,30 L45,30 M25,40 L45,40");
            _okSignPathData = Geometry.Parse("M25,35 L30,45 L45,25");
            _resetValueOnNumber = true;
            OperatorActivated = false;
            _firstValue = 0;
            Operator = Model.CalculatorOperator.None;

            NumberCommand = new DelegateCommand(param =>
            {
                if (!(param is string value) || string.IsNullOrEmpty(value)) return;

                // int.TryParse accepts any integer string, so a multi-digit parameter is appended
                // whole, while non-numeric input is ignored.
                if (!int.TryParse(value, out var number)) return;

                // A lone "0", or the first operand still shown right after an operator, is
                // replaced rather than extended. For example, typing 5 over "0" gives "5", not
                // "05".
                if (_resetValueOnNumber || CalculatorText == "0" || OperatorActivated)
                {
                    CalculatorText = $"{number}";
                }
                else
                {
                    CalculatorText += $"{number}";
                }

                _resetValueOnNumber = false;
                OperatorActivated = false;
                // Typing the second operand clears OperatorActivated, which turns the apply button
                // back into the equal sign while an operator is pending.
                OnPropertyChanged(nameof(ApplyContent));
            });

            // Disabled when the text already holds a point or right after an operator, so at most
            // one point is added.
            DecimalCommand = new DelegateCommand(_ => !CalculatorText.Contains(".") && !OperatorActivated, _ =>
            {
                CalculatorText += ".";
                _resetValueOnNumber = false;
                OperatorActivated = false;
                OnPropertyChanged(nameof(ApplyContent));
            });

            ResetCommand = new DelegateCommand(_ =>
            {
                _resetValueOnNumber = true;
                OperatorActivated = false;
                _firstValue = 0;
                Operator = Model.CalculatorOperator.None;
                CalculatorText = "0";
                OnPropertyChanged(nameof(ApplyContent));
            });

            BackCommand = new DelegateCommand(_ =>
            {
                if (CalculatorText == "0") return;
                // The sign is ignored when counting digits: "-5" becomes "0" rather than "-",
                // while "-12" becomes "-1".
                var text = CalculatorText.TrimStart('-');
                if (string.IsNullOrEmpty(text)) return;
                if (text.Length == 1)
                {
                    CalculatorText = "0";
                }
                else
                {
                    CalculatorText = CalculatorText.Remove(CalculatorText.Length - 1, 1);
                }

                _resetValueOnNumber = false;
                OperatorActivated = false;
                OnPropertyChanged(nameof(ApplyContent));
            });

            // Only flips the leading minus on the display text, and it is disabled while the first
            // operand is still shown after an operator.
            NegateCommand = new DelegateCommand(_ => !OperatorActivated, _ =>
            {
                if (CalculatorText.StartsWith("-"))
                {
                    CalculatorText = CalculatorText.TrimStart('-');
                }
                else
                {
                    CalculatorText = "-" + CalculatorText;
                }
            });

            OperatorCommand = new DelegateCommand(param =>
            {
                if (!(param is string value) || string.IsNullOrEmpty(value)) return;

                var result = CalculatorText;

                // When an operator was just pressed, the calculation is skipped. So + followed by
                // X only replaces the pending operator with multiplication.
                if (!OperatorActivated)
                {
                    if (Operator == Model.CalculatorOperator.Add ||
                        Operator == Model.CalculatorOperator.Subtract ||
                        Operator == Model.CalculatorOperator.Divide ||
                        Operator == Model.CalculatorOperator.Multiply)
                    {
                        if (!double.TryParse(result, NumberStyles.Any,
                                CultureInfo.GetCultureInfo("en-US"),
                                out var temp1)) return;

                        // Example: first value 3, pending Add and display "4" give the result "7",
                        // which becomes both the display and the new first value.
                        result = CalculateValue(_firstValue, temp1, Operator)
                            .ToString(CultureInfo.GetCultureInfo("en-US"));
                    }
                }

                if (!double.TryParse(result, NumberStyles.Any,
                        CultureInfo.GetCultureInfo("en-US"),
                        out var temp)) return;

                if (value == "+")
                {
                    Operator = Model.CalculatorOperator.Add;
                }
                else if (value == "-")
                {
                    Operator = Model.CalculatorOperator.Subtract;
                }
                else if (value == "/")
                {
                    Operator = Model.CalculatorOperator.Divide;
                }
                else if (value == "X")
                {
                    Operator = Model.CalculatorOperator.Multiply;
                }
                else
                {
                    // An unknown token leaves all state untouched, because every assignment below
                    // runs only after an operator has matched.
                    return;
                }
                
                // Operator is assigned before OperatorActivated, so the background notifications
                // raised by the OperatorActivated setter already see the new operator.
                CalculatorText = result;
                _firstValue = temp;
                _resetValueOnNumber = false;
                OperatorActivated = true;
                OnPropertyChanged(nameof(ApplyContent));
            });

            ApplyCommand = new DelegateCommand(_ =>
            {
                // Reference comparison with the equal-sign geometry, true only when an operator is
                // pending and a second operand has been started.
                if (ApplyContent == _equalSignPathData)
                {
                    // calculate
                    if (!double.TryParse(CalculatorText, NumberStyles.Any,
                            CultureInfo.GetCultureInfo("en-US"),
                            out var temp)) return;

                    // Afterwards there is no operator and the first value is 0, so ApplyContent
                    // becomes the OK sign and the next apply raises CloseCalculator.
                    CalculatorText = CalculateValue(_firstValue, temp, Operator)
                        .ToString(CultureInfo.GetCultureInfo("en-US"));
                    _firstValue = 0;
                    _resetValueOnNumber = true;
                    OperatorActivated = false;
                    Operator = Model.CalculatorOperator.None;
                    OnPropertyChanged(nameof(ApplyContent));
                }
                else
                {
                    // close
                    CloseCalculator?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public string CalculatorText
        {
            get => _calculatorText;
            set
            {
                if (value == _calculatorText) return;
                _calculatorText = value;
                OnPropertyChanged(nameof(CalculatorText));
            }
        }

        /// <summary>
        /// The setter always raises notifications, including for the four operator button
        /// backgrounds, which depend on this flag.
        /// </summary>
        public bool OperatorActivated
        {
            get => _operatorWasActivated;
            set
            {
                _operatorWasActivated = value;
                OnPropertyChanged(nameof(OperatorActivated));
                OnPropertyChanged(nameof(DivideButtonBackground));
                OnPropertyChanged(nameof(MultiplyButtonBackground));
                OnPropertyChanged(nameof(AddButtonBackground));
                OnPropertyChanged(nameof(SubtractButtonBackground));
            }
        }

        /// <summary>
        /// Example: after 3 + the flag is set, so the OK sign shows; typing 4 clears the flag and
        /// the equal sign shows.
        /// </summary>
        public Geometry ApplyContent =>
            !OperatorActivated && (Operator == Model.CalculatorOperator.Add ||
            Operator == Model.CalculatorOperator.Subtract ||
            Operator == Model.CalculatorOperator.Divide ||
            Operator == Model.CalculatorOperator.Multiply) ? _equalSignPathData : _okSignPathData;

        /// <summary>
        /// Does not refresh the button backgrounds itself; they update when OperatorActivated is
        /// set.
        /// </summary>
        public Model.CalculatorOperator Operator
        {
            get => _operator;
            set
            {
                if (_operator == value) return;
                _operator = value;
                OnPropertyChanged("Operator");
            }
        }

        /// <summary>
        /// Highlighted only while this operator has just been pressed, with a new brush created on
        /// every read.
        /// </summary>
        public SolidColorBrush DivideButtonBackground =>
            OperatorActivated && Operator == Model.CalculatorOperator.Divide
                ? new SolidColorBrush(Color.FromRgb(214, 139, 17))
                : new SolidColorBrush(Color.FromRgb(250, 251, 253));

        public SolidColorBrush MultiplyButtonBackground =>
            OperatorActivated && Operator == Model.CalculatorOperator.Multiply
                ? new SolidColorBrush(Color.FromRgb(214, 139, 17))
                : new SolidColorBrush(Color.FromRgb(250, 251, 253));

        public SolidColorBrush AddButtonBackground =>
            OperatorActivated && Operator == Model.CalculatorOperator.Add
                ? new SolidColorBrush(Color.FromRgb(214, 139, 17))
                : new SolidColorBrush(Color.FromRgb(250, 251, 253));

        public SolidColorBrush SubtractButtonBackground =>
            OperatorActivated && Operator == Model.CalculatorOperator.Subtract
                ? new SolidColorBrush(Color.FromRgb(214, 139, 17))
                : new SolidColorBrush(Color.FromRgb(250, 251, 253));

        public DelegateCommand NumberCommand { get; set; }
        public DelegateCommand DecimalCommand { get; set; }
        public DelegateCommand ResetCommand { get; set; }
        public DelegateCommand BackCommand { get; set; }
        public DelegateCommand NegateCommand { get; set; }
        public DelegateCommand OperatorCommand { get; set; }
        public DelegateCommand ApplyCommand { get; set; }

        public event EventHandler CloseCalculator;

        /// <summary>
        /// Only a zero divisor passes the Epsilon check, and it returns the first value unchanged,
        /// so 8 / 0 gives 8. With no operator, the first value is returned.
        /// </summary>
        private double CalculateValue(double value1, double value2, Model.CalculatorOperator calculatorOperator)
        {
            switch (calculatorOperator)
            {
                case Model.CalculatorOperator.Add:
                    return value1 + value2;
                case Model.CalculatorOperator.Subtract:
                    return value1 - value2;
                case Model.CalculatorOperator.Divide:
                    if (Math.Abs(value2) < double.Epsilon)
                    {
                        return value1;
                    }

                    return value1 / value2;
                case Model.CalculatorOperator.Multiply:
                    return value1 * value2;
                default:
                    return value1;
            }
        }
    }
}
