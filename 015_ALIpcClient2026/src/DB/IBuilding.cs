/*
 * Read-only view of a building: numeric id, name and its levels.
 */
using ALIpcClient_2026.JaldaRaXP.DB;

namespace ALIpcClient_2026.DB
{
    public interface IBuilding
    {
        int Id { get; }
        string Name { get; }
        ILevels Levels { get; }
    }
}
