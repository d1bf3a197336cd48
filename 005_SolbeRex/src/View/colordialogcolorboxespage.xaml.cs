/*
 * Keeps the page's slider and horizontal scrollbar in step and reports positions through
 * ScrollPositionChanged. Moving the scrollbar sets the slider to the same value; moving the slider
 * sets the scrollbar, clamped to six below the slider maximum. Because each handler sets the other
 * control, one user move can raise the event from both handlers.
 */
using SolbeRex.EventArguments;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SolbeRex.View
{
    /// <summary>
    /// Interaction logic for ColorDialogColorBoxesPage.xaml
    /// </summary>
    public partial class ColorDialogColorBoxesPage : Page
    {
        public event EventHandler<ColorDialogScrollPositionChangedEventArgs> ScrollPositionChanged;

        public ColorDialogColorBoxesPage()
        {
            InitializeComponent();
        }
        internal void SetScrollMaximumAndPosition(int max, int pos)
        {
            //set maximum and position
            ButtonScroller.Maximum = (max - 6d);
            ButtonScroller.Value = pos;
        }
        internal void SetSliderMaximumAndPosition(int max, int pos)
        {
            //set maximum and position
            ColorSlider.Maximum = max;
            // This sets the scrollbar rather than the slider; its ValueChanged handler then moves
            // the slider to match.
            ButtonScroller.Value = pos;
        }

        private void ButtonScroller_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ColorSlider.Value = e.NewValue;
            // Convert.ToInt32 rounds half to even, so 2.5 is reported as 2 and 3.5 as 4.
            ScrollPositionChanged?.Invoke(sender, new ColorDialogScrollPositionChangedEventArgs(Convert.ToInt32(e.OldValue), Convert.ToInt32(e.NewValue)));
        }

        private void ColorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Example: with slider maximum 40, a new value of 37 puts the scrollbar at 34, and 34
            // is what the event reports.
            ButtonScroller.Value = Math.Min(ColorSlider.Maximum - 6d, e.NewValue);
            ScrollPositionChanged?.Invoke(sender, new ColorDialogScrollPositionChangedEventArgs(Convert.ToInt32(e.OldValue), Convert.ToInt32(ButtonScroller.Value)));
        }
    }
}
