/*
 * Carries one TimeSpan offset to the handlers of an event.
 */
using System;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel.EventArguments
{
    public class MoveLaterActivityDatesEventArgs : EventArgs
    {
        public TimeSpan TimeDifference { get; set; }
    }
}
