/*
 * Provides static helpers that treat native objects as raw memory. Most container handles here are
 * a single 8-byte pointer read or written through long*, entry iterators step by 112 bytes, and
 * node values sit 32 bytes into a node. The entry, node and equipment allocators share one
 * pattern: a count above a fixed bound is passed to ryt, the count is multiplied by the element
 * size, a zero size yields null, and sizes of 4096 bytes or more go through scr instead of @new. A
 * later group supports stb_image decoding: FILE-based stream callbacks, a shared failure-reason
 * field, option setters kept in static fields, overflow checks that gate malloc, and pixel and bit
 * arithmetic. Many members only pass an argument through or reinterpret a pointer type so that
 * typed call sites line up.
 */
using System;
using System.Runtime.InteropServices;
using std;
using std.experimental.filesystem.v1;
using ospray.sg;
using boost.detail;

internal partial class Module1
{
    /// <summary>
    /// Hands 16384 to SetStreamFlags and returns the same stream pointer, so the call can be
    /// chained.
    /// </summary>
    internal static unsafe ios_base* ApplyIosFlags(ios_base* _Iosbase)
    {
        SetStreamFlags(_Iosbase, 16384);
        return _Iosbase;
    }

    internal static unsafe void ReleaseStreamBase(btx* a)
    {
        ClearBaseNodes((Block16N19*)a);
    }

    /// <summary>
    /// Runs yib on the scene first, then frees its 272 bytes only when bit 0 of A_0 is set. With
    /// A_0 = 1 the storage is released; with A_0 = 0 only yib runs. The pointer is returned either
    /// way and must not be dereferenced after a freeing call.
    /// </summary>
    internal static unsafe void* DisposeScene(Scene* a, uint A_0)
    {
        yib(a);
        if ((A_0 & 1u) != 0)
        {
            @delete((void*)a, 272ul);
        }

        return (void*)a;
    }

    internal static unsafe void AssignSceneName(Scene* a, fj* name)
    {
        afwp((fj*)a, name);
    }

    /// <summary>
    /// Handle types here hold one pointer in their first 8 bytes, so reading that slot as a long
    /// and casting it back gives the current target.
    /// </summary>
    internal static unsafe sbyte* ReadIteratorTarget(acf* _It)
    {
        return (sbyte*)(*(long*)_It);
    }

    internal static unsafe Block8N45* ResetNodeHandle(Block8N45* a)
    {
        ymo((Block8N70*)a);
        return a;
    }

