namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>The border or corner that a popup is being resized by.</summary>
    public enum ResizeDirection
    {
        None,
        North,
        South,
        East,
        West,
        NorthEast,
        NorthWest,
        SouthEast,
        SouthWest
    }
}
