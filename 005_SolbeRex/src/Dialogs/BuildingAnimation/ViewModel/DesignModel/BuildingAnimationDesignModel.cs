/*
 * Builds design-time sample data with hard-coded values. The animation line spans nine days from
 * today. There are four activities, and "Walls" and "Slabs" name "Ground floor" as their parent.
 * Day labels and date lines are spaced 50 units apart, and one month label is added. Bar widths
 * and margins are typed in directly rather than computed from the period dates.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel.DesignModel
{
    public class BuildingAnimationDesignModel : BuildingAnimationViewModel
    {
        public BuildingAnimationDesignModel()
        {
            // LastDate is eight days after FirstDate, so the line covers nine days counted
            // inclusively, matching the nine labels and date lines built below.
            this.AnimationLine = new AnimationLineViewModel()
            {
                Height = 120,
                TotalWidth = 446,
                FirstDate = DateTime.Now.Date,
                LastDate = DateTime.Now.Date.AddDays(8),
                CurrentDate = DateTime.Now.Date.AddDays(2),
            };
            ActivityViewModel groundFloor = new ActivityViewModel("")
            {
                Name = "Ground floor",
                Parent = null,
                Children = null,
                IsSelected = false,
                IsNameFocused = false,
                Periods = null,
            };
            ActivityViewModel walls = new ActivityViewModel("")
            {
                Name = "Walls",
                Parent = groundFloor,
                Children = null,
                IsSelected = true,
                IsNameFocused = false,
                Periods = new ObservableCollection<PeriodViewModel>()
                {
                    new PeriodViewModel(null)
                    {
                        // The width of 50 and the margins in these periods are fixed sample
                        // values, not results of RefreshSizeAndPosition.
                        Start = DateTime.Now,
                        End = DateTime.Now.AddDays(2),
                        BarWidth = 50,
                        BarMargin = new Thickness()
                    },
                    new PeriodViewModel(null)
                    {
                        Start = DateTime.Now.AddDays(4),
                        End = DateTime.Now.AddDays(4),
                        BarWidth = 50,
                        BarMargin = new Thickness(150, 0, 0, 0)
                    },
                },
            };
            ActivityViewModel slabs = new ActivityViewModel("")
            {
                Name = "Slabs",
                Parent = groundFloor,
                Children = null,
                IsSelected = false,
                IsNameFocused = false,
                Periods = new ObservableCollection<PeriodViewModel>()
                {
                    new PeriodViewModel(null)
                    {
                        Start = DateTime.Now.AddDays(3),
                        End = DateTime.Now.AddDays(7),
                        BarWidth = 50,
                        BarMargin = new Thickness(100, 0, 0, 0)
                    },
                },
            };
            groundFloor.Children.Add(walls);
            groundFloor.Children.Add(slabs);
            ActivityViewModel isolation = new ActivityViewModel("")
            {
                Name = "Isolation",
                Parent = null,
                Children = null,
                IsSelected = false,
                IsNameFocused = false,
                Periods = new ObservableCollection<PeriodViewModel>()
                {
                    new PeriodViewModel(null)
                    {
                        Start = DateTime.Now,
                        End = DateTime.Now.AddDays(4),
                        BarWidth = 50,
                        BarMargin = new Thickness(50, 0, 0, 0)
                    }
                },

            };

            // The Activities list is flat and holds Ground floor, Walls, Slabs and Isolation in
            // that order; the hierarchy is expressed only through Parent and Children.
            this.Activities = new ObservableCollection<ActivityViewModel>()
            {
                groundFloor,
                walls,
                slabs,
                isolation,
            };

            //Now I would calculate the position of the PeriodLabels
            this.PeriodDayLabels = new ObservableCollection<PeriodLabelViewModel>();
            this.PeriodMonthLabels = new ObservableCollection<PeriodLabelViewModel>();
            // Each day i from 0 to 8 gets a label and a vertical line at x = i*50.
            for (int i = 0; i < 9; i++)
            {
                this.PeriodDayLabels.Add(new PeriodLabelViewModel()
                {
                    Date = DateTime.Now.AddDays(i),
                    Width = 50,
                    Margin = new Thickness(i * 50 - 25, 0, 0, 0),
                    IsVisible = i > 0
                });
                // Each line runs from y 0 to 100, is 1 unit thick, and is solid because its dash
                // array is empty.
                this.DateLines.Add(new DateLineViewModel()
                {
                    LineX1 = i * 50,
                    LineY1 = 0,
                    LineX2 = i * 50,
                    LineY2 = 100,
                    IsVisible = true,
                    DashArray = new DoubleCollection(),
                    Thickness = 1
                });
            }

            // The single month label is 400 wide, the same as eight 50-unit day steps, starting at
            // the left edge.
            this.PeriodMonthLabels.Add(new PeriodLabelViewModel()
            {
                Date = DateTime.Now,
                IsVisible = true,
                Width = 400,
                Margin = new Thickness()
            });

            this.PredefinedActivityNames = new ObservableCollection<string>();
        }

        /// <summary>
        /// Instance returns a new design model on every read.
        /// </summary>
        public static BuildingAnimationDesignModel Instance
        {
            get { return new BuildingAnimationDesignModel(); }
        }
    }
}
