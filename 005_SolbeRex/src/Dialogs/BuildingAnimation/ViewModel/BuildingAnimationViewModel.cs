/*
 * Backs an editable construction timeline: a flat, display-ordered list of activities, with
 * parents placed before their descendants, where each activity holds a doubly linked chain of
 * dated periods. The constructor builds the host-message model, creates every command, converts
 * the incoming ConstructionAnimation into activity and period view models through FillActivities,
 * and finally builds the menu tree, whose items hold references to those commands. Each created
 * activity and period is wired back to handlers here for selection, renaming, date changes and
 * date shifting. Most structural edits change Activities or a period chain, then run
 * RefreshBarSizesAndPositions to recompute bars, labels, date lines and the animation cursor, and
 * report to the host through _model. ConvertActivitiesToAnimationData turns the tree back into
 * XML, storing dates as seconds since the Unix epoch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolbeRex.Dialogs.BuildingAnimation.Model;
using SolbeRex.Dialogs.BuildingAnimation.Model.Domain;
using SolbeRex.Dialogs.BuildingAnimation.View;
using SolbeRex.Dialogs.BuildingAnimation.ViewModel.EventArguments;
using DalneVio;
using System.Xml.Serialization;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    /// <summary>
    /// Owns the activity list and all timeline geometry for the dialog. Whenever anything visible
    /// changes, RefreshBarSizesAndPositions must be called afterwards, because the derived
    /// properties (DateLines, SaveAviEnabled, FirstDate, LastDate) are recomputed on read but raise
    /// no change notification themselves.
    /// </summary>
    public class BuildingAnimationViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Passed unchanged to every ActivityViewModel constructor in this class, so all activities
        /// share one colour table source.
        /// </summary>
        private readonly string _colorTablesXmlLocation;
        /// <summary>
        /// Copied from the incoming data by the constructor and again by FillActivities, and
        /// written back into the serialized output so the host can match the XML to its session.
        /// </summary>
        private string _sessionId;
        /// <summary>
        /// Backing value for IsWeekendExcluded; each activity created here copies it at creation
        /// time, and UpdateActivitiesWeekendExclusion pushes later changes to existing activities.
        /// </summary>
        private bool _isWeekendExcluded;
        /// <summary>
        /// Guid of the last period selected through OnPeriodSelectionChanged; OnSelectionChanged
        /// sets it to an empty string when a different activity gets selected. ReselectPeriod looks
        /// the period up again by this Guid.
        /// </summary>
        private string _selectedPeriodGuid;
        /// <summary>
        /// Guid of the last selected activity, set in OnSelectionChanged. ReselectActivity uses it
        /// to find the activity again by Guid, even when it is now a different object.
        /// </summary>
        private string _selectedActivityGuid;
        /// <summary>
        /// Backing collection for the day header; RefreshBarSizesAndPositions clears and refills it
        /// through this field, so the instance stays the same and the notification is raised
        /// explicitly.
        /// </summary>
        private ObservableCollection<PeriodLabelViewModel> _periodDayLabels;
        private ObservableCollection<PeriodLabelViewModel> _periodMonthLabels;
        /// <summary>
        /// Cursor shown over the timeline. A TotalWidth of zero marks that no layout has happened
        /// yet.
        /// </summary>
        private AnimationLineViewModel _animationLine;
        private NameColumnWidthViewModel _nameColumnWidth;
        private AnimationStatus _animationStatus;
        /// <summary>
        /// Created only by the public constructor; the protected constructor leaves it null, so
        /// every command and Send* forwarder depends on the public constructor having run.
        /// </summary>
        private readonly IBuildingAnimationModel _model;

        #endregion Fields
        #region Properties

        /// <summary>
        /// All commands get their values in the public constructor, before FillActivities and
        /// CreateMenuPoints run. Menu items store the command reference that is current when the
        /// menu is built, so reassigning a command later does not reach menus that already exist.
        /// </summary>
        public DelegateCommand InsertActivityBelowCommand { get; set; }
        public DelegateCommand InsertActivityAboveCommand { get; set; }
        public DelegateCommand InsertSubActivityCommand { get; set; }
        public DelegateCommand DeleteActivityCommand { get; set; }
        public DelegateCommand MoveActivityUp { get; set; }
        public DelegateCommand MoveActivityDown { get; set; }
        public DelegateCommand InsertPeriodCommand { get; set; }
        public DelegateCommand InsertPeriodAfterCommand { get; set; }
        public DelegateCommand InsertPeriodBeforeCommand { get; set; }
        public DelegateCommand SplitPeriodCommand { get; set; }
        public DelegateCommand DeletePeriodCommand { get; set; }
        public DelegateCommand ResetPeriodCommand { get; set; }
        public DelegateCommand AddFilterToPeriodCommand { get; set; }
        public DelegateCommand AddItemsToPeriodCommand { get; set; }
        public DelegateCommand RemoveItemsFromPeriodCommand { get; set; }
        public DelegateCommand ExportToXlsCommand { get; set; }
        public DelegateCommand SaveTemplateCommand { get; set; }
        public DelegateCommand LoadTemplateCommand { get; set; }
        public DelegateCommand ClosePanelCommand { get; set; }
        /// <summary>
        /// Raises the change notification only when the status really changes, so assigning Stopped
        /// again in StopCurrentAnimation causes no UI refresh.
        /// </summary>
        public AnimationStatus AnimationStatus
        {
            get { return _animationStatus; }
            set
            {
                if (_animationStatus == value)
                    return;

                _animationStatus = value;
                OnPropertyChanged("AnimationStatus");
            }
        }
        /// <summary>
        /// True only when at least one activity exists and the activities hold at least one period
        /// between them. The value is recomputed on every read, so RefreshBarSizesAndPositions
        /// raises "SaveAviEnabled" itself after each structural change.
        /// </summary>
        public bool SaveAviEnabled => Activities != null && Activities.Count >= 1 &&
            (Activities.SelectMany(x => x.Periods)?.ToList()?.Count ?? 0) > 0;
        /// <summary>
        /// A real change stores the value, notifies, and then copies it to every activity and
        /// re-runs layout through UpdateActivitiesWeekendExclusion.
        /// </summary>
        public bool IsWeekendExcluded
        {
            get => _isWeekendExcluded;
            set
            {
                if (_isWeekendExcluded != value)
                {
                    _isWeekendExcluded = value;
                    OnPropertyChanged("IsWeekendExcluded");
                    UpdateActivitiesWeekendExclusion();
                }
            }
        }
        /// <summary>
        /// Animation length taken from the input; the constructor replaces anything below 1 with
        /// 10, and the value is written back unchanged when serializing.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Flat list in display order. FillActivities adds activities depth first, so each parent
        /// comes before its descendants, and the insert and move commands keep each subtree in one
        /// block. The setter raises no notification; RefreshBarSizesAndPositions raises
        /// "Activities" after edits.
        /// </summary>
        public ObservableCollection<ActivityViewModel> Activities { get; set; }
        /// <summary>
        /// Sorted list of name choices. FillActivities and OnNewNameWasEntered replace it with a
        /// new sorted instance instead of sorting it in place.
        /// </summary>
        public ObservableCollection<string> PredefinedActivityNames { get; set; }
        /// <summary>
        /// Per-day header labels, rebuilt by RefreshBarSizesAndPositions; the protected setter
        /// notifies only when a different instance is assigned.
        /// </summary>
        public ObservableCollection<PeriodLabelViewModel> PeriodDayLabels
        {
            get => _periodDayLabels;
            protected set
            {
                if (_periodDayLabels == value)
                    return;

                _periodDayLabels = value;
                OnPropertyChanged("PeriodDayLabels");
            }
        }
        /// <summary>
        /// Per-month header labels; RecalculatePeriodMonthLabels clears and refills this collection
        /// on every layout pass.
        /// </summary>
        public ObservableCollection<PeriodLabelViewModel> PeriodMonthLabels
        {
            get => _periodMonthLabels;
            protected set
            {
                if (_periodMonthLabels == value)
                    return;

                _periodMonthLabels = value;
                OnPropertyChanged("PeriodMonthLabels");
            }
        }
        /// <summary>
        /// Builds a new set of vertical day-boundary lines on each read. An empty Activities list
        /// returns an empty collection, which avoids FirstDate and LastDate throwing on an empty
        /// sequence.
        /// </summary>
        public ObservableCollection<DateLineViewModel> DateLines
        {
            get
            {
                if (Activities == null || Activities.Count < 1)
                {
                    return new ObservableCollection<DateLineViewModel>();
                }
                // The day count includes both ends: a range whose first and last dates are the
                // same day gives 1.
                double totalDays = (LastDate - FirstDate).TotalDays + 1;
                // Width of one day column in pixels. For example, a width of 600 plus zoom 0 over
                // 61 days gives about 9.84 px.
                double onePeriodLabelWidth = (PeriodContainerWidth + ZoomLevel) * (1 / totalDays);
                int minVisibleLabels = 1;
                // When the width is zero or almost zero, the step becomes 0 and the loop below
                // never starts; without this the loop could never reach 18 and would not end.
                double onePeriodLabelWidthTemp = onePeriodLabelWidth <= double.Epsilon ? 0 : onePeriodLabelWidth;
                // Grows the label step one day at a time until it is at least 18 px. With 9.84 px
                // per day, one addition gives 19.67 px, so minVisibleLabels becomes 2 and only
                // every second line is visible.
                while (onePeriodLabelWidthTemp > 0 && onePeriodLabelWidth < 18)
                {
                    minVisibleLabels++;
                    onePeriodLabelWidth += onePeriodLabelWidthTemp;
                }
                // Line height counts only visible activities (30 px per row), while
                // AnimationLine.Height in RefreshBarSizesAndPositions counts every row.
                int visibleActivitiesCount = Activities.Count(a => a.IsActivityVisible);
                // Produces one line per day boundary: a range that starts and ends on the same day
                // has two lines, at x = 0 and at one column width. Sunday boundaries are solid and
                // 2 px thick; all other days are dashed 10/5 and 1 px thick.
                return new ObservableCollection<DateLineViewModel>(Enumerable.Range(0, LastDate.Subtract(FirstDate).Days + 2).Select(offset => new DateLineViewModel
                {
                    LineX1 = offset * onePeriodLabelWidthTemp,
                    LineY1 = 0,
                    LineX2 = offset * onePeriodLabelWidthTemp,
                    LineY2 = visibleActivitiesCount * 30,
                    DashArray = FirstDate.AddDays(offset).DayOfWeek == DayOfWeek.Sunday ?
                                new DoubleCollection() :
                                new DoubleCollection() { 10, 5 },
                    Thickness = FirstDate.AddDays(offset).DayOfWeek != DayOfWeek.Sunday ? 1 : 2,
                    IsVisible = offset % minVisibleLabels == 0
                }));
            }
        }
        /// <summary>
        /// Created once by CreateMenuPoints at the end of the constructor; RefreshMenuItems
        /// iterates it, so nothing that reaches RefreshMenuItems can run before that.
        /// </summary>
        public ObservableCollection<MenuPointViewModel> MenuPoints { get; set; }
        public AnimationLineViewModel AnimationLine
        {
            get => _animationLine;
            set
            {
                if (_animationLine == value)
                {
                    return;
                }

                _animationLine = value;
                OnPropertyChanged("AnimationLine");
            }
        }
        public NameColumnWidthViewModel NameColumnWidth
        {
            get => _nameColumnWidth;
            set
            {
                if (_nameColumnWidth == value)
                {
                    return;
                }

                _nameColumnWidth = value;
                OnPropertyChanged("NameColumnWidth");
            }
        }
        /// <summary>
        /// The sum PeriodContainerWidth + ZoomLevel is the full pixel width of the timeline in
        /// every layout calculation. Inside this class it is only set to 0 by the constructor.
        /// </summary>
        public double PeriodContainerWidth { get; set; }
        public double ZoomLevel { get; set; }
        /// <summary>
        /// Extra days of padding before the earliest period start and after the latest period end.
        /// DeleteSelectedActivity adjusts them so the visible range stays the same when the
        /// outermost activity disappears.
        /// </summary>
        public int FirstDateOffset { get; set; }
        public int LastDateOffset { get; set; }
        /// <summary>
        /// Earliest FirstPeriodStart of all activities, moved earlier by FirstDateOffset days. It
        /// calls First() on the sequence, so it throws on an empty Activities list; callers check
        /// for emptiness first.
        /// </summary>
        public DateTime FirstDate => Activities.Select(x => x.FirstPeriodStart).OrderBy(x => x).First().AddDays(-FirstDateOffset);
        /// <summary>
        /// Latest LastPeriodEnd, moved later by LastDateOffset days; it needs a non-empty
        /// Activities list for the same reason as FirstDate.
        /// </summary>
        public DateTime LastDate => Activities.Select(x => x.LastPeriodEnd).OrderBy(x => x).Last().AddDays(LastDateOffset);
        /// <summary>
        /// Each read returns a new brush.
        /// </summary>
        public SolidColorBrush HeaderBrush => new SolidColorBrush(Color.FromRgb(215, 215, 215));
        public SolidColorBrush AnimationControlAreaBackground => new SolidColorBrush(Color.FromRgb(121, 190, 224));

        #endregion Properties
        #region Constructors

        /// <summary>
        /// Available only to derived types; it leaves _model, the commands, the collections and
        /// AnimationLine unset.
        /// </summary>
        protected BuildingAnimationViewModel()
        {
        }

        /// <summary>
        /// The order of steps matters: the model must exist before any command can send messages,
        /// every command must be assigned before FillActivities builds period menus from them, and
        /// CreateMenuPoints runs last, after all commands exist.
        /// </summary>
        public BuildingAnimationViewModel(
            IntPtr jaldaRaHwnd,
            long windowHwnd,
            ConstructionAnimation animationData,
            string colorTablesXmlLocation)
        {
            _model = new BuildingAnimationModel(jaldaRaHwnd, windowHwnd);
            // The host is told about the dialog before any data is loaded.
            _model.SendMessageAboutDialogCreation();
            _colorTablesXmlLocation = colorTablesXmlLocation;
            _sessionId = animationData.SessionId;
            AnimationStatus = AnimationStatus.Stopped;
            PeriodDayLabels = new ObservableCollection<PeriodLabelViewModel>();
            PeriodMonthLabels = new ObservableCollection<PeriodLabelViewModel>();
            PeriodContainerWidth = 0;
            ZoomLevel = 0;
            FirstDateOffset = 0;
            LastDateOffset = 0;
            Duration = animationData.Duration;
            // Zero, negative or fractional durations below 1 fall back to 10.
            if (Duration < 1)
            {
                Duration = 10;
            }
            // A placeholder cursor. Its TotalWidth of 0 makes the first
            // RefreshBarSizesAndPositions snap CurrentDate to FirstDate.
            AnimationLine = new AnimationLineViewModel
            {
                Height = 0,
                TotalWidth = 0,
                FirstDate = DateTime.Now,
                LastDate = DateTime.Now,
                CurrentDate = DateTime.Now,
                DateIsChanging = false
            };
            NameColumnWidth = new NameColumnWidthViewModel
            {
                ColumnWidth = 140
            };
            // Must exist before FillActivities, which clears it and reads from it.
            PredefinedActivityNames = new ObservableCollection<string>();
            // When the list is empty, creates the first activity with a one-day period on today's
            // date. Otherwise, after a confirmation that names the selected activity and its date
            // range, inserts a sibling directly above the selection. With no selection it inserts
            // at the top without asking.
            InsertActivityAboveCommand = new DelegateCommand(_ =>
            {
                if (Activities.Count < 1)
                {
                    // The period gets its own menu instance, with item-selection entries, from
                    // GetPeriodMenuPoint.
                    PeriodViewModel period = new PeriodViewModel(GetPeriodMenuPoint())
                    {
                        Start = DateTime.Now.Date,
                        End = DateTime.Now.Date
                    };
                    period.PeriodWasSelected += OnPeriodSelectionChanged;
                    ActivityViewModel activity = new ActivityViewModel(_colorTablesXmlLocation)
                    {
                        Children = new List<ActivityViewModel>(),
                        IsSelected = false,
                        IsNameFocused = false,
                        Name = PredefinedActivityNames.FirstOrDefault(),
                        Parent = null,
                        Periods = new ObservableCollection<PeriodViewModel> { period },
                        BuildingAnimationViewModel = this,
                        IsWeekendExcluded = IsWeekendExcluded
                    };
                    activity.ActivityWasSelected += OnSelectionChanged;
                    activity.NewNameWasEntered += OnNewNameWasEntered;
                    // The handler ignores which activity changed and what the arguments were; any
                    // period date change triggers a full host notification and a full layout pass.
                    activity.PeriodDateChanged += (senderActivity, dateChangeArgs) => OnPeriodDateChanged();
                    activity.MoveLaterActivityDates += MoveLaterActivityDates;
                    Activities.Add(activity);
                    // Selecting the new activity raises ActivityWasSelected, which reaches
                    // OnSelectionChanged and clears any period selection.
                    activity.SelectActivity();
                    RefreshBarSizesAndPositions();
                    _model.SendMessageAboutChange();
                    return;
                }
                // Takes the first selected activity in display order; the handlers keep at most
                // one selected.
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(activity => activity.IsSelected);
                if (selectedActivity != null)
                {
                    MessageBoxResult result = MessageBox.Show(
                        string.Format(
                            DialogResources.GetDialogString(11393),
                            selectedActivity.Name,
                            selectedActivity.FirstPeriodStart.ToShortDateString(),
                            selectedActivity.LastPeriodEnd.ToShortDateString()),
                        "",
                        MessageBoxButton.YesNo);
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                // Inserting at the selected row's own index pushes the selected row down. For
                // example, a selection at index 3 places the new activity at 3 and moves the
                // selection to 4.
                int index = selectedActivity == null ? 0 : Activities.IndexOf(selectedActivity);
                // Without a selection, FirstDate plus FirstDateOffset cancels the padding and
                // gives the earliest real period start. With a selection, the new one-day period
                // sits on the day before the selected activity's first start.
                DateTime insertedDate = selectedActivity == null ? FirstDate.AddDays(FirstDateOffset) : selectedActivity.FirstPeriodStart.AddDays(-1);
                PeriodViewModel newPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                {
                    Start = insertedDate,
                    End = insertedDate
                };
                newPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                ActivityViewModel newActivity = new ActivityViewModel(_colorTablesXmlLocation)
                {
                    Children = new List<ActivityViewModel>(),
                    IsSelected = false,
                    IsNameFocused = false,
                    Name = PredefinedActivityNames.FirstOrDefault(),
                    Parent = selectedActivity?.Parent,
                    Periods = new ObservableCollection<PeriodViewModel> { newPeriod },
                    BuildingAnimationViewModel = this,
                    IsWeekendExcluded = IsWeekendExcluded
                };
                // The new activity is appended to the end of the parent's Children list, while its
                // row in Activities sits directly above the selection.
                if (selectedActivity?.Parent != null)
                {
                    selectedActivity.Parent.Children.Add(newActivity);
                }

                newActivity.ActivityWasSelected += OnSelectionChanged;
                newActivity.NewNameWasEntered += OnNewNameWasEntered;
                newActivity.PeriodDateChanged += (senderActivity, dateChangeArgs) => OnPeriodDateChanged();
                newActivity.MoveLaterActivityDates += MoveLaterActivityDates;
                // Insert puts the row in place before SelectActivity and the layout pass, so both
                // see the final order.
                Activities.Insert(index, newActivity);
                newActivity.SelectActivity();
                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
            });
            // Mirrors InsertActivityAboveCommand, but places the new sibling below the selected
            // activity's whole subtree and dates its period the day after the selection ends.
            InsertActivityBelowCommand = new DelegateCommand(_ =>
            {
                if (Activities.Count < 1)
                {
                    PeriodViewModel period = new PeriodViewModel(GetPeriodMenuPoint())
                    {
                        Start = DateTime.Now.Date,
                        End = DateTime.Now.Date
                    };
                    period.PeriodWasSelected += OnPeriodSelectionChanged;
                    ActivityViewModel activity = new ActivityViewModel(_colorTablesXmlLocation)
                    {
                        Children = new List<ActivityViewModel>(),
                        IsSelected = false,
                        IsNameFocused = false,
                        Name = PredefinedActivityNames.FirstOrDefault(),
                        Parent = null,
                        Periods = new ObservableCollection<PeriodViewModel> { period },
                        BuildingAnimationViewModel = this,
                        IsWeekendExcluded = IsWeekendExcluded
                    };
                    activity.ActivityWasSelected += OnSelectionChanged;
                    activity.NewNameWasEntered += OnNewNameWasEntered;
                    activity.PeriodDateChanged += (senderActivity, dateChangeArgs) => OnPeriodDateChanged();
                    // Empty list case: same first-activity setup as the insert-above command, with
                    // a one-day period on today.
                    activity.MoveLaterActivityDates += MoveLaterActivityDates;
                    Activities.Add(activity);
                    activity.SelectActivity();
                    RefreshBarSizesAndPositions();
                    _model.SendMessageAboutChange();
                    return;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(activity => activity.IsSelected);
                if (selectedActivity != null)
                {
                    MessageBoxResult result = MessageBox.Show(
                        string.Format(
                            DialogResources.GetDialogString(11392),
                            selectedActivity.Name,
                            selectedActivity.FirstPeriodStart.ToShortDateString(),
                            selectedActivity.LastPeriodEnd.ToShortDateString()),
                        "",
                        MessageBoxButton.YesNo);
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                // The index skips the selected row and every row GetAllChildren returns for it, so
                // the new sibling does not land inside that subtree. For example, a selection at 2
                // with 3 rows returned gives index 6; with no selection the new row is appended.
                int index = selectedActivity == null ? Activities.Count : Activities.IndexOf(selectedActivity) + ActivityViewModel.GetAllChildren(selectedActivity).Count + 1;
                // Without a selection, LastDate minus LastDateOffset is the latest real period
                // end. With a selection, the new period is the day after the selected activity's
                // last end.
                DateTime insertedDate = selectedActivity == null ? LastDate.AddDays(-LastDateOffset) : selectedActivity.LastPeriodEnd.AddDays(1);
                PeriodViewModel newPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                {
                    Start = insertedDate,
                    End = insertedDate
                };
                newPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                ActivityViewModel newActivity = new ActivityViewModel(_colorTablesXmlLocation)
                {
                    Children = new List<ActivityViewModel>(),
                    IsSelected = false,
                    IsNameFocused = false,
                    Name = PredefinedActivityNames.FirstOrDefault(),
                    Parent = selectedActivity?.Parent,
                    Periods = new ObservableCollection<PeriodViewModel> { newPeriod },
                    BuildingAnimationViewModel = this,
                    IsWeekendExcluded = IsWeekendExcluded
                };
                if (selectedActivity?.Parent != null)
                {
                    selectedActivity.Parent.Children.Add(newActivity);
                }

                newActivity.ActivityWasSelected += OnSelectionChanged;
                newActivity.NewNameWasEntered += OnNewNameWasEntered;
                newActivity.PeriodDateChanged += (senderActivity, dateChangeArgs) => OnPeriodDateChanged();
                newActivity.MoveLaterActivityDates += MoveLaterActivityDates;
                Activities.Insert(index, newActivity);
                newActivity.SelectActivity();
                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
            });
            // Enabled only when some activity is selected. After confirmation, the new child takes
            // over the parent's periods, or gets a one-day period if the parent has none.
            InsertSubActivityCommand = new DelegateCommand(_ =>
            {
                return Activities?.Count >= 1 && Activities.FirstOrDefault(x => x.IsSelected) != null;
            }, _ =>
            {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(activity => activity.IsSelected);
                if(selectedActivity == null){
                    return;
                }

                MessageBoxResult result = MessageBox.Show(
                    string.Format(
                        DialogResources.GetDialogString(11394),
                        selectedActivity.Name,
                        selectedActivity.FirstPeriodStart.ToShortDateString(),
                        selectedActivity.LastPeriodEnd.ToShortDateString()),
                    "",
                    MessageBoxButton.YesNo);
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                // Placed on the row directly below the parent, so it becomes the first visible row
                // of the parent's subtree.
                int index = Activities.IndexOf(selectedActivity) + 1;
                ActivityViewModel subActivity = new ActivityViewModel(_colorTablesXmlLocation)
                {
                    Children = new List<ActivityViewModel>(),
                    IsSelected = false,
                    IsExpanded = true,
                    IsActivityVisible = selectedActivity.IsExpanded,
                    IsNameFocused = false,
                    Name = PredefinedActivityNames.FirstOrDefault(),
                    Parent = selectedActivity,
                    BuildingAnimationViewModel = this
                };
                // Copying makes a new collection holding the same PeriodViewModel objects, so
                // their selection handlers and Next/Previous links stay as they were. The parent's
                // list is cleared at the Clear call below, so the periods move from parent to
                // child.
                if (selectedActivity.Periods.Count > 0)
                {
                    subActivity.Periods = new ObservableCollection<PeriodViewModel>(selectedActivity.Periods);
                }
                else
                {
                    // A parent with no periods gives the child a single period on the day before
                    // the parent's FirstPeriodStart.
                    DateTime insertedDate = selectedActivity.FirstPeriodStart.AddDays(-1);
                    PeriodViewModel tempPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                    {
                        Start = insertedDate,
                        End = insertedDate
                    };
                    tempPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                    subActivity.Periods = new ObservableCollection<PeriodViewModel> { tempPeriod };
                }

                subActivity.IsWeekendExcluded = IsWeekendExcluded;
                subActivity.ActivityWasSelected += OnSelectionChanged;
                subActivity.NewNameWasEntered += OnNewNameWasEntered;
                subActivity.PeriodDateChanged += (senderActivity, dateChangeArgs) => OnPeriodDateChanged();
                subActivity.MoveLaterActivityDates += MoveLaterActivityDates;
                selectedActivity.Children.Add(subActivity);
                // Must follow the copy above; clearing first would leave the child with an empty
                // period list.
                selectedActivity.Periods.Clear();
                Activities.Insert(index, subActivity);
                // Recomputes the parent's child flag now that Children has grown.
                selectedActivity.UpdateHasChildren();
                subActivity.SelectActivity();
                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
            });
            // Enabled only when some activity is selected; the work, including the confirmation,
            // is done in DeleteSelectedActivity.
            DeleteActivityCommand = new DelegateCommand(_ =>
            {
                return Activities?.Count >= 1 && Activities.FirstOrDefault(x => x.IsSelected) != null;
            }, _ => DeleteSelectedActivity());
            // Disabled when the first row is selected or there are fewer than two rows. A child is
            // movable only if a sibling appears above it in Activities; a top-level activity that
            // is not first is always movable.
            MoveActivityUp = new DelegateCommand(_ =>
            {
                if (Activities == null || Activities.Count <= 1 || Activities[0].IsSelected)
                {
                    return false;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.IsSelected);
                if (selectedActivity == null)
                {
                    return false;
                }
                ActivityViewModel parent = selectedActivity.Parent;
                if (parent != null)
                {
                    if (parent.Children.Count > 1)
                    {
                        foreach (ActivityViewModel child in parent.Children)
                        {
                            if (Activities.IndexOf(selectedActivity) > Activities.IndexOf(child))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                return selectedActivity != null;
            }, _ => {
                ActivityViewModel activityToMove = Activities.FirstOrDefault(activity => activity.IsSelected);
                if (activityToMove == null)
                {
                    return;
                }

                // Moves the activity's whole subtree block; afterwards IndexOf finds its new row,
                // so selecting that index keeps the highlight on the moved activity.
                MoveActUp(activityToMove);
                int indexOfSelected = Activities.IndexOf(activityToMove);
                if (Activities.Count == 0)
                {
                    RefreshBarSizesAndPositions();
                    _model.SendMessageAboutChange();
                    return;
                }
                if (Activities.Count > indexOfSelected)
                {
                    Activities[indexOfSelected].SelectActivity();
                }

                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
            });
            // Disabled when the last row is selected, or when the selected subtree already reaches
            // the end. For example, a row at index 5 with 2 descendants in an 8-row list gives 5 +
            // 2 + 1 = 8 = Count. A child is movable only if a sibling appears below it.
            MoveActivityDown = new DelegateCommand(_ =>
            {
                if (Activities == null || Activities.Count <= 1 || Activities[Activities.Count - 1].IsSelected)
                {
                    return false;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.IsSelected);
                if(selectedActivity == null)
                {
                    return false;
                }
                if(Activities.IndexOf(selectedActivity) + CountChildrenRecursive(selectedActivity) + 1 == Activities.Count) 
                {
                    return false;
                }
                ActivityViewModel parent = selectedActivity.Parent;
                if (parent != null)
                {
                    if (parent.Children.Count > 1)
                    {
                        foreach (ActivityViewModel child in parent.Children)
                        {
                            if (Activities.IndexOf(selectedActivity) < Activities.IndexOf(child))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                return selectedActivity != null;
            }, _ =>
            {
                ActivityViewModel activityToMove = Activities.FirstOrDefault(activity => activity.IsSelected);
                if (activityToMove == null)
                {
                    return;
                }

                // Swaps the subtree with the block below it, then re-selects the moved activity at
                // its new index.
                MoveActDown(activityToMove);
                int indexOfSelected = Activities.IndexOf(activityToMove);
                if (Activities.Count == 0)
                {
                    RefreshBarSizesAndPositions();
                    _model.SendMessageAboutChange();
                    return;
                }
                if (Activities.Count > indexOfSelected)
                {
                    Activities[indexOfSelected].SelectActivity();
                }

                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
            });
            // Enabled with any selected activity. Execution adds nothing when the activity has
            // children or no periods; otherwise it appends a one-day period on the day after the
            // last period ends, using the same colour.
            InsertPeriodCommand = new DelegateCommand(_ =>
            {
                return Activities?.Count >= 1 && Activities.FirstOrDefault(x => x.IsSelected) != null;
            }, _ =>
            {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(activity => activity.IsSelected);
                if (selectedActivity == null)
                {
                    return;
                }
                if (selectedActivity.Children?.Count > 0)
                {
                    return;
                }
                if(selectedActivity.Periods.Count < 1)
                {
                    return;
                }
                // Uses the last element of the list as the tail of the chain; the new period is
                // linked to it in both directions.
                PeriodViewModel previousPeriod = selectedActivity.Periods.Last();
                DateTime insertedDate = previousPeriod.End.Date.AddDays(1);
                PeriodViewModel newPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                {
                    Start = insertedDate,
                    End = insertedDate,
                    Previous = previousPeriod,
                    PeriodColor = previousPeriod.PeriodColor,
                };
                newPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                selectedActivity.Periods.Add(newPeriod);
                previousPeriod.Next = newPeriod;
                // Calls RefreshInfo on the edited activity and then on each ancestor up to the
                // top, so every ancestor sees the changed dates.
                ActivityViewModel parent = selectedActivity;
                while (parent != null)
                {
                    parent.RefreshInfo();
                    parent = parent.Parent;
                }
                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
            });
            // Enabled when the selected period has no successor or leaves at least one free day
            // before it. For example, a period ending on the 10th with the next starting on the
            // 12th passes, because the 11th > the 10th; a next period starting on the 11th does
            // not.
            InsertPeriodAfterCommand = new DelegateCommand(
                _ =>
                {
                    if (Activities == null || Activities.Count < 1)
                    {
                        return false;
                    }
                    ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.IsSelected);
                    if (selectedActivity == null)
                    {
                        return false;
                    }
                    PeriodViewModel selectedPeriod = selectedActivity?.Periods.FirstOrDefault(y => y.IsSelected);
                    if (selectedPeriod == null)
                    {
                        return false;
                    }
                    if (selectedPeriod.Next != null)
                    {
                        return selectedPeriod.Next.Start.Date.AddDays(-1) > selectedPeriod.End.Date;
                    }
                    return true;
                },
                _ =>
                {
                    ActivityViewModel selectedActivity = Activities.FirstOrDefault(activity => activity.IsSelected);
                    if (selectedActivity == null)
                    {
                        return;
                    }
                    if (selectedActivity.Children?.Count > 0)
                    {
                        return;
                    }
                    if (selectedActivity.Periods.Count < 1)
                    {
                        return;
                    }
                    PeriodViewModel selectedPeriod = selectedActivity?.Periods.FirstOrDefault(y => y.IsSelected);
                    // Anchors on the selected period when the day after it is free; otherwise
                    // falls back to the last period and appends at the end.
                    PeriodViewModel previousPeriod = selectedPeriod != null && (selectedPeriod.Next == null || selectedPeriod.Next.Start.Date.AddDays(-1) != selectedPeriod.End.Date) ? selectedPeriod : selectedActivity.Periods.Last();
                    DateTime insertedDate = previousPeriod.End.Date.AddDays(1);
                    PeriodViewModel newPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                    {
                        Start = insertedDate,
                        End = insertedDate,
                        Previous = previousPeriod,
                        PeriodColor = previousPeriod.PeriodColor,
                    };
                    newPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                    // The new period goes right after its anchor, so the anchor's old successor
                    // moves one place later in the list.
                    int index = selectedActivity.Periods.IndexOf(previousPeriod) + 1;
                    selectedActivity.Periods.Insert(index, newPeriod);
                    previousPeriod.Next = newPeriod;
                    // Relinks every period from the insertion point to the end. For [A, B] with N
                    // inserted after A: at i = 1, N gets Previous = A and Next = B; at i = 2, B
                    // gets Previous = N and Next = null.
                    for (int i = index; i < selectedActivity.Periods.Count; i++)
                    {
                        selectedActivity.Periods[i].Previous = selectedActivity.Periods[i - 1];
                        if (i == selectedActivity.Periods.Count - 1)
                        {
                            selectedActivity.Periods[i].Next = null;
                        }
                        else
                        {
                            selectedActivity.Periods[i].Next = selectedActivity.Periods[i + 1];
                        }
                    }
                    ActivityViewModel parent = selectedActivity;
                    while (parent != null)
                    {
                        parent.RefreshInfo();
                        parent = parent.Parent;
                    }
                    RefreshBarSizesAndPositions();
                    _model.SendMessageAboutChange();
                });
            // Mirror of the insert-after check: allowed when the selected period has no
            // predecessor or at least one free day before it. For example, a predecessor ending on
            // the 8th and a selection starting on the 10th pass, because the 9th < the 10th.
            InsertPeriodBeforeCommand = new DelegateCommand(
                _ =>
                {
                    if (Activities == null || Activities.Count < 1)
                    {
                        return false;
                    }
                    ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.IsSelected);
                    if (selectedActivity == null)
                    {
                        return false;
                    }
                    PeriodViewModel selectedPeriod = selectedActivity?.Periods.FirstOrDefault(y => y.IsSelected);
                    if (selectedPeriod == null)
                    {
                        return false;
                    }
                    if (selectedPeriod.Previous != null)
                    {
                        return selectedPeriod.Previous.End.Date.AddDays(1) < selectedPeriod.Start.Date;
                    }
                    return true;
                },
                _ =>
                {
                    ActivityViewModel selectedActivity = Activities.FirstOrDefault(activity => activity.IsSelected);
                    if (selectedActivity == null)
                    {
                        return;
                    }
                    if (selectedActivity.Children?.Count > 0)
                    {
                        return;
                    }
                    if (selectedActivity.Periods.Count < 1)
                    {
                        return;
                    }
                    PeriodViewModel selectedPeriod = selectedActivity?.Periods.FirstOrDefault(y => y.IsSelected);
                    // Anchors on the selected period when the day before it is free; otherwise
                    // uses the first period and prepends.
                    PeriodViewModel nextPeriod = selectedPeriod != null && (selectedPeriod.Previous == null || selectedPeriod.Previous.End.Date.AddDays(1) != selectedPeriod.Start.Date) ? selectedPeriod : selectedActivity.Periods.First();
                    DateTime insertedDate = nextPeriod.Start.Date.AddDays(-1);
                    PeriodViewModel newPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                    {
                        Start = insertedDate,
                        End = insertedDate,
                        Next = nextPeriod,
                        PeriodColor = nextPeriod.PeriodColor,
                    };
                    newPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                    // The anchor's index is where the new period goes; after Insert the anchor
                    // sits one place later.
                    int index = selectedActivity.Periods.IndexOf(nextPeriod);
                    selectedActivity.Periods.Insert(index, newPeriod);
                    nextPeriod.Previous = newPeriod;
                    // Walks from the new period back to the head, setting each Next to the
                    // following element and each Previous to the preceding one; the head gets a
                    // null Previous. For [A, B] with N before B: at i = 1, N links A and B; at i =
                    // 0, A.Next = N.
                    for (int i = index; i >= 0; i--)
                    {
                        selectedActivity.Periods[i].Next = selectedActivity.Periods[i + 1];
                        if (i == 0)
                        {
                            selectedActivity.Periods[i].Previous = null;
                        }
                        else
                        {
                            selectedActivity.Periods[i].Previous = selectedActivity.Periods[i - 1];
                        }
                    }
                    ActivityViewModel parent = selectedActivity;
                    while (parent != null)
                    {
                        parent.RefreshInfo();
                        parent = parent.Parent;
                    }
                    RefreshBarSizesAndPositions();
                    _model.SendMessageAboutChange();
                });
            // Finds the selection through any selected period, not the selected activity. Enabled
            // only for periods covering at least two days.
            SplitPeriodCommand = new DelegateCommand(_ =>
            {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                if (selectedActivity == null)
                {
                    return false;
                }
                PeriodViewModel selectedPeriod = selectedActivity.Periods.FirstOrDefault(period => period.IsSelected);
                if (selectedPeriod == null)
                {
                    return false;
                }
                return (selectedPeriod.End - selectedPeriod.Start).Days + 1 > 1;
            }, _ => {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                if (selectedActivity == null)
                {
                    return;
                }
                PeriodViewModel selectedPeriod = selectedActivity.Periods.FirstOrDefault(period => period.IsSelected);
                if (selectedPeriod == null)
                {
                    return;
                }
                int totalDays = (selectedPeriod.End - selectedPeriod.Start).Days + 1;
                if (totalDays < 2)
                {
                    return;
                }
                // Splits at Start plus half the day count, rounded down. For example, 5 days from
                // the 1st to the 5th gives 2: the new period covers the 3rd to the 5th and the
                // original is cut to the 1st and 2nd. 4 days from the 1st to the 4th splits into
                // the 1st–2nd and the 3rd–4th.
                DateTime insertedDate = selectedPeriod.Start.AddDays(Convert.ToInt32(Math.Floor(totalDays / 2.0)));
                PeriodViewModel newPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                {
                    Start = insertedDate,
                    End = selectedPeriod.End,
                    PeriodColor = selectedPeriod.PeriodColor
                };
                newPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                // The original now ends the day before the new period starts, so the two do not
                // overlap.
                selectedPeriod.End = insertedDate.AddDays(-1);
                int index = selectedActivity.Periods.IndexOf(selectedPeriod) + 1;
                selectedActivity.Periods.Insert(index, newPeriod);
                newPeriod.Previous = selectedPeriod;
                // Reads selectedPeriod.Next before it is overwritten at the end of this block; if
                // the last assignment came first, the new period would point to itself.
                newPeriod.Next = selectedPeriod.Next;
                if (selectedPeriod.Next != null)
                {
                    selectedPeriod.Next.Previous = newPeriod;
                }
                selectedPeriod.Next = newPeriod;
                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
            });
            // Requires more than one period, so this command never leaves an activity with an
            // empty period list.
            DeletePeriodCommand = new DelegateCommand(_ =>
            {
                if (Activities == null || Activities.Count < 1)
                {
                    return false;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                return selectedActivity != null && selectedActivity.Periods.Count > 1;
            }, _ => {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                if (selectedActivity == null)
                {
                    return;
                }
                if (selectedActivity.Periods.Count < 2)
                {
                    return;
                }
                PeriodViewModel selectedPeriod = selectedActivity.Periods.FirstOrDefault(period => period.IsSelected);
                if (selectedPeriod == null)
                {
                    return;
                }
                MessageBoxResult result = MessageBox.Show(
                    DialogResources.GetDialogString(11346),
                    "",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
                // Unlinks the period from its neighbours first, so the chain skips it before it
                // leaves the collection.
                if (selectedPeriod.Previous != null)
                {
                    selectedPeriod.Previous.Next = selectedPeriod.Next;
                }
                if (selectedPeriod.Next != null)
                {
                    selectedPeriod.Next.Previous = selectedPeriod.Previous;
                }
                // The host learns the Guid before the period is removed locally.
                _model.SendMessageAboutPeriodDeletion(selectedPeriod.Guid);
                selectedActivity.Periods.Remove(selectedPeriod);
                RefreshBarSizesAndPositions();
            });
            // Only asks the host to reset the selected period; nothing in this class changes.
            ResetPeriodCommand = new DelegateCommand(_ =>
            {
                if (Activities == null || Activities.Count < 1)
                {
                    return false;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                return selectedActivity != null && selectedActivity.Periods.Count > 0;
            }, _ => {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                if (selectedActivity == null)
                {
                    return;
                }
                PeriodViewModel selectedPeriod = selectedActivity.Periods.FirstOrDefault(period => period.IsSelected);
                if (selectedPeriod == null)
                {
                    return;
                }
                _model.SendMessageAboutPeriodReset(selectedPeriod.Guid);
            });
            // The filter, add-items and remove-items commands share one pattern: enabled when any
            // period is selected, and on execution they only forward that period's Guid to the
            // host.
            AddFilterToPeriodCommand = new DelegateCommand(_ =>
            {
                if (Activities == null || Activities.Count < 1)
                {
                    return false;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                return selectedActivity != null;
            }, _ => {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                if (selectedActivity == null)
                {
                    return;
                }
                PeriodViewModel selectedPeriod = selectedActivity.Periods.FirstOrDefault(period => period.IsSelected);
                if (selectedPeriod == null)
                {
                    return;
                }
                _model.SendMessageAboutFilterCreation(selectedPeriod.Guid);
            });
            AddItemsToPeriodCommand = new DelegateCommand(_ =>
            {
                if (Activities == null || Activities.Count < 1)
                {
                    return false;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                return selectedActivity != null;
            }, _ => {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                if (selectedActivity == null)
                {
                    return;
                }
                PeriodViewModel selectedPeriod = selectedActivity.Periods.FirstOrDefault(period => period.IsSelected);
                if (selectedPeriod == null)
                {
                    return;
                }
                _model.SendMessageAboutItemSelection(selectedPeriod.Guid);
            });
            RemoveItemsFromPeriodCommand = new DelegateCommand(_ =>
            {
                if (Activities == null || Activities.Count < 1)
                {
                    return false;
                }
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                return selectedActivity != null;
            }, _ => {
                ActivityViewModel selectedActivity = Activities.FirstOrDefault(x => x.Periods.Any(y => y.IsSelected));
                if (selectedActivity == null)
                {
                    return;
                }
                PeriodViewModel selectedPeriod = selectedActivity.Periods.FirstOrDefault(period => period.IsSelected);
                if (selectedPeriod == null)
                {
                    return;
                }
                _model.SendMessageAboutItemDeletion(selectedPeriod.Guid);
            });
            // Enabled when at least one activity exists; the export is handled entirely by the
            // host.
            ExportToXlsCommand = new DelegateCommand(_ => Activities != null && Activities.Count > 0, _ => _model.SendMessageAboutXlsExport());
            // After a confirmation, opens a Windows Forms file dialog for XML files and passes the
            // chosen path to the host; the activity list here is not changed. A cancelled dialog
            // sends nothing.
            LoadTemplateCommand = new DelegateCommand(_ => Activities != null && Activities.Count > 0, _ => {
                MessageBoxResult result = MessageBox.Show(
                    DialogResources.GetDialogString(12176),
                    "",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
                System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog
                {
                    Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*",
                    FilterIndex = 1,
                    RestoreDirectory = true
                };
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filePath = fileDialog.FileName;
                    _model.SendMessageAboutLoadTemplate(filePath);
                }
            });
            // Same file dialog as loading, but asks for no confirmation; only the chosen path is
            // sent to the host.
            SaveTemplateCommand = new DelegateCommand(_ => Activities != null && Activities.Count > 0, _ => {
                System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*",
                    FilterIndex = 1,
                    RestoreDirectory = true
                };
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filePath = fileDialog.FileName;
                    _model.SendMessageAboutSaveTemplate(filePath);
                }
            });
            // Has no enable condition; it only tells the host to close the dialog.
            ClosePanelCommand = new DelegateCommand(_ => _model.SendMessageAboutDialogClosure());
            // Passing true creates three default activities when the input has none. This runs
            // after all commands exist because each loaded period builds its menu from them.
            FillActivities(animationData, true);
            CreateMenuPoints();
        }

        #endregion Constructors
        #region Methods

        /// <summary>
        /// Confirms with a message showing the activity name and its date range, with an extra line
        /// when it has children. It then reports every period of the activity and its descendants
        /// as deleted, removes those rows, repairs the parent, selects the next row, and keeps the
        /// visible date range the same.
        /// </summary>
        public void DeleteSelectedActivity()
        {
            ActivityViewModel selectedActivity = Activities.FirstOrDefault(activity => activity.IsSelected);
            if (selectedActivity == null)
            {
                return;
            }
            string delMessage = string.Format(
                    DialogResources.GetDialogString(11347),
                    selectedActivity.Name,
                    selectedActivity.FirstPeriodStart.ToShortDateString(),
                    selectedActivity.LastPeriodEnd.ToShortDateString());
            // The extra text is added only for activities with at least one child.
            if(selectedActivity.Children != null && selectedActivity.Children.Count > 0)
            {
                delMessage += "\n";
                delMessage += "(" + DialogResources.GetDialogString(11395) + ")";
            }
            MessageBoxResult result = MessageBox.Show(
                delMessage, 
                "", 
                MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            int index = Activities.IndexOf(selectedActivity);
            // The dates must be captured before removal, because FirstDate and LastDate are
            // recomputed from whatever activities remain.
            DateTime startActivityDate = selectedActivity.FirstPeriodStart;
            DateTime endActivityDate = selectedActivity.LastPeriodEnd;
            DateTime firstDate = FirstDate;
            DateTime lastDate = LastDate;
            List<ActivityViewModel> selectedActivityAndChildren = new List<ActivityViewModel> { selectedActivity };
            selectedActivityAndChildren = selectedActivityAndChildren.Concat(ActivityViewModel.GetAllChildren(selectedActivity)).ToList();
            // Every period of the removed subtree is reported to the host one by one, each by its
            // own Guid.
            foreach(PeriodViewModel period in selectedActivityAndChildren.SelectMany(x => x.Periods))
            {
                _model.SendMessageAboutPeriodDeletion(period.Guid);
            }

            foreach (ActivityViewModel activity in selectedActivityAndChildren)
            {
                // Each removed activity is also detached from its parent's Children list, so the
                // parent's child count drops.
                activity.Parent?.Children.Remove(activity);
                Activities.Remove(activity);
            }
            // Returns early when nothing is left; FirstDate and LastDate, used further down, would
            // throw on an empty list.
            if (Activities.Count == 0)
            {
                RefreshBarSizesAndPositions();
                _model.SendMessageAboutChange();
                return;
            }

            // The deleted activity still carries its Parent reference, which is how the former
            // parent is found after removal.
            ActivityViewModel parent = selectedActivity.Parent;
            // A parent left with no children and no periods gets one period spanning the deleted
            // activity's old range, so it still has a bar.
            if (parent != null && parent.Children.Count == 0 && parent.Periods.Count == 0)
            {
                PeriodViewModel tempPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                {
                    Start = startActivityDate,
                    End = endActivityDate
                };
                tempPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                parent.Periods.Add(tempPeriod);
            }
            while (parent != null)
            {
                parent.UpdateHasChildren();
                parent.RefreshInfo();
                parent = parent.Parent;
            }
            // Selects whichever row moved up into the deleted row's index; when the deleted rows
            // were at the end, nothing is selected.
            if (Activities.Count > index)
            {
                Activities[index].SelectActivity();
            }

            // Adjusts the padding so the visible range stays the same. For example, if FirstDate
            // was the 1st and the remaining earliest start is the 5th, FirstDateOffset grows by 4
            // and FirstDate stays the 1st; if the latest end drops from the 30th to the 25th,
            // LastDateOffset grows by 5.
            DateTime newFirstDate = FirstDate;
            DateTime newLastDate = LastDate;
            FirstDateOffset += (newFirstDate - firstDate).Days;
            LastDateOffset -= (newLastDate - lastDate).Days;
            RefreshBarSizesAndPositions();
            _model.SendMessageAboutChange();
        }
        /// <summary>
        /// Replaces Activities with a new collection built from the data, rebuilds the sorted name
        /// list, optionally creates default activities, and updates each activity's child flag. It
        /// does not run layout; the caller must call RefreshBarSizesAndPositions afterwards.
        /// </summary>
        public void FillActivities(ConstructionAnimation animationData, bool initializeIfEmpty)
        {
            _sessionId = animationData.SessionId;
            Activities = new ObservableCollection<ActivityViewModel>();
            // Nodes are read only when Count is positive and the array is present; a zero Count
            // leaves the list empty even if the array has entries.
            if (animationData != null && animationData.Nodes != null && animationData.Nodes.Count > 0 && animationData.Nodes.Nodes != null)
            {
                foreach (ConstructionAnimationNode node in animationData.Nodes.Nodes)
                {
                    ActivityViewModel activity = ConvertAnimationNodeToActivity(node, null);
                    // Depth-first adding keeps each parent directly before its own descendants in
                    // the flat list.
                    AddActivityAndChildren(activity);
                }
            }
            // The name list is made of user types first, then any activity names not yet present,
            // including child names, because Activities is already flattened.
            PredefinedActivityNames.Clear();
            if (animationData.UserTypes != null && animationData.UserTypes.Items != null && animationData.UserTypes.Items.Types != null)
            {
                foreach (ConstructionAnimationType userType in animationData.UserTypes.Items.Types)
                {
                    PredefinedActivityNames.Add(userType.Name);
                }
            }
            foreach (ActivityViewModel activity in Activities)
            {
                if (!PredefinedActivityNames.Any(x => x == activity.Name))
                {
                    PredefinedActivityNames.Add(activity.Name);
                }
            }
            // A new instance replaces the old one without a change notification here.
            PredefinedActivityNames = new ObservableCollection<string>(PredefinedActivityNames.OrderBy(x => x).ToList());
            // When no activities were loaded, creates three one-day activities dated today,
            // tomorrow and the day after. Names come from the first three sorted entries, falling
            // back to the previous one; for example, names [A, B] give A, B, B, and an empty list
            // gives three empty names.
            if (initializeIfEmpty && Activities.Count < 1)
            {
                string secondName = PredefinedActivityNames.Count > 0 ? PredefinedActivityNames[0] : "";
                string thirdName = PredefinedActivityNames.Count > 1 ? PredefinedActivityNames[1] : secondName;
                string fourthName = PredefinedActivityNames.Count > 2 ? PredefinedActivityNames[2] : thirdName;
                AddDefaultActivityWithName(secondName, 0.0);
                AddDefaultActivityWithName(thirdName, 1.0);
                AddDefaultActivityWithName(fourthName, 2.0);
            }
            // Each activity recomputes its child flag after the whole list exists.
            foreach(ActivityViewModel model in Activities)
            {
                model.UpdateHasChildren();
            }
        }
        /// <summary>
        /// Swaps the activity's block (itself plus all descendants) with the block directly above
        /// it. For example, for [P, p1, Q] where p1 is P's child, moving Q finds P at index 0 with
        /// one descendant, and the list becomes [Q, P, p1]. Only the Activities order changes;
        /// Children lists are untouched.
        /// </summary>
        public void MoveActUp(ActivityViewModel activityToMove)
        {
            int indexOfSelected = Activities.IndexOf(activityToMove);
            int count = CountChildrenRecursive(activityToMove);
            int targetIndex = -1;
            // For a child, searches upward for the nearest row that is another child of the same
            // parent. MoveActivityUp's enable check makes sure such a sibling exists above.
            if(activityToMove.Parent != null)
            {
                targetIndex = indexOfSelected;

                var isFounded = false;
                while (!isFounded && targetIndex > 0)
                {
                    targetIndex--;

                    foreach (var child in activityToMove.Parent.Children)
                    {
                        if (child == Activities[targetIndex] && child != activityToMove)
                        {
                            isFounded = true;
                        }
                    }
                }
            }
            else
            {
                // For a top-level activity, the row above may be a descendant of the previous
                // top-level activity, so the code climbs to that row's root and uses the root's
                // index as the target.
                var lastActivity = Activities[indexOfSelected - 1];
                var tempParent = lastActivity.Parent;
                while (tempParent != null)
                {
                    lastActivity = tempParent;
                    tempParent = tempParent.Parent;
                }

                targetIndex = Activities.IndexOf(lastActivity);
            }

            // An activity not found in Activities takes the child branch with targetIndex -1, and
            // nothing moves.
            if (targetIndex < 0)
            {
                return;
            }

            int lastCount = CountChildrenRecursive(Activities[targetIndex]);
            // A snapshot is needed because the loops below overwrite Activities while still
            // reading the old positions.
            List<ActivityViewModel> liste = Activities.ToList();
            for (int i = 0; i < count + 1; i++)
            {
                // First writes the moving block at the target index, then the displaced block
                // right after it. The two blocks are adjacent, so together they fill exactly the
                // rows they occupied before.
                Activities[targetIndex + i] = liste[indexOfSelected + i];
            }
            for (int i = 0; i < lastCount + 1; i++)
            {
                Activities[targetIndex + count + 1 + i] = liste[targetIndex + i];
            }
        }
        /// <summary>
        /// Swaps the activity's block with the block that starts right after its subtree. For
        /// example, for [A, B, b1], moving A gives indexOfDown = 1 and nextCount = 1, so A is
        /// written to index 2 and B, b1 to indexes 0 and 1, giving [B, b1, A].
        /// </summary>
        public void MoveActDown(ActivityViewModel activityToMove)
        {
            int indexOfSelected = Activities.IndexOf(activityToMove);
            int count = CountChildrenRecursive(activityToMove);
            int indexOfDown = count + 1 + indexOfSelected;
            // Returns without change when the subtree already ends at the last row.
            if (indexOfDown >= Activities.Count)
            {
                return;
            }
            int nextCount = CountChildrenRecursive(Activities[indexOfDown]);
            List<ActivityViewModel> liste = Activities.ToList();
            for (int i = 0; i < count + 1; i++)
            {
                Activities[indexOfSelected + nextCount + 1 + i] = liste[indexOfSelected + i];
            }
            for (int i = 0; i < nextCount + 1; i++)
            {
                Activities[indexOfSelected + i] = liste[indexOfDown + i];
            }
        }
        /// <summary>
        /// Returns the number of descendants, not counting the activity itself. For example, A with
        /// children B and C, where B has child D, gives 2 + 1 + 0 + 0 = 3.
        /// </summary>
        public int CountChildrenRecursive(ActivityViewModel activityToMove)
        {
            int count = 0;
            count += activityToMove.Children.Count;
            if (activityToMove.Children.Count > 0)
            {
                foreach (var child in activityToMove.Children)
                {
                    count += CountChildrenRecursive(child);
                }
            }
            return count;
        }

        /// <summary>
        /// Only raises the notification; the DateLines getter rebuilds the lines when it is read.
        /// </summary>
        public void RefreshDateLines()
        {
            OnPropertyChanged("DateLines");
        }
        /// <summary>
        /// The central layout pass. It resizes every period bar, rebuilds the day and month labels,
        /// moves and resizes the cursor, notifies the bound properties, refreshes each activity's
        /// info, and updates the enabled state of the shared menus.
        /// </summary>
        public void RefreshBarSizesAndPositions()
        {
            List<PeriodViewModel> periods = Activities.SelectMany(x => x.Periods).ToList();
            // With no periods at all, it resets padding and zoom, clears the labels, zeroes the
            // cursor and notifies. It returns before FirstDate and LastDate are used, and in this
            // case the later RefreshInfo and RefreshMenuItems calls are skipped.
            if (periods?.Count < 1)
            {
                FirstDateOffset = 0;
                LastDateOffset = 0;
                ZoomLevel = 0;
                PeriodDayLabels.Clear();
                PeriodMonthLabels.Clear();
                DateLines.Clear();
                AnimationLine.Height = 0;
                AnimationLine.TotalWidth = 0;
                OnPropertyChanged("PeriodDayLabels");
                OnPropertyChanged("PeriodMonthLabels");
                OnPropertyChanged("DateLines");
                OnPropertyChanged("AnimationLine");
                OnPropertyChanged("Activities");
                OnPropertyChanged("SaveAviEnabled");
                return;
            }
            foreach (PeriodViewModel period in periods)
            {
                // Every period gets the same total width and date range, so bar positions are
                // directly comparable across rows.
                period.RefreshSizeAndPosition(PeriodContainerWidth + ZoomLevel, FirstDate, LastDate);
            }
            // Cleared through the field so no setter runs; the change is announced once at the
            // end.
            _periodDayLabels.Clear();
            double totalDays = (LastDate - FirstDate).TotalDays + 1;
            // One label per day. For example, 300 px over 10 days gives 30 px per day, so every
            // label after the first is shown. 40 days gives 7.5 px, which grows to 22.5 px after
            // two additions, so minVisibleLabels is 3 and only every third day gets a label.
            for (double offset = 0; offset < totalDays; offset++)
            {
                int minVisibleLabels = 1;
                double onePeriodLabelWidth = (PeriodContainerWidth + ZoomLevel) * (1 / totalDays);
                double onePeriodLabelWidthTemp = onePeriodLabelWidth <= double.Epsilon ? 0 : onePeriodLabelWidth;
                while (onePeriodLabelWidthTemp > 0 && onePeriodLabelWidth < 18)
                {
                    minVisibleLabels++;
                    onePeriodLabelWidth += onePeriodLabelWidthTemp;
                }
                // Shifting left by half the label width centres each label on its day boundary; a
                // single-day range keeps margin 0.
                double marginOffset = totalDays == 1 ? 0 : onePeriodLabelWidth / 2.0;
                _periodDayLabels.Add(new PeriodLabelViewModel
                {
                    Date = FirstDate.AddDays(offset),
                    Width = onePeriodLabelWidth,
                    Margin = new Thickness((PeriodContainerWidth + ZoomLevel) * (offset / totalDays) - marginOffset, 0, 0, 0),
                    IsVisible = (totalDays == 1 || offset > 0) && Convert.ToInt32(offset) % minVisibleLabels == 0
                });
            }
            // Month labels depend on the same FirstDate, LastDate and width, so they are rebuilt
            // in the same pass.
            RecalculatePeriodMonthLabels();
            AnimationLine.FirstDate = FirstDate;
            AnimationLine.LastDate = LastDate;
            // A TotalWidth of 0 means no previous layout, so the cursor starts at FirstDate. After
            // that, CurrentDate is kept while it stays within the range.
            if (AnimationLine.TotalWidth == 0)
            {
                AnimationLine.CurrentDate = FirstDate;
            }
            else if (AnimationLine.CurrentDate < FirstDate || AnimationLine.CurrentDate > LastDate)
            {
                TimeSpan diffFirst = FirstDate - AnimationLine.CurrentDate;
                TimeSpan diffLast = AnimationLine.CurrentDate - LastDate;
                if (diffFirst <= diffLast)
                {
                    AnimationLine.CurrentDate = FirstDate;
                }
                else
                {
                    AnimationLine.CurrentDate = LastDate;
                }
            }
            // Must come after the TotalWidth == 0 check; setting the width first would hide the
            // first-layout case.
            AnimationLine.TotalWidth = PeriodContainerWidth + ZoomLevel;
            // Height is 30 px per row and counts every activity, visible or not.
            AnimationLine.Height = Activities.Count * 30;
            OnPropertyChanged("PeriodDayLabels");
            OnPropertyChanged("PeriodMonthLabels");
            OnPropertyChanged("DateLines");
            OnPropertyChanged("Activities");
            OnPropertyChanged("SaveAviEnabled");
            foreach(ActivityViewModel model in Activities)
            {
                model.RefreshInfo();
            }
            // Runs last so each menu item sees the final collections when it refreshes its state.
            RefreshMenuItems();
        }
        /// <summary>
        /// Refreshes only the menus held in MenuPoints; the separate menu instances that
        /// GetPeriodMenuPoint gives each period are not reached here.
        /// </summary>
        public void RefreshMenuItems()
        {
            foreach(MenuPointViewModel menuPoint in MenuPoints)
            {
                foreach(MenuItemViewModel menuItem in menuPoint.MenuItems)
                {
                    menuItem.RefreshProperties();
                }
            }
        }
        /// <summary>
        /// The host sends a time as seconds since the Unix epoch; for example, 86400 sets the
        /// cursor one day after the epoch. The host is then told that progress has finished.
        /// </summary>
        public void SetCurrentAnimationDate(double date)
        {
            AnimationLine.CurrentDate = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(date);
            _model.SendMessageAboutProgressFinished();
        }
        /// <summary>
        /// Returns an empty string for an empty list. Otherwise it builds the node tree from
        /// top-level activities only, copies the name list as user types, sets each array count
        /// from its length, and serializes with XmlSerializer. templateSave empties every period's
        /// Filter.
        /// </summary>
        public String ConvertActivitiesToAnimationData(bool templateSave)
        {
            if (Activities == null || Activities.Count < 1)
            {
                return "";
            }
            ConstructionAnimation animation = new ConstructionAnimation
            {
                Nodes = new ConstructionAnimationNodeArray
                {
                    Nodes = new List<ConstructionAnimationNode>().ToArray()
                },
                UserTypes = new ConstructionAnimationTypes
                {
                    Items = new ConstructionAnimationTypeArray
                    {
                        Count = 0,
                        Types = new List<ConstructionAnimationType>().ToArray()
                    }
                },
                SessionId = _sessionId,
                Duration = Duration
            };

            foreach (ActivityViewModel activity in Activities)
            {
                // Children are skipped here because ConvertActivityToAnimationNode includes them
                // recursively; adding them here too would duplicate them.
                if (activity.Parent != null)
                {
                    continue;
                }
                animation.Nodes.Nodes = animation.Nodes.Nodes.Append(ConvertActivityToAnimationNode(activity, templateSave)).ToArray();
            }
            // The count is set only after all nodes are appended, so it always matches the array
            // length.
            animation.Nodes.Count = animation.Nodes.Nodes.Length;
            foreach (string name in PredefinedActivityNames)
            {
                animation.UserTypes.Items.Types = animation.UserTypes.Items.Types.Append(new ConstructionAnimationType
                {
                    Name = name
                }).ToArray();
            }
            animation.UserTypes.Items.Count = animation.UserTypes.Items.Types.Length;
            // A StringWriter reports UTF-16 as its encoding, so the returned XML declares that
            // encoding.
            using (var stringwriter = new System.IO.StringWriter())
            {
                var serializer = new XmlSerializer(typeof(ConstructionAnimation));
                serializer.Serialize(stringwriter, animation);
                return stringwriter.ToString();
            }
        }
        /// <summary>
        /// Searches the flat list, which includes children, for the remembered Guid. It selects the
        /// match only when it is not already selected, so no selection event is raised needlessly.
        /// </summary>
        public void ReselectActivity()
        {
            if (Activities == null)
            {
                return;
            }
            ActivityViewModel activity = Activities.FirstOrDefault(x => x.Guid == _selectedActivityGuid);
            if (activity == null)
            {
                return;
            }
            if (activity.IsSelected)
            {
                return;
            }
            activity.SelectActivity();
        }
        /// <summary>
        /// Same lookup for the remembered period across all activities' periods; after
        /// OnSelectionChanged sets the Guid to an empty string, only a period whose Guid is also
        /// empty would match.
        /// </summary>
        public void ReselectPeriod()
        {
            if (Activities == null)
            {
                return;
            }
            IEnumerable<PeriodViewModel> periods = Activities.SelectMany(x => x.Periods);
            if (periods == null)
            {
                return;
            }

            var pe = periods.FirstOrDefault(x => x.Guid == _selectedPeriodGuid);
            if (pe == null)
            {
                return;
            }
            if (pe.IsSelected)
            {
                return;
            }
            pe.SelectPeriod();
        }

        /// <summary>
        /// Groups each day of the range by the first of its month. Each label's width is the number
        /// of days that month has in the range times the day width, and its margin is the number of
        /// days before it. For example, 440 px over 22 days (12 days of one month, 10 of the next)
        /// gives 20 px per day: labels of 240 px at 0 and 200 px at 240.
        /// </summary>
        protected void RecalculatePeriodMonthLabels()
        {
            PeriodMonthLabels.Clear();
            int totalDays = Convert.ToInt32((LastDate - FirstDate).TotalDays + 1);
            double onePeriodLabelWidth = (PeriodContainerWidth + ZoomLevel) * (1 / (double)totalDays);
            List<IGrouping<DateTime, DateTime>> months = Enumerable.Range(0, totalDays)
                .Select(x => FirstDate.AddDays(x))
                .ToList()
                .GroupBy(x => new DateTime(x.Year, x.Month, 1)).ToList();
            int currentMonthIndex = 0;
            for (int i = 0; i < months.Count; i++)
            {
                IGrouping<DateTime, DateTime> month = months[i];
                int count = month.Count();
                double width = count * onePeriodLabelWidth;
                PeriodMonthLabels.Add(new PeriodLabelViewModel
                {
                    Date = month.Key,
                    IsVisible = width >= 70,
                    Margin = new Thickness(currentMonthIndex * onePeriodLabelWidth, 0, 0, 0),
                    Width = width
                });
                currentMonthIndex += count;
            }
        }
        /// <summary>
        /// Handles every activity's PeriodDateChanged event; the host is notified before the layout
        /// pass runs.
        /// </summary>
        private void OnPeriodDateChanged()
        {
            _model.SendMessageAboutChange();
            RefreshBarSizesAndPositions();
        }
        /// <summary>
        /// Builds a ConstructionAnimationNode and sends it through ConvertAnimationNodeToActivity,
        /// so default activities get exactly the same wiring and period links as loaded ones.
        /// </summary>
        private void AddDefaultActivityWithName(string name, double additionalDays)
        {
            DateTime addedDate = DateTime.Now;
            // The seconds include the current time of day, not midnight;
            // ConvertActivityToAnimationNode later truncates to .Date when serializing.
            ulong seconds = Convert.ToUInt64((addedDate.AddDays(additionalDays) - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
            ConstructionAnimationNode node = new ConstructionAnimationNode
            {
                Description = "",
                Guid = new string(Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Take(22).ToArray()),
                Nodes = new ConstructionAnimationNodeArray
                {
                    Nodes = new List<ConstructionAnimationNode>().ToArray(),
                    Count = 0
                },
                Periods = new ConstructionAnimationPeriodArray
                {
                    Periods = new ConstructionAnimationPeriod[1] {
                        new ConstructionAnimationPeriod {
                            Guid = new string(Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Take(22).ToArray()),
                            StartDate = seconds,
                            EndDate = seconds,
                            Name = "",
                            Color = -1,
                            ColorRgb = -1,
                            Description = "",
                            Filter = "",
                            Phase = 0
                        }
                    },
                    Count = 1
                },
                Name = name
            };
            Activities.Add(ConvertAnimationNodeToActivity(node, null));
        }
        /// <summary>
        /// Pre-order traversal: the activity first, then each child subtree in Children order.
        /// </summary>
        private void AddActivityAndChildren(ActivityViewModel activity)
        {
            Activities.Add(activity);
            if (activity.Children == null || activity.Children.Count < 1)
            {
                return;
            }
            foreach (ActivityViewModel child in activity.Children)
            {
                AddActivityAndChildren(child);
            }
        }
        /// <summary>
        /// After a confirmation, shifts every period of every row below the sender in the flat list
        /// by e.TimeDifference; this includes rows outside the sender's own subtree. No prompt
        /// appears when the sender is missing or is the last row.
        /// </summary>
        private void MoveLaterActivityDates(object sender, MoveLaterActivityDatesEventArgs e)
        {
            ActivityViewModel activity = sender as ActivityViewModel;
            if (activity == null)
            {
                return;
            }
            if (Activities == null || Activities.Count < 1)
            {
                return;
            }
            int activityIndex = Activities.IndexOf(activity);
            if (activityIndex == -1)
            {
                return;
            }
            if (activityIndex + 1 >= Activities.Count)
            {
                return;
            }
            MessageBoxResult result = MessageBox.Show(
                DialogResources.GetDialogString(11350),
                "",
                MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            for (int i = activityIndex + 1; i < Activities.Count; i++)
            {
                foreach (PeriodViewModel period in Activities[i].Periods)
                {
                    period.Start += e.TimeDifference;
                    period.End += e.TimeDifference;
                }
            }
            RefreshBarSizesAndPositions();
        }
        /// <summary>
        /// Recursively mirrors ConvertAnimationNodeToActivity. Each period's Start and End are cut
        /// to midnight and stored as whole seconds since the Unix epoch; for example, one day after
        /// the epoch at 15:00 becomes 86400.
        /// </summary>
        private ConstructionAnimationNode ConvertActivityToAnimationNode(ActivityViewModel activity, bool templateSave)
        {
            ConstructionAnimationNode node = new ConstructionAnimationNode
            {
                Guid = activity.Guid,
                Name = activity.Name,
                Description = activity.Description,
                Periods = new ConstructionAnimationPeriodArray
                {
                    Periods = new List<ConstructionAnimationPeriod>().ToArray()
                },
                Nodes = new ConstructionAnimationNodeArray
                {
                    Nodes = new List<ConstructionAnimationNode>().ToArray()
                }
            };
            foreach (PeriodViewModel period in activity.Periods)
            {
                node.Periods.Periods = node.Periods.Periods.Append(new ConstructionAnimationPeriod
                {
                    Guid = period.Guid,
                    Name = period.Name,
                    Description = period.Description,
                    StartDate = Convert.ToUInt64((period.Start.Date - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds),
                    EndDate = Convert.ToUInt64((period.End.Date - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds),
                    Color = period.PeriodColor.ALColor,
                    ColorRgb = period.PeriodColor.RGBValue,
                    Filter = templateSave ? "" : period.Filter,
                    Phase = period.Phase
                }).ToArray();
            }
            node.Periods.Count = node.Periods.Periods.Length;
            // Children are emitted in Children order, which can differ from their order in
            // Activities after moves.
            foreach (ActivityViewModel child in activity.Children)
            {
                node.Nodes.Nodes = node.Nodes.Nodes.Append(ConvertActivityToAnimationNode(child, templateSave)).ToArray();
            }
            node.Nodes.Count = node.Nodes.Nodes.Length;
            return node;
        }
        /// <summary>
        /// Marks only the sender as selected and name-focused. Selecting the activity that is
        /// already remembered stops here and keeps its period selection; switching to another
        /// activity deselects every period and clears the remembered period Guid.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            ActivityViewModel selectedActivity = sender as ActivityViewModel;
            if (selectedActivity == null)
            {
                return;
            }
            foreach (ActivityViewModel activity in Activities)
            {
                activity.IsSelected = activity == selectedActivity;
                activity.IsNameFocused = activity == selectedActivity;
            }
            if(_selectedActivityGuid == selectedActivity.Guid)
            {
                return;
            }
            _selectedActivityGuid = selectedActivity.Guid;
            foreach(PeriodViewModel period in Activities.SelectMany(x => x.Periods))
            {
                period.IsSelected = false;
            }
            _selectedPeriodGuid = "";
            RefreshMenuItems();
        }
        /// <summary>
        /// Adds a new, unseen name and re-sorts it into a fresh collection. The notification is
        /// raised by hand because the property setter raises none.
        /// </summary>
        private void OnNewNameWasEntered(object a, string enteredName)
        {
            if (PredefinedActivityNames.Any(x => x == enteredName))
            {
                return;
            }
            PredefinedActivityNames.Add(enteredName);
            PredefinedActivityNames = new ObservableCollection<string>(PredefinedActivityNames.OrderBy(x => x));
            OnPropertyChanged("PredefinedActivityNames");
        }
        /// <summary>
        /// Allows only one selected period across all activities and leaves activity selection
        /// alone. It refreshes the menus, remembers the Guid, then reports the selection to the
        /// host.
        /// </summary>
        private void OnPeriodSelectionChanged(object sender, EventArgs e)
        {
            PeriodViewModel selectedPeriod = sender as PeriodViewModel;
            if (selectedPeriod == null)
            {
                return;
            }
            List<PeriodViewModel> periods = Activities.SelectMany(x => x.Periods).ToList();
            foreach(PeriodViewModel model in periods)
            {
                model.IsSelected = model == selectedPeriod;
            }
            RefreshMenuItems();
            _selectedPeriodGuid = selectedPeriod.Guid;
            _model.SendMessageAboutPeriodSelection(selectedPeriod.Guid);
        }
        /// <summary>
        /// Converts one node and, recursively, its children, giving each child this activity as
        /// Parent. Every activity created in this class subscribes to the same four handlers.
        /// </summary>
        private ActivityViewModel ConvertAnimationNodeToActivity(ConstructionAnimationNode node, ActivityViewModel parent)
        {
            ActivityViewModel activity = new ActivityViewModel(_colorTablesXmlLocation)
            {
                Name = node.Name,
                Guid = node.Guid,
                Description = node.Description,
                Parent = parent,
                IsSelected = false,
                IsNameFocused = false,
                Periods = new ObservableCollection<PeriodViewModel>(),
                Children = new List<ActivityViewModel>(),
                BuildingAnimationViewModel = this,
                IsWeekendExcluded = IsWeekendExcluded
            };
            activity.ActivityWasSelected += OnSelectionChanged;
            activity.NewNameWasEntered += OnNewNameWasEntered;
            activity.PeriodDateChanged += (senderActivity, dateChangeArgs) => OnPeriodDateChanged();
            activity.MoveLaterActivityDates += MoveLaterActivityDates;
            // Periods are read only when Count is positive and the array exists; a zero Count
            // gives an activity with no periods.
            if (node.Periods != null && node.Periods.Count > 0 && node.Periods.Periods != null)
            {
                for (int i = 0; i < node.Periods.Periods.Length; i++)
                {
                    ConstructionAnimationPeriod period = node.Periods.Periods[i];
                    PeriodViewModel vmPeriod = new PeriodViewModel(GetPeriodMenuPoint())
                    {
                        Guid = period.Guid,
                        Name = period.Name,
                        Description = period.Description,
                        IsSelected = false,
                        Start = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(period.StartDate),
                        End = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(period.EndDate),
                        StartDateIsChanging = false,
                        EndDateIsChanging = false,
                        BarWidth = 0,
                        BarMargin = new Thickness(),
                        MoveFromDate = null,
                        Phase = period.Phase,
                        Filter = period.Filter,
                        PeriodColor = new PeriodColorViewModel
                        {
                            ALColor = period.Color,
                            RGBValue = period.ColorRgb
                        }
                    };
                    vmPeriod.PeriodWasSelected += OnPeriodSelectionChanged;
                    activity.Periods.Add(vmPeriod);
                }
                // Links are set after all periods are added, following array order: the first has
                // no Previous and the last has no Next.
                for(int i = 0; i < activity.Periods.Count; i++)
                {
                    if(i > 0)
                    {
                        activity.Periods[i].Previous = activity.Periods[i - 1];
                    }
                    else
                    {
                        activity.Periods[i].Previous = null;
                    }
                    if (i < activity.Periods.Count - 1)
                    {
                        activity.Periods[i].Next = activity.Periods[i + 1];
                    }
                    else
                    {
                        activity.Periods[i].Next = null;
                    }
                }
            }
            // Leaf nodes return here; the same Count-and-array check as for periods applies.
            if (node.Nodes == null || node.Nodes.Count < 1 || node.Nodes.Nodes == null)
            {
                return activity;
            }
            foreach (ConstructionAnimationNode childNode in node.Nodes.Nodes)
            {
                activity.Children.Add(ConvertAnimationNodeToActivity(childNode, activity));
            }
            return activity;
        }
        /// <summary>
        /// Builds a new menu on each call; each period gets its own instance that points to the
        /// shared commands. Passing false leaves out the four item-selection entries, as
        /// CreateMenuPoints does for the main menu.
        /// </summary>
        private MenuPointViewModel GetPeriodMenuPoint(bool withItemSelectionCommands = true)
        {
            MenuPointViewModel periodMenuPoint = new MenuPointViewModel
            {
                Name = DialogResources.GetDialogString(723),
                MenuItems = new ObservableCollection<MenuItemViewModel>
                {
                    new MenuItemViewModel
                    {
                        Name = DialogResources.GetDialogString(11318),
                        Command = InsertPeriodCommand,
                        TooltipForEnabledControl = DialogResources.GetDialogString(11319),
                        TooltipForDisabledControl = DialogResources.GetDialogString(11315)
                    },
                    new MenuItemViewModel
                    {
                        Name = DialogResources.GetDialogString(11320),
                        Command = InsertPeriodAfterCommand,
                        TooltipForEnabledControl = DialogResources.GetDialogString(11322),
                        TooltipForDisabledControl = DialogResources.GetDialogString(11323)
                    },
                    new MenuItemViewModel
                    {
                        Name = DialogResources.GetDialogString(11321),
                        Command = InsertPeriodBeforeCommand,
                        TooltipForEnabledControl = DialogResources.GetDialogString(11324),
                        TooltipForDisabledControl = DialogResources.GetDialogString(11325)
                    },
                    new MenuItemViewModel
                    {
                        Name = DialogResources.GetDialogString(11326),
                        Command = SplitPeriodCommand,
                        TooltipForEnabledControl = DialogResources.GetDialogString(11327),
                        TooltipForDisabledControl = DialogResources.GetDialogString(11328)
                    },
                    new MenuItemViewModel
                    {
                        Name = DialogResources.GetDialogString(11329),
                        Command = DeletePeriodCommand,
                        TooltipForEnabledControl = DialogResources.GetDialogString(11330),
                        TooltipForDisabledControl = DialogResources.GetDialogString(11331)
                    }
                }
            };
            if (withItemSelectionCommands)
            {
                // Concat yields a sequence, so a new collection is built that holds the five
                // period entries followed by the item-selection entries.
                periodMenuPoint.MenuItems = new ObservableCollection<MenuItemViewModel>(periodMenuPoint.MenuItems.Concat(GetItemSelectionMenuItems()));
            }
            return periodMenuPoint;
        }
        /// <summary>
        /// Returns new items on each call, so the period menus and the separate main-menu entry
        /// never share MenuItemViewModel objects.
        /// </summary>
        private ObservableCollection<MenuItemViewModel> GetItemSelectionMenuItems()
        {
            return new ObservableCollection<MenuItemViewModel>
            {
                new MenuItemViewModel
                {
                    Name = DialogResources.GetDialogString(11332),
                    Command = AddFilterToPeriodCommand,
                    TooltipForEnabledControl = DialogResources.GetDialogString(11333),
                    TooltipForDisabledControl = DialogResources.GetDialogString(11334)
                },
                new MenuItemViewModel
                {
                    Name = DialogResources.GetDialogString(11335),
                    Command = AddItemsToPeriodCommand,
                    TooltipForEnabledControl = DialogResources.GetDialogString(11336),
                    TooltipForDisabledControl = DialogResources.GetDialogString(11334)
                },
                new MenuItemViewModel
                {
                    Name = DialogResources.GetDialogString(11337),
                    Command = RemoveItemsFromPeriodCommand,
                    TooltipForEnabledControl = DialogResources.GetDialogString(11338),
                    TooltipForDisabledControl = DialogResources.GetDialogString(11334)
                },
                new MenuItemViewModel   
                {
                    Name = DialogResources.GetDialogString(11441),
                    Command = ResetPeriodCommand,
                    TooltipForEnabledControl = DialogResources.GetDialogString(11442),
                    TooltipForDisabledControl = DialogResources.GetDialogString(11443)
                }
            };
        }
        /// <summary>
        /// Builds four top-level menus: export, template and close; the activity commands; the
        /// period commands without item selection; and a menu holding only the item-selection
        /// commands. Items whose command has no enable condition get an empty disabled tooltip.
        /// </summary>
        private void CreateMenuPoints()
        {
            MenuPoints = new ObservableCollection<MenuPointViewModel>
            {
                new MenuPointViewModel
                {
                    Name = DialogResources.GetDialogString(5136),
                    MenuItems = new ObservableCollection<MenuItemViewModel>
                    {
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(11305),
                            Command = ExportToXlsCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(11306),
                            TooltipForDisabledControl = DialogResources.GetDialogString(11307)
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(12175),
                            Command = LoadTemplateCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(12177),
                            TooltipForDisabledControl = DialogResources.GetDialogString(11307)
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(12174),
                            Command = SaveTemplateCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(12178),
                            TooltipForDisabledControl = DialogResources.GetDialogString(11307)
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(1157),
                            Command = ClosePanelCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(11308),
                            TooltipForDisabledControl = ""
                        }
                    }
                },
                new MenuPointViewModel
                {
                    Name = DialogResources.GetDialogString(11303),
                    MenuItems = new ObservableCollection<MenuItemViewModel>
                    {
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(11309),
                            Command = InsertActivityBelowCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(11312),
                            TooltipForDisabledControl = ""
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(11310),
                            Command = InsertActivityAboveCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(11313),
                            TooltipForDisabledControl = ""
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(11311),
                            Command = InsertSubActivityCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(11314),
                            TooltipForDisabledControl = DialogResources.GetDialogString(11315)
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(11316),
                            Command = DeleteActivityCommand,
                            TooltipForEnabledControl = DialogResources.GetDialogString(11317),
                            TooltipForDisabledControl = DialogResources.GetDialogString(11315)
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(12166),
                            Command = MoveActivityUp,
                            TooltipForEnabledControl = DialogResources.GetDialogString(12168),
                            TooltipForDisabledControl = DialogResources.GetDialogString(12170)
                        },
                        new MenuItemViewModel
                        {
                            Name = DialogResources.GetDialogString(12167),
                            Command = MoveActivityDown,
                            TooltipForEnabledControl = DialogResources.GetDialogString(12169),
                            TooltipForDisabledControl = DialogResources.GetDialogString(12170)
                        }
                    }
                },
                GetPeriodMenuPoint(false),
                new MenuPointViewModel
                {
                    Name = DialogResources.GetDialogString(11415),
                    MenuItems = GetItemSelectionMenuItems()
                }
            };
        }
        /// <summary>
        /// Clears the date-changing flags on the cursor and on every period and resets
        /// MoveFromDate; the list is a snapshot taken before the loop.
        /// </summary>
        internal void FinishDateChanges()
        {
            AnimationLine.DateIsChanging = false;
            foreach (PeriodViewModel period in Activities.SelectMany(x => x.Periods).ToList())
            {
                period.StartDateIsChanging = false;
                period.EndDateIsChanging = false;
                period.MoveFromDate = null;
            }
        }
        /// <summary>
        /// Ignores unknown names. Activities using the removed name are renamed to the first
        /// remaining name, or to null when none is left. The notification is raised even though the
        /// collection instance has not changed.
        /// </summary>
        internal void RemovePredefinedName(string name)
        {
            if (!PredefinedActivityNames.Any(x => x == name))
            {
                return;
            }
            PredefinedActivityNames.Remove(name);
            foreach (ActivityViewModel ac in Activities)
            {
                if (ac.Name != name)
                {
                    continue;
                }
                ac.Name = PredefinedActivityNames.Count > 0 ? PredefinedActivityNames[0] : null;
            }
            OnPropertyChanged("PredefinedActivityNames");
        }
        /// <summary>
        /// Copies the new flag to every activity in the flat list, then runs a full layout pass.
        /// </summary>
        private void UpdateActivitiesWeekendExclusion()
        {
            foreach(ActivityViewModel activity in Activities)
            {
                activity.IsWeekendExcluded = _isWeekendExcluded;
            }
            RefreshBarSizesAndPositions();
        }

        #endregion Methods
        #region Functions

        /// <summary>
        /// The internal Send* methods forward to _model unchanged, for callers outside this class;
        /// they need the public constructor to have created _model.
        /// </summary>
        internal void SendMessageAboutChange()
        {
            _model.SendMessageAboutChange();
        }
        
        internal void SendMessageAboutPlayAnimation(ulong time)
        {
            _model.SendMessageAboutPlayAnimation(time);
        }

        internal void SendMessageAboutStopAnimation()
        {
            _model.SendMessageAboutStopAnimation();
        }

        internal void SendMessageAboutSaveToAvi(string filePath)
        {
            _model.SendMessageAboutSaveToAvi(filePath);
        }

        internal void SendMessageAboutPauseAnimation()
        {
            _model.SendMessageAboutPauseAnimation();
        }

        /// <summary>
        /// With activities present, moves the cursor to the earliest real period start (FirstDate
        /// plus FirstDateOffset cancels the padding) even when the animation is already stopped.
        /// The status is then set to Stopped only if it was something else.
        /// </summary>
        internal void StopCurrentAnimation()
        {
            if (Activities?.Count > 0)
            {
                AnimationLine.CurrentDate = FirstDate.AddDays(FirstDateOffset);
            }

            if (AnimationStatus == AnimationStatus.Stopped)
            {
                return;
            }

            AnimationStatus = AnimationStatus.Stopped;
        }
        #endregion Functions
    }
}
