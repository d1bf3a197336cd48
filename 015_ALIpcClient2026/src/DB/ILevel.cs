/*
 * Read-only level holding an id, a name and an elevation that may be absent.
 */
namespace ALIpcClient_2026.DB
{
    public interface ILevel
    {
        int Id { get; }
        string Name { get; }
        double? Elevation { get; }
    }
}
