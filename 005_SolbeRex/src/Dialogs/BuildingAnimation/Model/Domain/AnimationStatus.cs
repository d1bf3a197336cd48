namespace SolbeRex.Dialogs.BuildingAnimation.Model.Domain
{
    public enum AnimationStatus
    {
        Stopped, Started, Paused, NotStarted
    }
}