    /// <summary>
    /// The value field lies 32 bytes past the node address held in the handle. GetNodeValueAddress
    /// and GetHandleValueAddress use the same offset, so all three must change together if the node
    /// layout changes.
    /// </summary>
    internal static unsafe bub* GetNodeValuePointer(Block8N45* a)
    {
        return (bub*)(*(long*)a + 32L);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsHandle(Block8N27* a, Block8N27* _Right)
    {
        // True when the two handles store different node addresses. The nested ternary only
        // negates the equality test, and node contents are never compared.
        return ((*(long*)a == *(long*)_Right ? (byte)1 : (byte)0) == 0 ? (byte)1 : (byte)0) != 0;
    }

    /// <summary>
    /// Stores the pointer returned by ykq for the key in b's single slot and returns b, so b then
    /// refers to whatever ykq produced.
    /// </summary>
    internal static unsafe Block8N45* InitNodeFromKey(Block16N19* a, Block8N45* b, fj* _Keyval)
    {
        *(long*)b = (long)ykq((Block16N19*)a, _Keyval);
        return b;
    }

    internal static unsafe Block8N45* CopyNodeHandle(Block16N19* a, Block8N45* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }

    internal static unsafe void ClearBaseNodes(Block16N19* a)
    {
        ykr((Block16N78*)a, (bui*)a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsIterator(bud* a, bud* _Right)
    {
        return ((*(long*)a == *(long*)_Right ? (byte)1 : (byte)0) == 0 ? (byte)1 : (byte)0) != 0;
    }

    /// <summary>
    /// Moves the entry pointer forward by 112 bytes, the per-entry size also used by
    /// AllocateEntries and ComputeEntryByteSize; an entry at 0x1000 advances to 0x1070.
    /// </summary>
    internal static unsafe bue* AdvanceEntryPointer(bue* a)
    {
        *(long*)a = *(long*)a + 112L;
        return a;
    }

    internal static unsafe HotSpot* GetEntryHotSpot(bue* a)
    {
        return (HotSpot*)(*(long*)a);
    }

    internal static unsafe bue* CopyTableHandle(um* a, bue* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }

    internal static unsafe void InsertTableValue(um* a, HotSpot* _Val)
    {
        ykt((um*)a, _Val);
    }

    internal static unsafe acf* MakeNameSpan(fj* a, acf* b)
    {
        *(long*)b = (long)afws((gn*)a);
        return b;
    }

    /// <summary>
    /// sah turns the string holder into a wide character pointer, which goes to yjk together with
    /// the mode and protection values. OpenBufferFromString takes the same route into yjp.
    /// </summary>
    internal static unsafe void OpenStreamFromString(btw* a, OptionalValue* _Str, int _Mode, int _Prot)
    {
        char* v2 = sah((GmHandle*)_Str);
        yjk((btw*)a, v2, _Mode, _Prot);
    }

    internal static unsafe void OpenBufferFromString(btu* a, OptionalValue* _Str, int _Mode, int _Prot)
    {
        char* v2 = sah((GmHandle*)_Str);
        yjp((btu*)a, v2, _Mode, _Prot);
    }

    /// <summary>
    /// Only the node pointer is stored and the list argument A_1 is ignored, so the handle keeps no
    /// link to its container. The entry, iterator and handle initializers that follow do the same
    /// with their second argument.
    /// </summary>
    internal static unsafe Block8N45* InitNodeFromPointer(Block8N45* a, Block72N51* A_0, Block16N78* A_1)
    {
        *(long*)a = (long)A_0;
        return a;
    }

    internal static unsafe bue* InitEntryFromPointer(bue* a, HotSpot* A_0, _Container_base0* A_1)
    {
        *(long*)a = (long)A_0;
        return a;
    }

    internal static unsafe acf* InitIteratorFromPointer(acf* a, sbyte* A_0, _Container_base0* A_1)
    {
        *(long*)a = (long)A_0;
        return a;
    }

    internal static unsafe Block8N27* InitHandleFromPointer(Block8N27* a, Block72N51* A_0, Block16N78* A_1)
    {
        *(long*)a = (long)A_0;
        return a;
    }

    internal static unsafe fj* PassThroughName(fj* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Scene** PassThroughSceneRef(Scene** _Arg)
    {
        return _Arg;
    }

    internal static unsafe btv* PassThroughStream(btv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpIteratorRange(acf* _First, acf* _Last)
    {
    }

    internal static unsafe ace* PassThroughValue(ace* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* PassThroughPointer(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe bek* PassThroughHandle(bek* _Val)
    {
        return _Val;
    }

    internal static unsafe asg* PassThroughSpan(asg* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Compares the two stored addresses as unsigned 64-bit values and returns the reference that
    /// holds the larger one, not the address itself. On a tie _Left is returned.
    /// </summary>
    internal static unsafe sbyte** MaxPointer(sbyte** _Left, sbyte** _Right)
    {
        sbyte** v2;

        if ((ulong)(*(long*)_Left) >= (ulong)(*(long*)_Right))
        {
            v2 = _Left;
        }
        else
        {
            v2 = _Right;
        }

        return v2;
    }

    internal static unsafe bub* PassThroughValueRef(bub* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* PassThroughBytePtr(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe Block8N70* InitListFromNode(Block8N70* a, Block72N51* _Pnode, Block16N78* _Plist)
    {
        *(long*)a = (long)_Pnode;
        return a;
    }

    internal static unsafe bub* GetNodeValueAddress(Block8N45* a)
    {
        return (bub*)(*(long*)a + 32L);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsHandle(Block8N27* a, Block8N27* _Right)
    {
        return (*(long*)a == *(long*)_Right ? (byte)1 : (byte)0) != 0;
    }

    internal static unsafe Block8N27* ResetHandle(Block8N27* a)
    {
        ymo((Block8N70*)a);
        return a;
    }

    internal static unsafe Block16N78* CastToNodeBase(Block16N19* a)
    {
        return (Block16N78*)a;
    }

    internal static unsafe bui* CastToBaseNode(Block16N19* a)
    {
        return (bui*)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsIterator(bud* a, bud* _Right)
    {
        return (*(long*)a == *(long*)_Right ? (byte)1 : (byte)0) != 0;
    }

    /// <summary>
    /// Uses the same 112-byte step as AdvanceEntryPointer, so both iterator kinds walk the same
    /// entry array layout.
    /// </summary>
    internal static unsafe bud* AdvanceIterator(bud* a)
    {
        *(long*)a = *(long*)a + 112L;
        return a;
    }

    internal static unsafe bud* InitIteratorFromEntry(bud* a, HotSpot* _Parg, _Container_base0* _Pvector)
    {
        *(long*)a = (long)_Parg;
        return a;
    }

    internal static unsafe sbyte* ReadIteratorPointer(acf* a)
    {
        return (sbyte*)(*(long*)a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EqualsSByte(sbyte _Left, sbyte _Right)
    {
        return (_Left == _Right ? (byte)1 : (byte)0) != 0;
    }

    internal static unsafe Block8N45* PassThroughNodeHandle(Block8N45* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Releases exactly one 72-byte node, the per-node size used by AllocateNodes; the allocator
    /// argument is not used.
    /// </summary>
    internal static unsafe void FreeNodeBlock(bui* _Al, Block72N51* _Ptr)
    {
        @delete((void*)_Ptr, 72ul);
    }

    internal static unsafe HotSpot* PassThroughEntry(HotSpot* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Passes the range from _First1 to _Last1 and a needle of _Count2 bytes starting at _First2 to
    /// __std_search_1, and returns its result as an sbyte pointer.
    /// </summary>
    internal static unsafe sbyte* SearchByteSequence(sbyte* _First1, sbyte* _Last1, sbyte* _First2, ulong _Count2)
    {
        return (sbyte*)(__std_search_1((void*)_First1, (void*)_Last1, (void*)_First2, _Count2));
    }

    internal static unsafe bub* PassThroughValueReference(bub* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* PassThroughCharPtr(sbyte* _Val)
    {
        return _Val;
    }

    internal static unsafe Block16N78* PassThroughListBase(Block16N78* _Val)
    {
        return _Val;
    }

    internal static unsafe vk* PassThroughAllocatorRef(vk* _Val)
    {
        return _Val;
    }

    internal static unsafe sbyte* PassThroughBufferPtr(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe fj* CastToNamePtr(btv* _Val)
    {
        return (fj*)(_Val);
    }

    internal static unsafe bui* CastToNodeAllocator(bup* a)
    {
        return (bui*)a;
    }

    internal static unsafe bub* GetHandleValueAddress(Block8N27* a)
    {
        return (bub*)(*(long*)a + 32L);
    }

    internal static unsafe Block16N78* CastToListBase(Block16N19* a)
    {
        return (Block16N78*)a;
    }

    internal static unsafe void NoOpIteratorCopy(bud* a, bud* _Right)
    {
    }

    /// <summary>
    /// Builds a new flag word from four bits of _Mode. If bit 1 is clear the word starts at 4,
    /// otherwise at 0. Bit 2 clear adds 2, bit 8 adds 8 and bit 4 adds 16. For example, _Mode 1
    /// gives 2, _Mode 2 gives 4, _Mode 3 gives 0 and _Mode 9 gives 10.
    /// </summary>
    internal static int ComputeOpenModeFlags(int _Mode)
    {
        int v2 = 0;
        int v3;

        if ((_Mode & 1) != 0)
        {
            v3 = v2;
        }
        else
        {
            v3 = 4;
        }

        v2 = v3;
        if ((_Mode & 2) == 0)
        {
            v2 = v2 | 2;
        }

        if ((_Mode & 8) != 0)
        {
            v2 = v2 | 8;
        }

        if ((_Mode & 4) != 0)
        {
            v2 = v2 | 16;
        }

        return v2;
    }

    internal static unsafe void ReleaseListHeader(Block16N64* a)
    {
        yno((bun*)a);
    }

    internal static unsafe fj* CastToNameFromValue(bub* _Val)
    {
        return (fj*)(_Val);
    }

    internal static unsafe Block72N51** PassThroughNodePtrRef(Block72N51** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer value, not the node, so both slots then refer to the same node.
    /// </summary>
    internal static unsafe void AssignNodePointer(Block72N51** _Obj, Block72N51** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    internal static unsafe Block72N51** PassThroughNodeRef(Block72N51** _Arg)
    {
        return _Arg;
    }

    internal static unsafe Block72N51* ExchangeNodePointer(Block72N51** _Val, Block72N51** _New_val)
    {
        // The old pointer is read before the overwrite so it can be returned; swapping these two
        // steps would lose it.
        long v2 = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (Block72N51*)v2;
    }

    internal static unsafe void NoOpNodePointer(Block72N51** _Obj)
    {
    }

    internal static unsafe void ConstructEntryRange(aas* __unnamed000, HotSpot* _Ptr, HotSpot* a)
    {
        yii(_Ptr, a);
    }

    /// <summary>
    /// Dereferences the count and forwards it to AllocateEntries, so the same bound and size rules
    /// apply.
    /// </summary>
    internal static unsafe HotSpot* AllocateEntriesFromCount(aas* _Al, ulong* _Count)
    {
        return AllocateEntries(_Al, (ulong)(*(long*)_Count));
    }

    internal static unsafe HotSpot* ReadEntryIterator(HotSpot** _It)
    {
        return (HotSpot*)(*(long*)_It);
    }

    internal static unsafe Block72N51* ExchangeNodeWithVoid(Block72N51** _Val, void** _New_val)
    {
        long v2 = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (Block72N51*)v2;
    }

    internal static unsafe Block16N78* PassThroughListRef(Block16N78* _Val)
    {
        return _Val;
    }

    internal static unsafe but* CastToBaseIterator(Block16N19* a)
    {
        return (but*)a;
    }

    /// <summary>
    /// Returns the same bound that AllocateNodes and ComputeNodeByteSize test, while
    /// GetMaxTableSize and GetMaxEntryCountAlloc return the bound from AllocateEntries. Changing
    /// one value of a pair without the other would let a size query allow counts that the allocator
    /// sends to ryt.
    /// </summary>
    internal static unsafe ulong GetMaxEntryCount(Block16N19* a)
    {
        return 256204778801521550ul;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareNameStrings(but* a, fj* _Left, fj* _Right)
    {
        return yof(_Left, _Right);
    }

    internal static unsafe void NoOpEntryRange(um* a, HotSpot* A_0, HotSpot* A_1)
    {
    }

    internal static unsafe ulong GetMaxTableSize(um* a)
    {
        return 164703072086692425ul;
    }

    internal static unsafe Block72N51** PassThroughNodeSlot(Block72N51** _Val)
    {
        return _Val;
    }

    internal static unsafe HotSpot* PassThroughEntryPtr(HotSpot* _Arg)
    {
        return _Arg;
    }

    internal static unsafe but* CastToIteratorBase(buv* a)
    {
        return (but*)a;
    }

    internal static unsafe ulong GetMaxNodeCount(bui* A_0)
    {
        return 256204778801521550ul;
    }

    internal static unsafe bui* CastToNodeAllocatorBase(Block16N19* a)
    {
        return (bui*)a;
    }

    internal static unsafe ulong GetMaxEntryCountAlloc(aas* A_0)
    {
        return 164703072086692425ul;
    }

    internal static unsafe aas* CastToEntryAllocator(um* a)
    {
        return (aas*)a;
    }

    internal static unsafe HotSpot* AllocateEntries(aas* a, ulong _Count)
    {
        if (_Count > 164703072086692425ul)
        {
            ryt();
        }

        ulong v2 = _Count * 112ul;
        void* v3;
        if (v2 == 0)
        {
            v3 = null;
        }
        else if (v2 >= 4096)
        {
            v3 = (void*)scr(v2);
        }
        else
        {
            v3 = (void*)@new(v2);
        }

        return (HotSpot*)(v3);
    }

    internal static unsafe fj* PassThroughNameRef(fj* _Arg)
    {
        return _Arg;
    }

    internal static unsafe HotSpot* PassThroughEntryRef(HotSpot* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Hands _Ptr and a to agbv; the allocator argument plays no part.
    /// </summary>
    internal static unsafe void DestroyEntryRange(aas* __unnamed000, HotSpot* _Ptr, HotSpot* a)
    {
        agbv(_Ptr, a);
    }

    /// <summary>
    /// Applies the same bound as AllocateEntries, then returns the byte count; 10 entries give
    /// 1120.
    /// </summary>
    internal static ulong ComputeEntryByteSize(ulong _Count)
    {
        if (_Count > 164703072086692425ul)
        {
            ryt();
        }

        return _Count * 112ul;
    }

    internal static unsafe bui* CastToNodeAllocatorRef(bup* a)
    {
        return (bui*)a;
    }

    internal static unsafe Block72N51* AllocateNodes(bui* a, ulong _Count)
    {
        if (_Count > 256204778801521550ul)
        {
            ryt();
        }

        ulong v2 = _Count * 72ul;
        void* v3;
        if (v2 == 0)
        {
            v3 = null;
        }
        else if (v2 >= 4096)
        {
            v3 = (void*)scr(v2);
        }
        else
        {
            v3 = (void*)@new(v2);
        }

        return (Block72N51*)(v3);
    }

    internal static unsafe aas* CastToEntryAllocatorRef(xw* a)
    {
        return (aas*)a;
    }

    internal static ulong ComputeNodeByteSize(ulong _Count)
    {
        if (_Count > 256204778801521550ul)
        {
            ryt();
        }

        return _Count * 72ul;
    }

    /// <summary>
    /// Placement form: nothing is allocated and _Where comes back unchanged, so construction
    /// happens in storage the caller already holds.
    /// </summary>
    internal static unsafe void* AllocatePlaced(ulong __unnamed000, void* _Where, aq.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe ospray.sg.cl.__l9.buw* AssignEquipmentOwner(ospray.sg.cl.__l9.buw* a, Eulumdat* _This)
    {
        *(long*)a = (long)_This;
        return a;
    }

    /// <summary>
    /// Swaps the two stored locale pointers through a temporary; only the pointers move, and the
    /// locale objects stay where they are.
    /// </summary>
    internal static unsafe void SwapLocalePointers(locale** _Left, locale** _Right)
    {
        locale* v2 = (locale*)(*(long*)_Left);
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = (long)v2;
    }

    internal static unsafe void InitEquipmentInfoAt(bux* a, Eulumdat.EquipmentInfo* _Val)
    {
        ypt((bux*)a, _Val);
    }

    internal static unsafe btu* AssignBufferFrom(btu* a, btu* _Right)
    {
        ypw((btu*)a, _Right);
        return a;
    }

    internal static unsafe locale** PassThroughLocaleRef(locale** _Arg)
    {
        return _Arg;
    }

    internal static unsafe btu* PassThroughBufferRef(btu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe buy* CastToEquipmentBase(bux* a)
    {
        return (buy*)a;
    }

    internal static unsafe Eulumdat.EquipmentInfo* PassThroughEquipmentPtr(Eulumdat.EquipmentInfo* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void DestroyEquipmentInfo(buy* __unnamed000, Eulumdat.EquipmentInfo* _Ptr)
    {
        ypl((Eulumdat.EquipmentInfo*)_Ptr);
    }

    internal static unsafe Eulumdat.EquipmentInfo* PassThroughEquipmentRef(Eulumdat.EquipmentInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe btu* PassThroughBufferHandle(btu* _Val)
    {
        return _Val;
    }

    internal static unsafe buy* CastToEquipmentAllocator(buz* a)
    {
        return (buy*)a;
    }

    /// <summary>
    /// Runs ypl on the record, then frees its 120 bytes only when bit 0 of A_0 is set. The 120
    /// bytes match the element size used by AllocateEquipmentArray.
    /// </summary>
    internal static unsafe void* DisposeEquipmentInfo(Eulumdat.EquipmentInfo* a, uint A_0)
    {
        ypl((Eulumdat.EquipmentInfo*)(a));
        if ((A_0 & 1u) != 0)
        {
            @delete((void*)a, 120ul);
        }

        return (void*)a;
    }

    internal static unsafe void ConstructEquipmentRange(buy* __unnamed000, Eulumdat.EquipmentInfo* _Ptr, Eulumdat.EquipmentInfo* a)
    {
        ypk(_Ptr, a);
    }

    internal static unsafe Eulumdat.EquipmentInfo* AllocateEquipmentFromCount(buy* _Al, ulong* _Count)
    {
        return AllocateEquipmentArray(_Al, (ulong)(*(long*)_Count));
    }

    internal static unsafe Eulumdat.EquipmentInfo* ReadEquipmentIterator(Eulumdat.EquipmentInfo** _It)
    {
        return (Eulumdat.EquipmentInfo*)(*(long*)_It);
    }

    internal static unsafe void SwapSBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte v2 = *_Left;
        *_Left = *_Right;
        *_Right = v2;
    }

    internal static unsafe void NoOpEquipmentRange(bux* a, Eulumdat.EquipmentInfo* A_0, Eulumdat.EquipmentInfo* A_1)
    {
    }

    internal static unsafe ulong GetMaxEquipmentCount(bux* a)
    {
        return 153722867280912930ul;
    }

    internal static unsafe Eulumdat.EquipmentInfo* PassThroughEquipmentHandle(Eulumdat.EquipmentInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte* PassThroughSByteRef(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapBytePointers(sbyte** _Left, sbyte** _Right)
    {
        sbyte* v2 = (sbyte*)(*(long*)_Left);
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = (long)v2;
    }

    internal static unsafe ulong GetMaxEquipmentCountAlloc(buy* A_0)
    {
        return 153722867280912930ul;
    }

    internal static unsafe buy* CastToEquipmentAllocatorBase(bux* a)
    {
        return (buy*)a;
    }

    internal static unsafe Eulumdat.EquipmentInfo* AllocateEquipmentArray(buy* a, ulong _Count)
    {
        if (_Count > 153722867280912930ul)
        {
            ryt();
        }

        ulong v2 = _Count * 120ul;
        void* v3;
        if (v2 == 0)
        {
            v3 = null;
        }
        else if (v2 >= 4096)
        {
            v3 = (void*)scr(v2);
        }
        else
        {
            v3 = (void*)@new(v2);
        }

        return (Eulumdat.EquipmentInfo*)(v3);
    }

    internal static unsafe Eulumdat.EquipmentInfo* PassThroughEquipmentAddress(Eulumdat.EquipmentInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyEquipmentRange(buy* __unnamed000, Eulumdat.EquipmentInfo* _Ptr, Eulumdat.EquipmentInfo* a)
    {
        agby((Eulumdat.EquipmentInfo*)(_Ptr), (Eulumdat.EquipmentInfo*)(a));
    }

    /// <summary>
    /// Applies the equipment bound before multiplying, so the byte count is computed only for
    /// counts that passed the check or returned from ryt.
    /// </summary>
    internal static ulong ComputeEquipmentByteSize(ulong _Count)
    {
        if (_Count > 153722867280912930ul)
        {
            ryt();
        }

        return _Count * 120ul;
    }

    internal static unsafe buy* CastToEquipmentAllocatorRef(buz* a)
    {
        return (buy*)a;
    }

    internal static unsafe void* AllocatePlaced(ulong __unnamed000, void* _Where, aj.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void @delete(void* A_0, void* A_1, aj.__clr_placement_new_t A_2)
    {
    }

    internal static unsafe sbyte* strstr(sbyte* _String, sbyte* _SubString)
    {
        return ConcatenateAnsi(_String, _SubString);
    }

    /// <summary>
    /// Widens to double for ldexp and narrows back. Results beyond the float range become infinity
    /// on the cast.
    /// </summary>
    internal static float ldexpf(float _X, int _Y)
    {
        return (float)(ldexp((double)_X, _Y));
    }

    internal static float abs(float _Xx)
    {
        return (float)(Math.Abs((double)_Xx));
    }

    internal static float ldexp(float _Xx, int _Yx)
    {
        return (float)(ldexp((double)_Xx, _Yx));
    }

    internal static float pow(float _Xx, float _Yx)
    {
        return powf(_Xx, _Yx);
    }

    internal static uint RoundUpToPowerOfTwo(ulong _Value)
    {
        return GetBitMaskBits(_Value - 1) + 1u;
    }

    internal static unsafe int GetObject(void* h, int c, void* pv)
    {
        return GetObjectW(h, c, pv);
    }

    internal static unsafe long GetCurrentTime64(long* _Time)
    {
        return _time64(_Time);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryLockMutex(_Mutex_base* a)
    {
        // Returns true only when _Mtx_trylock reports _Success; any other result gives false.
        return (_Mtx_trylock((_Mtx_internal_imp_t*)a) == _Thrd_result._Success ? (byte)1 : (byte)0) != 0;
    }

    internal static unsafe float GetVector3X(CALVector3* a)
    {
        return *(float*)a;
    }

    internal static unsafe float* GetVector3Data(CALVector3* a)
    {
        return (float*)a;
    }

    /// <summary>
    /// Passes inFrom to see as an unsigned value, so a negative int arrives as a large uint; -1
    /// becomes 4294967295.
    /// </summary>
    internal static unsafe CALVector4* InitVector4Lane(CALVector4* a, int inFrom)
    {
        see(a, (uint)inFrom);
        return a;
    }

    internal static unsafe float GetVector4X(CALVector4* a)
    {
        return *(float*)a;
    }

    internal static unsafe float GetVector4Y(CALVector4* a)
    {
        return *((float*)a + 1);
    }

    internal static unsafe float GetVector4Z(CALVector4* a)
    {
        return *((float*)a + 2);
    }

    /// <summary>
    /// Scales the first float by 255, truncates toward zero and keeps the low 8 bits. An input of
    /// 0.5 gives 127 and 1.0 gives 255. Because nothing clamps the input first, 1.5 gives 382,
    /// which the mask reduces to 126.
    /// </summary>
    internal static unsafe byte ConvertVector4ToByte(CALVector4* a)
    {
        return (byte)((uint)(*(float*)a * 255d) & (uint)255);
    }

    /// <summary>
    /// Copies through sdz by treating both HSV values as CALVector3, then returns the destination.
    /// </summary>
    internal static unsafe HSV_* CopyHsvVector(HSV_* a, HSV_* A_0)
    {
        sdz((CALVector3*)a, (CALVector3*)A_0);
        return a;
    }

    internal static unsafe osp.Texture* GetTextureHandle(AL_Texture* a)
    {
        return (osp.Texture*)(*(long*)a);
    }

    /// <summary>
    /// Clamps to the range 0 to 1: -0.2 gives 0, 1.7 gives 1 and 0.4 is returned as is. NaN fails
    /// both comparisons and passes through unchanged. The texture argument is never read.
    /// </summary>
    internal static unsafe float ClampUnitFloat(AL_Texture* a, float x)
    {
        if (x < 0.0f)
        {
            return 0.0f;
        }

        if (x > 1.0f)
        {
            x = 1.0f;
        }

        return x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCameraDifferent(RALCamera* a, RALCamera* @in)
    {
        return (!zfh((RALCamera*)a, (RALCamera*)@in) ? (byte)1 : (byte)0) != 0;
    }

    /// <summary>
    /// These base members return fixed neutral values (0, null, false, nothing) and read no state
    /// from a.
    /// </summary>
    internal static unsafe float GetDefaultFloatParam(ParamPropBase_Base* a)
    {
        return 0.0f;
    }

    internal static unsafe float* GetDefaultFloatPtrParam(ParamPropBase_Base* a)
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsParamEnabled(ParamPropBase_Base* a)
    {
        return false;
    }

    internal static unsafe osp.Texture* GetDefaultTextureParam(ParamPropBase_Base* a)
    {
        return null;
    }

    internal static unsafe void NoOpParamProp(ParamPropBase_Base* a)
    {
    }

    /// <summary>
    /// Narrows the double to float before handing it to yum, so precision beyond float is dropped;
    /// a is returned for chaining.
    /// </summary>
    internal static unsafe materialParam_prop* SetMaterialParamValue(materialParam_prop* a, double @in)
    {
        yum(a, (float)@in);
        return a;
    }

    internal static unsafe void ReleaseTableBase(TableBase* a)
    {
        aakg((rr*)a);
    }

    internal static unsafe void DisposeLayerList(pu* a)
    {
        zzf((Block16N22*)a);
    }

    internal static unsafe SunSettings* ResetSunSettings(SunSettings* a)
    {
        zpq((SunSettings*)a);
        return a;
    }

    internal static unsafe RenderSetParam* CopyRenderSetParam(RenderSetParam* a, RenderSetParam* @in)
    {
        // Returns early on self-assignment. Otherwise only the first float is copied, so anything
        // stored after it is left as it was.
        if ((nint)a == (nint)(@in))
        {
            return a;
        }

        *(float*)a = *(float*)@in;
        return a;
    }

    /// <summary>
    /// Truncates the stored float toward zero by way of double; 3.7 gives 3.
    /// </summary>
    internal static unsafe uint GetRenderSetParamUInt(RenderSetParam* a)
    {
        return (uint)((double)(*(float*)a));
    }

    internal static unsafe float GetRenderSetParamFloat(RenderSetParam* a)
    {
        return *(float*)a;
    }

    /// <summary>
    /// Always returns false. SetRenderAppFlag below ignores bSet and changes nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRenderAppReady(RenderApp* a)
    {
        return false;
    }

    internal static unsafe void SetRenderAppFlag(RenderApp* a, [MarshalAs(UnmanagedType.U1)] bool bSet)
    {
    }

    internal static unsafe do_not_construct_out_stream_t* PassThroughOutStream(do_not_construct_out_stream_t* a, do_not_construct_out_buffer_t* A_0)
    {
        return a;
    }

    internal static unsafe void ReleaseBoostBuffer(boost.bwq* a)
    {
        aain((boost.bwt*)a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsDirectoryIterator(recursive_directory_iterator* _Left, recursive_directory_iterator* _Right)
    {
        // True when ywx reports the two directory iterators as not equal.
        return (!ywx((recursive_directory_iterator*)_Left, (recursive_directory_iterator*)_Right) ? (byte)1 : (byte)0) != 0;
    }

    internal static unsafe recursive_directory_iterator* PassThroughDirectoryIterator(recursive_directory_iterator* _Iter)
    {
        return _Iter;
    }

    internal static int GetFeatureFlag()
    {
        // Shifts the value from GetCodePageState right by 26 and keeps one bit, so the result is 0
        // or 1.
        return (int)((uint)GetCodePageState() >> 26) & 1;
    }

    internal static unsafe int ReadStreamCallback(void* user, sbyte* data, int size)
    {
        // fread with an item size of 1 returns the number of bytes actually read. This is less
        // than size at end of file or on error.
        return (int)(fread((void*)data, 1ul, (ulong)size, (_iobuf*)user));
    }

    /// <summary>
    /// Seeks n bytes from the current position, since origin 1 is SEEK_CUR. fseek clears the
    /// end-of-file indicator, and the single fgetc re-detects end of file right after a skip past
    /// the end. ungetc puts back any byte that was read, so no data is consumed.
    /// </summary>
    internal static unsafe void SkipStreamBytes(void* user, int n)
    {
        fseek((_iobuf*)user, n, 1);
        int v2 = fgetc((_iobuf*)user);
        if (v2 != -1)
        {
            ungetc(v2, (_iobuf*)user);
        }
    }

    /// <summary>
    /// Returns 1 when either the end-of-file or the error indicator is set on the FILE, otherwise
    /// 0. All three stream callbacks take the FILE as the opaque user pointer.
    /// </summary>
    internal static unsafe int IsStreamAtEndOrError(void* user)
    {
        int v2;
        if (feof((_iobuf*)user) == 0 && ferror((_iobuf*)user) == 0)
        {
            v2 = 0;
        }
        else
        {
            v2 = 1;
        }

        return v2;
    }

    internal static unsafe sbyte* stbi_failure_reason()
    {
        // nof is the single shared slot for the last failure text. It is overwritten only by
        // SetFailureReasonText and never cleared here.
        return nof;
    }

    /// <summary>
    /// Always returns 0, so a decoding routine can record the reason and return failure in one
    /// statement.
    /// </summary>
    internal static unsafe int SetFailureReasonText(sbyte* str)
    {
        nof = str;
        return 0;
    }

    internal static unsafe void* AllocateMemory(ulong size)
    {
        return (void*)(malloc(size));
    }

    /// <summary>
    /// Returns 1 when a + b stays within int, otherwise 0. A negative b is rejected outright, which
    /// also keeps int.MaxValue - b from overflowing; a itself may be negative. With a =
    /// int.MaxValue - 5, b = 5 gives 1 and b = 6 gives 0.
    /// </summary>
    internal static int CheckAddNoOverflow(int a, int b)
    {
        if (b < 0)
        {
            return 0;
        }

        int v2;
        if (a > int.MaxValue - b)
        {
            v2 = 0;
        }
        else
        {
            v2 = 1;
        }

        return v2;
    }

    /// <summary>
    /// Both factors must be non-negative. A zero b returns 1 before the division, which would
    /// otherwise throw. With a = b = 50000, int.MaxValue / 50000 is 42949, so 50000 &gt; 42949
    /// gives 0.
    /// </summary>
    internal static int CheckMulNoOverflow(int a, int b)
    {
        if (a >= 0 && b >= 0)
        {
            if (b == 0)
            {
                return 1;
            }

            int v2;
            if (a > int.MaxValue / b)
            {
                v2 = 0;
            }
            else
            {
                v2 = 1;
            }

            return v2;
        }

        return 0;
    }

    /// <summary>
    /// Tests a * b + add in stages. The division guards the product before it is formed, and the
    /// sum is then checked against int.MaxValue - add. For a = 1000, b = 1000 and add = 16 the
    /// product 1000000 is far below the limit, so 1 is returned.
    /// </summary>
    internal static int CheckMulAddNoOverflow(int a, int b, int @add)
    {
        if (a >= 0 && b >= 0)
        {
            if (b == 0 || a <= int.MaxValue / b)
            {
                if (@add >= 0 && ((a * b) <= int.MaxValue - @add))
                {
                    return 1;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Extends the staged test to three factors. The product a * b is checked, formed, then checked
    /// against c before the final multiply and the add, and every input must be non-negative.
    /// </summary>
    internal static int CheckMul3AddNoOverflow(int a, int b, int c, int @add)
    {
        if (a >= 0 && b >= 0)
        {
            if (b == 0 || a <= int.MaxValue / b)
            {
                int v4;
                int v5 = a * b;
                v4 = v5;
                if (v4 >= 0 && c >= 0)
                {
                    if (c == 0 || v4 <= int.MaxValue / c)
                    {
                        if (@add >= 0 && ((v5 * c) <= int.MaxValue - @add))
                        {
                            return 1;
                        }
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Same staged pattern with a fourth factor d. Each partial product is formed only after the
    /// division test for the next factor passes.
    /// </summary>
    internal static int CheckMul4AddNoOverflow(int a, int b, int c, int d, int @add)
    {
        if (a >= 0 && b >= 0)
        {
            if (b == 0 || a <= int.MaxValue / b)
            {
                int v4, v5, v6;
                int v7 = a * b;
                v5 = v7;
                if (v5 >= 0 && c >= 0)
                {
                    if (c == 0 || v5 <= int.MaxValue / c)
                    {
                        v6 = v7 * c;
                        v4 = v6;
                        if (v4 >= 0 && d >= 0)
                        {
                            if (d == 0 || v4 <= int.MaxValue / d)
                            {
                                if (@add >= 0 && ((v6 * d) <= int.MaxValue - @add))
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns null when the size would overflow or any input is negative; otherwise it mallocs a *
    /// b + add bytes, so 4, 3 and 1 give 13 bytes. The block is released with free, as
    /// stbi_image_free does.
    /// </summary>
    internal static unsafe void* AllocateMulAdd(int a, int b, int @add)
    {
        if (CheckMulAddNoOverflow(a, b, @add) == 0)
        {
            return null;
        }

        return (void*)(malloc((ulong)(a * b + @add)));
    }

    /// <summary>
    /// Uses the three-factor check, so a null return means the request was refused before malloc
    /// was reached.
    /// </summary>
    internal static unsafe void* AllocateMul3Add(int a, int b, int c, int @add)
    {
        if (CheckMul3AddNoOverflow(a, b, c, @add) == 0)
        {
            return null;
        }

        return (void*)(malloc((ulong)(a * b * c + @add)));
    }

    /// <summary>
    /// Uses the four-factor check; for 2, 3, 4, 5 and 8 the block is 128 bytes.
    /// </summary>
    internal static unsafe void* AllocateMul4Add(int a, int b, int c, int d, int @add)
    {
        if (CheckMul4AddNoOverflow(a, b, c, d, @add) == 0)
        {
            return null;
        }

        return (void*)(malloc((ulong)(a * b * c * d + @add)));
    }

    internal static unsafe void stbi_image_free(void* retval_from_stbi_load)
    {
        // Releases with free, so only buffers obtained through malloc, such as those from
        // AllocateMulAdd and its siblings, belong here.
        free((void*)(retval_from_stbi_load));
    }

    internal static void stbi_set_flip_vertically_on_load(int flag_true_if_should_flip)
    {
        // Stores the flag in npg only.
        npg = flag_true_if_should_flip;
    }

    internal static void stbi_set_flip_vertically_on_load_thread(int flag_true_if_should_flip)
    {
        // Writes nsd and also sets nlo to 1, leaving npg untouched, so the two settings are held
        // apart.
        nsd = flag_true_if_should_flip;
        nlo = 1;
    }

    internal static void stbi_ldr_to_hdr_gamma(float gamma)
    {
        nnu = gamma;
    }

    internal static void stbi_ldr_to_hdr_scale(float scale)
    {
        nnn = scale;
    }

    internal static void stbi_hdr_to_ldr_gamma(float gamma)
    {
        // Stores the reciprocal, so 2.0 is kept as 0.5. A gamma of 0 gives infinity, because
        // floating-point division by zero does not throw.
        nqp = (float)(1.0 / gamma);
    }

    internal static void stbi_hdr_to_ldr_scale(float scale)
    {
        // Also stores the reciprocal: a scale of 4 is kept as 0.25.
        nqy = (float)(1.0 / scale);
    }

    internal static unsafe uint ReadLittleEndianUInt32(stbi__context* s)
    {
        // The first value read through yyi becomes the upper 16 bits and the second the lower 16.
        // Reads of 0x1234 then 0x5678 give 0x12345678.
        uint v2 = (uint)(yyi((stbi__context*)s));
        return ((uint)(yyi((stbi__context*)s)) + v2 * 65536u);
    }

    internal static unsafe uint ReadBigEndianUInt32(stbi__context* s)
    {
        // The order is reversed here: the first yyk value forms the lower 16 bits and the second
        // is multiplied by 65536. Reads of 0x5678 then 0x1234 give 0x12345678.
        uint v2 = (uint)(yyk((stbi__context*)s));
        return (uint)(yyk((stbi__context*)s) * 65536) + v2;
    }

    internal static byte ComputeLumaByte(int r, int g, int b)
    {
        // The weights 77, 150 and 29 add up to 256, so the shift by 8 brings the weighted sum back
        // into byte range. With r = g = b = 200 the sum is 51200, and 51200 >> 8 = 200; pure red
        // at 255 gives 76.
        return (byte)((g * 150 + r * 77 + b * 29) >> 8);
    }

    internal static ushort ComputeLumaUShort(int r, int g, int b)
    {
        // Uses the same weights. For inputs up to 65535 the weighted sum is at most 16776960,
        // which fits in int, and the shifted result fits in a ushort.
        return (ushort)((g * 150 + r * 77 + b * 29) >> 8);
    }

    internal static byte ClampToByte(int x)
    {
        // A single unsigned comparison catches negatives, which wrap to large values, as well as
        // values above 255, so an in-range input takes one test. For example, -5 gives 0, 300
        // gives 255 and 128 gives 128.
        if ((uint)x > 255u)
        {
            if (x < 0)
            {
                return 0;
            }

            if (x > 255)
            {
                return 255;
            }
        }

        return (byte)x;
    }

    internal static unsafe byte* SelectNearRow(byte* @out, byte* in_near, byte* in_far, int w, int hs)
    {
        // Returns the near row itself. The output buffer, far row, width and hs are ignored, so
        // the caller reads from in_near directly.
        return in_near;
    }

    internal static byte MultiplyBytesNormalized(byte x, byte y)
    {
        // Computes x * y / 255 rounded to the nearest value without dividing. Adding 128 rounds,
        // and adding v2 >> 8 before the final shift corrects for shifting by 256 instead of
        // dividing by 255. For 255 and 255, v2 is 65153 and (254 + 65153) >> 8 = 255; 128 and 255
        // give 128.
        uint v2 = (uint)x * y + 128u;
        return (byte)(((v2 >> 8) + v2) >> 8);
    }

    internal static int ReverseBits16(int n)
    {
        // Reverses the low 16 bits by swapping adjacent bits, then pairs, nibbles and bytes. An
        // input of 1 becomes 2, then 8, then 128, and finally 32768.
        n = ((n >> 1) & 21845) | ((n & 21845) << 1);
        n = ((n >> 2) & 13107) | ((n & 13107) << 2);
        n = ((n >> 4) & 3855) | ((n & 3855) << 4);
        return ((n >> 8) & 255) | ((n & 255) << 8);
    }

    internal static int ReverseBitsWidth(int v, int bits)
    {
        // Reverses 16 bits as ReverseBits16 does, then shifts right by 16 - bits; subtraction
        // binds tighter than the shift. This leaves the reversal of the low bits bits of v: v = 1
        // with bits = 3 gives 32768 >> 13 = 4, so 001 becomes 100.
        int v2 = ((v >> 1) & 21845) | ((v & 21845) << 1);
        v2 = ((v2 >> 2) & 13107) | ((v2 & 13107) << 2);
        v2 = ((v2 >> 4) & 3855) | ((v2 & 3855) << 4);
        return (((v2 >> 8) & 255) | ((v2 & 255) << 8)) >> 16 - bits;
    }

    internal static unsafe sbyte* stbi_zlib_decode_malloc(sbyte* buffer, int len, int* outlen)
    {
        // Forwards with an initial size guess of 16384 bytes.
        return stbi_zlib_decode_malloc_guesssize(buffer, len, 16384, outlen);
    }

    internal static int PredictPaeth(int a, int b, int c)
    {
        // Forms p = a + b - c and returns whichever of a, b and c lies nearest to p, preferring a
        // and then b on ties. For a = 10, b = 20 and c = 15, p is 15 and the distances are 5, 5
        // and 0, so c is returned.
        int v2 = a - c + b;
        int v3, v4;
        int v5 = Math.Abs(v2 - a);
        v4 = Math.Abs(v2 - b);
        v3 = Math.Abs(v2 - c);
        if (v5 <= v4 && v5 <= v3)
        {
            return a;
        }

        int v6;
        if (v4 > v3)
        {
            v6 = c;
        }
        else
        {
            v6 = b;
        }

        return v6;
    }

    internal static void stbi_set_unpremultiply_on_load(int flag_true_if_should_unpremultiply)
    {
        // Stores the flag in nnf; stbi_convert_iphone_png_to_rgb does the same with npr.
        nnf = flag_true_if_should_unpremultiply;
    }

    internal static void stbi_convert_iphone_png_to_rgb(int flag_true_if_should_convert)
    {
        npr = flag_true_if_should_convert;
    }

    internal static void stbi__unpremultiply_on_load_thread(int flag_true_if_should_unpremultiply)
    {
        // Writes nly and sets nmp to 1, leaving nnf alone. The iPhone variant below follows the
        // same pattern with nmb and nma.
        nly = flag_true_if_should_unpremultiply;
        nmp = 1;
    }

    internal static void stbi_convert_iphone_png_to_rgb_thread(int flag_true_if_should_convert)
    {
        nmb = flag_true_if_should_convert;
        nma = 1;
    }

    internal static int FloorLog2(uint z)
    {
        // Narrows by halves and returns -1 for zero, otherwise the index of the highest set bit.
        // For 1000, the 256 step adds 8 and leaves 3, and the last step adds 1, giving 9.
        int v2 = 0;
        if (z == 0)
        {
            return -1;
        }

        if (z >= 65536u)
        {
            v2 = 16;
            z = z >> 16;
        }

        if (z >= 256u)
        {
            v2 = v2 + 8;
            z = z >> 8;
        }

        if (z >= 16u)
        {
            v2 = v2 + 4;
            z = z >> 4;
        }

        if (z >= 4u)
        {
            v2 = v2 + 2;
            z = z >> 2;
        }

        if (z >= 2u)
        {
            v2 = v2 + 1;
        }

        return v2;
    }

    internal static int CountSetBits(uint a)
    {
        // Counts set bits in parallel: first in bit pairs, then in groups of four, then in bytes.
        // The last two steps fold the byte counts together, and the mask 255 keeps the total,
        // which is at most 32. For 0xFF the word becomes 0xAA, then 0x44, then 0x08, so the result
        // is 8.
        a = ((a >> 1) & 1431655765u) + (a & 1431655765u);
        a = ((a >> 2) & 858993459u) + (a & 858993459u);
        a = ((a >> 4) + a) & 252645135u;
        a = a + (a >> 8);
        return ((int)((a >> 16) + a) & 255);
    }
}
