/*
 * Maps an AnimationStatus to the reverse of AnimationStatusToVisibilityConverter: Started gives
 * Visible, while Paused and Stopped give Hidden, as does NotStarted because it equals Stopped.
 * Hidden keeps the element's layout space. A null or non-status value throws
 * InvalidOperationException, and ConvertBack is not supported.
 */
using SolbeRex.Dialogs.BuildingAnimation.Model.Domain;
using System;
using System.Globalization;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    internal class InverseAnimationStatusToVisibilityConverter : BaseValueConverter<InverseAnimationStatusToVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AnimationStatus animationStatus;
            switch (value)
            {
                case AnimationStatus status:
                    animationStatus = status;
                    break;

                default:
                    throw new InvalidOperationException("The target must be an animation status");
            }

            return (animationStatus == AnimationStatus.Paused || animationStatus == AnimationStatus.Stopped) ? Visibility.Hidden : Visibility.Visible;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
