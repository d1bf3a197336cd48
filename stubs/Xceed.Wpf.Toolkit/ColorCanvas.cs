/*
 * Stand-in for the Extended WPF Toolkit (not served by NuGet): a plain colour canvas.
 * Three sliders (red, green, blue) and a preview swatch; SelectedColor follows the sliders and
 * setting it moves them. SelectedColorChanged is raised on every change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Xceed.Wpf.Toolkit
{
    public partial class ColorCanvas : ContentControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color?), typeof(ColorCanvas),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorCanvas));

        private readonly Slider[] _sliders = new Slider[3];
        private readonly Rectangle _preview = new Rectangle { Height = 40, Margin = new Thickness(2) };
        private bool _updating;

        public ColorCanvas()
        {
            var panel = new StackPanel();
            panel.Children.Add(_preview);
            for (int i = 0; i < 3; i++)
            {
                _sliders[i] = new Slider { Minimum = 0, Maximum = 255, SmallChange = 1, LargeChange = 16, IsSnapToTickEnabled = true, TickFrequency = 1, Margin = new Thickness(2) };
                _sliders[i].ValueChanged += (s, e) => FromSliders();
                panel.Children.Add(_sliders[i]);
            }
            Content = panel;
        }

        public Color? SelectedColor { get => (Color?)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add => AddHandler(SelectedColorChangedEvent, value);
            remove => RemoveHandler(SelectedColorChangedEvent, value);
        }

        private void FromSliders()
        {
            if (_updating) return;
            // Colours taken from the sliders are always opaque (alpha 255), and a set colour's
            // alpha is lost as soon as a slider moves. The toolkit's colour canvas also offers an
            // alpha slider.
            SelectedColor = Color.FromRgb((byte)_sliders[0].Value, (byte)_sliders[1].Value, (byte)_sliders[2].Value);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = (ColorCanvas)d;
            var color = (Color?)e.NewValue;
            canvas._updating = true;
            if (color.HasValue)
            {
                canvas._sliders[0].Value = color.Value.R;
                canvas._sliders[1].Value = color.Value.G;
                canvas._sliders[2].Value = color.Value.B;
            }
            canvas._updating = false;
            canvas._preview.Fill = color.HasValue ? new SolidColorBrush(color.Value) : null;
            canvas.RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, color, SelectedColorChangedEvent));
        }
    }
}
