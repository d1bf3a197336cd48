/*
 * Shows the timeline label only when there is at least one activity and both bound flags are true.
 * The three values are read in order as an ObservableCollection of ActivityViewModel and two
 * bools. A wrong count, a null list or a non-bool throws InvalidOperationException.
 */
using SolbeRex.Dialogs.BuildingAnimation.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.Model.ValueConverters
{
    internal class AnimationLineTextVisibilityConverter : BaseMultiValueConverter<AnimationLineTextVisibilityConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 3)
            {
                throw new InvalidOperationException("The target must be the activity list and the checkbox that sets the visibility");
            }

            // The is-pattern fails on null as well as on any other type, so activityList is
            // non-null past this check.
            if (!(values[0] is ObservableCollection<ActivityViewModel> activityList))
            {
                throw new InvalidOperationException("The target must be the activity list and the checkbox that sets the visibility");
            }

            bool names;
            switch (values[1])
            {
                case bool b:
                    names = b;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the activity list and the checkbox that sets the visibility");
            }

            bool dates;
            switch (values[2])
            {
                case bool b:
                    dates = b;
                    break;

                default:
                    throw new InvalidOperationException("The target must be the activity list and the checkbox that sets the visibility");
            }

            // The non-short-circuit & evaluates all three operands. Any false operand gives
            // Hidden, which keeps the label's layout space, unlike Collapsed.
            return (activityList?.Count > 0 & names & dates) ? Visibility.Visible : Visibility.Hidden;
        }

        public override object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
