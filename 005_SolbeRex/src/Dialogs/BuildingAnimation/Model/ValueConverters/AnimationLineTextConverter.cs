/*
 * Turns a horizontal position on the animation timeline into the date label shown there, written
 * as month and day. The four bound values must arrive in order as a Thickness, two doubles and the
 * BuildingAnimationViewModel. A wrong count or type throws InvalidOperationException, and an empty
 * activity list gives an empty label.
 */
using System;
using System.Globalization;
using System.Windows;
using SolbeRex.Dialogs.BuildingAnimation.ViewModel;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    public class AnimationLineTextConverter : BaseMultiValueConverter<AnimationLineTextConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 4)
            {
                throw new InvalidOperationException("The target must be the margin, the actual width of the activity/period list, and the view model");
            }

            Thickness marginSource;
            switch (values[0])
            {
                case Thickness t:
                    marginSource = t;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin, the actual width of the activity/period list, and the view model");
            }

            double canvasWidth;
            switch (values[1])
            {
                case double width:
                    canvasWidth = width;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin, the actual width of the activity/period list, and the view model");
            }

            double activityBoxWidth;
            switch (values[2])
            {
                case double width:
                    activityBoxWidth = width;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the margin, the actual width of the activity/period list, and the view model");
            }

            if (!(values[3] is BuildingAnimationViewModel viewModel))
            {
                throw new InvalidOperationException("The target must be the margin, the actual width of the activity/period list, and the view model");
            }

            if (viewModel.Activities.Count == 0)
            {
                return "";
            }

            // The +1 counts both end days, so a span where FirstDate equals LastDate gives 1.
            double totalDays = (viewModel.LastDate - viewModel.FirstDate).TotalDays + 1;
            double dayWidth = (activityBoxWidth + viewModel.ZoomLevel) * (1d / totalDays);

            // Example: a 10-day span, a box width of 900 and a zoom of 100 give a day width of
            // 100. Left 550 and width 200 then give floor(3.5) = 3, so FirstDate plus 3 days is
            // shown. A Left below the width gives a negative day and a date before FirstDate.
            int firstDayNumberOnCanvas = System.Convert.ToInt32(Math.Floor(((marginSource.Left - canvasWidth) / dayWidth)));

            DateTime firstDate = viewModel.FirstDate.AddDays(firstDayNumberOnCanvas);

            return firstDate.ToString("MM.dd");
        }

        public override object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
