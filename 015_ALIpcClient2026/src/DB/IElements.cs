/*
 * Enumerable element collection, read by position or by ElementID; both lookups are marked as
 * possibly returning null.
 */
using System.Collections;
using System.Collections.Generic;

namespace ALIpcClient_2026.DB
{
    public interface IElements : IEnumerable<IElement>
    {
        int Count { get; }
        [NullableResult]
        IElement GetAt(int index);
        [NullableResult]
        IElement? GetById(ElementID id);
    }
}
