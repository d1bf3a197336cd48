/*
 * Thin static helpers that work on raw pointers into structures with a fixed native layout: they
 * read or write the first machine word, reinterpret one pointer type as another, or forward to
 * other routines in this class. The allocation helpers share one rule: a byte count of zero gives
 * null, 4096 bytes or more goes through scr, and anything smaller goes through @new. The typed
 * helpers first compare the element count to a limit and call ryt when it is exceeded, so the
 * multiplication by the element size cannot wrap. Many members are deliberate no-ops or return an
 * argument unchanged, so call sites can keep one shape. The static fields dcs and daw are state
 * shared by every caller.
 */
using System.Runtime.InteropServices;
using std;
using Concurrency;
using System.Runtime.CompilerServices;

unsafe partial class Module1
{
    /// <summary>
    /// Placement form: the size and the tag are ignored and the caller's address comes back
    /// unchanged, so no memory is obtained here.
    /// </summary>
    internal static void* AllocatePlaced(ulong size, void* _Where, ad.__clr_placement_new_t placement) { return _Where; }

    internal static void* PlaceAtAddress(ulong _Size, void* _Where) { return _Where; }

    internal static void DestroyExceptionPtr(std.exception_ptr* self) { __ExceptionPtrDestroy((void*)self); }

    internal static void* AllocateBytes(ulong _Bytes) { return @new(_Bytes); }

    internal static void ResetContainerBase(std._Container_base0* self) { }

    internal static void SwapContainerBase(std._Container_base0* self, std._Container_base0* other) { }

    /// <summary>
    /// Copies only the first 8 bytes of _Right into self; anything after that word is left as it
    /// was.
    /// </summary>
    internal static std._Iterator_base12* CopyIteratorState(std._Iterator_base12* self, std._Iterator_base12* _Right)
    {
        *(long*)self = *(long*)_Right;
        return self;
    }

    internal static std._Fake_proxy_ptr_impl* InitFakeProxyPtr(std._Fake_proxy_ptr_impl* self, std._Fake_allocator* allocator, std._Container_base0* container) { return self; }

    internal static void ResetFakeProxyPtr(std._Fake_proxy_ptr_impl* self) { }

    [SpecialName]
    internal static std.fl* AssignFlValue(std.fl* self, std.fl* other) { return self; }

    internal static void ResetCalGuid(TypesDll.CALGUID* self) { }

    internal static void DoNothingVoid() { }

    internal static sbyte* GetFjCharPointer(std.fj* self)
    {
        // The fj pointer is reinterpreted as a gn pointer before sak is called, so both types must
        // share the same leading layout.
        return sak((std.gn*)self);
    }

    internal static std.fj* AssignFjObject(std.fj* self, std.fj* _Right)
    {
        // Returning early on self-assignment keeps sao(self) from being applied to the same object
        // that sap would then read from.
        if (self == _Right)
        {
            return self;
        }
        // sao runs on the destination before sap copies from _Right; this order must be kept when
        // either step changes.
        sao(self);
        sap(self, _Right);
        return self;
    }

    internal static void ResetGhObject(std.gh* self) { }

    internal static void ResetGiObject(std.gi* self) { }

    internal static void ResetGmObject(std.GmHandle* self) { }

    internal static void ResetGnObject(std.gn* self) { }

    internal static ulong ReturnLengthArg(ulong _Len) { return _Len; }

    internal static std.fj* ReturnFjArg(std.fj* _Val) { return _Val; }

    internal static void SwapGoObjects(std.GoHandle* _Left, std.GoHandle* _Right) { }

    internal static std.GoHandle* ReturnGoArg(std.GoHandle* _Arg) { return _Arg; }

    internal static void ResetGmBxty(std.GmHandle._Bxty* self) { }

    internal static std.GpHandle* ReturnGpWithAllocator(std.GpHandle* self, std.GpHandle* _Al) { return self; }

    internal static void ResetGnBxty(std.gn._Bxty* self) { }

    internal static std.GoHandle* ReturnGoWithAllocator(std.GoHandle* self, std.GoHandle* _Al) { return self; }

    internal static std.GpHandle* CastFkToGp(std.OptionalValue* self) { return (std.GpHandle*)self; }

    internal static std.GpHandle* CastFkToGpAlt(std.OptionalValue* self) { return (std.GpHandle*)self; }

    internal static std.GoHandle* CastFjToGo(std.fj* self) { return (std.GoHandle*)self; }

    internal static std.GoHandle* CastFjToGoAlt(std.fj* self) { return (std.GoHandle*)self; }

    internal static std.GoHandle* ReturnGoPointer(std.GoHandle* self) { return self; }

    [SpecialName]
    internal static std.GpHandle* AssignGpObject(std.GpHandle* self, std.GpHandle* other) { return self; }

    [SpecialName]
    internal static std.GoHandle* AssignGoObject(std.GoHandle* self, std.GoHandle* other) { return self; }

    internal static std.GpHandle* ReturnGpArg(std.GpHandle* _Arg) { return _Arg; }

