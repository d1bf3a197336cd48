/*
 * Stand-in for the Extended WPF Toolkit (not served by NuGet): a plain numeric spinner for bytes.
 * A text box whose Value (byte?) follows the typed text; Up/Down keys step it; text that is not
 * a byte in [Minimum, Maximum] raises InputValidationError and the text reverts to Value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Core.Input;

namespace Xceed.Wpf.Toolkit
{
    public partial class ByteUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(byte?), typeof(ByteUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ByteUpDown)d).ShowValue()));

        public byte? Value { get => (byte?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public byte Minimum { get; set; } = byte.MinValue;
        public byte Maximum { get; set; } = byte.MaxValue;
        public byte Increment { get; set; } = 1;

        public event InputValidationErrorEventHandler InputValidationError;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                int v = (Value ?? Minimum) + (e.Key == Key.Up ? Increment : -Increment);
                Value = (byte)Math.Max(Minimum, Math.Min(Maximum, v));
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
                Commit();
            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            Commit();
            base.OnLostKeyboardFocus(e);
        }

        private void Commit()
        {
            if (string.IsNullOrWhiteSpace(Text)) { Value = null; return; }
            if (int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int v) && v >= Minimum && v <= Maximum)
                Value = (byte)v;
            else
            {
                InputValidationError?.Invoke(this, new InputValidationErrorEventArgs(new FormatException($"'{Text}' is not a value between {Minimum} and {Maximum}.")));
                ShowValue();
            }
        }

        private void ShowValue() => Text = Value?.ToString(CultureInfo.CurrentCulture) ?? "";
    }
}
