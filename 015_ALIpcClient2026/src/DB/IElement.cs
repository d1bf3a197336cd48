/*
 * Read-only element record; parent, building and level ids may be null, but every element has a
 * layer id.
 */
using ALIpcClient_2026.JaldaRaXP.DB;

namespace ALIpcClient_2026.DB
{
    public interface IElement
    {
        ElementID Id { get; }
        ElementKind Kind { get; }

        ElementID? ParentId { get; }
        int LayerId { get; }
        int? BuildingId { get; }
        int? LevelId { get; }
    }
}
