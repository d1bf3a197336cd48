/*
 * Low-level helpers over raw pointers, many of which treat the first eight bytes of an argument as
 * a pointer-sized long and read, write, exchange or return it, or hand the same address back under
 * another type. Memory comes from AllocateNodes, which sizes blocks at 144 bytes per element, and
 * goes back through delete calls that pass a fixed byte size for each block type, so each size
 * here has to match how that block was allocated. A group of date-time helpers reserves the
 * extreme values of 64-bit and 32-bit integers as special markers, and ClassifySpecialValue maps
 * the 64-bit ones to special_values. Five registration methods hand empty handlers to _atexit_m,
 * and many other methods have empty bodies and do nothing.
 */
using System.Runtime.CompilerServices;
using boost;
using boost.asio.detail;
using boost.asio.execution.detail;
using boost.date_time;
using boost.optional_detail;
using Concurrency;
using Concurrency.details;
using std;
using std.regex_constants;

internal unsafe partial class Module1
{
    /// <summary>
    /// Frees a single node block; the 144-byte size matches the per-element size that AllocateNodes
    /// and ComputeBytes144 multiply by.
    /// </summary>
    internal static void ReleaseBlock(AllocatorRef* _Al, NodeBlock* _Ptr)
    {
        delete(
          (void*)_Ptr, (144uL));
    }

    /// <summary>
    /// Only the address is reinterpreted, and no bytes are read, so the result points at the same
    /// memory as _Source.
    /// </summary>
    internal static sbyte* ToSBytePointer(ByteSource* _Source) { return (sbyte*)(_Source); }

    internal static sbyte* ToSBytePointerCopy(ByteSource* _Source) { return (sbyte*)(_Source); }

    /// <summary>
    /// Reads the one byte behind the bool and reinterprets it as signed, so a stored 1 gives 1 and
    /// a stored 0xFF byte would give -1.
    /// </summary>
    internal static sbyte ReadSByteFromBool(bool* _Source) { return (sbyte)(*(byte*)(_Source)); }

    internal static void DestroyElementRange(ElementRef* _First, ElementRef* _Last, AllocatorCore* _Al)
        {}

    internal static Block16N82* PassThroughXr(Block16N82* _Val) { return (Block16N82*)(_Val); }

    internal static long* ToLongPointer(LongSource* _Source) { return (long*)(_Source); }

    internal static long* ToLongPointerCopy(LongSource* _Source) { return (long*)(_Source); }

    /// <summary>
    /// Reads eight bytes as signed and keeps the bit pattern, so a stored 18446744073709551615
    /// comes back as -1.
    /// </summary>
    internal static long ReadLongFromUlongPointer(ulong* _Source) { return *(long*)(_Source); }

    internal static ArgHolder* PassThroughOf(ArgHolder* _Arg) { return (ArgHolder*)(_Arg); }

    internal static uint* PassThroughUintPointer(uint* _Ptr) { return (uint*)(_Ptr); }

    /// <summary>
    /// Puts the new value in place and returns the old one as a plain read followed by a write,
    /// through long so the 64-bit pattern is unchanged. Example: with *_Val = 5 and *_New_val = 9,
    /// *_Val becomes 9 and 5 is returned, while *_New_val stays 9.
    /// </summary>
    internal static ulong ExchangeUlong(ulong* _Val, ulong* _New_val)
    {
        long _Result = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (ulong)_Result;
    }

    internal static AllocatorHandle* ReturnAllocatorArgument(AllocatorHandle* a, SourceTag* A_0) { return (AllocatorHandle*)(a); }

