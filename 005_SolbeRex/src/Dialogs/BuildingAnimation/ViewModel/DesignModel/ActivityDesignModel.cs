/*
 * Design-time sample: one selected "Ground floor" activity with no parent or children and two
 * periods. The first period runs from today to two days later, and the second is a single day four
 * days ahead. Instance creates a new object on each read.
 */
using System;
using System.Collections.ObjectModel;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel.DesignModel
{
    public class ActivityDesignModel : ActivityViewModel
    {
        public ActivityDesignModel() : base("")
        {
            this.Name = "Ground floor";
            this.Parent = null;
            this.Children = null;
            this.IsSelected = true;
            this.IsNameFocused = false;
            this.Periods = new ObservableCollection<PeriodViewModel>()
            {
                new PeriodViewModel(null)
                {
                    // The Start and End setters drop the time of day, so DateTime.Now is stored as
                    // today's date only.
                    Start = DateTime.Now,
                    End = DateTime.Now.AddDays(2),
                },
                new PeriodViewModel(null)
                {
                    Start = DateTime.Now.AddDays(4),
                    End = DateTime.Now.AddDays(4),
                }
            };
        }

        public static ActivityDesignModel Instance
        {
            get { return new ActivityDesignModel(); }
        }
    }
}
