/*
 * Countable, enumerable level collection whose GetAt is marked as possibly returning null.
 */
using System.Collections;
using System.Collections.Generic;

namespace ALIpcClient_2026.DB
{
    public interface ILevels : IEnumerable<ILevel>
    {
        int Count { get; }
        [NullableResult]
        ILevel? GetAt(int index);
    }
}