    internal static char* AllocateCharsByCapacity(std.GpHandle* _Al, ulong* _Capacity)
    {
        // The capacity is raised by one only for the allocation and restored afterwards, so the
        // buffer holds one more char than the caller's capacity. With *_Capacity = 15, 16 chars
        // (32 bytes) are requested and *_Capacity reads 15 again on return.
        ++*_Capacity;
        ulong _Count = *_Capacity;
        char* result = AllocateCharBuffer(_Al, _Count);
        --*_Capacity;
        return result;
    }

    internal static void CopyCharPointer(char** _Obj, char** source) { *_Obj = *source; }

    internal static char* ReturnCharPointerArg(char* _Ptr) { return _Ptr; }

    internal static std.GoHandle* ReturnGoArgAlt(std.GoHandle* _Arg) { return _Arg; }

    internal static sbyte* AllocateSBytesByCapacity(std.GoHandle* _Al, ulong* _Capacity)
    {
        // Same one-extra-element pattern as the char version, but counted in bytes: with
        // *_Capacity = 15, 16 bytes are requested and the caller's value is restored to 15.
        ++*_Capacity;
        ulong _Count = *_Capacity;
        sbyte* result = AllocateSByteBuffer(_Al, _Count);
        --*_Capacity;
        return result;
    }

    internal static void CopySBytePointer(sbyte** _Obj, sbyte** source) { *_Obj = *source; }

    internal static sbyte* ReturnSBytePointerArg(sbyte* _Ptr) { return _Ptr; }

    internal static std.gn* ReturnGnArg(std.gn* _Val) { return _Val; }

    internal static void CopySBytePointerAlt(sbyte** _Obj, sbyte** source) { *_Obj = *source; }

    internal static std.GpHandle* CastGhToGp(std.gh* self) { return (std.GpHandle*)self; }

    internal static std.GpHandle* CastGhToGpAlt(std.gh* self) { return (std.GpHandle*)self; }

    internal static std.GoHandle* CastGiToGo(std.gi* self) { return (std.GoHandle*)self; }

    internal static std.GoHandle* CastGiToGoAlt(std.gi* self) { return (std.GoHandle*)self; }

    internal static void ResetGnBxtyAlt(std.gn._Bxty* self) { }

    internal static void ResetGnBuffer(std.gn* self) { }

    internal static ulong* MaxULongPointer(ulong* _Left, ulong* _Right)
    {
        // Strict less-than, so on equal values the pointer to _Left is returned.
        return (*_Left < *_Right) ? _Right : _Left;
    }

    internal static ulong MaxAllocationSizeFk(std.OptionalValue* self) { return 9223372036854775806; }

    internal static void NoOpFjAssign(std.fj* self, std.fj* _Right) { }

    internal static ulong MaxSizeFj(std.fj* self) { return 9223372036854775807; }

