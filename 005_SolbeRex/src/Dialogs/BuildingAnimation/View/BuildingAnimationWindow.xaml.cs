/*
 * Code-behind for a WPF window that shows activities as rows of date periods drawn as bars, with a
 * movable animation line and playback controls. Every handler reads the window's DataContext as a
 * BuildingAnimationViewModel, or a row's DataContext as an ActivityViewModel, and does nothing
 * when the cast fails. Zoom and scroll handlers change FirstDateOffset, LastDateOffset and
 * ZoomLevel, then call RefreshBarSizesAndPositions to redraw. Dragging works in three steps: a
 * mouse press sets a changing flag, PeriodScrollArea_PreviewMouseMove turns the pointer position
 * into a day and applies it, and releasing the left button or leaving the window calls
 * FinishDateChanges. Date edits and playback commands are passed on through the view model's
 * SendMessageAbout methods.
 */
using SolbeRex.Dialogs.BuildingAnimation.ViewModel;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace SolbeRex.Dialogs.BuildingAnimation.View
{
    /// <summary>
    /// Логика взаимодействия для BuildingAnimationWindow.xaml
    /// </summary>
    public partial class BuildingAnimationWindow : Window
    {
        public BuildingAnimationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// EnsureHandle creates the underlying Win32 window if it does not exist yet, so the
        /// returned handle is valid even before the window has been shown.
        /// </summary>
        public IntPtr GetWindowHwnd()
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
            windowInteropHelper.EnsureHandle();
            return windowInteropHelper.Handle;
        }

        /// <summary>
        /// Preview routing makes this fire before child elements of the row handle the press, so
        /// clicking anywhere on a row whose DataContext is an ActivityViewModel selects that
        /// activity.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var senderAsGrid = sender as Grid;
            if (senderAsGrid is null)
            {
                return;
            }

            var dataContextAsActivityViewModel = senderAsGrid.DataContext as ActivityViewModel;
            if (dataContextAsActivityViewModel is null)
            {
                return;
            }

            dataContextAsActivityViewModel.SelectActivity();
        }

        /// <summary>
        /// Right clicks select the row exactly as left clicks do, so any action that follows a
        /// right click applies to the row under the pointer.
        /// </summary>
        private void Grid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var senderAsGrid = sender as Grid;
            if (senderAsGrid is null)
            {
                return;
            }

            var dataContextAsActivityViewModel = senderAsGrid.DataContext as ActivityViewModel;
            if (dataContextAsActivityViewModel is null)
            {
                return;
            }

            dataContextAsActivityViewModel.SelectActivity();
        }

        /// <summary>
        /// The period area drives the other three viewers: its vertical offset goes to the name
        /// list and its horizontal offset goes to both header rows. The non-zero check ignores
        /// ScrollChanged events raised only by size or extent changes.
        /// </summary>
        private void PeriodScrollArea_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0 || e.HorizontalChange != 0)
            {
                NameScrollArea.ScrollToVerticalOffset(e.VerticalOffset);
                HeaderScrollArea.ScrollToHorizontalOffset(e.HorizontalOffset);
                HeaderDateScrollArea.ScrollToHorizontalOffset(e.HorizontalOffset);
            }
        }

        /// <summary>
        /// Only vertical movement is copied back, because the name list has no horizontal
        /// counterpart in the other viewers.
        /// </summary>
        private void NameScrollArea_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                PeriodScrollArea.ScrollToVerticalOffset(e.VerticalOffset);
            }
        }

        /// <summary>
        /// Bar pixel positions depend on this width (see the day-width calculation in the
        /// mouse-move handler), so the stored width is updated and the bars are recomputed on every
        /// resize.
        /// </summary>
        private void PeriodScrollView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var senderAsScrollViewer = sender as ScrollViewer;
            if (senderAsScrollViewer is null)
            {
                return;
            }

            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            dataContextAsBuildingAnimationViewModel.PeriodContainerWidth = senderAsScrollViewer.ActualWidth;
            dataContextAsBuildingAnimationViewModel.RefreshBarSizesAndPositions();
        }

        /// <summary>
        /// Without Ctrl or Shift the event is left unhandled, so the ordinary vertical wheel scroll
        /// still happens. Shift takes priority over Ctrl.
        /// </summary>
        private void PeriodScrollArea_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var senderAsScrollViewer = sender as ScrollViewer;
            if (senderAsScrollViewer is null)
            {
                return;
            }

            var isShiftKeyPressed = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
            if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !isShiftKeyPressed)
            {
                return;
            }

            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            // Marking the event handled stops the ScrollViewer from also scrolling vertically for
            // this wheel turn.
            e.Handled = true;
            if (isShiftKeyPressed)
            {
                // With Shift, a negative delta (wheel toward the user) scrolls right by one line
                // and a positive delta scrolls left. This path returns before the refresh because
                // it changes no view-model state.
                if (e.Delta < 0)
                {
                    senderAsScrollViewer.LineRight();
                }
                else
                {
                    senderAsScrollViewer.LineLeft();
                }
                return;
            }

            // Wheel up (positive delta) zooms in. It first lowers whichever offsets are above
            // zero, both by one if both are. Only when both offsets are already zero is the raw
            // delta added to ZoomLevel. Example: offsets 0 and 0, ZoomLevel 0, delta 120 gives
            // ZoomLevel 120.
            if (e.Delta > 0)
            {
                var isFirstDateOffsetAvailable = dataContextAsBuildingAnimationViewModel.FirstDateOffset > 0;
                var isLastDateOffsetAvailable = dataContextAsBuildingAnimationViewModel.LastDateOffset > 0;
                var isAnyOffsetAvailable = isFirstDateOffsetAvailable || isLastDateOffsetAvailable;
                if (isAnyOffsetAvailable)
                {
                    if (isFirstDateOffsetAvailable && isLastDateOffsetAvailable)
                    {
                        --dataContextAsBuildingAnimationViewModel.FirstDateOffset;
                        --dataContextAsBuildingAnimationViewModel.LastDateOffset;
                    }
                    else if (isFirstDateOffsetAvailable)
                    {
                        --dataContextAsBuildingAnimationViewModel.FirstDateOffset;
                    }
                    else
                    {
                        --dataContextAsBuildingAnimationViewModel.LastDateOffset;
                    }
                }
                else
                {
                    dataContextAsBuildingAnimationViewModel.ZoomLevel += e.Delta;
                }
            }
            else
            {
                // Wheel down zooms out. ZoomLevel is a double, so zero is tested against Epsilon.
                // At zero zoom both offsets grow by one. Otherwise the negative delta is added and
                // the result is clamped at 0, e.g. ZoomLevel 100 with delta -120 gives -20, which
                // becomes 0.
                if (Math.Abs(dataContextAsBuildingAnimationViewModel.ZoomLevel) < Double.Epsilon)
                {
                    ++dataContextAsBuildingAnimationViewModel.FirstDateOffset;
                    ++dataContextAsBuildingAnimationViewModel.LastDateOffset;
                }
                else
                {
                    dataContextAsBuildingAnimationViewModel.ZoomLevel += e.Delta;
                    if (dataContextAsBuildingAnimationViewModel.ZoomLevel < 0)
                    {
                        dataContextAsBuildingAnimationViewModel.ZoomLevel = 0;
                    }
                }
            }

            dataContextAsBuildingAnimationViewModel.RefreshBarSizesAndPositions();
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            // Ending the edit when the pointer leaves means a drag cannot carry on with a button
            // release that this window never receives.
            dataContextAsBuildingAnimationViewModel.FinishDateChanges();
        }

        private void Window_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            // Every left-button release ends any drag in progress, whatever element it lands on.
            // The resize cursor is put back only if a drag had set it.
            dataContextAsBuildingAnimationViewModel.FinishDateChanges();
            if (Cursor == Cursors.SizeWE)
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Mouse moves apply only while the left button is held and a drag flag is set. The four
        /// drag kinds are checked in this order: animation line, whole-period moves, start edge,
        /// end edge.
        /// </summary>
        private void PeriodScrollArea_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var senderAsScrollViewer = sender as ScrollViewer;
            if (senderAsScrollViewer is null)
            {
                return;
            }

            var leftButtonMouseState = MouseButtonState.Pressed;
            if (e.LeftButton != leftButtonMouseState)
            {
                return;
            }

            var dataContextAsBuildingAnimationViewModel = senderAsScrollViewer.DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            // A single start edge and a single end edge are found with FirstOrDefault. The
            // moving-periods query is deferred, so it is evaluated again by each Any and by the
            // foreach below.
            var periodForChangingFromMe = dataContextAsBuildingAnimationViewModel.Activities
                .SelectMany(x => x.Periods)
                .FirstOrDefault(x => x.StartDateIsChanging);

            var periodForChangingToMe = dataContextAsBuildingAnimationViewModel.Activities
                .SelectMany(x => x.Periods)
                .FirstOrDefault(x => x.EndDateIsChanging);

            var periodsWhereDurationIsMoving = dataContextAsBuildingAnimationViewModel.Activities
                .SelectMany(x => x.Periods)
                .Where(x => x.MoveFromDate.HasValue);

            var isAnimationLineMoving = dataContextAsBuildingAnimationViewModel.AnimationLine.DateIsChanging;

            if (periodForChangingFromMe is null && periodForChangingToMe is null &&
                !periodsWhereDurationIsMoving.Any() && !isAnimationLineMoving)
            {
                return;
            }

            // The position is taken relative to PeriodList, so X counts pixels from the first
            // day's left edge inside the scrolled content.
            var mousePosition = Mouse.GetPosition(PeriodList);

            // The day count is inclusive, hence the +1. Example: LastDate nine days after
            // FirstDate gives 10 days. With width 800 and ZoomLevel 200, each day is 100 px, and X
            // = 250 floors to 2, which is FirstDate plus 2 days.
            var totalDays = (dataContextAsBuildingAnimationViewModel.LastDate -
                             dataContextAsBuildingAnimationViewModel.FirstDate).TotalDays + 1;
            var dayWidth = (dataContextAsBuildingAnimationViewModel.PeriodContainerWidth +
                            dataContextAsBuildingAnimationViewModel.ZoomLevel) * (1 / totalDays);

            var daysAfterFirst = Convert.ToInt32(Math.Floor(mousePosition.X / dayWidth));
            var dateFromPosition = dataContextAsBuildingAnimationViewModel.FirstDate.AddDays(daysAfterFirst);

            // Dragging the animation line takes precedence: it snaps the line to the day under the
            // pointer and ignores any period flags.
            if (dataContextAsBuildingAnimationViewModel.AnimationLine.DateIsChanging)
            {
                dataContextAsBuildingAnimationViewModel.AnimationLine.CurrentDate = dateFromPosition;
                dataContextAsBuildingAnimationViewModel.AnimationLine.RefreshLine();
                return;
            }

            // Each moving period is shifted by the whole-day distance between the pointer day and
            // its MoveFromDate anchor. A shift that would touch or overlap the neighbouring
            // period, or go outside FirstDate..LastDate, returns from the whole handler. In that
            // case periods later in the loop are not moved and nothing is refreshed or sent.
            if (periodsWhereDurationIsMoving.Any())
            {
                foreach (var period in periodsWhereDurationIsMoving)
                {
                    var diffBetweenMovingAndPositions = dateFromPosition.Subtract(period.MoveFromDate.Value).TotalDays;
                    var newStart = period.Start.AddDays(diffBetweenMovingAndPositions);
                    var newEnd = period.End.AddDays(diffBetweenMovingAndPositions);

                    var firstDate = dataContextAsBuildingAnimationViewModel.FirstDate;
                    var lastDate = dataContextAsBuildingAnimationViewModel.LastDate;

                    if (period.Previous != null && newStart <= period.Previous.End)
                    {
                        return;
                    }

                    if (newStart < firstDate)
                    {
                        return;
                    }

                    if (period.Next != null && newEnd >= period.Next.Start)
                    {
                        return;
                    }

                    if (newEnd > lastDate)
                    {
                        return;
                    }

                    period.Start = newStart;
                    period.End = newEnd;

                    // FirstDate and LastDate are read again after the period changes.
                    // FirstDateOffset gains the number of days FirstDate moved, and LastDateOffset
                    // loses the number of days LastDate moved. If neither changed, both offsets
                    // stay the same.
                    var firstDateAfterChanges = dataContextAsBuildingAnimationViewModel.FirstDate;
                    var lastDateAfterChanges = dataContextAsBuildingAnimationViewModel.LastDate;
                    dataContextAsBuildingAnimationViewModel.FirstDateOffset += (firstDateAfterChanges - firstDate).Days;
                    dataContextAsBuildingAnimationViewModel.LastDateOffset -= (lastDateAfterChanges - lastDate).Days;

                    // The anchor moves by the same amount as the period, so the next move event
                    // measures only the new distance. Example: anchor at day 5, pointer at day 7
                    // gives a shift of 2 and a new anchor at day 7, so the next event at day 7
                    // shifts by 0.
                    period.MoveFromDate = period.MoveFromDate.Value.AddDays(diffBetweenMovingAndPositions);
                }

                dataContextAsBuildingAnimationViewModel.RefreshBarSizesAndPositions();
                dataContextAsBuildingAnimationViewModel.SendMessageAboutChange();
            }
            else
            {
                // A distance of zero means the pointer is still on the edge's current day, so
                // nothing happens. When both edges are flagged and both distances are non-zero,
                // the start edge wins.
                var differenceController1 = periodForChangingFromMe != null
                    ? Math.Abs((dateFromPosition.Date - periodForChangingFromMe.Start.Date).Days)
                    : 0;
                var differenceController2 = periodForChangingToMe != null
                    ? Math.Abs((dateFromPosition.Date - periodForChangingToMe.End.Date).Days)
                    : 0;

                var periodsTest = dataContextAsBuildingAnimationViewModel.Activities.SelectMany(x => x.Periods).ToList();

                if (differenceController1 > 0)
                {
                    // The start may not reach or pass the previous period's end. It may equal its
                    // own End, which gives a one-day period.
                    if (periodForChangingFromMe.Previous != null &&
                        dateFromPosition <= periodForChangingFromMe.Previous.End)
                    {
                        return;
                    }

                    if (dateFromPosition > periodForChangingFromMe.End)
                    {
                        return;
                    }

                    // FirstDate is compared before and after the assignment, and any change is
                    // added to FirstDateOffset, the same way as in the move branch.
                    var firstDateBeforeChanges = dataContextAsBuildingAnimationViewModel.FirstDate;
                    periodForChangingFromMe.Start = dateFromPosition;
                    var firstDateAfterChanges = dataContextAsBuildingAnimationViewModel.FirstDate;
                    dataContextAsBuildingAnimationViewModel.FirstDateOffset +=
                        (firstDateAfterChanges - firstDateBeforeChanges).Days;
                    dataContextAsBuildingAnimationViewModel.RefreshBarSizesAndPositions();
                    dataContextAsBuildingAnimationViewModel.SendMessageAboutChange();
                }
                else if (differenceController2 > 0)
                {
                    // The end edge follows the mirrored rules: it must stay before the next
                    // period's start, it may not go earlier than its own Start, and any change in
                    // LastDate is subtracted from LastDateOffset.
                    if (periodForChangingToMe.Next != null && dateFromPosition >= periodForChangingToMe.Next.Start)
                    {
                        return;
                    }

                    if (dateFromPosition < periodForChangingToMe.Start)
                    {
                        return;
                    }

                    var lastDateBeforeChanges = dataContextAsBuildingAnimationViewModel.LastDate;
                    periodForChangingToMe.End = dateFromPosition;
                    var lastDateAfterChanges = dataContextAsBuildingAnimationViewModel.LastDate;
                    dataContextAsBuildingAnimationViewModel.LastDateOffset -=
                        (lastDateAfterChanges - lastDateBeforeChanges).Days;
                    dataContextAsBuildingAnimationViewModel.RefreshBarSizesAndPositions();
                    dataContextAsBuildingAnimationViewModel.SendMessageAboutChange();
                }
            }
        }

        /// <summary>
        /// Play toggles between Started and Paused. NotStarted or Paused becomes Started, and the
        /// current line date is sent as whole seconds since the Unix epoch (1970-01-01 UTC). A
        /// Stopped status matches neither branch, so clicking Play then does nothing.
        /// </summary>
        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            if (dataContextAsBuildingAnimationViewModel.Activities.Count < 1)
            {
                return;
            }

            if (dataContextAsBuildingAnimationViewModel.AnimationStatus == Model.Domain.AnimationStatus.Started)
            {
                dataContextAsBuildingAnimationViewModel.AnimationStatus = Model.Domain.AnimationStatus.Paused;
                dataContextAsBuildingAnimationViewModel.SendMessageAboutPauseAnimation();
            }
            else if (dataContextAsBuildingAnimationViewModel.AnimationStatus ==
                     Model.Domain.AnimationStatus.NotStarted ||
                     dataContextAsBuildingAnimationViewModel.AnimationStatus == Model.Domain.AnimationStatus.Paused)
            {
                dataContextAsBuildingAnimationViewModel.AnimationStatus = Model.Domain.AnimationStatus.Started;
                // Convert.ToUInt64 rounds the seconds to the nearest integer and throws
                // OverflowException for a date before the epoch, because the difference is then
                // negative.
                dataContextAsBuildingAnimationViewModel.SendMessageAboutPlayAnimation(Convert.ToUInt64(
                    (dataContextAsBuildingAnimationViewModel.AnimationLine.CurrentDate -
                     new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));
                // Starting playback also ticks the show-line checkbox so the moving line is
                // visible.
                ShowAnimationLineCheck.IsChecked = true;
            }
        }

        /// <summary>
        /// When activities exist, the line is reset to the first visible day, FirstDate plus
        /// FirstDateOffset, even if the animation never ran. The status change and stop message
        /// happen only when the animation is in a state other than NotStarted.
        /// </summary>
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            if (dataContextAsBuildingAnimationViewModel.Activities?.Count > 0)
            {
                dataContextAsBuildingAnimationViewModel.AnimationLine.CurrentDate =
                    dataContextAsBuildingAnimationViewModel.FirstDate.AddDays(dataContextAsBuildingAnimationViewModel
                        .FirstDateOffset);
            }

            if (dataContextAsBuildingAnimationViewModel.AnimationStatus == Model.Domain.AnimationStatus.NotStarted)
            {
                return;
            }

            dataContextAsBuildingAnimationViewModel.AnimationStatus = Model.Domain.AnimationStatus.Stopped;
            dataContextAsBuildingAnimationViewModel.SendMessageAboutStopAnimation();
        }

        private void SaveToAviButton_Click(object sender, RoutedEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "AVI file (*.avi)|*.avi"
            };
            // ShowDialog returns a nullable bool. Only an explicit false (cancel) aborts, and the
            // chosen path is passed on as it is.
            var isDialogResultFalse = saveFileDialog.ShowDialog() == false;
            if (isDialogResultFalse)
            {
                return;
            }

            dataContextAsBuildingAnimationViewModel.SendMessageAboutSaveToAvi(saveFileDialog.FileName);
        }

        /// <summary>
        /// Works like wheel-down zoom with a fixed step of 20: at zero zoom the offsets grow,
        /// otherwise ZoomLevel drops by 20 and is clamped at 0.
        /// </summary>
        private void ZoomOutButton_Click(object sender, RoutedEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            if (Math.Abs(dataContextAsBuildingAnimationViewModel.ZoomLevel) < Double.Epsilon)
            {
                ++dataContextAsBuildingAnimationViewModel.FirstDateOffset;
                ++dataContextAsBuildingAnimationViewModel.LastDateOffset;
            }
            else
            {
                dataContextAsBuildingAnimationViewModel.ZoomLevel -= 20;
                if (dataContextAsBuildingAnimationViewModel.ZoomLevel < 0)
                {
                    dataContextAsBuildingAnimationViewModel.ZoomLevel = 0;
                }
            }

            dataContextAsBuildingAnimationViewModel.RefreshBarSizesAndPositions();
        }

        /// <summary>
        /// Works like wheel-up zoom with a fixed step of 20: positive offsets are used up first,
        /// then ZoomLevel rises by 20 with no upper bound.
        /// </summary>
        private void ZoomInButton_Click(object sender, RoutedEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            var isFirstDateOffsetAvailable = dataContextAsBuildingAnimationViewModel.FirstDateOffset > 0;
            var isLastDateOffsetAvailable = dataContextAsBuildingAnimationViewModel.LastDateOffset > 0;
            var isAnyOffsetAvailable = isFirstDateOffsetAvailable || isLastDateOffsetAvailable;
            if (isAnyOffsetAvailable)
            {
                if (isFirstDateOffsetAvailable && isLastDateOffsetAvailable)
                {
                    --dataContextAsBuildingAnimationViewModel.FirstDateOffset;
                    --dataContextAsBuildingAnimationViewModel.LastDateOffset;
                }
                else if (isFirstDateOffsetAvailable)
                {
                    --dataContextAsBuildingAnimationViewModel.FirstDateOffset;
                }
                else
                {
                    --dataContextAsBuildingAnimationViewModel.LastDateOffset;
                }
            }
            else
            {
                dataContextAsBuildingAnimationViewModel.ZoomLevel += 20;
            }

            dataContextAsBuildingAnimationViewModel.RefreshBarSizesAndPositions();
        }

        /// <summary>
        /// Confirmation comes first, so the question appears even if the casts below then fail. The
        /// button's DataContext is the name string to remove.
        /// </summary>
        private void RemoveNameButton_Click(object sender, RoutedEventArgs e)
        {
            var messageBoxResult = MessageBox.Show(
                DalneVio.DialogResources.GetDialogString(11345),
                String.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question);
            var isMessageBoxResultYes = messageBoxResult == MessageBoxResult.Yes;
            if (!isMessageBoxResultYes)
            {
                return;
            }

            var senderAsButton = sender as Button;
            if (senderAsButton is null)
            {
                return;
            }

            var dataContextAsString = senderAsButton.DataContext as string;
            if (dataContextAsString is null)
            {
                return;
            }

            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            dataContextAsBuildingAnimationViewModel.RemovePredefinedName(dataContextAsString);
        }

        /// <summary>
        /// Pressing the line starts dragging it. The event is marked handled so that no later
        /// handler processes the same press. The drag itself runs in the mouse-move handler.
        /// </summary>
        private void AnimationLineControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataContextAsBuildingAnimationViewModel = DataContext as BuildingAnimationViewModel;
            if (dataContextAsBuildingAnimationViewModel is null)
            {
                return;
            }

            dataContextAsBuildingAnimationViewModel.AnimationLine.DateIsChanging = true;
            e.Handled = true;
        }

        /// <summary>
        /// Rejects any typed text that contains a non-digit, and also rejects empty compositions.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextNumeric(e.Text) || e.Text.Length == 0;
        }

        /// <summary>
        /// A paste is cancelled unless it contains string data made only of digits. Other formats,
        /// such as files or images, are always refused.
        /// </summary>
        private void TextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            var dataObjectPresentableType = typeof(string);
            var isDataObjectPresent = e.DataObject.GetDataPresent(dataObjectPresentableType);
            if (isDataObjectPresent)
            {
                var dataObject = (string)e.DataObject.GetData(dataObjectPresentableType);
                if (!IsTextNumeric(dataObject))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// The pattern matches any run of non-digit characters, so the result is true only for text
        /// made entirely of 0-9, which includes the empty string. A new Regex is built on each
        /// call.
        /// </summary>
        private bool IsTextNumeric(string text)
        {
            var regex = new Regex("[^0-9]+");
            var isMatch = regex.IsMatch(text);
            return !isMatch;
        }

        /// <summary>
        /// An empty or whitespace-only box is reset to "0" with the caret at the end. Setting Text
        /// raises TextChanged again, but the box is no longer blank, so the handler stops there.
        /// </summary>
        private void TextBox_TextChanged0(object sender, TextChangedEventArgs e)
        {
            var senderAsTextBox = sender as TextBox;
            if (String.IsNullOrWhiteSpace(senderAsTextBox.Text))
            {
                senderAsTextBox.Text = "0";
                senderAsTextBox.CaretIndex = senderAsTextBox.Text.Length;
            }
        }

        /// <summary>
        /// Keeps the box within 1..1000: blank or exactly "0" becomes "1", and a parsed value above
        /// 1000 becomes "1000". Text such as "05" is not caught by the "0" check. Text that
        /// Int32.TryParse rejects, such as very long digit strings, is left as it is.
        /// </summary>
        private void TextBox_TextChanged1(object sender, TextChangedEventArgs e)
        {
            var senderAsTextBox = sender as TextBox;
            if (String.IsNullOrWhiteSpace(senderAsTextBox.Text))
            {
                senderAsTextBox.Text = "1";
                senderAsTextBox.CaretIndex = senderAsTextBox.Text.Length;
            }

            var isTextBoxTextBeginsFromZero = senderAsTextBox.Text == "0";
            if (isTextBoxTextBeginsFromZero)
            {
                senderAsTextBox.Text = "1";
                senderAsTextBox.CaretIndex = senderAsTextBox.Text.Length;
            }

            if (Int32.TryParse(senderAsTextBox.Text, out int result) && result > 1000)
            {
                senderAsTextBox.Text = "1000";
            }
        }
    }
}
