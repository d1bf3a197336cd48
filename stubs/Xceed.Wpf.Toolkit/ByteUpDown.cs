/*
 * Stand-in for the Extended WPF Toolkit (not served by NuGet): a plain numeric spinner for bytes.
 * A text box whose Value (byte?) follows the typed text; Up/Down keys step it; text that is not
 * a byte (0 to 255) raises InputValidationError and the text reverts to Value.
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

        public event InputValidationErrorEventHandler InputValidationError;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                int v = (Value ?? 0) + (e.Key == Key.Up ? 1 : -1);
                Value = (byte)Math.Max(byte.MinValue, Math.Min(byte.MaxValue, v));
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
            if (byte.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out byte v))
                Value = v;
            else
            {
                InputValidationError?.Invoke(this, new InputValidationErrorEventArgs(new FormatException($"'{Text}' is not a value between 0 and 255.")));
                ShowValue();
            }
        }

        private void ShowValue() => Text = Value?.ToString(CultureInfo.CurrentCulture) ?? "";
    }
}