    internal static void CopySByteValue(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal static char* AllocateCharsByCount(std.GpHandle* _Al, ulong* _Count)
    {
        // Unlike AllocateCharsByCapacity, no extra element is added; exactly *_Count chars are
        // requested.
        return AllocateCharBuffer(_Al, *_Count);
    }

    internal static char** ReturnCharPointerPointer(char** _Val) { return _Val; }

    internal static char** ReturnCharPointerPointerArg(char** _Arg) { return _Arg; }

    internal static sbyte* AllocateSBytesByCount(std.GoHandle* _Al, ulong* _Count)
    {
        return AllocateSByteBuffer(_Al, *_Count);
    }

    internal static sbyte** ReturnSBytePointerPointer(sbyte** _Val) { return _Val; }

    internal static sbyte** ReturnSBytePointerPointerArg(sbyte** _Arg) { return _Arg; }

    internal static sbyte** ReturnSBytePointerPointerAlt(sbyte** _Arg) { return _Arg; }

    internal static void ResetSBytePointer(sbyte** _Obj) { }

    internal static long MaxInt64Value() { return 9223372036854775807; }

    /// <summary>
    /// Despite the name, this returns the pointer to the smaller value; on equal values it returns
    /// _Left.
    /// </summary>
    internal static ulong* MaxULongPointerPair(ulong* _Left, ulong* _Right)
    {
        return (*_Right < *_Left) ? _Right : _Left;
    }

    internal static ulong MaxSizeGp(std.GpHandle* allocator) { return 9223372036854775807; }

    internal static ulong MaxUnsignedSizeGo(std.GoHandle* allocator) { return 18446744073709551615; }

    /// <summary>
    /// Each char is 2 bytes, so counts above long.MaxValue are sent to ryt first;
    /// 9223372036854775807 * 2 = 18446744073709551614 still fits in a ulong.
    /// </summary>
    internal static char* AllocateCharBuffer(std.GpHandle* self, ulong _Count)
    {
        if (_Count > 9223372036854775807)
        {
            ryt();
        }
        ulong _Ubytes = _Count * 2;
        void* return_v;
        // Byte size picks the path. 0 chars gives null, 2047 chars (4094 bytes) goes to @new, and
        // 2048 chars (4096 bytes) goes to scr.
        if (_Ubytes == 0)
        {
            return_v = null;
        }
        else if (_Ubytes >= 4096)
        {
            return_v = scr(_Ubytes);
        }
        else
        {
            return_v = @new(_Ubytes);
        }
        return (char*)return_v;
    }

    /// <summary>
    /// Counts are bytes here, so there is no multiplier and no overflow check before the size test.
    /// </summary>
    internal static sbyte* AllocateSByteBuffer(std.GoHandle* self, ulong _Count)
    {
        void* return_v;
        if (_Count == 0)
        {
            return_v = null;
        }
        else if (_Count >= 4096)
        {
            return_v = scr(_Count);
        }
        else
        {
            return_v = @new(_Count);
        }
        return (sbyte*)return_v;
    }

    internal static void* AllocateRawBytes(ulong _Bytes)
    {
        if (_Bytes == 0)
        {
            return null;
        }
        if (_Bytes >= 4096)
        {
            return scr(_Bytes);
        }
        return @new(_Bytes);
    }

    /// <summary>
    /// Returns the byte size for a char count using the same overflow limit as AllocateCharBuffer,
    /// without allocating.
    /// </summary>
    internal static ulong ScaleByTwoChecked(ulong _Count)
    {
        if (_Count > 9223372036854775807)
        {
            ryt();
        }
        return _Count * 2;
    }

    internal static ulong ReturnCountArg(ulong _Count) { return _Count; }

    internal static float* CastMatrixToFloatPointer(_3DMATRIX* self) { return (float*)self; }

    /// <summary>
    /// Reads the first float of the vector's storage.
    /// </summary>
    internal static float ReadVectorX(CALVector3* self) { return *(float*)self; }

    internal static float ComputeVectorDotProduct(CALVector3* self, CALVector3* inVec) { return sdb(self, inVec); }

    internal static void* AllocatePlaced(ulong size, void* _Where, ar.__clr_placement_new_t placement) { return _Where; }

    /// <summary>
    /// Placement delete: the matching AllocatePlaced obtains nothing, so there is nothing to free.
    /// </summary>
    internal static void delete(void* pointer, void* _Where, ar.__clr_placement_new_t placement) { }

    internal static sbyte* FindLastCharacter(sbyte* _String, int _Ch) { return afwx(_String, _Ch); }

    internal static void ResetContainerWithAllocator(std._Container_base0* self, std._Fake_allocator* allocator) { }

    internal static void ResetIteratorBase(std._Iterator_base0* self, void* container) { }

    /// <summary>
    /// The value is taken from the first 4 bytes of the structure.
    /// </summary>
    internal static int ReadErrorCodeValue(std.error_code* self) { return *(int*)self; }

    internal static void ResetCancellationToken(Concurrency.cancellation_token* self) { sgj(self); }

    /// <summary>
    /// The ny pointer is passed to srv as a UiRef pointer, the same routine ReleaseUi calls.
    /// </summary>
    internal static void ReleaseNy(std.ny* self) { srv((std.UiRef*)self); }

    internal static void ReleaseContextCallback(Concurrency.details._ContextCallback* self) { ackh(self); }

    [SpecialName]
    internal static Concurrency.details._ContextCallback* AssignContextCallback(Concurrency.details._ContextCallback* self, Concurrency.details._ContextCallback* _Src)
    {
        // Only the pointer in the first word of _Src is handed to acki; _Src itself is not changed
        // here.
        acki(self, *(void**)_Src);
        return self;
    }

    /// <summary>
    /// The task_continuation_context is treated as a _ContextCallback at the same address and
    /// released through ackh, just like ReleaseContextCallback.
    /// </summary>
    internal static void ReleaseTaskContinuationContext(Concurrency.task_continuation_context* self) { ackh((Concurrency.details._ContextCallback*)self); }

    [SpecialName]
    internal static Concurrency.om* AssignOm(Concurrency.om* self, Concurrency.om* _Other)
    {
        // Both operands are reinterpreted as oo before smn is called; the assignment result is
        // self.
        smn((Concurrency.oo*)self, (Concurrency.oo*)_Other);
        return self;
    }

    [SpecialName]
    internal static Concurrency.ol* AssignOl(Concurrency.ol* self, Concurrency.ol* other)
    {
        shn((Concurrency.oq*)self, (Concurrency.oq*)other);
        return self;
    }

    internal static boost.detail.shared_count* InitSharedCount(boost.detail.shared_count* self)
    {
        *(long*)self = 0;
        return self;
    }

    internal static void ReleaseSharedCount(boost.detail.shared_count* self)
    {
        // The first word holds the counter pointer; when it is null, sib is not called.
        boost.detail.sp_counted_base* counter = *(boost.detail.sp_counted_base**)self;
        if (counter != null)
        {
            sib(counter);
        }
    }

    internal static void SwapSharedCount(boost.detail.shared_count* self, boost.detail.shared_count* other)
    {
        // Swaps only the single 8-byte word, which is all the state InitSharedCount sets.
        long tmp = *(long*)other;
        *(long*)other = *(long*)self;
        *(long*)self = tmp;
    }

    internal static int ReadBoostErrorCodeValue(boost.system.error_code* self) { return *(int*)self; }

    internal static PP_Param* ResetPPParam(PP_Param* self)
    {
        // The parameter is passed to rzr as an fj pointer, so PP_Param must begin with an fj
        // layout.
        rzr((std.fj*)self);
        return self;
    }

    /// <summary>
    /// Pre-increments the shared static dcs and returns the new value, so with no other writer two
    /// consecutive calls return values that differ by one.
    /// </summary>
    internal static int NextCounterValue() { return ++dcs; }

    /// <summary>
    /// daw is the single flag that IsCrashReportEnabled reads; both sides marshal the bool as one
    /// byte.
    /// </summary>
    internal static void SetCrashReportEnabled([MarshalAs(UnmanagedType.U1)] bool bEnabled) { daw = bEnabled; }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    internal static bool IsCrashReportEnabled() { return daw; }

    internal static std.ns* ReturnNsArg(std.ns* _Arg) { return _Arg; }

    internal static char* ReadLhChars(std.CharIteratorHandle* _It) { return *(char**)_It; }

    internal static void ReleaseRp(std.rp* self) { srb(self); }

    /// <summary>
    /// The first word of self is taken as the base address and elements are 544 bytes apart. For
    /// _Pos = 3 the result is base + 1632. The index is not checked against any length.
    /// </summary>
    internal static RALCamera* GetCameraAtIndex(std.rs* self, ulong _Pos) { return (RALCamera*)(*(long*)self + (long)(_Pos * 544)); }

    internal static void PushCamera(std.rs* self, RALCamera* _Val) { spf(self, _Val); }

    internal static void ResetCameraList(std.rs* self) { sre(self); }

    internal static void ReleaseRu(std.NodeBase* self) { srg(self); }

    internal static PP_Param** GetPPParamArray(std.rv* self) { return *(PP_Param***)self; }

    internal static void ResetPPParamList(std.rv* self) { srh(self); }

    /// <summary>
    /// Returns the container pointer stored in the first word without touching any count.
    /// </summary>
    internal static boost.exception_detail.error_info_container* GetErrorInfoContainer(boost.exception_detail.tv* self) { return *(boost.exception_detail.error_info_container**)self; }

    internal static boost.exception_detail.tv* AssignExceptionDetail(boost.exception_detail.tv* self, boost.exception_detail.tv* source)
    {
        // The container pointer from the first word of source is passed to srk, which receives
        // self as the target.
        srk(self, *(boost.exception_detail.error_info_container**)source);
        return self;
    }

    internal static boost.exception_detail.tv* InitExceptionDetail(boost.exception_detail.tv* self)
    {
        *(long*)self = 0;
        return self;
    }

    internal static void ReleaseOb(std.ob* self) { srs((std.wa*)self); }

    internal static void ReleaseUi(std.UiRef* self) { srv(self); }

    internal static void ReleaseUj(std.uj* self) { ssc(self); }

    internal static void ReleaseUm(std.um* self) { sse(self); }

    internal static std.CharIteratorHandle* CreateLhFromFk(std.OptionalValue* self, std.CharIteratorHandle* result)
    {
        *(char**)result = afwr((std.GmHandle*)self);
        return result;
    }

    internal static std.CharIteratorHandle* InitLhFromChars(std.CharIteratorHandle* self, char* chars, std._Container_base0* container)
    {
        *(char**)self = chars;
        return self;
    }

    internal static void NoOpLhRange(std.CharIteratorHandle* _First, std.CharIteratorHandle* _Last) { }

    internal static char** ReturnCharPointerPointerArgB(char** _Arg) { return _Arg; }

    internal static void DeallocateFloatRange(float* _First, float* _Last, std.xh* _Al) { }

    internal static PP_Param** ReturnPPParamPointer(PP_Param** _Ptr) { return _Ptr; }

    internal static std.ob* ReturnObArg(std.ob* _Arg) { return _Arg; }

    internal static std.OaHandle* ReturnOaArg(std.OaHandle* _Arg) { return _Arg; }

    internal static std.ny* ReturnNyArg(std.ny* _Arg) { return _Arg; }

    internal static std.xu* ReturnXuArg(std.xu* _Arg) { return _Arg; }

    internal static void** ExchangePointerValue(void*** _Val, void** _New_val)
    {
        // Stores the pointer read from *_New_val into *_Val and returns the previous contents, so
        // the caller gets the old value back.
        void** _Result = *_Val;
        *_Val = (void**)*_New_val;
        return _Result;
    }

    internal static char* ReturnCharPointerArgAlt(char* _Ptr) { return _Ptr; }

    internal static std.GmHandle* ReturnGmArg(std.GmHandle* _Val) { return _Val; }

    internal static std.OptionalValue* ReturnFkArg(std.OptionalValue* _Val) { return _Val; }

    internal static void NoOpGpAssign(std.GpHandle* _Left, std.GpHandle* _Right) { }

    internal static std.GpHandle* ReturnGpArgAlt(std.GpHandle* _Arg) { return _Arg; }

    internal static std.fj* ReturnFjPointer(std.fj* _Val) { return _Val; }

    internal static void NoOpGoAssign(std.GoHandle* _Left, std.GoHandle* _Right) { }

    internal static std.xe* CastRsToXe(std.rs* self) { return (std.xe*)self; }

    internal static std.xh* CastRuToXh(std.NodeBase* self) { return (std.xh*)self; }

    internal static std.xu* ReturnXuWithAllocator(std.xu* self, std.xu* _Al) { return self; }

    internal static std.xu* CastUjToXu(std.uj* self) { return (std.xu*)self; }

    internal static std.xu* CastUjToXuAlt(std.uj* self) { return (std.xu*)self; }

    internal static std.CharIteratorWrapper* InitMaFromChars(std.CharIteratorWrapper* self, char* _Parg, std._Container_base0* _Pstring)
    {
        *(char**)self = _Parg;
        return self;
    }

    internal static char* ReadLhValue(std.CharIteratorHandle* self) { return *(char**)self; }

    internal static std.GpHandle* ReturnGpPointerAlt(std.GpHandle* self) { return self; }

    [SpecialName]
    internal static std.qy* AssignQy(std.qy* self, std.qy* other) { return self; }

    [SpecialName]
    internal static std.xu* AssignXu(std.xu* self, std.xu* other) { return self; }

    internal static std.GoHandle* ReturnGoArgB(std.GoHandle* _Arg) { return _Arg; }

    internal static RALCamera* ReturnCameraPointer(RALCamera* _Ptr) { return _Ptr; }

    /// <summary>
    /// Only skl runs on the element; no memory is freed and the allocator argument is unused.
    /// </summary>
    internal static void ReleaseCameraElement(std.xe* allocator, RALCamera* _Ptr)
    {
        skl(_Ptr);
    }

    internal static RALCamera* ReturnCameraArg(RALCamera* _Arg) { return _Arg; }

    internal static void NoOpVoidRange(void** _First, void** _Last, std.xu* _Al) { }

    internal static void*** ReturnVoidPointerArray(void*** _Arg) { return _Arg; }

    internal static void** ReadVoidPointerIterator(void*** _It) { return *_It; }

    internal static void** ReadVoidPointerValue(void*** _Val) { return *_Val; }

    internal static std.xu* ReturnXuArgAlt(std.xu* _Arg) { return _Arg; }

    internal static void*** ReturnVoidArrayArg(void*** _Arg) { return _Arg; }

    internal static void*** ReturnVoidArrayArgAlt(void*** _Arg) { return _Arg; }

    internal static void DeallocatePPParamRange(PP_Param** _First, PP_Param** _Last, std.PPParamAllocator* _Al) { }

    internal static char* ReturnCharPointerArgB(char* _Ptr) { return _Ptr; }

    internal static void CopyCharPointerAlt(char** _Obj, char** source) { *_Obj = *source; }

    internal static std.ExtendTextureAllocator* CastRpToAad(std.rp* self) { return (std.ExtendTextureAllocator*)self; }

    internal static std.ExtendTextureAllocator* ReturnAadArg(std.ExtendTextureAllocator* self) { return self; }

    internal static std.xe* CastXfToXe(std.xf* self) { return (std.xe*)self; }

    internal static std.xe* ReturnXeArg(std.xe* self) { return self; }

    internal static std.xh* CastXiToXh(std.xi* self) { return (std.xh*)self; }

    internal static std.xh* ReturnXhArg(std.xh* self) { return self; }

    internal static std.PPParamAllocator* CastRvToAah(std.rv* self) { return (std.PPParamAllocator*)self; }

    internal static std.PPParamAllocator* ReturnAahArg(std.PPParamAllocator* self) { return self; }

    internal static std.xu* CastXvToXu(std.xv* self) { return (std.xu*)self; }

    internal static std.xu* CastXvToXuAlt(std.xv* self) { return (std.xu*)self; }

    /// <summary>
    /// The first word holds a uj pointer; ssc is called only when it is non-null.
    /// </summary>
    internal static void ReleaseAcd(std.Block8N15* self)
    {
        std.uj* _Myval = *(std.uj**)self;
        if (_Myval != null)
        {
            ssc(_Myval);
        }
    }

    internal static void ReserveUjCapacity(std.uj* self, ulong _Newcapacity)
    {
        // The limit from MaxUjSize is 2305843009213693951; a larger request calls swy, and the
        // code then goes on to call swz with the requested capacity.
        if (_Newcapacity > MaxUjSize(self))
        {
            swy();
        }
        swz(self, _Newcapacity);
    }

    internal static std.xu* ReturnXuPointer(std.xu* self) { return self; }

    internal static std.aas* CastUmToAas(std.um* self) { return (std.aas*)self; }

    internal static std.aas* ReturnAasArg(std.aas* self) { return self; }

    internal static void ResetGmBxtyAlt(std.GmHandle._Bxty* self) { }

    internal static void ResetGmBuffer(std.GmHandle* self) { }

    internal static void ReleaseAcg(std.acg* self)
    {
        // Same null-guarded release pattern as ReleaseAcd, but sao is applied to an fj pointer.
        std.fj* _Myval = *(std.fj**)self;
        if (_Myval != null)
        {
            sao(_Myval);
        }
    }

    internal static void NoOpFkAssign(std.OptionalValue* self, std.OptionalValue* _Right) { }

    internal static sbyte* MoveSBytes(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        // memmove handles overlapping ranges, and _Count here is a byte count.
        memmove((void*)_First1, (void*)_First2, _Count);
        return _First1;
    }

    internal static char* MoveChars(char* _First1, char* _First2, ulong _Count)
    {
        // _Count is in chars and is doubled to bytes, so moving 10 chars moves 20 bytes.
        memmove((void*)_First1, (void*)_First2, _Count * 2);
        return _First1;
    }

    internal static void CopyChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    internal static void* DeleteCamera(RALCamera* self, uint flags)
    {
        // skl runs first; bit 0 of flags then decides whether the 544 bytes are passed to delete.
        // With flags = 0 the storage is kept and only skl runs.
        skl(self);
        if ((flags & 1) != 0)
        {
            // 544 matches the stride in GetCameraAtIndex and the multiplier in
            // AllocateCameraBuffer.
            delete((void*)self, 544);
        }
        return (void*)self;
    }

    internal static void ConstructCamera(std.xe* allocator, RALCamera* _Ptr, RALCamera* source)
    {
        // The allocator is unused; skh receives the target slot and the source camera.
        skh(_Ptr, source);
    }

    internal static RALCamera* AllocateCameras(std.xe* _Al, ulong* _Count)
    {
        // Exactly *_Count elements are requested, with no extra slot added.
        return AllocateCameraBuffer(_Al, *_Count);
    }

    internal static RALCamera* ReadCameraIterator(RALCamera** _It) { return *_It; }

    internal static RALCamera* ReadCameraIteratorAlt(RALCamera** _It) { return *_It; }

    internal static void** AllocateVoidPointers(std.xu* _Al, ulong* _Count)
    {
        return AllocateVoidPointerBuffer(_Al, *_Count);
    }

    internal static void** ReturnVoidPointer(void** _Ptr) { return _Ptr; }

    internal static CALExtendTexture* ReturnExtendTexturePointer(CALExtendTexture* _Ptr) { return _Ptr; }

    internal static void ReleaseExtendTexture(std.ExtendTextureAllocator* allocator, CALExtendTexture* _Ptr)
    {
        // Only sko runs on the element; freeing, if any, is done by DeleteExtendTexture.
        sko(_Ptr);
    }

    internal static HotSpot* ReturnHotSpotPointer(HotSpot* _Ptr) { return _Ptr; }

    internal static void ReleaseHotSpot(std.aas* allocator, HotSpot* _Ptr)
    {
        sxu(_Ptr);
    }

    internal static char** ReturnCharPointerPointerArgC(char** _Arg) { return _Arg; }

    internal static void NoOpCharPointer(char** _Obj) { }

    internal static void NoOpAcp(std.Block24N132* self) { }

    internal static std.ExtendTextureAllocator* CastXbToAad2(std.xb* self) { return (std.ExtendTextureAllocator*)self; }

    internal static void NoOpCameraRange(std.rs* self, RALCamera* first, RALCamera* last) { }

    /// <summary>
    /// The same limit is used by AllocateCameraBuffer and ScaleBy544Checked before they multiply by
    /// 544.
    /// </summary>
    internal static ulong MaxCameraCount(std.rs* self) { return 33909456017848440; }

    internal static std.PPParamAllocator* CastXjToAah2(std.xj* self) { return (std.PPParamAllocator*)self; }

    internal static ulong MaxUjSize(std.uj* self) { return 2305843009213693951; }

    internal static std.aas* CastXwToAas(std.xw* self) { return (std.aas*)self; }

    internal static void* DeleteExtendTexture(CALExtendTexture* self, uint flags)
    {
        sko(self);
        // Same pattern as DeleteCamera, with 152 bytes handed to delete when bit 0 of flags is
        // set.
        if ((flags & 1) != 0)
        {
            delete((void*)self, 152);
        }
        return (void*)self;
    }

    internal static void* DeleteHotSpot(HotSpot* self, uint flags)
    {
        sxu(self);
        // Same pattern again, with 112 bytes handed to delete when bit 0 of flags is set.
        if ((flags & 1) != 0)
        {
            delete((void*)self, 112);
        }
        return (void*)self;
    }

    [SpecialName]
    internal static Concurrency.details.ch.__l5.OdRef* AssignOd(Concurrency.details.ch.__l5.OdRef* self, Concurrency.details.ch.__l5.OdRef* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    [SpecialName]
    internal static std.AllocatorHandle* AssignAar(std.AllocatorHandle* self, std.AllocatorHandle* other) { return self; }

    internal static RALCamera** ReturnCameraPointerPointer(RALCamera** _Arg) { return _Arg; }

    internal static RALCamera* ReturnCameraPointerArg(RALCamera* _Arg) { return _Arg; }

    internal static void** ReturnVoidPointerArg(void** _Arg) { return _Arg; }

    /// <summary>
    /// Copies the pointer value stored at source into the slot at _Ptr; the allocator is unused.
    /// </summary>
    internal static void CopyVoidPointer(std.xu* allocator, void** _Ptr, void** source) { *_Ptr = *source; }

    internal static ulong MaxCameraCountXe(std.xe* allocator) { return 33909456017848440; }

    internal static std.xe* CastRsToXeAlt(std.rs* self) { return (std.xe*)self; }

    internal static RALCamera* AllocateCameraBuffer(std.xe* self, ulong _Count)
    {
        // Counts above this limit go to ryt because 33909456017848440 * 544 = 18446744073709551360
        // still fits in a ulong, while one more element would wrap the product.
        if (_Count > 33909456017848440)
        {
            ryt();
        }
        ulong _Ubytes = _Count * 544;
        void* return_v;
        // The size routing is the same as in the other allocators. One camera (544 bytes) goes to
        // @new, and 8 cameras (4352 bytes) go to scr.
        if (_Ubytes == 0)
        {
            return_v = null;
        }
        else if (_Ubytes >= 4096)
        {
            return_v = scr(_Ubytes);
        }
        else
        {
            return_v = @new(_Ubytes);
        }
        return (RALCamera*)return_v;
    }

    internal static ulong MaxVoidPointerCount(std.xu* allocator) { return 2305843009213693951; }

    internal static void** AllocateVoidPointerBuffer(std.xu* self, ulong _Count)
    {
        // 2305843009213693951 * 8 = 18446744073709551608 still fits in a ulong, so this is the
        // largest count whose byte size cannot wrap.
        if (_Count > 2305843009213693951)
        {
            ryt();
        }
        ulong _Ubytes = _Count * 8;
        void* return_v;
        // 511 pointers (4088 bytes) go to @new, 512 pointers (4096 bytes) go to scr, and 0 gives
        // null.
        if (_Ubytes == 0)
        {
            return_v = null;
        }
        else if (_Ubytes >= 4096)
        {
            return_v = scr(_Ubytes);
        }
        else
        {
            return_v = @new(_Ubytes);
        }
        return (void**)return_v;
    }

    [SpecialName]
    internal static Concurrency.details.bz.__l34.UbRef* AssignUb(Concurrency.details.bz.__l34.UbRef* self, Concurrency.details.bz.__l34.UbRef* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static RALCamera* ReturnCameraArgAlt(RALCamera* _Arg) { return _Arg; }

    internal static void ConstructCameraAlt(std.xe* allocator, RALCamera* _Ptr, RALCamera* source)
    {
        skh(_Ptr, source);
    }

    internal static RALCamera* ReturnCameraArgB(RALCamera* _Arg) { return _Arg; }

    internal static void ConstructCameraB(std.xe* allocator, RALCamera* _Ptr, RALCamera* source)
    {
        skh(_Ptr, source);
    }

    /// <summary>
    /// Byte-size calculation that uses the same limit as AllocateVoidPointerBuffer but allocates
    /// nothing.
    /// </summary>
    internal static ulong ScaleByEightChecked(ulong _Count)
    {
        if (_Count > 2305843009213693951)
        {
            ryt();
        }
        return _Count * 8;
    }

    /// <summary>
    /// Byte-size calculation that uses the same limit as AllocateCameraBuffer; for example, 2
    /// cameras give 1088.
    /// </summary>
    internal static ulong ScaleBy544Checked(ulong _Count)
    {
        if (_Count > 33909456017848440)
        {
            ryt();
        }
        return _Count * 544;
    }

    internal static std.xe* CastXfToXeAlt(std.xf* self) { return (std.xe*)self; }

    internal static void* AllocatePlaced(ulong size, void* _Where, ag.__clr_placement_new_t placement) { return _Where; }

    internal static void delete(void* pointer, void* _Where, ag.__clr_placement_new_t placement) { }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    internal static bool ReturnFalse() { return false; }

    internal static std.exception_ptr* AssignExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
    {
        // Assignment is delegated to __ExceptionPtrAssign on the raw addresses.
        __ExceptionPtrAssign((void*)self, (void*)_Rhs);
        return self;
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    internal static bool ExceptionPtrToBool(std.exception_ptr* self) { return __ExceptionPtrToBool((void*)self); }

    internal static long MinInt64Value() { return long.MinValue; }

    internal static long MaxInt64ValueAlt() { return long.MaxValue; }

    internal static uint ZeroUIntValue() { return 0; }

    internal static uint MaxUIntValue() { return uint.MaxValue; }

    internal static ulong MaxULongValue() { return ulong.MaxValue; }

    internal static std._Container_base0* NullContainerBase(std._Iterator_base0* self) { return null; }

    internal static void NoOpRefCount(std._Ref_count_base* self) { }

    internal static void* NullTypeInfoPointer(std._Ref_count_base* self, type_info* type) { return null; }

    /// <summary>
    /// _gmtime64 returns a pointer to CRT-owned storage, so the caller should copy the result
    /// before another conversion call.
    /// </summary>
    internal static tm* ConvertTimeToUtc(long* _Time) { return _gmtime64(_Time); }

    internal static void _Check_memory_order(uint _Order) { }

    /// <summary>
    /// Only order 5 reaches the Interlocked.Increment, and an Interlocked operation in .NET acts as
    /// a full memory barrier; any other order value does nothing. The counter is local, so its
    /// value is never observed.
    /// </summary>
    internal static void _Atomic_thread_fence(uint _Order)
    {
        int guard = 0;
        if (_Order != 0 && _Order == 5)
        {
            System.Threading.Interlocked.Increment(ref guard);
        }
    }

    internal static void atomic_thread_fence(std.memory_order _Order)
    {
        // Typed twin of _Atomic_thread_fence: only memory_order_seq_cst issues the interlocked
        // barrier, and the relaxed test adds no other case.
        int guard = 0;
        if (_Order != std.memory_order.memory_order_relaxed && _Order == std.memory_order.memory_order_seq_cst)
        {
            System.Threading.Interlocked.Increment(ref guard);
        }
    }

    internal static void NoOpMemoryOrderFirst(std.memory_order _Order) { }

    internal static void NoOpMemoryOrderSecond(std.memory_order _Order) { }

    internal static boost.asio.detail.noncopyable* ReturnNoncopyablePointer(boost.asio.detail.noncopyable* self) { return self; }

    internal static void NoOpNoncopyable(boost.asio.detail.noncopyable* self) { }

    internal static int GetMessage(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax)
    {
        // Forwards to the wide-character Win32 call, which returns 0 for WM_QUIT, -1 on error and
        // a nonzero value otherwise.
        return GetMessageW(lpMsg, hWnd, wMsgFilterMin, wMsgFilterMax);
    }

    internal static long DispatchMessage(tagMSG* lpMsg)
    {
        return DispatchMessageW(lpMsg);
    }

    internal static std.error_category._Addr_storage* SetAddrStorageNumber(std.error_category._Addr_storage* self, ulong _Addr_num)
    {
        *(long*)self = (long)_Addr_num;
        return self;
    }

    internal static void NoOpErrorCategory(std.error_category* self) { }

    /// <summary>
    /// A zero stored value counts as no error, and any other value counts as an error.
    /// </summary>
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    internal static bool HasErrorCode(std.error_code* self) { return *(int*)self != 0; }

    internal static int ReadErrorConditionValue(std.error_condition* self) { return *(int*)self; }

    internal static void FreeSystemErrorMessage(std._System_error_message* self)
    {
        // The message pointer is read from the first word and handed to the CRT deallocator.
        __std_system_error_deallocate_message(*(sbyte**)self);
    }

    internal static void NoOpGenericErrorCategory(std._Generic_error_category* self) { }

    internal static void NoOpSystemErrorCategory(std._System_error_category* self) { }

    internal static std.error_category* GetSystemErrorCategory() { return (std.error_category*)acky(); }

    internal static std.error_category* GetGenericErrorCategory() { return (std.error_category*)ackz(); }

    internal static int CompareWideStrings(char* _First1, char* _Last1, char* _First2, char* _Last2, _Collvec* _Vector)
    {
        // Compares the ranges [_First1, _Last1) and [_First2, _Last2) by locale collation order.
        return _Wcscoll(_First1, _Last1, _First2, _Last2, _Vector);
    }

    internal static ulong TransformWideString(char* _First1, char* _Last1, char* _First2, char* _Last2, _Collvec* _Vector)
    {
        // Writes the collation key for the first range into the second range and returns the
        // length it needs.
        return _Wcsxfrm(_First1, _Last1, _First2, _Last2, _Vector);
    }

    /// <summary>
    /// The category object is ignored; only a zero value counts as success.
    /// </summary>
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    internal static bool ErrorCategoryHasValue(boost.system.error_category* self, int ev) { return ev != 0; }

    internal static sbyte* GenericErrorMessage(boost.system.detail.generic_error_category* self, int ev, sbyte* buffer, ulong len)
    {
        return tdo(ev, buffer, len);
    }

    /// <summary>
    /// s occupies the bits from 10 upward and p the low bits. For p = 5 and s = 2 the result is
    /// 2053. A value of s = 64 or more shifts out of the 16-bit result and is lost.
    /// </summary>
    internal static ushort PackErrorCode(ushort p, ushort s) { return (ushort)(s << 10 | p); }

    internal static uint ZeroUIntValueAlt() { return 0; }

    internal static void FreeLocalMemory(boost.system.detail.local_free* self)
    {
        // The pointer held in the first word is released with LocalFree; the word itself is not
        // cleared.
        LocalFree(*(void**)self);
    }

    internal static boost.system.error_condition* BuildSystemErrorCondition(boost.system.detail.system_error_category* self, boost.system.error_condition* result, int ev)
    {
        // The result is filled in by tdv from ev alone; the category argument is unused.
        tdv(result, ev);
        return result;
    }

    internal static sbyte* SystemErrorMessage(boost.system.detail.system_error_category* self, int ev, sbyte* buffer, ulong len)
    {
        return tdt(ev, buffer, len);
    }

    internal static void NoOpException(std.exception* exception) { }

    internal static void* AllocateThreadInfo(boost.asio.detail.thread_info_base* this_thread, ulong size)
    {
        // A default tag is built here and passed to twp along with the thread and size, selecting
        // which twp overload runs.
        boost.asio.detail.thread_info_base.default_tag tag = default(boost.asio.detail.thread_info_base.default_tag);
        return twp(tag, this_thread, size);
    }

    internal static boost.asio.detail.executor_function* MoveExecutorFunction(boost.asio.detail.executor_function* self, boost.asio.detail.executor_function* other)
    {
        *(long*)self = *(long*)other;
        *(long*)other = 0;
        return self;
    }

    internal static void NoOpAnyExecutor(boost.asio.execution.detail.any_executor_base* executor) { }

    internal static void* NullAnyExecutorPointer(boost.asio.execution.detail.any_executor_base* executor) { return null; }
}
