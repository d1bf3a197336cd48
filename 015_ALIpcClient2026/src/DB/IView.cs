/*
 * Describes a view. ViewKind gives each kind of view a fixed number, and IView pairs a view's id,
 * name and kind with its layer definition, its buildings and an entry point for queries.
 */
namespace ALIpcClient_2026.DB
{
    /// <summary>
    /// Numbers run without gaps from 0 to 18, with Unknown as the last.
    /// </summary>
    public enum ViewKind
    {
        ViewTop = 0,
        ViewBottom = 1,
        ViewLeft = 2,
        ViewRight = 3,
        ViewFrontal = 4,
        ViewBack = 5,
        ViewAxon = 6,
        ViewAxon2 = 7,
        ViewPersp = 8,
        ViewAxon3 = 9,
        ViewAxon4 = 10,
        ArchitecturalDrawing = 11,
        PrintLayout = 12,
        Callout = 13,
        DrawComparisonResult = 14,
        Section = 15,
        Elevation = 16,
        MoodBoard = 17,
        Unknown = 18
    }
    public interface IView
    {
        ViewId Id { get; }
        string Name { get; }
        ViewKind Kind { get; }
        ILayerDefinition LayerDefinition { get; }
        IBuildings Buildings { get; }
        IQuery Query { get; }
    }
}
