/*
 * One row of the animation panel: an activity with its dated periods and its sub-activities.
 * Rows of a tree are kept flat in BuildingAnimationViewModel.Activities; Parent and Children join
 * them. A parent's dates span those of all its descendants, and its group line is drawn across
 * them. Editing the duration (calendar or working days) moves the end of the last period and lets
 * the panel move the later activities by the same amount; the colour button sets the colour of the
 * selected period (or of all periods) through the colour dialog.
 */
using ElnoDor;
using SolbeRex.Dialogs.BuildingAnimation.ViewModel.EventArguments;
using SolbeRex.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    /// <summary>
    /// Rows share no state; a row reaches the panel only through BuildingAnimationViewModel, which
    /// stays null until assigned, so every panel call below is null-guarded.
    /// </summary>
    public class ActivityViewModel : BaseViewModel
    {
        /// <summary>
        /// When null or empty, ChangePeriodColor returns without showing the colour dialog.
        /// </summary>
        private readonly string _colorTablesXmlLocation;
        private string _name;
        private bool _isSelected;
        private bool _isNameFocused;
        private bool _isExpanded;
        /// <summary>
        /// Starts true, and a parent's ShowChildren overwrites it whenever the parent's visibility
        /// or expansion changes.
        /// </summary>
        private bool _isActivityVisible;
        private bool _isWeekendExcluded;
        private List<ActivityViewModel> _children;
        private ObservableCollection<PeriodViewModel> _periods;
        private ActivityGroupMarkerViewModel _activityGroupMarker;

        public event EventHandler ActivityWasSelected;
        public event EventHandler<string> NewNameWasEntered;
        public event EventHandler PeriodDateChanged;
        /// <summary>
        /// Raised only by SetLastPeriodEnd, carrying the signed shift of the last period's end.
        /// </summary>
        public event EventHandler<MoveLaterActivityDatesEventArgs> MoveLaterActivityDates;

        public ActivityViewModel(string colorTablesXmlLocation)
        {
            _colorTablesXmlLocation = colorTablesXmlLocation;
            _isExpanded = true;
            _isActivityVisible = true;
            // 16 GUID bytes encode to 24 base64 characters that end in "=="; taking 22 drops that
            // padding.
            Guid = new string(Convert.ToBase64String(System.Guid.NewGuid().ToByteArray()).Take(22).ToArray());
            Description = "";
            _activityGroupMarker = new ActivityGroupMarkerViewModel();
            ChangeColorCommand = new DelegateCommand(_ => ChangePeriodColor());
        }

        public string Guid { get; set; }
        public string Description { get; set; }
        public ActivityViewModel Parent { get; set; }
        public BuildingAnimationViewModel BuildingAnimationViewModel { get; set; }
        public DelegateCommand ChangeColorCommand { get; set; }

        public string Name
        {
            get => _name;
            set
            {
                // An equal name returns early, so the panel gets no change message for it.
                if (_name == value)
                    return;
                _name = value;
                OnPropertyChanged(nameof(Name));
                // An empty or null name still notifies and reaches SendMessageAboutChange; only
                // the event is skipped.
                if (!string.IsNullOrEmpty(value))
                    NewNameWasEntered?.Invoke(this, value);
                BuildingAnimationViewModel?.SendMessageAboutChange();
            }
        }

        public List<ActivityViewModel> Children
        {
            // Created on first read, so Children is never null when read through the property.
            get => _children ?? (_children = new List<ActivityViewModel>());
            set => _children = value;
        }

        public ObservableCollection<PeriodViewModel> Periods
        {
            get => _periods ?? (_periods = new ObservableCollection<PeriodViewModel>());
            // Only assignment notifies; the lazy creation in the getter does not.
            set { _periods = value; OnPropertyChanged(nameof(Periods)); }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set { if (_isSelected == value) return; _isSelected = value; OnPropertyChanged(nameof(IsSelected)); }
        }

        public bool IsNameFocused
        {
            get => _isNameFocused;
            set { if (_isNameFocused == value) return; _isNameFocused = value; OnPropertyChanged(nameof(IsNameFocused)); }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
                // Each child whose value changes recurses through its own ShowChildren; a child
                // already at the new value returns early and its subtree is not visited.
                ShowChildren();
                BuildingAnimationViewModel?.RefreshBarSizesAndPositions();
            }
        }

        public bool IsActivityVisible
        {
            get => _isActivityVisible;
            set
            {
                if (_isActivityVisible == value)
                    return;
                _isActivityVisible = value;
                OnPropertyChanged(nameof(IsActivityVisible));
                ShowChildren();
            }
        }

        public bool IsWeekendExcluded
        {
            get => _isWeekendExcluded;
            set { if (_isWeekendExcluded == value) return; _isWeekendExcluded = value; OnPropertyChanged(nameof(IsWeekendExcluded)); }
        }

        /// <summary>
        /// Children is a plain List, so bindings learn of a change only through UpdateHasChildren.
        /// </summary>
        public bool HasChildren => Children.Count > 0;

        /// <summary>
        /// 12 units per level: a level-2 row is indented 24.
        /// </summary>
        public Thickness NameIndent => new Thickness(Level * 12, 0, 0, 0);

        /// <summary>
        /// Walks the Parent chain on every read; a row with no Parent is level 0.
        /// </summary>
        public int Level => Parent == null ? 0 : Parent.Level + 1;

        public ActivityGroupMarkerViewModel ActivityGroupMarker
        {
            get => _activityGroupMarker;
            set { _activityGroupMarker = value; OnPropertyChanged(nameof(ActivityGroupMarker)); }
        }

        /// <summary>
        /// Includes all descendants' periods; with none anywhere it falls back to today's date, and
        /// so does LastPeriodEnd, giving a Duration of 1.
        /// </summary>
        public DateTime FirstPeriodStart => AllPeriods.Select(p => p.Start).DefaultIfEmpty(DateTime.Now.Date).Min();

        public DateTime LastPeriodEnd => AllPeriods.Select(p => p.End).DefaultIfEmpty(DateTime.Now.Date).Max();

        /// <summary>
        /// Calendar days from the first start to the last end, both counted.
        /// </summary>
        public int Duration
        {
            // Times of day are dropped: a start on the 3rd and an end on the 5th give 2 + 1 = 3.
            get => (int)(LastPeriodEnd.Date - FirstPeriodStart.Date).TotalDays + 1;
            // Values below 1 count as 1; setting 5 puts the end at midnight of the start date plus
            // 4 days.
            set => SetLastPeriodEnd(FirstPeriodStart.Date.AddDays(Math.Max(1, value) - 1));
        }

        /// <summary>
        /// The same span without Saturdays and Sundays.
        /// </summary>
        public int WorkDays
        {
            // For example, Friday to Monday is Duration 4, of which Saturday and Sunday are
            // skipped, giving 2.
            get => Enumerable.Range(0, Duration).Count(offset => !IsWeekend(FirstPeriodStart.Date.AddDays(offset)));
            set
            {
                DateTime end = FirstPeriodStart.Date;
                // A weekend start counts nothing, so from Saturday with value 1 the loop passes
                // Sunday and ends on Monday; from Friday with value 2 it also ends on Monday.
                int counted = IsWeekend(end) ? 0 : 1;
                while (counted < Math.Max(1, value))
                {
                    end = end.AddDays(1);
                    if (!IsWeekend(end))
                        counted++;
                }
                SetLastPeriodEnd(end);
            }
        }

        /// <summary>
        /// This row's own periods come first, then those of every descendant.
        /// </summary>
        private IEnumerable<PeriodViewModel> AllPeriods => Periods.Concat(GetAllChildren(this).SelectMany(x => x.Periods));

        /// <summary>
        /// Depth first: each child is followed directly by its whole subtree.
        /// </summary>
        public static List<ActivityViewModel> GetAllChildren(ActivityViewModel activity)
        {
            List<ActivityViewModel> all = new List<ActivityViewModel>();
            foreach (ActivityViewModel child in activity.Children)
            {
                all.Add(child);
                all.AddRange(GetAllChildren(child));
            }
            return all;
        }

        public void SelectActivity()
        {
            // Only raises the event; it does not set IsSelected.
            ActivityWasSelected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Call after Children changes, since the list itself does not notify.
        /// </summary>
        public void UpdateHasChildren()
        {
            OnPropertyChanged(nameof(HasChildren));
            OnPropertyChanged(nameof(NameIndent));
        }

        /// <summary>
        /// Recomputes the dates shown in the row and the group line across the descendants' bars.
        /// </summary>
        public void RefreshInfo()
        {
            // The line stays flat at y 15 with both X at 0 unless the panel exists, this row has
            // children and the panel lists activities.
            ActivityGroupMarkerViewModel marker = new ActivityGroupMarkerViewModel { LineY1 = 15, LineY2 = 15 };
            BuildingAnimationViewModel panel = BuildingAnimationViewModel;
            if (panel != null && HasChildren && panel.Activities?.Count > 0)
            {
                // Both end days count. With FirstDate on the 1st, LastDate on the 10th and width
                // 1000, a span from the 3rd to the 5th gives X1 = 1000·2/10 = 200 and X2 =
                // 1000·(4+1)/10 = 500.
                double totalDays = (panel.LastDate - panel.FirstDate).TotalDays + 1;
                double width = panel.PeriodContainerWidth + panel.ZoomLevel;
                marker.LineX1 = width * ((FirstPeriodStart - panel.FirstDate).TotalDays / totalDays);
                marker.LineX2 = width * (((LastPeriodEnd - panel.FirstDate).TotalDays + 1) / totalDays);
            }
            // Assigning a new object makes the binding redraw the group line.
            ActivityGroupMarker = marker;
            OnPropertyChanged(nameof(FirstPeriodStart));
            OnPropertyChanged(nameof(LastPeriodEnd));
            OnPropertyChanged(nameof(Duration));
            OnPropertyChanged(nameof(WorkDays));
            UpdateHasChildren();
        }

        private static bool IsWeekend(DateTime date) => date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;

        private void ShowChildren()
        {
            foreach (ActivityViewModel child in Children)
                child.IsActivityVisible = IsActivityVisible && IsExpanded;
        }

        private void SetLastPeriodEnd(DateTime newEnd)
        {
            // The period with the latest End is the one moved, whatever its place in the
            // collection.
            PeriodViewModel last = Periods.OrderBy(p => p.End).LastOrDefault();
            // Rows with children are left unchanged, because their dates come from their
            // descendants.
            if (last == null || HasChildren)
                return;
            // The end is never set before the period's start.
            if (newEnd < last.Start)
                newEnd = last.Start;
            // For example, an end moved from the 10th to the 12th gives +2 days; a zero shift
            // raises neither event.
            TimeSpan difference = newEnd - last.End;
            if (difference == TimeSpan.Zero)
                return;
            last.End = newEnd;
            // The later rows are shifted first, and PeriodDateChanged follows.
            MoveLaterActivityDates?.Invoke(this, new MoveLaterActivityDatesEventArgs { TimeDifference = difference });
            PeriodDateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ChangePeriodColor()
        {
            // Selected periods take the colour; with none selected, every period does.
            List<PeriodViewModel> periods = Periods.Where(p => p.IsSelected).ToList();
            if (periods.Count == 0)
                periods = Periods.ToList();
            if (periods.Count == 0 || string.IsNullOrEmpty(_colorTablesXmlLocation))
                return;
            // The dialog opens on the first chosen period's colour.
            ColorResult result = ColorResult.FromXml(DialogCaller.ShowColorDialog(periods[0].PeriodColor.ALColor, false, false, _colorTablesXmlLocation, 0, null, IntPtr.Zero));
            if (!result.ResultOK)
                return;
            foreach (PeriodViewModel period in periods)
            {
                period.PeriodColor = new PeriodColorViewModel { ALColor = result.LogicalColor, RGBValue = result.RGB };
                // Replacing the item makes the bar be drawn again with its new colour.
                Periods[Periods.IndexOf(period)] = period;
            }
            // Raised only after the dialog returned OK.
            PeriodDateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
