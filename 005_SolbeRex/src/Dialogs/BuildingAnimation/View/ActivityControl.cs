/*
 * Turns mouse input on one activity row into selection and drag state on its view models. Preview
 * events tunnel from the Grid down, so the activity is selected before a bar's handler selects its
 * period. The control's Cursor acts as shared state: a mouse move over a bar sets a resize cursor
 * within 5 pixels of either edge and a move cursor elsewhere. A later press reads that cursor to
 * flag a start change, an end change, or a move anchor date. Pressing the group line sets move
 * anchor dates on the periods of all descendant activities.
 */
using SolbeRex.Dialogs.BuildingAnimation.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;

namespace SolbeRex.Dialogs.BuildingAnimation.View {
    /// <summary>
    /// Логика взаимодействия для ActivityControl.xaml
    /// </summary>
    public partial class ActivityControl : UserControl {

        public ActivityControl() {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (!(DataContext is ActivityViewModel activity)) return;
            activity.SelectActivity();
        }

        private void Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            if (!(DataContext is ActivityViewModel activity)) return;
            activity.SelectActivity();
        }

        private void Period_PreviewMouseMove(object sender, MouseEventArgs e) {
            if (!(DataContext is ActivityViewModel activity)) return;
            if (!(sender is Rectangle rectangle)) return;
            if (!(rectangle.DataContext is PeriodViewModel period)) return;
            // While any drag or animation line change is active, the cursor is left unchanged, so
            // it keeps showing the drag kind even when the pointer crosses bar edges.
            if (period.StartDateIsChanging || period.EndDateIsChanging || 
                period.MoveFromDate != null || activity.BuildingAnimationViewModel.AnimationLine.DateIsChanging) return;

            Point localPoint = Mouse.GetPosition(rectangle);
            bool borderStart = localPoint.X < 5;
            bool borderEnd = localPoint.X > period.BarWidth - 5;

            if (borderStart || borderEnd) {
                Cursor = Cursors.SizeWE;
            } else {
                Cursor = Cursors.SizeAll;
            }
        }

        private void Period_MouseLeave(object sender, MouseEventArgs e) {
            if (!(sender is Rectangle rectangle)) return;
            if (!(rectangle.DataContext is PeriodViewModel period)) return;
            // Only a cursor this control set is reset, and not while this period is being dragged,
            // so leaving the bar mid-drag keeps the drag cursor.
            if (Cursor != Cursors.SizeWE && Cursor != Cursors.SizeAll) return;
            if (period.StartDateIsChanging || period.EndDateIsChanging || period.MoveFromDate != null) return;
            Cursor = Cursors.Arrow;
        }

        private void Period_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (!(sender is Rectangle rectangle)) return;
            if (!(rectangle.DataContext is PeriodViewModel period)) return;
            period.SelectPeriod();

            // The choice rests on the cursor from the last mouse move, so a press with no move
            // before it only selects the period.
            bool isMove = Cursor == Cursors.SizeAll;
            bool isResize = Cursor == Cursors.SizeWE;
            Point localPoint = Mouse.GetPosition(rectangle);

            if (isResize) {
                bool borderStart = localPoint.X < 5;
                bool borderEnd = localPoint.X > period.BarWidth - 5;

                // On a bar narrower than 10 pixels both edges can match; the start edge is tested
                // first and wins.
                if (borderStart) {
                    period.StartDateIsChanging = true;
                    return;
                }

                if (borderEnd) {
                    period.EndDateIsChanging = true;
                    return;
                }
            } else if (isMove) {
                // The anchor is the day under the pointer, counting both end days: a period from
                // Start to Start+9 has 10 days, so at BarWidth 100 and X 25 it is Start+2.5, which
                // Date truncates to Start+2.
                double totalDays = (period.End - period.Start).TotalDays + 1;
                period.MoveFromDate = period.Start.AddDays(
                    (localPoint.X / period.BarWidth) * totalDays)
                    .Date;
                return;
            }
        }

        private void Period_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            if (!(sender is Rectangle rectangle)) return;
            if (!(rectangle.DataContext is PeriodViewModel period)) return;
            period.SelectPeriod();
        }

        private void Line_PreviewMouseMove(object sender, MouseEventArgs e) {
            if (!(DataContext is ActivityViewModel activity)) return;
            if (!(sender is Line line)) return;
            if (!(line.DataContext is ActivityViewModel)) return;

            Cursor = Cursors.SizeAll;
        }

        private void Line_MouseLeave(object sender, MouseEventArgs e) {
            if (!(sender is Line line)) return;
            if (!(line.DataContext is ActivityViewModel)) return;
            if (Cursor != Cursors.SizeAll) return;

            Cursor = Cursors.Arrow;
        }

        private void Line_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (!(sender is Line line)) return;
            if (!(line.DataContext is ActivityViewModel activity)) return;

            Point localPoint = Mouse.GetPosition(line);
            // The pointer X is made relative to LineX1, so that FirstPeriodStart serves as its
            // origin date.
            double localPointX = localPoint.X - activity.ActivityGroupMarker.LineX1;
            DateTime startDate = activity.FirstPeriodStart;

            CalculateMoveDateRecursive(activity, localPointX, startDate);
        }

        /// <summary>
        /// Walks the tree depth first and sets MoveFromDate on every period of every descendant,
        /// but not on the periods of the activity passed in. Each period scales the shared offset
        /// by its own width and day count, so periods of different lengths can get different
        /// anchors from one press.
        /// </summary>
        private void CalculateMoveDateRecursive(ActivityViewModel activity, double localPointX, DateTime startDate) {
            foreach (ActivityViewModel child in activity.Children) {
                CalculateMoveDateRecursive(child, localPointX, startDate);
                foreach (PeriodViewModel period in child.Periods) {
                    double totalDays = (period.End - period.Start).TotalDays + 1;
                    period.MoveFromDate = startDate.AddDays(
                        (localPointX / period.BarWidth) * totalDays)
                        .Date;
                }
            }
        }
    }
}
