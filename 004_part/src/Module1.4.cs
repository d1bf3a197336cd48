internal partial class Module1 {
    /// <summary>
    /// Returns wfq's result unchanged after handing it all three arguments; no null or count checks
    /// are made at this level.
    /// </summary>
    internal static unsafe uint* CopyUIntRange(uint* _First, ulong _Count, uint* _Dest) {
        return wfq(_First, _Count, _Dest);
    }

    internal static ushort MaxUShortValue() {
        return ushort.MaxValue;
    }

    /// <summary>
    /// Exchanges the two pointer slots through a temporary; if both arguments address the same
    /// slot, the stored value ends up unchanged.
    /// </summary>
    internal static unsafe void SwapNodePointers(std._Node_base** _Left, std._Node_base** _Right) {
        std._Node_base* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }

    internal static unsafe std.ath* ForwardAthPointer(std.ath* _Val) {
        return _Val;
    }

    /// <summary>
    /// Reinterprets the object as AuzRef* and hands it to utx, so the teardown runs on the same
    /// memory the caller passed in.
    /// </summary>
    internal static unsafe void DestroyAth(std.ath* _Obj) {
        utx((AuzRef*)_Obj);
    }

    internal static unsafe std.ath* ForwardArgPointer(std.ath* _Arg) {
        return _Arg;
    }

    internal static unsafe void AllocateBlock(void* p, ulong s, std.apm* h) {
        ackt(p, s, h);
    }

    /// <summary>
    /// Returns true for any pair of arguments; neither pointer is read, so null arguments are
    /// accepted as well.
    /// </summary>
    internal static unsafe bool AreEquivalent(std.axv* _Byte, std.axv* _Byte_1) {
        return true;
    }

    /// <summary>
    /// Calls wgh with flag 16, the given limit and error_escape; only when wgh returns a non-zero
    /// value is error_escape passed on to acmg.
    /// </summary>
    internal static unsafe void ThrowIfRegexError(AuqRef* a, int _Newlimit) {
        if (wgh(a, 16 /* 0x10 */, _Newlimit, std.regex_constants.error_type.error_escape) != 0) {
            acmg(std.regex_constants.error_type.error_escape);
        }
    }

    /// <summary>
    /// Calls wgh with flag 8 and a limit of 3; the result is true for every return value except
    /// exactly 3.
    /// </summary>
    internal static unsafe bool IsRegexSuccess(AuqRef* a) {
        return wgh(a, 8 /* 0x08 */, 3, std.regex_constants.error_type.error_escape) != 3;
    }

    internal static unsafe void NoOpDispose(Block24N125* a) {
    }

    /// <summary>
    /// Reads the first 8 bytes of the object as an address and returns it as char*; a zero word
    /// yields null, with no check.
    /// </summary>
    internal static unsafe char* GetCharBuffer(std.ays* a) {
        return (char*)*(long*)a;
    }

    internal static unsafe void ReleaseCharBuffer(std.ays* a) {
        wmu(a);
    }

    /// <summary>
    /// Constant bound: 0x0FFFFFFFFFFFFFFF times 16 is 0xFFFFFFFFFFFFFFF0, the largest count whose
    /// 16-byte elements still have a byte size that fits a ulong. AllocateGroupTable and
    /// AllocateLoopValues use the same limit.
    /// </summary>
    internal static unsafe ulong MaxAllocationCount(std.axd* _Byte) {
        return 1152921504606846975 /* 0x0FFFFFFFFFFFFFFF */;
    }

    /// <summary>
    /// Reads the first word of the block as an address and passes it to vjb only when it is
    /// non-zero, so an empty block is left alone.
    /// </summary>
    internal static unsafe void FreeIfAllocated(Block8N09* a) {
        ulong ptr = *(ulong*)a;
        if (ptr == 0UL) {
            return;
        }

        vjb(ptr);
    }

    /// <summary>
    /// The requested capacity is compared with MaxSizeAvk before anything else, and wcj is called
    /// when it is larger; whp then receives the same capacity.
    /// </summary>
    internal static unsafe void ReserveCapacity(GroupArray* a, ulong _Newcapacity) {
        if (_Newcapacity > MaxSizeAvk(a)) {
            wcj();
        }

        whp(a, _Newcapacity);
    }

    internal static unsafe GroupIterator._Grp_t* AllocateGroupTable(std.axd* a, ulong _Count) {
        if (_Count > 1152921504606846975UL) {
            ryt();
        }

        ulong _Size = _Count * 16 /* 0x10 */;
        if (_Size == 0UL) {
            return null;
        }
        if (_Size >= 4096 /* 0x1000 */) {
            return (GroupIterator._Grp_t*)scr(_Size);
        }
        else {
            return (GroupIterator._Grp_t*)@new(_Size);
        }
    }

    internal static unsafe std.aym* CastToAym(std.ayy* a) {
        return (std.aym*)a;
    }

    /// <summary>
    /// Constant bound: 0x0AAAAAAAAAAAAAAA times 24 is 18446744073709551600, just under 2^64, so it
    /// is the largest count of 24-byte elements whose byte size fits a ulong; AllocateAwtArray
    /// checks the same limit.
    /// </summary>
    internal static unsafe ulong MaxElementCount(std.axj* _Byte) {
        return 768614336404564650 /* 0x0AAAAAAAAAAAAAAA */;
    }

    internal static unsafe ulong MaxAxfCount(std.axf* _Byte) {
        return 1152921504606846975 /* 0x0FFFFFFFFFFFFFFF */;
    }

    internal static unsafe std.axf* CastToAxf(AvoRef* a) {
        return (std.axf*)a;
    }

    internal static unsafe std._Loop_vals_t* AllocateLoopValues(std.axf* a, ulong _Count) {
        if (_Count > 1152921504606846975UL) {
            ryt();
        }

        ulong _Size = _Count * 16 /* 0x10 */;
        if (_Size == 0UL) {
            return null;
        }
        if (_Size >= 4096 /* 0x1000 */) {
            return (std._Loop_vals_t*)scr(_Size);
        }
        else {
            return (std._Loop_vals_t*)@new(_Size);
        }
    }

    /// <summary>
    /// Loads the first word of a as an address and returns it as SeRef*, without checking it for
    /// zero.
    /// </summary>
    internal static unsafe SeRef* LoadSePointer(std.ass* a) {
        return (SeRef*)*(long*)a;
    }

    internal static unsafe AllocatorHandle* PassThroughAllocator(AllocatorHandle* a, AllocatorHandle* _Al) {
        return a;
    }

    internal static unsafe uint* AllocateUIntArray(AllocatorHandle* a, ulong _Count) {
        if (_Count > 4611686018427387903UL) {
            ryt();
        }

        ulong _Size = _Count * 4 /* 0x04 */;
        if (_Size == 0UL) {
            return null;
        }
        if (_Size >= 4096 /* 0x1000 */) {
            return (uint*)scr(_Size);
        }
        else {
            return (uint*)@new(_Size);
        }
    }

    /// <summary>
    /// Only ex is read: its first word is returned as the execution_context pointer, and the other
    /// two parameters are ignored.
    /// </summary>
    internal static unsafe boost.asio.execution_context* GetExecutionContext(boost.asio.io_context.ank* ex, boost.asio.execution.ayq* __unnamed001, void* __unnamed002) {
        return (boost.asio.execution_context*)*(long*)ex;
    }

    /// <summary>
    /// Copies one pointer-sized word from ex into result; prop is not read.
    /// </summary>
    internal static unsafe void CopyExecutionContext(void* result, void* ex, void* prop) {
        *(void**)result = *(void**)ex;
    }

    internal static unsafe void CreateBlockingExecutor2(void* result, void* ex, void* prop) {
        AmpRef* tmp;
        AmpRef* mem = (AmpRef*)@new(4UL);
        if (mem != null) {
            tmp = wtl(fmw, mem, (boost.asio.io_context.anl*)ex, (boost.asio.execution.detail.blocking.amg*)prop);
        }
        else {
            tmp = null;
        }

        *(AmpRef**)result = tmp;
    }

    /// <summary>
    /// Returns t unchanged; the third argument is not read.
    /// </summary>
    internal static unsafe boost.asio.io_context.ank* PreferExecutionContext(asio_prefer_fn.impl* a, boost.asio.io_context.ank* t, boost.asio.execution.detail.outstanding_work.alz* __unnamed001) {
        return t;
    }

    internal static unsafe void AssignExecutorFunction(boost.asio.detail.executor_function* function, boost.asio.detail.executor_function* context) {
        acmb(function, context);
    }

    internal static unsafe std.axv* PassThroughAxv(std.axv* _Val) {
        return _Val;
    }

    internal static unsafe void AssignExecutorFunctionView(boost.asio.detail.executor_function_view* function, boost.asio.detail.executor_function_view* context) {
        acmc(function, context);
    }

    /// <summary>
    /// Writes _Left minus _Right into a and returns a. Both operands are read before the store, so
    /// a may share storage with either one; 5,000 minus 1,200 stores 3,800.
    /// </summary>
    internal static unsafe std.chrono.qi* SubtractDuration(std.chrono.qi* a, std.chrono.qi* _Left, std.chrono.qi* _Right) {
        std.chrono.qi* tmp0 = a;
        *(long*)tmp0 = *(long*)_Left - *(long*)_Right;
        return tmp0;
    }

    /// <summary>
    /// Swaps the arguments into IsDurationLessThan, so the result is true when _Left exceeds _Right
    /// times 1,000,000. With _Right 2, a _Left of 2,000,001 gives true and 2,000,000 gives false.
    /// </summary>
    internal static unsafe bool IsDurationGreaterThan(std.chrono.qi* _Left, std.chrono.apy* _Right) {
        return IsDurationLessThan(_Right, _Left);
    }

    internal static unsafe GroupIterator._Grp_t* PassThroughGrp(GroupIterator._Grp_t* _Arg) {
        return _Arg;
    }

    internal static unsafe std._Loop_vals_t** PassThroughLoopPtr(std._Loop_vals_t** _Arg) {
        return _Arg;
    }

    internal static unsafe std._Loop_vals_t* PassThroughLoopVals(std._Loop_vals_t* _Arg) {
        return _Arg;
    }

    internal static unsafe GroupIterator._Grp_t* PassThroughGrpPtr(GroupIterator._Grp_t* _Arg) {
        return _Arg;
    }

    internal static unsafe std.awt* PassThroughAwt(std.awt* _Arg) {
        return _Arg;
    }

    internal static unsafe std.awt* PassThroughAwtPtr(std.awt* _Ptr) {
        return _Ptr;
    }

    /// <summary>
    /// Loads the first word of the slot as an address; the slot is reinterpreted as long rather
    /// than dereferenced as std.awt**.
    /// </summary>
    internal static unsafe std.awt* LoadAwtPointer(std.awt** _Val) {
        return (std.awt*)*(long*)_Val;
    }

    /// <summary>
    /// Returns wos's result for the range and destination unchanged.
    /// </summary>
    internal static unsafe sbyte* CopyChars(sbyte* _First, sbyte* _Last, sbyte* _Dest) {
        return wos(_First, _Last, _Dest);
    }

    internal static unsafe boost.asio.execution.aze* PassThroughExecutor(boost.asio.execution.azd* b, boost.asio.execution.aze* c, std.axv* a) {
        return c;
    }

    /// <summary>
    /// Reinterprets t as any_executor_base and passes it, with f, to wov; a is not read.
    /// </summary>
    internal static unsafe void ExecuteAnyExecutor(asio_execution_execute_fn.impl* a, boost.asio.execution.aun* t, boost.asio.detail.ayd* f) {
        wov((boost.asio.execution.detail.any_executor_base*)t, f);
    }

    internal static unsafe std._Node_base** PassThroughNodeBase(std._Node_base** _Arg) {
        return _Arg;
    }

    internal static unsafe std.ath* PassThroughAthPtr(std.ath* _Arg) {
        return _Arg;
    }

    internal static unsafe uint** PassThroughUIntPtr(uint** _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Moves the held pointer out of _Right: it is read first, then _Right is zeroed, then the
    /// pointer is stored into a. Because the clear happens before the store, passing the same
    /// object for both leaves its pointer in place instead of losing it.
    /// </summary>
    internal static unsafe std.azf* MoveAzf(std.azf* a, std.azf* _Right) {
        std.azf* tmp0 = a;
        std._Node_assert* tmp2 = (std._Node_assert*)*(long*)_Right;
        *(long*)_Right = 0L;
        *(long*)tmp0 = (long)tmp2;
        return tmp0;
    }

    internal static unsafe char* PassThroughCharPtr(char* _Ptr) {
        return _Ptr;
    }

    /// <summary>
    /// Returns the held pointer and zeroes the slot, so the caller takes over the pointer; an empty
    /// slot returns null.
    /// </summary>
    internal static unsafe std._Node_assert* ReleaseAzfPointer(std.azf* a) {
        std._Node_assert* tmp1 = (std._Node_assert*)*(long*)a;
        std._Node_assert* tmp = tmp1;
        *(long*)a = 0L;
        return tmp;
    }

    /// <summary>
    /// Stores the address _Tr itself, not its contents, in the first word of a and returns a.
    /// </summary>
    internal static unsafe std.amq* StoreSsPointer(std.amq* a, std.ass* _Tr) {
        *(long*)a = (long)_Tr;
        return a;
    }

    /// <summary>
    /// Requests 80 bytes from twp with a default_tag and uew()'s result; AllocateAzaArray asks for
    /// n * 80 the same way, and FreeAzaBlock deletes with the same 80-byte size.
    /// </summary>
    internal static unsafe boost.asio.detail.aza* AllocateAzaBlock(std.axv* a) {
        boost.asio.detail.thread_info_base.default_tag _UnusedTag = default;
        return (boost.asio.detail.aza*)twp(_UnusedTag, uew(), 80UL);
    }

    internal static unsafe void ReleaseAzaPtr(boost.asio.detail.aza.ptr* a) {
        wqn(a);
    }

    /// <summary>
    /// Same as AllocateAzaBlock with a 72-byte size; AllocateAyzArray requests n * 72.
    /// </summary>
    internal static unsafe boost.asio.detail.ayz* AllocateAyzBlock(std.axv* a) {
        boost.asio.detail.thread_info_base.default_tag _UnusedTag = default;
        return (boost.asio.detail.ayz*)twp(_UnusedTag, uew(), 72UL);
    }

    internal static unsafe void ReleaseAyzPtr(boost.asio.detail.ayz.ptr* a) {
        wqp(a);
    }

    /// <summary>
    /// Passes a default-initialised _TypeSelectorNoAsync value to wqv together with a.
    /// </summary>
    internal static unsafe void InitializeAolSelector(Concurrency.oo.aol* a) {
        Concurrency.details._TypeSelectorNoAsync _TRethrow = default;
        wqv(a, _TRethrow);
    }

    /// <summary>
    /// Reads the current capacity from the first 32-bit word of a. The step is the larger of
    /// max(_Increase, 16) and half that capacity. For capacity 100 and increase 5, the step is
    /// max(16, 50) = 50 and the result 150. For capacity 10 and increase 40, the step is 40 and the
    /// result 50.
    /// </summary>
    internal static unsafe uint CalculateGrowCapacity(std.axh* a, uint _Increase) {
        uint _Old_capacity = (uint)*(int*)a;
        uint _Diff = _Increase >= 16U ? _Increase : 16U;
        uint _Half_cap = _Old_capacity >> 1;
        uint _Mul;
        if (_Diff >= _Half_cap) {
            _Mul = _Diff;
        }
        else {
            _Mul = _Half_cap;
        }

        _Increase = _Mul;
        // The sum is formed only when it stays below uint.MaxValue; otherwise the result
        // saturates. For capacity 4,000,000,000 and increase 16, the step is 2,000,000,000 and
        // 4,294,967,295 minus that is smaller than the capacity, so 4,294,967,295 is returned.
        if (uint.MaxValue > _Increase && uint.MaxValue - _Increase > _Old_capacity) {
            return _Old_capacity + _Increase;
        }

        return uint.MaxValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ath* AssignAthOrAbort(std.ath* a, std.ath* _Other) {
        wdl((AuzRef*)a, PassThroughAuz((AuzRef*)_Other));
        abort();
        return null;
    }

    internal static unsafe ulong MaxAymCount(std.aym* _Byte) {
        return 768614336404564650 /* 0x0AAAAAAAAAAAAAAA */;
    }

    internal static unsafe std.aym* CastToAymFromAxj(std.axj* a) {
        return (std.aym*)a;
    }

    internal static unsafe std.awt* AllocateAwtArray(std.aym* a, ulong _Count) {
        if (_Count > 768614336404564650UL) {
            ryt();
        }

        ulong _Size = _Count * 24;
        if (_Size == 0UL) {
            return null;
        }
        if (_Size >= 4096 /* 0x1000 */) {
            return (std.awt*)scr(_Size);
        }
        else {
            return (std.awt*)@new(_Size);
        }
    }

    internal static unsafe std.axf* CastToAxfFromAxg(std.axg* a) {
        return (std.axf*)a;
    }

    /// <summary>
    /// Copies one pointer-sized word from ex into result; prop and the fourth argument are not
    /// read.
    /// </summary>
    internal static unsafe void CopyExecutionResult(void* result, void* ex, void* prop, void* __unnamed003) {
        *(void**)result = *(void**)ex;
    }

    internal static unsafe void CreateBlockingResult(void* result, void* ex, void* prop, void* __unnamed003) {
        AmpRef* tmp;
        AmpRef* mem = (AmpRef*)@new(4UL);
        if (mem != null) {
            tmp = wtl(fmw, mem, (boost.asio.io_context.anl*)ex, (boost.asio.execution.detail.blocking.amg*)prop);
        }
        else {
            tmp = null;
        }

        *(AmpRef**)result = tmp;
    }

    internal static unsafe boost.asio.detail.executor_function* PassThroughExecutorFunction(boost.asio.detail.executor_function* _Val) {
        return _Val;
    }

    internal static unsafe boost.asio.detail.executor_function_view* PassThroughExecutorFunctionView(boost.asio.detail.executor_function_view* _Val) {
        return _Val;
    }

    /// <summary>
    /// Multiplies _Left by 1,000,000 before comparing with _Right. For example, 3 against 2,999,999
    /// is false and 3 against 3,000,001 is true.
    /// </summary>
    internal static unsafe bool IsDurationLessThan(std.chrono.apy* _Left, std.chrono.qi* _Right) {
        return *(long*)_Left * 1000000L < *(long*)_Right;
    }

    /// <summary>
    /// Integer division truncates toward zero: 2,500,000 stores 2, 999,999 stores 0 and -1,500,000
    /// stores -1. The result is written into a, which is returned.
    /// </summary>
    internal static unsafe std.chrono.apy* ConvertDurationToSeconds(std.chrono.apy* a, std.chrono.qi* _Dur) {
        std.chrono.apy* tmp0 = a;
        *(long*)tmp0 = *(long*)_Dur / 1000000L;
        return tmp0;
    }

    internal static unsafe char** PassThroughCharPtrPtr(char** _Arg) {
        return _Arg;
    }

    internal static unsafe char* LoadCharFromIterator(char** _It) {
        return (char*)*(long*)_It;
    }

    internal static unsafe char* LoadCharFromPointer(char** _Val) {
        return (char*)*(long*)_Val;
    }

    internal static unsafe std.awt** PassThroughAwtPtrPtr(std.awt** _Arg) {
        return _Arg;
    }

    internal static unsafe std.awt* PassThroughAwtPointer(std.awt* _Arg) {
        return _Arg;
    }

    internal static unsafe boost.asio.execution.aun* PreferExecutor(asio_prefer_fn.impl* a, boost.asio.execution.aun* t, boost.asio.execution.aze* __unnamed001) {
        return t;
    }

    internal static unsafe uint* PassThroughUIntPointer(uint* _Arg) {
        return _Arg;
    }

    internal static unsafe void CopyUIntValue(AllocatorHandle* __unnamed000, uint* _Ptr, uint* a) {
        *(int*)_Ptr = *(int*)a;
    }

    /// <summary>
    /// Subtracts the two stored addresses and shifts right by one, giving a count of 2-byte chars;
    /// pointers 10 bytes apart give 5.
    /// </summary>
    internal static unsafe long CountCharRange(char** _First, char** _Last) {
        return (*(long*)_Last - *(long*)_First) >> 1;
    }

    /// <summary>
    /// Returns the address stored in _It; _Off is not applied.
    /// </summary>
    internal static unsafe char* AdvanceCharIterator(char** _It, long _Off) {
        return (char*)*(long*)_It;
    }

    internal static unsafe uint* LoadUIntPointer(uint** _It) {
        return (uint*)*(long*)_It;
    }

    internal static unsafe std._Node_type* PassThroughNodeType(std._Node_type* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Stores _Ptr into the first word of a, overwriting whatever pointer was there without reading
    /// or releasing it.
    /// </summary>
    internal static unsafe std.azf* MoveAzf(std.azf* a, std._Node_assert* _Ptr) {
        std.azf* tmp0 = a;
        *(long*)tmp0 = (long)_Ptr;
        return tmp0;
    }

    internal static unsafe std.azh* PassThroughAzh(std.azh* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer held in *c into the first word of a and returns a; the tag and _Val1 are
    /// not read.
    /// </summary>
    internal static unsafe std.azi* ConstructOneThenArgs(std.azi* a, std._One_then_variadic_args_t __unnamed000, std.azh* _Val1, std._Node_assert** c) {
        std.azi* tmp0 = a;
        std._Node_assert** tmp1 = (std._Node_assert**)c;
        *(long*)tmp0 = *(long*)tmp1;
        return tmp0;
    }

    /// <summary>
    /// Returns the old pointer held in _Val after overwriting it with the word read from _New_val;
    /// an empty slot returns null.
    /// </summary>
    internal static unsafe std._Node_assert* ExchangePointers(std._Node_assert** _Val, void** _New_val) {
        std._Node_assert* tmp1 = (std._Node_assert*)*(long*)_Val;
        std._Node_assert* tmp = tmp1;
        *(long*)_Val = *(long*)_New_val;
        return tmp;
    }

    internal static unsafe boost.asio.detail.azj* PassThroughAzj(boost.asio.detail.azj* a, boost.asio.detail.azk* A_0) {
        return a;
    }

    internal static unsafe boost.asio.detail.azn* PassThroughAzn(boost.asio.detail.azn* a, boost.asio.detail.azk* A_0) {
        return a;
    }

    internal static unsafe void NoOpCharRangeDestroy(char* _First, char* _Last, GpHandle* _Al) {
    }

    /// <summary>
    /// Requests n * 72 bytes from twp with a default_tag and uew()'s result; n is multiplied as
    /// given.
    /// </summary>
    internal static unsafe boost.asio.detail.ayz* AllocateAyzArray(boost.asio.detail.azn* a, ulong n) {
        boost.asio.detail.thread_info_base.default_tag _UnusedTag = default;
        return (boost.asio.detail.ayz*)twp(_UnusedTag, uew(), n * 72UL);
    }

    /// <summary>
    /// Requests n * 80 bytes, the array form of AllocateAzaBlock's 80-byte request.
    /// </summary>
    internal static unsafe boost.asio.detail.aza* AllocateAzaArray(boost.asio.detail.azj* a, ulong n) {
        boost.asio.detail.thread_info_base.default_tag _UnusedTag = default;
        return (boost.asio.detail.aza*)twp(_UnusedTag, uew(), n * 80UL);
    }

    internal static unsafe boost.asio.detail.azk* PassThroughAzk(boost.asio.detail.azk* a, std.axv* A_0) {
        return a;
    }

    internal static unsafe std.azh* CastAziToAzh(std.azi* a) {
        return (std.azh*)a;
    }

    internal static unsafe std.azh* CastAzfToAzh(std.azf* a) {
        return (std.azh*)a;
    }

    internal static unsafe boost.asio.execution.aze* PassThroughExecutorAze(boost.asio.execution.aze* b, std.axv* a) {
        return b;
    }

    /// <summary>
    /// Passes the stored word to wmu only when it is non-zero, so an empty buffer is skipped.
    /// </summary>
    internal static unsafe void ReleaseAzqBuffer(Block8N16* a) {
        ulong ptr = *(ulong*)a;
        if (ptr == 0UL) {
            return;
        }

        wmu((void*)(long)ptr);
    }

    internal static unsafe GpHandle* CastAysToGp(std.ays* a) {
        return (GpHandle*)a;
    }

    /// <summary>
    /// The capacity is checked against MaxAysSize, and wtb is called when it is exceeded; wtc then
    /// receives the capacity.
    /// </summary>
    internal static unsafe void ReserveAysCapacity(std.ays* a, ulong _Newcapacity) {
        if (_Newcapacity > MaxAysSize(a)) {
            wtb();
        }

        wtc(a, _Newcapacity);
    }

    internal static unsafe std.aym* CastAyyToAym(std.ayy* a) {
        return (std.aym*)a;
    }

    internal static unsafe boost.asio.execution.ayf* PassThroughAyf(boost.asio.execution.ayf* a, boost.asio.execution.detail.outstanding_work.aly* p) {
        return a;
    }

    /// <summary>
    /// The 80-byte delete runs only when bit 0 of A_0 is set, so 1 or 3 delete while 0 or 2 do not.
    /// a is returned in both cases.
    /// </summary>
    internal static unsafe void* FreeAzaBlock(boost.asio.detail.aza* a, uint A_0) {
        if ((A_0 & 1U) != 0U) {
            delete(a, 80UL);
        }

        return a;
    }

    internal static unsafe void NoOpAzaDestroy(boost.asio.detail.aza* a) {
    }

    internal static unsafe void CopyExecutionPair(void* result, void* ex, void* prop, void* __unnamed003) {
        *(void**)result = *(void**)ex;
    }

    internal static unsafe void CreateBlockingExecutorResult(void* result, void* ex, void* prop, void* __unnamed003) {
        AmpRef* tmp;
        AmpRef* mem = (AmpRef*)@new(4UL);
        if (mem != null) {
            tmp = wtl(fmw, mem, (boost.asio.io_context.anl*)ex, (boost.asio.execution.detail.blocking.amg*)prop);
        }
        else {
            tmp = null;
        }

        *(AmpRef**)result = tmp;
    }

    internal static unsafe boost.asio.io_context.anl* PreferIoContext(asio_prefer_fn.impl* a, boost.asio.io_context.anl* t, boost.asio.execution.ayf* p) {
        return t;
    }

    /// <summary>
    /// Forwards t and the executor_function to wtw; a is not read.
    /// </summary>
    internal static unsafe void ExecuteWithFunction(asio_execution_execute_fn.impl* a, boost.asio.io_context.anl* t, boost.asio.detail.executor_function* f) {
        wtw(t, f);
    }

    /// <summary>
    /// Forwards t and the executor_function_view to wtx; a is not read.
    /// </summary>
    internal static unsafe void ExecuteWithFunctionView(asio_execution_execute_fn.impl* a, boost.asio.io_context.anl* t, boost.asio.detail.executor_function_view* f) {
        wtx(t, f);
    }

    /// <summary>
    /// Reinterprets the executor as io_context.anl and calls wtj with 0.
    /// </summary>
    internal static unsafe void ExecuteAnyExecutorInline(boost.asio.execution.detail.any_executor_base* ex) {
        wtj((boost.asio.io_context.anl*)ex, 0U);
    }

    internal static unsafe void* CastExecutorToVoid(boost.asio.execution.detail.any_executor_base* ex) {
        return ex;
    }

    /// <summary>
    /// Multiplies by 1,000,000 and stores the product in a, so 3 becomes 3,000,000;
    /// ConvertSecondsToMicro performs the same computation.
    /// </summary>
    internal static unsafe std.chrono.qi* MultiplyDurationToMicro(std.chrono.qi* a, std.chrono.apy* _Dur) {
        std.chrono.qi* tmp0 = a;
        *(long*)tmp0 = *(long*)_Dur * 1000000L;
        return tmp0;
    }

    /// <summary>
    /// Copies the pointer held in *c into the first word of a, the same as ConstructOneThenArgs
    /// without the extra value.
    /// </summary>
    internal static unsafe std.azi* ConstructZeroThenArgs(std.azi* a, std._Zero_then_variadic_args_t __unnamed000, std._Node_assert** c) {
        std.azi* tmp0 = a;
        std._Node_assert** tmp1 = (std._Node_assert**)c;
        *(long*)tmp0 = *(long*)tmp1;
        return tmp0;
    }

    internal static unsafe std._Node_assert** PassThroughNodeAssertPtr(std._Node_assert** _Arg) {
        return _Arg;
    }

    internal static unsafe char* PassThroughCharVal(char* _Val) {
        return _Val;
    }

    internal static unsafe std.axu** PassThroughAxuPtrPtr(std.axu** _Val) {
        return _Val;
    }

    internal static unsafe std.axv* PassThroughAxvValue(std.axv* _Val) {
        return _Val;
    }

    /// <summary>
    /// Stores the address t in the first word of a and returns a.
    /// </summary>
    internal static unsafe boost.asio.detail.azs* StoreDispatcher(boost.asio.detail.azs* a, boost.asio.detail.ayd* t) {
        boost.asio.detail.azs* tmp0 = a;
        *(long*)tmp0 = (long)t;
        return tmp0;
    }

    internal static unsafe void NoOpAzrDestroy(std.azr* a) {
    }

    internal static unsafe boost.asio.detail.azk* PassThroughAzkValue(boost.asio.detail.azk* a) {
        return a;
    }

    internal static unsafe GpHandle* CastAzbToGp(std.azb* a) {
        return (GpHandle*)a;
    }

    /// <summary>
    /// Returns long.MaxValue; ReserveAysCapacity compares requested capacities against this value.
    /// </summary>
    internal static unsafe ulong MaxAysSize(std.ays* a) {
        return 9223372036854775807 /* 0x7FFFFFFFFFFFFFFF */;
    }

    internal static unsafe boost.asio.execution.detail.azt* PassThroughAztWork(boost.asio.execution.detail.azt* a, boost.asio.execution.detail.outstanding_work.aly* p) {
        return a;
    }

    /// <summary>
    /// Returns the first word of t as the execution_context pointer; a and p are not read.
    /// </summary>
    internal static unsafe boost.asio.execution_context* GetContextFromQuery(asio_query_fn.impl* a, boost.asio.io_context.anl* t, boost.asio.execution.ayq* p) {
        return (boost.asio.execution_context*)*(long*)t;
    }

    internal static unsafe boost.asio.io_context.anl* PassThroughIoContextPrefer(boost.asio.io_context.anl* ex, boost.asio.execution.ayf* p, void* __unnamed002) {
        return ex;
    }

    internal static unsafe boost.asio.io_context.anl* CastExecutorToIoContext(boost.asio.execution.detail.any_executor_base* a) {
        return (boost.asio.io_context.anl*)a;
    }

    internal static unsafe boost.asio.io_context.anl* CastAnyExecutorToIoContext(boost.asio.execution.detail.any_executor_base* a) {
        return (boost.asio.io_context.anl*)a;
    }

    internal static unsafe std.chrono.qi* ConvertSecondsToMicro(std.chrono.qi* a, std.chrono.apy* _Dur) {
        std.chrono.qi* tmp0 = a;
        *(long*)tmp0 = *(long*)_Dur * 1000000L;
        return tmp0;
    }

    internal static unsafe char* PassThroughCharArg(char* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Copies one 16-bit char from a to _Ptr; the handle is not used.
    /// </summary>
    internal static unsafe void CopyWideChar(GpHandle* __unnamed000, char* _Ptr, char* a) {
        *(short*)_Ptr = *(short*)a;
    }

    internal static unsafe uint* PassThroughUIntArg(uint* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Copies one 32-bit value from a to _Ptr; the allocator handle is not read.
    /// </summary>
    internal static unsafe void CopyUIntElement(AllocatorHandle* __unnamed000, uint* _Ptr, uint* a) {
        *(int*)_Ptr = *(int*)a;
    }

    internal static unsafe std._Node_assert** PassThroughNodeAssertArg(std._Node_assert** _Arg) {
        return _Arg;
    }

    internal static unsafe AmcRef* PassThroughL2Amc(AmcRef* _Arg) {
        return _Arg;
    }

    internal static unsafe boost.system.error_code* PassThroughErrorCode(boost.system.error_code* _Arg) {
        return _Arg;
    }

    internal static unsafe std.oh* PassThroughOh(std.oh* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Requests 96 bytes from wwd with an executor_function_tag and uew()'s result;
    /// AllocateExecutorFunctionArray requests n * 96 the same way.
    /// </summary>
    internal static unsafe boost.asio.detail.executor_function.amt* AllocateExecutorFunction(std.axv* a) {
        boost.asio.detail.thread_info_base.executor_function_tag _UnusedTag = default;
        return (boost.asio.detail.executor_function.amt*)wwd(_UnusedTag, uew(), 96UL);
    }

    internal static unsafe void ReleaseExecutorFunction(boost.asio.detail.executor_function.amt.ptr* a) {
        wvt(a);
    }

    internal static unsafe GpHandle* CastAysToGpView(std.ays* a) {
        return (GpHandle*)a;
    }

    internal static unsafe boost.asio.execution.aye* PassThroughAye(boost.asio.execution.aye* a, boost.asio.execution.detail.blocking.amh* p) {
        return a;
    }

    internal static unsafe boost.asio.execution_context* GetContextFromIoQuery(boost.asio.io_context.anl* ex, boost.asio.execution.ayq* __unnamed001, void* __unnamed002) {
        return (boost.asio.execution_context*)*(long*)ex;
    }

    internal static unsafe boost.asio.io_context.anl* PreferOutstandingWork(asio_prefer_fn.impl* a, boost.asio.io_context.anl* t, boost.asio.execution.detail.outstanding_work.aly* __unnamed001) {
        return t;
    }

    internal static unsafe char** PassThroughCharPtrPtrArg(char** _Arg) {
        return _Arg;
    }

    internal static unsafe bool AlwaysTrueL2(AmcRef* _Arg) {
        return true;
    }

    internal static unsafe boost.asio.detail.azv* PassThroughAzv(boost.asio.detail.azv* a, boost.asio.detail.azw* A_0) {
        return a;
    }

    internal static unsafe boost.asio.detail.executor_function.amt* AllocateExecutorFunctionArray(boost.asio.detail.azv* a, ulong n) {
        boost.asio.detail.thread_info_base.executor_function_tag _UnusedTag = default;
        return (boost.asio.detail.executor_function.amt*)wwd(_UnusedTag, uew(), n * 96UL);
    }

    internal static unsafe boost.asio.detail.azw* PassThroughAzw(boost.asio.detail.azw* a, std.axv* A_0) {
        return a;
    }

    /// <summary>
    /// The 16-byte delete runs only when _Dealloc is true; otherwise the memory is left untouched.
    /// </summary>
    internal static unsafe void FreeAzuIfRequested(std.azu* a, bool _Dealloc) {
        if (_Dealloc) {
            delete(a, 16UL);
        }
    }

    internal static unsafe GpHandle* CastAzbToGpView(std.azb* a) {
        return (GpHandle*)a;
    }

    internal static unsafe boost.asio.execution.detail.azz* PassThroughAzz(boost.asio.execution.detail.azz* a, boost.asio.execution.detail.blocking.amh* p) {
        return a;
    }

    /// <summary>
    /// Returns the first word of t as an io_context pointer; a and p are not read.
    /// </summary>
    internal static unsafe boost.asio.io_context* GetIoContextFromQuery(asio_query_fn.impl* a, boost.asio.io_context.anl* t, boost.asio.execution.detail.alu* p) {
        return (boost.asio.io_context*)*(long*)t;
    }

    internal static unsafe char* LoadCharFromPointerPtr(char** _It) {
        return (char*)*(long*)_It;
    }

    internal static unsafe AmcRef* PassThroughL2Val(AmcRef* _Val) {
        return _Val;
    }

    /// <summary>
    /// Passes the value held in the first word of _Obj to vja, not the address of _Obj itself.
    /// </summary>
    internal static unsafe void ReleaseL2Object(AmcRef* _Obj) {
        vja(*(long*)_Obj);
    }

    internal static unsafe AmcRef* PassThroughL2Arg(AmcRef* _Arg) {
        return _Arg;
    }

    internal static unsafe boost.asio.detail.azw* PassThroughAzwValue(boost.asio.detail.azw* a) {
        return a;
    }

    internal static unsafe AmcRef* PassThroughL2Ref(AmcRef* _Arg) {
        return _Arg;
    }

    internal static unsafe boost.asio.io_context* GetContextFromIoAlu(boost.asio.io_context.anl* a, boost.asio.execution.detail.alu _Byte) {
        return (boost.asio.io_context*)*(long*)a;
    }

    internal static unsafe char* PassThroughCharRef(char* _Arg) {
        return _Arg;
    }

    internal static unsafe void CopyWideCharValue(GpHandle* __unnamed000, char* _Ptr, char* a) {
        *(short*)_Ptr = *(short*)a;
    }

    /// <summary>
    /// Returns _Where unchanged; no memory is obtained, and the size argument is not read.
    /// </summary>
    internal static unsafe void* AllocatePlaced(ulong __unnamed000, void* _Where, ac.__clr_placement_new_t __unnamed002) {
        return _Where;
    }

    /// <summary>
    /// Empty body, so nothing is released for a block placed at _Where.
    /// </summary>
    internal static unsafe void delete(void* _Where, void* __unnamed001, ac.__clr_placement_new_t __unnamed002) {
    }

    /// <summary>
    /// Widens to double, calls frexp, and narrows the mantissa back to float, with the exponent
    /// written through _Y. For 8.0f the mantissa is 0.5 and the exponent 4.
    /// </summary>
    internal static unsafe float frexpf(float _X, int* _Y) {
        return (float)frexp((double)_X, _Y);
    }

    internal static short MaxShortValue() {
        return short.MaxValue;
    }

    internal static float MaxFloatValue() {
        return float.MaxValue;
    }

    internal static float MinFloatValue() {
        return float.MinValue;
    }

    internal static float floor(float _Xx) {
        return floorf(_Xx);
    }

    internal static unsafe float frexp(float _Xx, int* _Yx) {
        return (float)frexp((double)_Xx, _Yx);
    }

    internal static float sqrt(float _Xx) {
        return sqrtf(_Xx);
    }

    internal static unsafe IESLoadHelper* PassThroughIesHelper(IESLoadHelper* a) {
        return a;
    }

    internal static unsafe void NoOpIesHelperDestroy(IESLoadHelper* a) {
    }

    /// <summary>
    /// Computes p = 0.22x, then ((p + 0.03)x + 0.002) / ((p + 0.3)x + 0.06) minus about 1/30, in
    /// double precision, with float-valued literals widened to double. At x = 0 the quotient is
    /// 0.002 / 0.06 ≈ 0.0333, so the result is about zero. a is not read.
    /// </summary>
    internal static unsafe float EvaluateFalloffCurve(bo.__l2.bdt* a, float x) {
        double p = (double)x * 0.2199999988079071;
        return (float)(((p + 0.030000001192092896) * (double)x + 0.0020000000949949026) / ((p + 0.30000001192092896) * (double)x + 0.06000000238418579) - 0.03333333134651184);
    }

    /// <summary>
    /// floorf picks the lower corner (ix, iy). wxy samples the four surrounding points, blends
    /// along y on columns ix and ix + 1, then blends those results along x. For x = 2.25 and y =
    /// 3.5, ix is 2, iy is 3, fy is 0.5 and fx is 0.25. A negative x such as -0.5 floors to -1 with
    /// fx 0.5, so both fractions stay in [0, 1).
    /// </summary>
    internal static unsafe float InterpolateBilinear(IESLoadHelper* a, IESFileInfo* info, float x, float y) {
        int ix, iy;
        float tmp;
        int tmp_1;
        float x0, x1, xs0, xs1, fy, xss0, fx;
        float flx = floorf(x);
        ix = (int)(double)flx;
        float fly = floorf(y);
        iy = (int)(double)fly;
        fy = (float)((double)y - (float)iy);
        x0 = wxy(a, info, ix, iy);
        x1 = wxy(a, info, ix + 1, iy);
        tmp_1 = iy + 1;
        xs0 = wxy(a, info, ix, tmp_1);
        xs1 = wxy(a, info, ix + 1, tmp_1);
        // Both column blends use the same fy, so xss0 and tmp lie on row y before the final blend
        // along x.
        xss0 = (float)(((double)xs0 - x0) * fy + x0);
        tmp = (float)(((double)xs1 - x1) * fy + x1);
        fx = (float)((double)x - (float)ix);
        return (float)(((double)tmp - xss0) * fx + xss0);
    }

    /// <summary>
    /// Computes t1 + (t2 - t1) * t3 in double: t3 of 0 gives t1 and 1 gives t2, while 0.25 between
    /// 2 and 6 gives 3. a is not read.
    /// </summary>
    internal static unsafe float LerpFloat(bn.__l2.bdu* a, float t1, float t2, float t3) {
        return (float)(((double)t2 - t1) * t3 + t1);
    }

    /// <summary>
    /// fgetc returns EOF (-1) at end of file or on error; then *_Byte is left unchanged and false
    /// is returned. Otherwise the byte is stored reinterpreted as signed, so 200 becomes -56.
    /// </summary>
    internal static unsafe bool ReadByte(sbyte* _Byte, _iobuf* _File) {
        int _Ch = fgetc(_File);
        if (_Ch == -1) {
            return false;
        }

        *_Byte = (sbyte)_Ch;
        return true;
    }

    /// <summary>
    /// fputc writes its argument as an unsigned char and returns EOF (-1) only on failure; an sbyte
    /// of -1 is written as 255 and still reports true.
    /// </summary>
    internal static unsafe bool WriteByte(sbyte _Byte, _iobuf* _File) {
        return fputc(_Byte, _File) != -1;
    }

    /// <summary>
    /// Casting through byte passes a value from 0 to 255, so a stored -1 goes to ungetc as 255
    /// rather than as EOF, which ungetc would refuse to push back.
    /// </summary>
    internal static unsafe bool UngetByte(sbyte* _Byte, _iobuf* _File) {
        return ungetc((byte)*_Byte, _File) != -1;
    }

    internal static unsafe bool CompareToSbyte(std.fj* _Left, sbyte* _Right) {
        return xbq(_Left, _Right);
    }

    /// <summary>
    /// Returns a pointer, not a value; on a tie such as 4 and 4, _Left is returned.
    /// </summary>
    internal static unsafe int* MaxIntPointer(int* _Left, int* _Right) {
        return *_Left < *_Right ? _Right : _Left;
    }

    /// <summary>
    /// Also returns _Left on a tie, so for equal values MinIntPointer and MaxIntPointer yield the
    /// same pointer.
    /// </summary>
    internal static unsafe int* MinIntPointer(int* _Left, int* _Right) {
        return *_Right < *_Left ? _Right : _Left;
    }

    internal static unsafe byte* LoadBytePointer(std.aqf* a) {
        return (byte*)*(long*)a;
    }

    internal static unsafe void ReleaseAqf(std.aqf* a) {
        xbi(a);
    }

    internal static unsafe float* LoadFloatPointer(std.bdr* a) {
        return (float*)*(long*)a;
    }

    /// <summary>
    /// Adds _Pos * 4 bytes to the base address held in the first word of a; _Pos 3 gives the float
    /// 12 bytes past the base. ComputeFloatAddress computes the same address.
    /// </summary>
    internal static unsafe float* GetFloatAtOffset(NodeBase* a, ulong _Pos) {
        return (float*)(((long)_Pos * 4L) + *(long*)a);
    }

    internal static unsafe float* ComputeFloatAddress(NodeBase* a, ulong _Pos) {
        return (float*)(((long)_Pos * 4L) + *(long*)a);
    }

    /// <summary>
    /// Copies the first word of a into _Where and returns _Where.
    /// </summary>
    internal static unsafe std.bdr* CopyRuPointer(NodeBase* a, std.bdr* _Where) {
        *(long*)_Where = *(long*)a;
        return _Where;
    }

    internal static unsafe float* LoadRuBegin(NodeBase* a) {
        return (float*)*(long*)a;
    }

    /// <summary>
    /// Forwards to xax; AssignRuValueAlt passes the same arguments to xay instead.
    /// </summary>
    internal static unsafe void AssignRuValue(NodeBase* a, float* _Val) {
        xax(a, _Val);
    }

    internal static unsafe void AssignRuValueAlt(NodeBase* a, float* _Val) {
        xay(a, _Val);
    }

    /// <summary>
    /// Compares the stored addresses as unsigned 64-bit values, so ordering follows raw address
    /// order.
    /// </summary>
    internal static unsafe bool IsLessThanLz(std.lz* a, std.lz* _Right) {
        return (ulong)*(long*)a < (ulong)*(long*)_Right;
    }

    /// <summary>
    /// Returns the raw difference of the stored addresses; since they are sbyte pointers, a byte
    /// difference equals an element count.
    /// </summary>
    internal static unsafe long DifferenceLz(std.lz* a, std.lz* _Right) {
        return *(long*)a - *(long*)_Right;
    }

    /// <summary>
    /// Advances the stored address by 1 byte, one sbyte, and returns a.
    /// </summary>
    internal static unsafe std.lz* IncrementLz(std.lz* a) {
        *(long*)a += 1L;
        return a;
    }

    internal static unsafe sbyte* LoadLzPointer(std.lz* a) {
        return (sbyte*)*(long*)a;
    }

    /// <summary>
    /// Stores sak's result for a, reinterpreted as std.gn*, in _Where and returns _Where.
    /// </summary>
    internal static unsafe std.lz* CopyFromGnToLz(std.fj* a, std.lz* _Where) {
        *(long*)_Where = (long)sak((std.gn*)a);
        return _Where;
    }

    internal static unsafe float* LoadFloatIterator(std.bdr* _It) {
        return (float*)*(long*)_It;
    }

    internal static unsafe byte* PassThroughBytePtr(byte* _Ptr) {
        return _Ptr;
    }

    internal static unsafe std.abp* PassThroughAbp(std.abp* _Val) {
        return _Val;
    }

    internal static unsafe float* PassThroughFloatPtr(float* _Ptr) {
        return _Ptr;
    }

    internal static unsafe float* PassThroughFloatArg(float* _Arg) {
        return _Arg;
    }

    internal static unsafe std.xh* PassThroughXh(std.xh* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Returns the old float pointer after overwriting the slot with the word read from _New_val.
    /// </summary>
    internal static unsafe float* ExchangeFloatPointers(float** _Val, void** _New_val) {
        float* tmp0 = (float*)*(long*)_Val;
        float* tmp = tmp0;
        *(long*)_Val = *(long*)_New_val;
        return tmp;
    }

    internal static unsafe sbyte* PassThroughSbytePtr(sbyte* _Ptr) {
        return _Ptr;
    }

    internal static unsafe std.gn* PassThroughGn(std.gn* _Val) {
        return _Val;
    }

    /// <summary>
    /// Stores _Parg in the first word of a; _Pvector is not read.
    /// </summary>
    internal static unsafe std.bdr* StoreFloatPointer(std.bdr* a, float* _Parg, std._Container_base0* _Pvector) {
        *(long*)a = (long)_Parg;
        return a;
    }

    /// <summary>
    /// Constant bound: 0x3FFFFFFFFFFFFFFF times 4 is 0xFFFFFFFFFFFFFFFC, the largest count of
    /// 4-byte floats whose byte size fits a ulong.
    /// </summary>
    internal static unsafe ulong MaxRuCount(NodeBase* a) {
        return 4611686018427387903 /* 0x3FFFFFFFFFFFFFFF */;
    }

    /// <summary>
    /// Empty body: neither a nor _Right is changed.
    /// </summary>
    internal static unsafe void NoOpLzAssign(std.lz* a, std.lz* _Right) {
    }
}
