/*
 * Represents one dated bar on the timeline. Start and End keep dates only. RefreshSizeAndPosition
 * converts them into a bar width and left margin inside a container that spans firstDate through
 * lastDate inclusive, and rebuilds the weekend spans with the same formula. BackgroundFill depends
 * on IsSelected and is re-announced by the selection and drag-state setters. Each instance
 * receives a random 22-character Guid string, and Previous and Next start out null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class PeriodViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised only from SelectPeriod, which leaves IsSelected unchanged; setting the selection
        /// is left to the handlers.
        /// </summary>
        public event EventHandler PeriodWasSelected;

        private DateTime _start;
        private DateTime _end;
        private double _barwidth;
        private Thickness _barMargin;
        private bool _startDateIsChanging;
        private bool _endDateIsChanging;
        private DateTime? _moveFromDate;
        private bool _isSelected;

        public DateTime Start
        {
            get { return this._start; }
            set
            {
                // The comparison uses value.Date, so assigning a different time on the same day is
                // a no-op; the time part is always discarded.
                if (this._start == value.Date)
                    return;
                this._start = value.Date;
                this.OnPropertyChanged("Start");
            }
        }

        public DateTime End
        {
            get { return this._end; }
            set
            {
                if (this._end == value.Date)
                    return;
                this._end = value.Date;
                this.OnPropertyChanged("End");
            }
        }
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                if (this._isSelected == value)
                    return;

                this._isSelected = value;
                this.OnPropertyChanged("IsSelected");
                this.OnPropertyChanged("BackgroundFill");
            }
        }
        public double BarWidth
        {
            get { return this._barwidth; }
            set
            {
                // Double.Epsilon is the smallest positive double, so this check amounts to an
                // exact equality test.
                if (Math.Abs(this._barwidth - value) < Double.Epsilon)
                    return;

                this._barwidth = value;
                this.OnPropertyChanged("BarWidth");
            }
        }

        public Thickness BarMargin
        {
            get { return this._barMargin; }
            set
            {
                if (this._barMargin == value)
                    return;

                this._barMargin = value;
                this.OnPropertyChanged("BarMargin");
            }
        }

        /// <summary>
        /// Unlike Start and End, this setter and the two below raise notices even when the value is
        /// unchanged, and each also announces BackgroundFill.
        /// </summary>
        public bool StartDateIsChanging
        {
            get { return this._startDateIsChanging; }
            set
            {
                this._startDateIsChanging = value;
                this.OnPropertyChanged("StartDateIsChanging");
                this.OnPropertyChanged("BackgroundFill");
            }
        }
        public bool EndDateIsChanging
        {
            get { return this._endDateIsChanging; }
            set
            {
                this._endDateIsChanging = value;
                this.OnPropertyChanged("EndDateIsChanging");
                this.OnPropertyChanged("BackgroundFill");
            }
        }
        public DateTime? MoveFromDate
        {
            get { return this._moveFromDate; }
            set
            {
                this._moveFromDate = value;
                this.OnPropertyChanged("MoveFromDate");
                this.OnPropertyChanged("BackgroundFill");
            }
        }

        public PeriodViewModel Previous { get; set; }
        public PeriodViewModel Next { get; set; }
        /// <summary>
        /// Assigning this public field directly skips the change notice that the WeekendIntervals
        /// setter raises.
        /// </summary>
        public List<WeekendInterval> _weekendIntervals;
        public List<WeekendInterval> WeekendIntervals
        {
            get { return _weekendIntervals; }
            set
            {
                this._weekendIntervals = value;
                this.OnPropertyChanged("WeekendIntervals");
            }
        }
        /// <summary>
        /// The fill depends only on IsSelected: light blue (121,190,224) when not selected and dark
        /// blue (0,94,140) when selected, with a new brush on each read.
        /// </summary>
        public SolidColorBrush BackgroundFill
        {
            get
            {
                if (!this.IsSelected)
                    return new SolidColorBrush(Color.FromRgb(121, 190, 224));
                else
                    return new SolidColorBrush(Color.FromRgb(0, 94, 140));
            }
        }
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public int Phase { get; set; }

        public PeriodColorViewModel PeriodColor { get; set; }

        public string Filter { get; set; }

        public ObservableCollection<MenuItemViewModel> MenuItems { get; set; }
        public PeriodViewModel(MenuPointViewModel periodMenuPoint)
        {
            this.BarWidth = 0;
            this.BarMargin = new Thickness();
            this.Previous = null;
            this.Next = null;
            this.IsSelected = false;
            // A Guid is 16 bytes, which Base64-encode to 24 characters ending in "=="; keeping the
            // first 22 removes that padding.
            this.Guid = new string(
                               Convert.ToBase64String(System.Guid.NewGuid().ToByteArray())
                                       .Take(22)
                                       .ToArray());
            this.Name = "";
            this.Description = "";
            this.Phase = 0;
            this.Filter = "";
            // ALColor -1 marks that no colour has been chosen, so PeriodColor renders white.
            this.PeriodColor = new PeriodColorViewModel()
            {
                ALColor = -1,
                RGBValue = -1
            };
            // A null menu point, as passed by the design models, leaves MenuItems null.
            this.MenuItems = periodMenuPoint?.MenuItems;
        }

        /// <summary>
        /// Maps dates to pixels proportionally across the container. Example: a 450-wide container,
        /// lastDate eight days after firstDate (9 days in total), and a period covering days 2 and
        /// 3 give width 450*2/9-2 = 98 and left margin 450*2/9+1 = 101. The +1 margin and the -2
        /// width leave a 1-unit gap on each side of the bar.
        /// </summary>
        internal void RefreshSizeAndPosition(double periodContainerWidth, DateTime firstDate, DateTime lastDate)
        {
            // Adding 1 counts both ends, so a one-day period where Start equals End still gets one
            // day's width.
            double domFullWidth = (lastDate - firstDate).TotalDays + 1;
            double domWidth = (this.End - this.Start).TotalDays + 1;
            this.BarWidth = periodContainerWidth * (domWidth / domFullWidth) - 2;

            double domLen = (this.Start - firstDate).TotalDays;
            this.BarMargin = new Thickness(periodContainerWidth * (domLen / domFullWidth) + 1, 0, 0, 0);

            this.WeekendIntervals = CalculateWeekendIntervals(periodContainerWidth, firstDate, lastDate);
        }
        /// <summary>
        /// The only place that raises PeriodWasSelected.
        /// </summary>
        internal void SelectPeriod()
        {
            this.PeriodWasSelected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Walks each day from Start through End. A Saturday followed by a Sunday inside the period
        /// becomes one two-day span. A Saturday that is the End, or a Sunday with no preceding
        /// Saturday in the period, becomes a one-day span.
        /// </summary>
        private List<WeekendInterval> CalculateWeekendIntervals(double periodContainerWidth, DateTime firstDate, DateTime lastDate)
        {
            List<WeekendInterval> weekendIntervals = new List<WeekendInterval>();
            for (DateTime currentDate = this.Start; currentDate <= this.End; currentDate = currentDate.AddDays(1))
            {
                DateTime weekendIntervalStart = currentDate;
                DateTime weekendIntervalEnd = currentDate;

                // The span extends to Sunday only when Saturday is not the period's last day;
                // otherwise it stays one day long.
                if (currentDate.DayOfWeek == DayOfWeek.Saturday && currentDate != this.End)
                {
                    weekendIntervalEnd = currentDate.AddDays(1);
                }

                if (currentDate.DayOfWeek == DayOfWeek.Saturday || currentDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    // Uses the same inclusive-day formula as RefreshSizeAndPosition: for a
                    // 450-wide container over 9 days, a Saturday at offset 5 with its Sunday gets
                    // width 98 and left margin 451*… computed as 450*5/9+1 = 251.
                    double domFullWidth = (lastDate - firstDate).TotalDays + 1;
                    double domWidth = (weekendIntervalEnd - weekendIntervalStart).TotalDays + 1;
                    double weekendIntervalWidth = periodContainerWidth * (domWidth / domFullWidth) - 2;

                    double domLen = (weekendIntervalStart - firstDate).TotalDays;
                    Thickness weekendIntervalMargin = new Thickness(periodContainerWidth * (domLen / domFullWidth) + 1, 0, 0, 0);
                    weekendIntervals.Add(new WeekendInterval()
                    {
                        Start = weekendIntervalStart,
                        End = weekendIntervalEnd,
                        Width = weekendIntervalWidth,
                        Margin = weekendIntervalMargin,
                        IsEnabled = true
                    });
                    // Skips the day after a weekend day: after a Saturday this is the Sunday
                    // already covered, and after a lone Sunday it is a Monday, which is never a
                    // weekend day.
                    currentDate = currentDate.AddDays(1);
                }
            }
            return weekendIntervals;
        }
    }
}
