/*
 * Countable, enumerable building collection; GetAt is marked as possibly returning null.
 */
using System.Collections;
using System.Collections.Generic;

namespace ALIpcClient_2026.DB
{
    public interface IBuildings : IEnumerable<IBuilding>
    {
        int Count { get; }
        [NullableResult]
        IBuilding? GetAt(int index);
    }
}