    /// <summary>
    /// Same read-then-store exchange as ExchangeUlong, applied to a chore pointer slot, so the
    /// caller gets the previous pointer back.
    /// </summary>
    internal static Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore* ExchangeTaskChorePointer(Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore** _Val, void** _New_val)
    {
        long _Result = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore*)(_Result);
    }

    internal static void DestroyHeapEntryRange(ans.heap_entry* _First, ans.heap_entry* _Last, HeapBlock* _Al)
        {}

    internal static void ResetDstFlags(dst_flags* A_0)
        {}

    /// <summary>
    /// Casts the reactor operation to win_iocp_operation and passes it to tho, with no other work.
    /// </summary>
    internal static void ForwardReactorOpToIocp(reactor_op* o)
    {
        tho(
          (win_iocp_operation*)(o));
    }

    /// <summary>
    /// Returns true only when both lengths match and, for non-empty ranges, wmemcmp finds every
    /// element the same.
    /// </summary>
    internal static bool AreWideRangesEqual(char* _Left, ulong _Left_size, char* _Right, ulong _Right_size)
    {
        // A length mismatch settles the result before any character memory is read.
        if (_Left_size != _Right_size)
        {
            return false;
        }

        // For size 0 the short-circuit skips wmemcmp, so two empty ranges compare equal whatever
        // their pointers are. Example: "abc" against "abd" at size 3 gives a non-zero wmemcmp
        // result and returns false.
        return _Left_size == (0uL) || wmemcmp(_Left, _Right, (ulong)(_Left_size)) == 0;
    }

    internal static char* PassThroughWideChar(char* _Ptr) { return (char*)(_Ptr); }

    internal static GmHandle* PassThroughGmHandle(GmHandle* _Val) { return (GmHandle*)(_Val); }

    /// <summary>
    /// Reports any two handles as equal without reading them, so comparisons of such handles always
    /// take the equal path, as AlwaysEqualGo does for its type.
    /// </summary>
    internal static bool AlwaysEqualGp(GpHandle* _Lhs, GpHandle* _Rhs)
    {
        return true;
    }

    internal static bool AlwaysEqualGo(GoHandle* _Lhs, GoHandle* _Rhs)
    {
        return true;
    }

    internal static int* PassThroughIntPointer(int* _Val) { return (int*)(_Val); }

    /// <summary>
    /// The call on a sits between vkv and vkw on the same lock, in that order, and reordering these
    /// lines would move vja outside that pair of calls.
    /// </summary>
    internal static void ReleaseLockedScope(LockHolder* a, LockObject* _Lock)
    {
        vkv(
          _Lock);
        vja(
          (LockBase*)(a));
        vkw(
          _Lock);
    }

    internal static void ReleaseGroupArray(GroupArray* a)
    {
        vjb(
          a);
    }

    /// <summary>
    /// Moves the stored pointer out by returning the old first word and zeroing the slot, so a
    /// later FreeHandleIfSet on the same handle finds zero and deletes nothing.
    /// </summary>
    internal static PointerBlock* TakeAndClearHandle(SmartHandle* a)
    {
        long _Result = *(long*)a;
        *(long*)a = 0;
        return (PointerBlock*)(_Result);
    }

    internal static PointerBlock* PeekHandle(SmartHandle* a) { return (PointerBlock*)((*(long*)(a))); }

    /// <summary>
    /// Deletes whatever the handle's first word points to, with a size of 1 byte, and a zero word
    /// skips the delete. Unlike TakeAndClearHandle, the stored word is left as it was.
    /// </summary>
    internal static void FreeHandleIfSet(SmartHandle* a)
    {
        var _Ptr = (void*)(*(long*)(a));
        if (_Ptr != null)
        {
            delete(
              (void*)(_Ptr), (1uL));
        }
    }

    /// <summary>
    /// Returns null whatever the arguments are.
    /// </summary>
    internal static AavRef* ReturnNullAllocationSite(AllocationSite* a, void* _Where)
    {
        return null;
    }

    /// <summary>
    /// Frees the 16-byte object only when _Dealloc is true, and with false the call does nothing.
    /// </summary>
    internal static void FreeBufferA16(BufferA16* a, bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete(
              (void*)(a), (16uL));
        }
    }

    /// <summary>
    /// vdw(a, 0) runs in every case and comes first, and the 32-byte delete follows only when
    /// _Dealloc is true, so the object is still valid while vdw runs.
    /// </summary>
    internal static void ResetAndFreeBufferB32(BufferB32* a, bool _Dealloc)
    {
        vdw(
          a, (0u));
        if (_Dealloc)
        {
            delete(
              (void*)(a), (32uL));
        }
    }

    /// <summary>
    /// The slot index is the first 32 bits of a, read as int and passed as uint to the Win32
    /// TlsSetValue together with the context pointer.
    /// </summary>
    internal static void StoreContextInTls(TlsKey* a, ase.context* value)
    {
        TlsSetValue(
          (uint)((*(int*)(a))), (void*)(value)); }

    /// <summary>
    /// This handler and the seven shutdown and service handlers after it have empty bodies and do
    /// nothing.
    /// </summary>
    internal static void NoOpShutdownA(ShutdownHandlerA* a, void* A_0)
        {}

    internal static void NoOpShutdownB(ShutdownHandlerB* a, void* A_0)
        {}

    internal static void NoOpShutdownC(ShutdownHandlerC* a, void* A_0)
        {}

    internal static void NoOpShutdownD(ShutdownHandlerD* a, void* A_0)
        {}

    internal static void NoOpServiceA(ServiceHandlerA* a, void* A_0)
        {}

    internal static void NoOpServiceB(ServiceHandlerB* a, void* A_0)
        {}

    internal static void NoOpServiceC(ServiceHandlerC* a, void* A_0)
        {}

    internal static void NoOpServiceD(ServiceHandlerD* a, void* A_0)
        {}

    internal static AayRef* CastYxToAay(YxRef* a) { return (AayRef*)(a); }

    internal static OptionalValue* CastOptionalToFk(OptionalStorage* a) { return (OptionalValue*)(a); }

    internal static OptionalValue* CastOptionalToFkCopy(OptionalStorage* a) { return (OptionalValue*)(a); }

    internal static void* OptionalAsVoidPointer(OptionalStorage* a) { return (void*)(a); }

    internal static AllocatorRef* CastAtmToAtl(AtmHandle* a) { return (AllocatorRef*)(a); }

    internal static AllocatorRef* CastAtmToAtlCopy(AtmHandle* a) { return (AllocatorRef*)(a); }

    /// <summary>
    /// Only the node pointer is stored, in the first word, and a itself is returned so calls can
    /// chain.
    /// </summary>
    internal static PairHandle* InitPairFromNode(PairHandle* a, NodeBlock* _Pnode, ListHandle* _Plist)
    {
        *(long*)a = (long)_Pnode;
        return a;
    }

    /// <summary>
    /// Allocates room for _Count elements of 144 bytes each and returns it as NodeBlock*;
    /// ReleaseBlock is the matching free for a single block.
    /// </summary>
    internal static NodeBlock* AllocateNodes(AllocatorRef* a, ulong _Count)
    {
        // 128102389400760775 is the largest count whose product with 144 fits in 64 bits (144 ×
        // 128102389400760775 = 18446744073709551600), and larger counts go to ryt before the
        // multiplication.
        if (_Count > 128102389400760775uL)
        {
            ryt();
        }

        ulong _Size = _Count * (144uL);
        void* _Result;
        // A size of zero gives null with no allocation, 4096 bytes or more goes to scr, and
        // anything smaller goes to @new. Example: 28 elements is 4032 bytes and goes to @new,
        // while 29 elements is 4176 bytes and goes to scr.
        if (_Size == (0uL)) { _Result = null; }
        else if (_Size >= (4096uL))
        {
            _Result = scr(
              _Size);
        }
        else
        {
            _Result = @new(
              _Size);
        }

        return (NodeBlock*)(_Result);
    }

    internal static void** ReadAucPointer(AucRef* a) { return (void**)((*(long*)(a)));  }

    /// <summary>
    /// Tests the first word for zero; GetRootNode reads the same word as a _Root_node pointer.
    /// </summary>
    internal static bool IsAqoNull(AqoRef* a) { return (*(long*)(a)) == 0; }

    internal static _Root_node* GetRootNode(AqoRef* a) { return (_Root_node*)((*(long*)(a))); }

    internal static void DisposeAvo(AvoRef* a)
    {
        vjx(
          a);
    }

    internal static AajRef* CastSyToAaj(SyRef* a) { return (AajRef*)(a); }

    internal static AajRef* PassThroughAaj(AajRef* a) { return (AajRef*)(a); }

    internal static AllocatorCore* CastSzToAak(SzRef* a) { return (AllocatorCore*)(a); }

    internal static AllocatorCore* PassThroughAak(AllocatorCore* a) { return (AllocatorCore*)(a); }

    internal static XsRef* CastAbuToXs(AbuRef* a) { return (XsRef*)(a); }

    /// <summary>
    /// vhc receives the block before its first word is overwritten with vhc's result, so it sees
    /// the old contents.
    /// </summary>
    internal static void AssignXsHandle(Block16N23* a)
    {
        *(long*)a = vhc(
          (XsRef*)(a));
    }

    internal static void CopyAssignQm(QmHandle* a, QmHandle* _Other)
    {
        vkj(
          (YiHandle*)(a), (YiHandle*)(_Other));
    }

    internal static void CopyAssignOa(OaHandle* a, OaHandle* _Other)
    {
        vkk(
          (OgHandle*)(a), (OgHandle*)(_Other));
    }

    internal static void NoOpJt(JtHandle* a, JtHandle* _Right)
        {}

    internal static uint* ReadYoPointer(YoRef* a) { return (uint*)((*(long*)(a)));  }

    /// <summary>
    /// Steps from the stored base in 4-byte units: a base of 4096 with _Pos 3 gives 4108. The
    /// caller keeps _Pos within the array.
    /// </summary>
    internal static uint* OffsetUintPointer(YpRef* a, ulong _Pos) { return (uint*)((long)(_Pos * 4uL) + (*(long*)(a))); }

    /// <summary>
    /// Copies the stored pointer word from a into b and returns b, leaving a unchanged.
    /// </summary>
    internal static AcbRef* CopyYpToAcb(YpRef* a, AcbRef* b)
    {
        *(long*)b = *(long*)a;
        return b;
    }

    internal static void ClearYp(YpRef* a)
    {
        vkp(
          a);
    }

    /// <summary>
    /// Divides by 32 and rounds up: 0 gives 0, 32 gives 1 (63 &gt;&gt; 5), and 33 gives 2 (64
    /// &gt;&gt; 5).
    /// </summary>
    internal static ulong BitsRoundedUp(ulong _Count)
    {
        return (ulong)(_Count + (31uL)) >> 5;
    }

    /// <summary>
    /// Multiplies GetYpMaxCount by 32 but caps the result at 9223372036854775807.
    /// 288230376151711743 is the largest value whose product with 32 stays within that cap
    /// (9223372036854775776). GetYpMaxCount as shown returns 4611686018427387903, which is above
    /// the cutoff, so the cap is what comes back.
    /// </summary>
    internal static ulong ComputeUgByteSize(UgRef* a)
    {
        ulong _Result = GetYpMaxCount(
          (YpRef*)(a));
        return _Result > 288230376151711743uL ? 9223372036854775807uL : _Result * (32uL);
    }

    internal static HeapBlock* CastArtToAvh(ArtRef* a) { return (HeapBlock*)(a); }

    /// <summary>
    /// Views the PeValue as a KmValue, so it is true for long.MinValue, long.MaxValue and
    /// long.MaxValue - 1.
    /// </summary>
    internal static bool IsPeSpecial(PeValue* a) { return IsKmSpecialValue((KmValue*)(a)); }

    /// <summary>
    /// Equals 86400 × 1000000.
    /// </summary>
    internal static long TicksPerDay()
    {
        return (86400000000L);
    }

    /// <summary>
    /// The raw count is stored as given and is not checked against the special sentinel values.
    /// </summary>
    internal static PeValue* SetPeCount(PeValue* a, long count)
    {
        *(long*)a = count;
        return a;
    }

    internal static bool IsThSpecial(ThValue* a) { return IsKmSpecialValue((KmValue*)(a)); }

    internal static bool AlwaysTrue2()
    {
        return true;
    }

    /// <summary>
    /// 32-bit counterpart of IsKmSpecialValue: true for 0, for all bits set (uint.MaxValue, or -1
    /// as int), and for -2, which reads as 4294967294 as uint, the value IsUintMaxMinusOne tests.
    /// </summary>
    internal static bool IsKlSpecialValue(KlValue* a) { return IsKlMinOrMax(
              (KlValue*)(a)) || *(int*)(a) == (-2); }

    internal static bool IsKlNotADateTime(KlValue* a) { return *(int*)(a) == (-2); }

    /// <summary>
    /// Reading as uint makes an int -1 match uint.MaxValue.
    /// </summary>
    internal static bool IsKlMinOrMax(KlValue* a) { var _Val = *(uint*)(a); return _Val == (0u) || _Val == uint.MaxValue; }

    internal static bool IsUintMaxMinusOne(uint v) { return v == (4294967294u); }

    internal static bool IsUintMax(uint v) { return v == uint.MaxValue; }

    internal static bool IsUintZero(uint v) { return v == (0u); }

    internal static bool IsUintZeroOrMax(uint v) { return v == (0u) || v == uint.MaxValue; }

    /// <summary>
    /// With GetMinMonthValue this gives month bounds of 1 and 12, and GetMaxMonthValue also returns
    /// 12.
    /// </summary>
    internal static ushort GetMonthsPerYear()
    {
        return (ushort)(12);
    }

    internal static ushort GetMinMonthValue()
    {
        return (ushort)(1);
    }

    internal static ushort GetMaxYearValue()
    {
        return (ushort)(9999);
    }

    /// <summary>
    /// With GetMaxYearValue this gives year bounds of 1400 and 9999, and GetMaxYearValueCopy
    /// repeats 9999.
    /// </summary>
    internal static ushort GetMinYearValue()
    {
        return (ushort)(1400);
    }

    /// <summary>
    /// With GetMinDayValue this gives day bounds of 1 and 31, and GetMaxDayCount also returns 31.
    /// </summary>
    internal static ushort GetMaxDayValue()
    {
        return (ushort)(31);
    }

    internal static ushort GetMinDayValue()
    {
        return (ushort)(1);
    }

    /// <summary>
    /// Maps three reserved 64-bit values: long.MaxValue - 1 to not_a_date_time, long.MinValue to
    /// neg_infin and long.MaxValue to pos_infin. Every other value, including 0 and long.MinValue +
    /// 1, is not_special.
    /// </summary>
    internal static special_values ClassifySpecialValue(long v)
    {
        if (v == (9223372036854775806L))
        {
            return special_values.not_a_date_time;
        }

        if (v == (-9223372036854775807L - 1L))
        {
            return special_values.neg_infin;
        }

        if (v == (0x7FFFFFFFFFFFFFFFL))
        {
            return special_values.pos_infin;
        }

        return special_values.not_special;
    }

    internal static bool IsLongMax(long v) { return v == (0x7FFFFFFFFFFFFFFFL); }

    /// <summary>
    /// Writes long.MinValue + 1, one above the neg_infin sentinel, so ClassifySpecialValue reports
    /// not_special for it and IsKmSpecialValue returns false.
    /// </summary>
    internal static KmValue* SetKmMinusInfinity(KmValue* a)
    {
        *(long*)a = (-9223372036854775807L);
        return a;
    }

    /// <summary>
    /// Writes long.MaxValue - 2, just below the not_a_date_time sentinel, and it too classifies as
    /// not_special.
    /// </summary>
    internal static KmValue* SetKmNearMax(KmValue* a)
    {
        *(long*)a = (9223372036854775805L);
        return a;
    }

    /// <summary>
    /// Writes the sentinel that ClassifySpecialValue maps to not_a_date_time; the next two setters
    /// write the neg_infin and pos_infin sentinels.
    /// </summary>
    internal static KmValue* SetKmNotADateTime(KmValue* a)
    {
        *(long*)a = (9223372036854775806L);
        return a;
    }

    internal static KmValue* SetKmLongMin(KmValue* a)
    {
        *(long*)a = (-9223372036854775807L - 1L);
        return a;
    }

    internal static KmValue* SetKmLongMax(KmValue* a)
    {
        *(long*)a = (0x7FFFFFFFFFFFFFFFL);
        return a;
    }

    internal static char* ReadMaPointer(CharIteratorWrapper* a) { return (char*)((*(long*)(a)));  }

    /// <summary>
    /// Iterators compare by stored address only, so two iterators over equal text at different
    /// places differ.
    /// </summary>
    internal static bool AreMaDifferent(CharIteratorWrapper* a, CharIteratorWrapper* _Right) { return (*(long*)(a)) != (*(long*)(_Right)); }

    internal static void AdvanceMa(CharIteratorWrapper* a, long _Off)
        {}

    internal static bool AreCharsEqual(char _Left, char _Right)
    {
        return _Left == _Right;
    }

    /// <summary>
    /// Returns wmemcmp's signed result over _Count elements. Unlike AreWideRangesEqual there is no
    /// zero-length shortcut, and wmemcmp gives 0 for a count of 0.
    /// </summary>
    internal static int CompareWideRanges(char* _First1, char* _First2, ulong _Count)
    {
        return wmemcmp(_First1, _First2, (ulong)(_Count));
    }

    internal static void ForwardAvwToArj(AvwRef* a)
    {
        uoa(
          (ArjRef*)(a));
    }

    internal static YsRef* PassThroughYs(YsRef* a) { return (YsRef*)(a); }

    /// <summary>
    /// Runs toh first, then frees the 56-byte holder only if bit 0 of A_0 is set, and other bits
    /// have no effect. Example: A_0 = 3 frees it and A_0 = 2 does not. The pointer a is returned
    /// either way, so after a freeing call it must not be dereferenced.
    /// </summary>
    internal static void* ReleaseExceptionHolder(_ExceptionHolder* a, uint A_0)
    {
        toh(
          (_ExceptionHolder*)(a));
        if ((A_0 & (1u)) != (0u))
        {
            delete(
              (void*)(a), (56uL));
        }

        return (void*)(a);
    }

    internal static AcbRef* InitAcbFromPointer(AcbRef* a, uint* A_0, _Container_base0* A_1)
    {
        *(long*)a = (long)A_0;
        return a;
    }

    internal static _Facet_base** PassThroughFacetBase(_Facet_base** _Arg) { return (_Facet_base**)(_Arg); }

    internal static GpHandle* PassThroughGpValue(GpHandle* _Arg) { return (GpHandle*)(_Arg); }

    /// <summary>
    /// Same read-then-store exchange as ExchangeUlong, returning the old word as void*.
    /// </summary>
    internal static void* ExchangeVoidPointer(void** _Val, void** _New_val)
    {
        long _Result = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (void*)(_Result);
    }

    internal static ApiRef* PassThroughApi(ApiRef* _Val) { return (ApiRef*)(_Val); }

    internal static PointerBlock* ReturnPointerBlockForApk(PointerBlock* a, ApkRef* _This_arg) { return (PointerBlock*)(a); }

    /// <summary>
    /// Stores the pointer in the first word and returns a, which PeekHandle and TakeAndClearHandle
    /// later read.
    /// </summary>
    internal static SmartHandle* StoreSmartHandle(SmartHandle* a, PointerBlock* _Ptr)
    {
        *(long*)a = (long)(_Ptr);
        return (SmartHandle*)(a);
    }

    internal static AweRef* PassThroughAwe(AweRef* _Arg) { return (AweRef*)(_Arg); }

    /// <summary>
    /// Only the value that b points to is read, and it becomes a's first word.
    /// </summary>
    internal static AwfHandle* InitAwfFromBlock(AwfHandle* a, _One_then_variadic_args_t __unnamed000, AweRef* _Val1, PointerBlock** b)
    {
        *(long*)a = *(long*)b;
        return (AwfHandle*)(a);
    }

    internal static ApkRef* CastPointerBlockToApk(PointerBlock* _Tuple) { return (ApkRef*)(_Tuple); }

    internal static ApkRef* PassThroughApk(ApkRef* _Arg) { return (ApkRef*)(_Arg); }

    /// <summary>
    /// Passes the object to tus as the same type.
    /// </summary>
    internal static void ResetApk(ApkRef* _Obj)
    {
        tus(
          (ApkRef*)(_Obj));
    }

    internal static AuzRef* PassThroughAuz(AuzRef* _Arg) { return (AuzRef*)(_Arg); }

    internal static ApoRef* CastAuzToApo(AuzRef* _Tuple) { return (ApoRef*)(_Tuple); }

    /// <summary>
    /// Exchange on a node pointer slot: the old pointer is returned and the new one is stored.
    /// </summary>
    internal static NodeBlock* ExchangeNodeBlockPointer(NodeBlock** _Val, NodeBlock** _New_val)
    {
        long _Result = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (NodeBlock*)(_Result);
    }

    internal static void AssignNodeBlockPointer(NodeBlock** _Obj, NodeBlock** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    /// <summary>
    /// 65535 is char.MaxValue, all 16 bits set, the same pattern as (char)-1.
    /// </summary>
    internal static char GetWideCharNpos()
    {
        return (char)(65535);
    }

    internal static PjRef* PassThroughPj(PjRef* _Ptr) { return (PjRef*)(_Ptr); }

    /// <summary>
    /// Dereferences _Count and passes the value to AllocateQnArray, so _Count must point at a valid
    /// count.
    /// </summary>
    internal static ElementRef* AllocateElementsFromCount(AllocatorCore* _Al, ulong* _Count)
    {
        return AllocateQnArray(
          (AllocatorCore*)(_Al), (*(ulong*)(_Count)));
    }

    internal static ElementRef* PassThroughElementRef(ElementRef* _Ptr) { return (ElementRef*)(_Ptr); }

    internal static ElementRef* ReadElementIterator(ElementRef** _It) { return (ElementRef*)((*(long*)(_It)));  }

    /// <summary>
    /// Exchange on a 64-byte block pointer slot, pairing with FreeZo64 when the old block has to be
    /// released.
    /// </summary>
    internal static Block64N55* ExchangeZoPointer(Block64N55** _Val, Block64N55** _New_val)
    {
        long _Result = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (Block64N55*)(_Result);
    }

    /// <summary>
    /// The 64-byte size has to match how these blocks were allocated.
    /// </summary>
    internal static void FreeZo64(XsRef* _Al, Block64N55* _Ptr)
    {
        delete(
          (void*)(_Ptr), (64uL));
    }

    internal static void NoOpZoPointer(Block64N55** _Obj)
        {}

    internal static bool AlwaysTrueUb(UbRef* _Arg)
    {
        return true;
    }

    internal static AuzRef* ReturnAuzForApo(AuzRef* a, _Exact_args_t __unnamed000, ApoRef* _This_arg)
    {
        return (AuzRef*)(a);
    }

    internal static NodeBlock** PassThroughNodeBlockPointers(NodeBlock** _Val) { return (NodeBlock**)(_Val); }

    internal static NodeBlock** PassThroughNodeBlockArg(NodeBlock** _Arg) { return (NodeBlock**)(_Arg); }

    internal static void NoOpNodeBlockPointer(NodeBlock** _Obj)
        {}

    internal static _Zero_then_variadic_args_t* PassThroughZeroTag(_Zero_then_variadic_args_t* _Arg) { return (_Zero_then_variadic_args_t*)(_Arg); }

    internal static YfRef* PassThroughYf(YfRef* _Arg)
    {
        return _Arg;
    }

    internal static _CancellationTokenState** PassThroughCancelState(_CancellationTokenState** _Arg) { return (_CancellationTokenState**)(_Arg); }

    internal static scheduler_ptr* PassThroughSchedulerPtr(scheduler_ptr* _Arg) { return (scheduler_ptr*)(_Arg); }

    internal static UaRef* PassThroughUa(UaRef* _Val) { return (UaRef*)(_Val); }

    internal static ans.heap_entry* PassThroughHeapEntry(ans.heap_entry* _Arg) { return (ans.heap_entry*)(_Arg); }

    internal static GpHandle* PassThroughGpCopy(GpHandle* _Arg) { return (GpHandle*)(_Arg); }

    internal static GoHandle* PassThroughGo(GoHandle* _Arg) { return (GoHandle*)(_Arg); }

    internal static AwjRef* PassThroughAwj(AwjRef* _Val) { return (AwjRef*)(_Val); }

    /// <summary>
    /// Copies the pointer word exactly as AssignNodeBlockPointer does.
    /// </summary>
    internal static void CopyAssignNodeBlockPointer(NodeBlock** _Obj, NodeBlock** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    internal static NodeBlock* ExchangeNodeBlockValue(NodeBlock** _Val, NodeBlock** _New_val)
    {
        long _Result = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (NodeBlock*)(_Result);
    }

    /// <summary>
    /// Exchange on a PointerBlock slot that returns the previous pointer.
    /// </summary>
    internal static PointerBlock* ExchangePointerBlockPointer(PointerBlock** _Val, void** _New_val)
    {
        long _Result = *(long*)(_Val);
        *(long*)(_Val) = *(long*)(_New_val);
        return (PointerBlock*)(_Result);
    }

    internal static OiRef* PassThroughOi(OiRef* _Val) { return (OiRef*)(_Val); }

    /// <summary>
    /// Runs ubs on the object viewed as UiRef and then returns 0 in every case.
    /// </summary>
    internal static byte DisposeOiReturnZero(OiRef* _Obj)
    {
        ubs(
          (UiRef*)(_Obj));
        return 0;
    }

    /// <summary>
    /// Deletes the 72-byte target only when the guard's first word is non-zero, and the word is not
    /// cleared afterwards.
    /// </summary>
    internal static void FreeGuardType72(cp.__l2._Guard_type* a)
    {
        var _Ptr = (void*)(*(long*)(a));
        if (_Ptr != null)
        {
            delete(
              (void*)(_Ptr), (72uL));
        }
    }

    internal static OdRef* PassThroughOd(OdRef* _Val) { return (OdRef*)(_Val); }

    internal static void FinalizeOd(OdRef* _Obj)
    {
        tpm(
          (OdRef*)(_Obj));
    }

    internal static OdRef* PassThroughOdArg(OdRef* _Arg) { return (OdRef*)(_Arg); }

    internal static OeRef* PassThroughOe(OeRef* _Val) { return (OeRef*)(_Val); }

    internal static OeRef* PassThroughOeArg(OeRef* _Arg) { return (OeRef*)(_Arg); }

    /// <summary>
    /// Uses the same overflow guard and 144-byte element size as AllocateNodes, but only returns
    /// the byte count without allocating. Example: 3 gives 432.
    /// </summary>
    internal static ulong ComputeBytes144(ulong _Count)
    {
        if (_Count > 128102389400760775uL)
        {
            ryt();
        }

        return _Count * (144uL);
    }

    internal static SeRef* PassThroughSe(SeRef* _Val) { return (SeRef*)(_Val); }

    internal static NeRef* PassThroughNe(NeRef* _Val) { return (NeRef*)(_Val); }

    /// <summary>
    /// 768614336404564650 is the largest count for which 24 × count fits in 64 bits (24 ×
    /// 768614336404564650 = 18446744073709551600). Example: 10 gives 240.
    /// </summary>
    internal static ulong ComputeBytes24(ulong _Count)
    {
        if (_Count > 768614336404564650uL)
        {
            ryt();
        }

        return _Count * (24uL);
    }

    internal static AcxRef* PassThroughAcx(AcxRef* _Val) { return (AcxRef*)(_Val); }

    /// <summary>
    /// Passes the three pointers to vot unchanged and returns its result.
    /// </summary>
    internal static uint* CopyUintRange(uint* _First, uint* _Last, uint* _Dest)
    {
        return vot(
          (uint*)(_First), (uint*)(_Last), (uint*)(_Dest));
    }

    internal static void DestroyUintRange(uint* _First, uint* _Last, AllocatorHandle* _Al)
        {}

    /// <summary>
    /// Swaps the two pointer slots through a temporary; the pointed-to objects are not touched
    /// here.
    /// </summary>
    internal static void SwapRefCountBases(_Ref_count_base** _Left, _Ref_count_base** _Right)
    {
        _Ref_count_base* _Tmp = (_Ref_count_base*)(*(long*)(_Left));
        *(long*)(_Left) = *(long*)(_Right);
        *(long*)(_Right) = (long)_Tmp;
    }

    internal static ans.heap_entry* PassThroughHeapEntryPointer(ans.heap_entry* _Ptr) { return (ans.heap_entry*)(_Ptr); }

    internal static void NoOpHeapEntryDeallocate(HeapBlock* __unnamed000, ans.heap_entry* _Ptr)
        {}

    /// <summary>
    /// Each of these five registrars hands one of the empty NoOpExitHandler methods to _atexit_m as
    /// an unmanaged function pointer, so running them later does nothing.
    /// </summary>
    internal static void RegisterExitHandlerT()
    {
        _atexit_m((delegate*<void>)(&NoOpExitHandlerT));
    }

    internal static void RegisterExitHandlerS()
    {
        _atexit_m((delegate*<void>)(&NoOpExitHandlerS));
    }

    internal static void RegisterExitHandlerR()
    {
        _atexit_m((delegate*<void>)(&NoOpExitHandlerR));
    }

    internal static void RegisterExitHandlerQ()
    {
        _atexit_m((delegate*<void>)(&NoOpExitHandlerQ));
    }

    internal static void RegisterExitHandlerP()
    {
        _atexit_m((delegate*<void>)(&NoOpExitHandlerP));
    }

    /// <summary>
    /// Only the error code A_0 goes to acmg.
    /// </summary>
    internal static void ReportRegexError(AuqRef* a, error_type A_0)
    {
        acmg(
          A_0);
    }

    /// <summary>
    /// vqi runs with _N_end before the first word is read, so the returned root is whatever that
    /// word holds after vqi.
    /// </summary>
    internal static _Root_node* GetAwjRootNode(AwjRef* a)
    {
        vqi(
          (AwjRef*)(a), _Node_type._N_end);
        return (_Root_node*)((*(long*)(a)));
    }

    /// <summary>
    /// Clears through two levels: a's first word points at an object whose own first word is passed
    /// to tsi along with 0 and then zeroed. A zero first word in a skips everything.
    /// </summary>
    internal static void DestroyAwn(AwnRef* a)
    {
        var _Ptr = (void*)(*(long*)(a));
        if (_Ptr != null)
        {
            AwjRef* _Ptr_copy = (AwjRef*)_Ptr;
            tsi(
              *(long*)(_Ptr_copy), (0L));
            *(long*)(_Ptr_copy) = 0;
        }
    }

    internal static void FreeAcn16(AcnRef* a, bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete(
              (void*)(a), (16uL));
        }
    }

    /// <summary>
    /// Steps in 16-byte units: _Pos 2 on a base of 4096 gives 4128.
    /// </summary>
    internal static GroupIterator._Grp_t* OffsetGroupArray(GroupArray* a, ulong _Pos) { return (GroupIterator._Grp_t*)((long)(_Pos * 16uL) + (*(long*)(a))); }

    internal static AweRef* CastAwfToAwe(AwfHandle* a) { return (AweRef*)(a); }

    internal static AweRef* CastSmartHandleToAwe(SmartHandle* a) { return (AweRef*)(a); }

    /// <summary>
    /// Uses the same 1-byte delete size as FreeHandleIfSet.
    /// </summary>
    internal static void FreeAweBuffer(AweRef* a, PointerBlock* _Ptr)
    {
        delete(
          (void*)(_Ptr), (1uL));
    }

    internal static void* OptionalAsVoidPointerCopy(OptionalStorage* a) { return (void*)(a); }

    /// <summary>
    /// Compares the first words; AreAlwEqual is the exact negation of this method.
    /// </summary>
    internal static bool AreAlwDifferent(PairHandle* a, PairHandle* _Right) { return (*(long*)(a)) != (*(long*)(_Right)); }

    internal static bool AreAlwEqual(PairHandle* a, PairHandle* _Right) { return (*(long*)(a)) == (*(long*)(_Right)); }

    /// <summary>
    /// Returns the address 16 bytes past the stored pointer, so a stored 4096 gives 4112.
    /// </summary>
    internal static ApiRef* GetAlwEndAddress(PairHandle* a) { return (ApiRef*)(((*(long*)(a))) + 16L); }

    internal static AajRef* CastXpToAaj(XpRef* a) { return (AajRef*)(a); }

    internal static AllocatorCore* CastXqToAak(XqRef* a) { return (AllocatorCore*)(a); }

    internal static void NoOpSzRange(SzRef* a, ElementRef* A_0, ElementRef* A_1)
        {}

    /// <summary>
    /// Returns a fixed limit that does not depend on a.
    /// </summary>
    internal static ulong GetSzMaxSize(SzRef* a) { return 1152921504606846975uL; }

    internal static MlRef* InitMlFromPointer(MlRef* a, uint* _Parg, _Container_base0* _Pvector)
    {
        *(long*)a = (long)(_Parg);
        return (MlRef*)(a);
    }

    /// <summary>
    /// Moves the stored pointer in place by _Off elements of 4 bytes, and a negative _Off moves it
    /// back. Example: 4096 with _Off -2 gives 4088.
    /// </summary>
    internal static AcbRef* AdvanceAcb(AcbRef* a, long _Off)
    {
        *(long*)(a) += (_Off * 4L);
        return (AcbRef*)(a);
    }

    internal static AllocatorHandle* CastYpToAar(YpRef* a) { return (AllocatorHandle*)(a); }

    internal static void NoOpYpRange(YpRef* a, uint* A_0, uint* A_1)
        {}

    /// <summary>
    /// Returns a fixed limit that ComputeUgByteSize multiplies and caps.
    /// </summary>
    internal static ulong GetYpMaxCount(YpRef* a) { return 4611686018427387903uL; }

    internal static HeapBlock* CastAviToAvh(AviRef* a) { return (HeapBlock*)(a); }

    internal static void NoOpArtRange(ArtRef* a, ans.heap_entry* A_0, ans.heap_entry* A_1)
        {}

    internal static HeapBlock* PassThroughAvh(HeapBlock* a) { return (HeapBlock*)(a); }

    /// <summary>
    /// Copies a 32-bit value into b and returns b.
    /// </summary>
    internal static KlValue* CopyTlToKl(TlValue* a, KlValue* b)
    {
        *(int*)b = *(int*)a;
        return (KlValue*)(b);
    }

    internal static ushort GetMaxMonthValue()
    {
        return (ushort)(12);
    }

    internal static ushort GetMaxYearValueCopy()
    {
        return (ushort)(9999);
    }

    internal static ushort GetMaxDayCount()
    {
        return (ushort)(31);
    }

    /// <summary>
    /// 64-bit special test, true for the three values ClassifySpecialValue names: long.MinValue,
    /// long.MaxValue and long.MaxValue - 1.
    /// </summary>
    internal static bool IsKmSpecialValue(KmValue* a) { return IsKmMinOrMax(
              (KmValue*)(a)) || (*(long*)(a)) == (9223372036854775806L); }

    internal static bool IsKmNotADateTime(KmValue* a) { return (*(long*)(a)) == (9223372036854775806L); }

    internal static bool IsKmMinOrMax(KmValue* a) { var _Val = *(long*)(a); return _Val == (-9223372036854775807L - 1L) || _Val == (0x7FFFFFFFFFFFFFFFL); }

    internal static bool IsLongNotADateTime(long v) { return v == (9223372036854775806L); }

    internal static bool IsLongMin(long v) { return v == (-9223372036854775807L - 1L); }

    /// <summary>
    /// v is not read, and the value written depends only on which setter is called: 1 here and 0
    /// for the Amf setter, while the blocking pair writes 2 and 0.
    /// </summary>
    internal static AmrRef* SetAmrRelationshipAme(AmrRef* a, boost.asio.execution.detail.relationship.ame v)
    {
        *(int*)a = 1;
        return (AmrRef*)(a);
    }

    internal static AmrRef* SetAmrRelationshipAmf(AmrRef* a, boost.asio.execution.detail.relationship.amf v)
    {
        *(int*)a = 0;
        return (AmrRef*)(a);
    }

    internal static AmpRef* SetAmpBlockingAmg(AmpRef* a, boost.asio.execution.detail.blocking.amg v)
    {
        *(int*)a = 2;
        return (AmpRef*)(a);
    }

    internal static AmpRef* SetAmpBlockingAmh(AmpRef* a, boost.asio.execution.detail.blocking.amh v)
    {
        *(int*)a = 0;
        return (AmpRef*)(a);
    }

    /// <summary>
    /// Stores the iterator's address in the first word, which ReadMaPointer returns and AreMaEqual
    /// and AreMaDifferent compare.
    /// </summary>
    internal static void StoreMaIterator(CharIteratorWrapper* a, char* _It)
    {
        *(long*)a = (long)(_It);
    }

    internal static bool AreMaEqual(CharIteratorWrapper* a, CharIteratorWrapper* _Right)
    {
        return (*(long*)(a)) == (*(long*)(_Right));
    }

    /// <summary>
    /// These five empty handlers are the targets registered by RegisterExitHandlerP through
    /// RegisterExitHandlerT.
    /// </summary>
    internal static void NoOpExitHandlerP()
        {}

    internal static void NoOpExitHandlerQ()
        {}

    internal static void NoOpExitHandlerR()
        {}

    internal static void NoOpExitHandlerS()
        {}

    internal static void NoOpExitHandlerT()
        {}

    internal static AavRef* PassThroughAav(AavRef* a) { return (AavRef*)(a); }

    /// <summary>
    /// Copies the first word of A_0 into a and returns a, and SpecialName marks the method with a
    /// special name for tools and the runtime.
    /// </summary>
    [SpecialName]
    internal static AmcRef* CopyAssignAmc(AmcRef* a, AmcRef* A_0)
    {
        *(long*)a = *(long*)A_0;
        return (AmcRef*)(a);
    }

    /// <summary>
    /// These pass-through and empty pairs return their argument unchanged or do nothing.
    /// </summary>
    internal static AwbRef* PassThroughAwb(AwbRef* a) { return (AwbRef*)(a); }

    internal static void NoOpAwb(AwbRef* a)
        {}

    internal static AwaRef* PassThroughAwa(AwaRef* a) { return (AwaRef*)(a); }

    internal static void NoOpAwa(AwaRef* a)
        {}

    internal static AwcRef* PassThroughAwc(AwcRef* a) { return (AwcRef*)(a); }

    internal static void NoOpAwc(AwcRef* a)
        {}

    internal static AwdRef* PassThroughAwd(AwdRef* a) { return (AwdRef*)(a); }

    internal static void NoOpAwd(AwdRef* a)
        {}

    internal static AwwRef* PassThroughAww(AwwRef* a) { return (AwwRef*)(a); }

    internal static void NoOpAww(AwwRef* a)
        {}
}
