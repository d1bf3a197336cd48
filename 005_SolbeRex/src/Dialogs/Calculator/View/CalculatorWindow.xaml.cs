/*
 * Hosts the calculator view in a window that places itself at a given screen position and maps
 * keyboard input onto the view model's commands. The native handle is captured on
 * SourceInitialized, which WPF raises before Loaded. The Loaded handler can then move the window
 * with the Win32 MoveWindow call; if no handle was captured, the move is skipped. Key releases are
 * turned into digit, operator, decimal, back, reset and apply commands, and Escape closes the
 * window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using SolbeRex.Dialogs.Calculator.ViewModel;
using Rectangle = System.Drawing.Rectangle;

namespace SolbeRex.Dialogs.Calculator.View
{
    public partial class CalculatorWindow : Window
    {
        private IntPtr _hwnd;

        /// <summary>
        /// The position is in screen pixels and is captured by the Loaded lambda, because it is
        /// applied only once the window has loaded.
        /// </summary>
        public CalculatorWindow(Int32 screenPositionX, Int32 screenPositionY)
        {
            _hwnd = IntPtr.Zero;

            InitializeComponent();

            SourceInitialized += CalculatorWindow_SourceInitialized;
            Loaded += (sender, args) => CalculatorWindow_Loaded(sender, args, screenPositionX, screenPositionY);
        }

        private void CalculatorWindow_Loaded(object sender, RoutedEventArgs e, int screenPositionX, int screenPositionY)
        {
            if (_hwnd == IntPtr.Zero)
            {
                return;
            }

            var source = PresentationSource.FromVisual(this);
            // TransformToDevice converts device-independent units to pixels. For example, Width
            // 300 on a 150% display gives M11 = 1.5 and a pixel width of 450. With no presentation
            // source, the scale falls back to 1.
            var scaleX = source?.CompositionTarget?.TransformToDevice.M11 ?? 1.0;
            var scaleY = source?.CompositionTarget?.TransformToDevice.M22 ?? 1.0;

            MoveThisWindow(new Rectangle(
                screenPositionX,
                screenPositionY,
                Convert.ToInt32(Width * scaleX),
                Convert.ToInt32(Height * scaleY)));
        }

        private void CalculatorWindow_SourceInitialized(object sender, EventArgs e)
        {
            // getting the window handle in here allows us to
            // move the window from other dialogs to here
            _hwnd = new WindowInteropHelper(this).Handle;
        }

        #region dll imports

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        #endregion

        public void MoveThisWindow(Rectangle rect)
        {
            // move first the window a bit just to be sure that the redraw
            // event gets fired. this doesn't work sometimes if we only try
            // to move the window once directly to the target location.
            MoveWindow (_hwnd, rect.Left + 1, rect.Top, rect.Width - 1, rect.Height, false);

            // move to actual position.
            MoveWindow (_hwnd, rect.Left, rect.Top, rect.Width, rect.Height, true);
        }

        /// <summary>
        /// Each branch checks its command's CanExecute and leaves the whole handler when it is
        /// false. Because every key matches at most one branch, this only drops that key press.
        /// </summary>
        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (!(DataContext is CalculatorViewModel viewModel)) return;

            if (e.Key == Key.Cancel || e.Key == Key.Escape)
            {
                Close();
            }

            if (e.Key == Key.Back)
            {
                if (!viewModel.BackCommand.CanExecute(null)) return;
                viewModel.BackCommand.Execute(null);
            }

            if (e.Key == Key.Clear || e.Key == Key.Delete)
            {
                if (!viewModel.ResetCommand.CanExecute(null)) return;
                viewModel.ResetCommand.Execute(null);
            }

            if (e.Key == Key.Return)
            {
                if (!viewModel.ApplyCommand.CanExecute(null)) return;
                viewModel.ApplyCommand.Execute(null);
            }

            if (e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                if (!viewModel.NumberCommand.CanExecute(null)) return;
                // Top-row digits and numpad digits map to the same character, and any key reaching
                // the final fallback is D9 or NumPad9.
                var number = e.Key == Key.D0 || e.Key == Key.NumPad0 ? "0" :
                    e.Key == Key.D1 || e.Key == Key.NumPad1 ? "1" :
                    e.Key == Key.D2 || e.Key == Key.NumPad2 ? "2" :
                    e.Key == Key.D3 || e.Key == Key.NumPad3 ? "3" :
                    e.Key == Key.D4 || e.Key == Key.NumPad4 ? "4" :
                    e.Key == Key.D5 || e.Key == Key.NumPad5 ? "5" :
                    e.Key == Key.D6 || e.Key == Key.NumPad6 ? "6" :
                    e.Key == Key.D7 || e.Key == Key.NumPad7 ? "7" : e.Key == Key.D8 || e.Key == Key.NumPad8 ? "8" : "9";
                viewModel.NumberCommand.Execute(number);
            }

            if (e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Add || e.Key == Key.Subtract)
            {
                if (!viewModel.OperatorCommand.CanExecute(null)) return;
                // Multiply is sent as "X", the token the view model's operator command compares
                // against.
                var operation =
                    e.Key == Key.Multiply ? "X" :
                    e.Key == Key.Divide ? "/" : e.Key == Key.Add ? "+" : "-";
                viewModel.OperatorCommand.Execute(operation);
            }

            // Both the Separator and the Decimal key add a decimal point.
            if (e.Key == Key.Separator || e.Key == Key.Decimal)
            {
                if (!viewModel.DecimalCommand.CanExecute(null)) return;
                viewModel.DecimalCommand.Execute(null);
            }
        }
    }
}
