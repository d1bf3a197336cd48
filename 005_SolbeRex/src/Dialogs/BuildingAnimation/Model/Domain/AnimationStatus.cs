namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain
{
    public enum AnimationStatus
    {
        Stopped, Started, Paused,
        // The panel's buttons test for NotStarted where the view model sets Stopped: one state.
        NotStarted = Stopped
    }
}
