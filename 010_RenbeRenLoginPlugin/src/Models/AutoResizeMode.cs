namespace RenbeRen.LoginPlugin.Models
{
    /// <summary>Which sizes of a popup follow the size that its page asks for.</summary>
    public enum AutoResizeMode
    {
        Width,
        Height,
        Both
    }
}
