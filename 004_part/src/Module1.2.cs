internal partial class Module1 {
    internal static unsafe bool AreExecutorsEqual(boost.asio.execution.detail.any_executor_base* executor0_, boost.asio.execution.detail.any_executor_base* executor1_) {
        return true;
    }
    internal static unsafe void EnterMutex(boost.asio.detail.win_mutex* a) {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)a);
    }
    /// <summary>
    /// Releases the critical section taken by EnterMutex on the same pointer, from the thread that
    /// entered it.
    /// </summary>
    internal static unsafe void LeaveMutex(boost.asio.detail.win_mutex* a) {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)a);
    }
    /// <summary>
    /// FenceHalf and FenceFull return the block pointer unchanged and never read their tag, and
    /// ReleaseFence does nothing, so none of the three issues a memory barrier.
    /// </summary>
    internal static unsafe boost.asio.detail.std_fenced_block* FenceHalf(boost.asio.detail.std_fenced_block* std_fenced_block_instance, boost.asio.detail.std_fenced_block.half_t halfTag) {
        return std_fenced_block_instance;
    }
    internal static unsafe boost.asio.detail.std_fenced_block* FenceFull(boost.asio.detail.std_fenced_block* std_fenced_block_instance, boost.asio.detail.std_fenced_block.full_t fullTag) {
        return std_fenced_block_instance;
    }
    internal static unsafe void ReleaseFence(boost.asio.detail.std_fenced_block* fencedBlock) {
    }
    internal static unsafe boost.asio.execution_context.id* IdentityContextId(boost.asio.execution_context.id* lhs) {
        return lhs;
    }
    /// <summary>
    /// Reads the first 8 bytes of the context as a long and passes that value to tge; the context
    /// pointer itself is not forwarded.
    /// </summary>
    internal static unsafe void ShutdownExecutionContext(boost.asio.execution_context* impl) {
        tge(*(long*)impl);
    }
    internal static unsafe void PrepareForkService(boost.asio.execution_context.service* service, boost.asio.execution_context.fork_event is_fork_parent) {
    }
    internal static void IgnoreSize(ulong size) {
    }
    internal static unsafe void ResetIocpOperation(boost.asio.detail.win_iocp_operation* owner) {
    }
    /// <summary>
    /// Zeroes only the first 8-byte word and leaves any later bytes as they were; InitAutoHandle,
    /// InitCancellationToken, InitNullHandle and InitThreadData use the same pattern.
    /// </summary>
    internal static unsafe boost.asio.detail.timer_queue_set* InitTimerQueueSet(boost.asio.detail.timer_queue_set* t) {
        *(long*)t = 0L;
        return t;
    }
    internal static unsafe void ResetIocpContext(boost.asio.detail.win_iocp_io_context* this_) {
    }
    internal static unsafe boost.asio.detail.win_iocp_io_context.auto_handle* InitAutoHandle(boost.asio.detail.win_iocp_io_context.auto_handle* h) {
        *(long*)h = 0L;
        return h;
    }
    /// <summary>
    /// The handle is closed only when non-null, and the field keeps its value afterwards, so call
    /// this once per stored handle.
    /// </summary>
    internal static unsafe void CloseAutoHandle(boost.asio.detail.win_iocp_io_context.auto_handle* h) {
        void* handle = *(void**)h;
        if (handle != null) {
            CloseHandle(handle);
        }
    }
    /// <summary>
    /// Stores the io_context pointer in the first word and returns the same object so construction
    /// can be chained.
    /// </summary>
    internal static unsafe boost.asio.detail.win_iocp_io_context.thread_function* InitThreadFunction(boost.asio.detail.win_iocp_io_context.thread_function* this_, boost.asio.detail.win_iocp_io_context* s) {
        *(boost.asio.detail.win_iocp_io_context**)this_ = s;
        return this_;
    }
    /// <summary>
    /// InitThreadInfo and DestroyThreadInfo view the object as its thread_info_base part and pass
    /// it to ten and teo respectively; construct with the first before tearing down with the
    /// second.
    /// </summary>
    internal static unsafe boost.asio.detail.win_iocp_thread_info* InitThreadInfo(boost.asio.detail.win_iocp_thread_info* this_) {
        ten((boost.asio.detail.thread_info_base*)this_);
        return this_;
    }
    internal static unsafe void DestroyThreadInfo(boost.asio.detail.win_iocp_thread_info* this_) {
        teo((boost.asio.detail.thread_info_base*)this_);
    }
    /// <summary>
    /// GetSystemTimeAsFileTime fills the structure with the current system time in UTC, in FILETIME
    /// form.
    /// </summary>
    internal static unsafe void GetSystemTimeFileTime(boost.winapi._FILETIME* lpSystemTimeAsFileTime) {
        GetSystemTimeAsFileTime((_FILETIME*)lpSystemTimeAsFileTime);
    }
    internal static bool AlwaysTrue() {
        return true;
    }
    /// <summary>
    /// Writes 1 into the first 16-bit field before handing the object to uqq with the requested
    /// day; GetDayOfMonth reads those same 16 bits back as unsigned.
    /// </summary>
    internal static unsafe boost.gregorian.greg_day* SetDayOfMonth(boost.gregorian.greg_day* gd, ushort day_of_month) {
        *(short*)gd = 1;
        uqq((boost.CV.tr*)gd, day_of_month);
        return gd;
    }
    internal static unsafe ushort GetDayOfMonth(boost.gregorian.greg_day* gd) {
        return *(ushort*)gd;
    }
    /// <summary>
    /// Same shape as SetDayOfMonth: the 16-bit field is seeded with 1400, then uqo receives the
    /// year, and GetYear reads the field back unsigned.
    /// </summary>
    internal static unsafe boost.gregorian.greg_year* SetYear(boost.gregorian.greg_year* gy, ushort year) {
        *(short*)gy = 1400;
        uqo((boost.CV.tq*)gy, year);
        return gy;
    }
    internal static unsafe ushort GetYear(boost.gregorian.greg_year* gy) {
        return *(ushort*)gy;
    }
    /// <summary>
    /// Seeds the 16-bit field with 1 before uqm applies the month; GetMonth reads it back.
    /// </summary>
    internal static unsafe boost.gregorian.greg_month* SetMonth(boost.gregorian.greg_month* gm, ushort theMonth) {
        *(short*)gm = 1;
        uqm((boost.CV.tp*)gm, theMonth);
        return gm;
    }
    internal static unsafe ushort GetMonth(boost.gregorian.greg_month* gm) {
        return *(ushort*)gm;
    }
    /// <summary>
    /// Reinterprets the first 32 bits as unsigned, so a stored -1 would come back as 4294967295.
    /// </summary>
    internal static unsafe uint GetDateNumber(boost.gregorian.date* self) {
        return (uint)(*(int*)self);
    }
    /// <summary>
    /// uqs folds hour, minute, second and fractional seconds into the single 64-bit value stored in
    /// the first word.
    /// </summary>
    internal static unsafe boost.posix_time.time_duration* InitTimeDuration(boost.posix_time.time_duration* time_duration4_, long hour, long min, long sec, long fs) {
        *(long*)time_duration4_ = uqs(hour, min, sec, fs);
        return time_duration4_;
    }
    internal static unsafe boost.posix_time.time_duration* InitSpecialTimeDuration(boost.posix_time.time_duration* time_duration2_, boost.date_time.special_values sv) {
        uqt((boost.date_time.KmValue*)time_duration2_, sv);
        return time_duration2_;
    }
    /// <summary>
    /// upx writes the difference into __output, which is returned so the caller's storage can be
    /// used directly in an expression.
    /// </summary>
    internal static unsafe boost.posix_time.time_duration* InitTimeDurationBetween(boost.posix_time.time_duration* __output, boost.posix_time.ptime* t1, boost.posix_time.ptime* t2) {
        upx(__output, (boost.date_time.PeValue*)t1, (boost.date_time.PeValue*)t2);
        return __output;
    }
    internal static unsafe bool IsPtimeLessThan(boost.posix_time.ptime* t1, boost.posix_time.ptime* t2) {
        return upz((boost.date_time.PeValue*)t1, (boost.date_time.PeValue*)t2);
    }
    /// <summary>
    /// Unlocks the mutex implementation that sits at the start of the mutex base; the calling
    /// thread must hold the lock.
    /// </summary>
    internal static unsafe void UnlockMutexBase(std._Mutex_base* a) {
        _Mtx_unlock((_Mtx_internal_imp_t*)a);
    }
    internal static unsafe _Mtx_internal_imp_t* GetMutexImp(std._Mutex_base* a) {
        return (_Mtx_internal_imp_t*)a;
    }
    /// <summary>
    /// Wakes every thread currently waiting on this condition variable.
    /// </summary>
    internal static unsafe void NotifyAllCondition(std.condition_variable* a) {
        _Cnd_broadcast((_Cnd_internal_imp_t*)a);
    }
    /// <summary>
    /// The lock object's first word is read as the mutex pointer; _Cnd_wait releases that mutex
    /// while waiting and reacquires it before returning, so the caller must hold it locked.
    /// </summary>
    internal static unsafe void WaitCondition(std.condition_variable* a, std.LockObject* _Lck) {
        _Cnd_wait((_Cnd_internal_imp_t*)a, *(_Mtx_internal_imp_t**)_Lck);
    }
    /// <summary>
    /// Only the mutex reaches _Cnd_unregister_at_thread_exit; the condition variable pointer a is
    /// not used.
    /// </summary>
    internal static unsafe void UnregisterConditionAtThreadExit(std.condition_variable* a, std.mutex* _Mtx) {
        _Cnd_unregister_at_thread_exit((_Mtx_internal_imp_t*)_Mtx);
    }
    internal static unsafe _Cnd_internal_imp_t* GetCondImp(std.condition_variable* a) {
        return (_Cnd_internal_imp_t*)a;
    }
    /// <summary>
    /// Runs acnn on the chore viewed as a _Threadpool_chore, without freeing its memory.
    /// </summary>
    internal static unsafe void DestroyTaskChore(Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore* _this) {
        acnn((Concurrency.details._Threadpool_chore*)_this);
    }
    /// <summary>
    /// acnn always runs; bit 0 of _Flags then decides whether the 40-byte block is freed, and other
    /// bits are ignored. The input pointer is returned either way, so after a call with flags 1 it
    /// must not be dereferenced.
    /// </summary>
    internal static unsafe void* DeleteTaskChore(Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore* _this, uint _Flags) {
        acnn((Concurrency.details._Threadpool_chore*)_this);
        if ((_Flags & 1) != 0) {
            delete((void*)_this, 40ul);
        }
        return _this;
    }
    /// <summary>
    /// The _this argument is not used; each call overwrites the shared static esv with the value
    /// tme returns.
    /// </summary>
    internal static unsafe void UpdateNamespaceCache(Concurrency.details.cb.__l2.nu* _this) {
        esv = tme();
    }
    internal static unsafe std.ns* GetStdNamespace() {
        return tmg();
    }
    internal static unsafe std.mutex* InitMutex(std.mutex* __this) {
        tlk((std._Mutex_base*)__this, 0);
        return __this;
    }
    /// <summary>
    /// A registration container counts as empty when its first pointer is null.
    /// </summary>
    internal static unsafe bool IsEmptyRegistration(Concurrency.details._CancellationTokenState.TokenRegistrationContainer* a) {
        return *(void**)a == null;
    }
    /// <summary>
    /// Returns the fixed pointer value 2 rather than an object address; GetTokenState yields the
    /// same value for a token with no state, so compare against it and never dereference it.
    /// </summary>
    internal static unsafe Concurrency.details._CancellationTokenState* GetNoneTokenState() {
        return (Concurrency.details._CancellationTokenState*)((nint)2);
    }
    internal static unsafe Concurrency.details.ca.__l20.jp* AssignRegistration(Concurrency.details.ca.__l20.jp* __ptr, Concurrency.details._CancellationTokenRegistration** registration) {
        *(long*)__ptr = *(long*)registration;
        return __ptr;
    }
    /// <summary>
    /// A token whose first word is 0, as InitCancellationToken leaves it, yields the sentinel 2;
    /// any nonzero word is returned as the state pointer.
    /// </summary>
    internal static unsafe Concurrency.details._CancellationTokenState* GetTokenState(Concurrency.cancellation_token* _this) {
        var tokenState = *(long*)_this;
        Concurrency.details._CancellationTokenState* result;
        if (tokenState != 0) {
            result=(Concurrency.details._CancellationTokenState*)tokenState;
        } else {
            result=(Concurrency.details._CancellationTokenState*)((nint)2);
        }
        return result;
    }
    internal static unsafe Concurrency.cancellation_token* InitCancellationToken(Concurrency.cancellation_token* _this) {
        *(long*)_this = 0L;
        return _this;
    }
    internal static unsafe void ResetTaskCollection(Concurrency.details._TaskCollectionBaseImpl* _this) {
    }
    /// <summary>
    /// MarkCollectionDone and MarkCollectionFinished make the identical tnj call with _Done;
    /// MarkCollectionCanceled passes the same _Done state but through tni.
    /// </summary>
    internal static unsafe void MarkCollectionDone(Concurrency.details._TaskCollectionBaseImpl* _this) {
        tnj(_this, Concurrency.details._TaskCollectionBaseImpl._TaskCollectionState._Done);
    }
    internal static unsafe void MarkCollectionFinished(Concurrency.details._TaskCollectionBaseImpl* _this) {
        tnj(_this, Concurrency.details._TaskCollectionBaseImpl._TaskCollectionState._Done);
    }
    internal static unsafe void MarkCollectionCanceled(Concurrency.details._TaskCollectionBaseImpl* _this) {
        tni(_this, Concurrency.details._TaskCollectionBaseImpl._TaskCollectionState._Done);
    }
    internal static unsafe Concurrency.scheduler_interface* GetSchedulerInterface(Concurrency.scheduler_interface* a) {
        return a;
    }
    /// <summary>
    /// The holder stores the thunk pointer in its first word, and DestroyThunkHolder later tears
    /// down and frees whatever is stored there.
    /// </summary>
    internal static unsafe Concurrency.details._TaskProcThunk._Holder* InitThunkHolder(Concurrency.details._TaskProcThunk._Holder* _this, Concurrency.details._TaskProcThunk* _PThunk_) {
        *(Concurrency.details._TaskProcThunk**)_this = _PThunk_;
        return _this;
    }
    /// <summary>
    /// A null thunk is skipped; otherwise srv runs and the 64-byte block is freed. The holder still
    /// points at the freed block afterwards.
    /// </summary>
    internal static unsafe void DestroyThunkHolder(Concurrency.details._TaskProcThunk._Holder* _this) {
        Concurrency.details._TaskProcThunk* thunk = *(Concurrency.details._TaskProcThunk**)_this;
        if (thunk != null) {
            srv((std.UiRef*)thunk);
            delete((void*)thunk, 64ul);
        }
    }
    /// <summary>
    /// srv always runs, and bit 0 of _Flags adds freeing the 64-byte block; DestroyTaskProcThunk is
    /// the non-freeing form.
    /// </summary>
    internal static unsafe void* DeleteTaskProcThunk(Concurrency.details._TaskProcThunk* _this, uint _Flags) {
        srv((std.UiRef*)_this);
        if ((_Flags & 1) != 0) {
            delete((void*)_this, 64ul);
        }
        return _this;
    }
    internal static unsafe void DestroyTaskProcThunk(Concurrency.details._TaskProcThunk* _this) {
        srv((std.UiRef*)_this);
    }
    /// <summary>
    /// Stores 1 when capture is deferred and 0 otherwise. HasContextCallback treats any nonzero
    /// word as present, so a deferred callback reports true and a non-deferred one reports false.
    /// </summary>
    internal static unsafe Concurrency.details._ContextCallback* InitContextCallback(Concurrency.details._ContextCallback* _this, bool _DeferCapture) {
        Concurrency.details._ContextCallback* callback = _this;
        long contextValue;
        if (!_DeferCapture) {
            contextValue=0;
        } else {
            contextValue=1;
        }
        *(long*)callback = contextValue;
        return _this;
    }
    /// <summary>
    /// Moves the word across, then zeroes the source so it reports no context. If _this and _Src_
    /// are the same object, the zeroing runs last and the callback ends up empty.
    /// </summary>
    internal static unsafe Concurrency.details._ContextCallback* MoveContextCallback(Concurrency.details._ContextCallback* _this, Concurrency.details._ContextCallback* _Src_) {
        *(long*)_this = *(long*)_Src_;
        *(long*)_Src_ = 0L;
        return _this;
    }
    internal static unsafe bool HasContextCallback(Concurrency.details._ContextCallback* _this) {
        int hasContext;
        if (*(long*)_this != 0L) {
            hasContext=1;
        } else {
            hasContext=0;
        }
        return (byte)hasContext!=0;
    }
    /// <summary>
    /// Compares only the stored words, so two deferred callbacks (both 1) are equal, and so are two
    /// empty ones.
    /// </summary>
    internal static unsafe bool ContextCallbackEquals(Concurrency.details._ContextCallback* _this, Concurrency.details._ContextCallback* _Rhs) {
        return *(long*)_this == *(long*)_Rhs;
    }
    /// <summary>
    /// The tag is never read; shg receives only the context.
    /// </summary>
    internal static unsafe Concurrency.task_continuation_context* InitContinuationContextTag(Concurrency.task_continuation_context* _this, Concurrency.task_continuation_context._Tag tag) {
        shg(_this);
        return _this;
    }
    internal static unsafe void ResetEventLogger(Concurrency.details._TaskEventLogger* _this) {
    }
    /// <summary>
    /// Stores the logger before calling acns on it, so ReleaseWorkItemLogger can later call acnt on
    /// the same logger read back from the first word.
    /// </summary>
    internal static unsafe Concurrency.details._TaskWorkItemRAIILogger* InitWorkItemLogger(Concurrency.details._TaskWorkItemRAIILogger* _this, Concurrency.details._TaskEventLogger* _taskHandleLogger) {
        *(Concurrency.details._TaskEventLogger**)_this = _taskHandleLogger;
        acns(_taskHandleLogger);
        return _this;
    }
    internal static unsafe void ReleaseWorkItemLogger(Concurrency.details._TaskWorkItemRAIILogger* _this) {
        acnt(*(Concurrency.details._TaskEventLogger**)_this);
    }
    internal static unsafe Concurrency.details.ch.__l5.OdRef* InitContinuationHandle(Concurrency.details.ch.__l5.OdRef* _this, Concurrency.details._ContinuationTaskHandleBase** handle) {
        *(long*)_this = *(long*)handle;
        return _this;
    }
    internal static unsafe void ReleaseWeakHandle(Concurrency.details.cf.__l2.oc* _this) {
        srs((std.wa*)_this);
    }
    /// <summary>
    /// Returns 0 regardless of what ubs did.
    /// </summary>
    internal static unsafe byte ReleaseOwnership(Concurrency.details.ce.__l2.OiRef* _this) {
        ubs((std.UiRef*)_this);
        return 0;
    }
    internal static unsafe void DestroyHandleWrapper(Concurrency.details.ce.__l2.OiRef* _this) {
        srv((std.UiRef*)_this);
    }
    internal static unsafe void ReleaseOhHandle(std.oh* _this) {
        uot((std.ud*)_this);
    }
    internal static unsafe Concurrency.om* MoveTaskGroup(Concurrency.om* _Newraii, Concurrency.om* _Other) {
        afxg((Concurrency.oo*)_Newraii, (Concurrency.oo*)_Other);
        return _Newraii;
    }
    /// <summary>
    /// Self-assignment is skipped, so uoq never gets the same object as both source and target;
    /// AssignTaskGroupImpl uses the same guard.
    /// </summary>
    internal static unsafe Concurrency.om* AssignTaskGroup(Concurrency.om* _this, Concurrency.om* _Right) {
        if (_this != _Right) {
            uoq((std.QmHandle*)_this, (std.QmHandle*)_Right);
        }
        return _this;
    }
    /// <summary>
    /// Delegates to GetTaskGroupState, which also covers a group with no implementation.
    /// </summary>
    internal static unsafe Concurrency.task_group_status GetTaskGroupStatus(Concurrency.om* _this) {
        return GetTaskGroupState((Concurrency.oo*)_this);
    }
    internal static unsafe void ResetFutureErrorCategory(std._Future_error_category2* _this) {
    }
    internal static unsafe std.error_category* GetErrorCategory() {
        return (std.error_category*)acla();
    }
    /// <summary>
    /// Thin wrapper over CreateEventA; a null return means creation failed, with the reason
    /// available from GetLastError.
    /// </summary>
    internal static unsafe void* CreateWin32Event(boost.winapi._SECURITY_ATTRIBUTES* lpEventAttributes, int bManualReset, int bInitialState, sbyte* lpName) {
        return CreateEventA((_SECURITY_ATTRIBUTES*)lpEventAttributes, bManualReset, bInitialState, lpName);
    }
    /// <summary>
    /// Passes null security attributes and casts the two enum values directly to the manual-reset
    /// and initial-state arguments, so any nonzero enum value counts as true for CreateEventA.
    /// </summary>
    internal static unsafe void* CreateNamedEvent(sbyte* mutex_name, boost.detail.win32.event_type type, boost.detail.win32.initial_event_state state) {
        return CreateEventA(null, (int)type, (int)state, mutex_name);
    }
    /// <summary>
    /// Skips both null and -1, the two values Win32 uses for "no handle" (INVALID_HANDLE_VALUE is
    /// -1). The stored value is not cleared after closing.
    /// </summary>
    internal static unsafe void CloseManagedHandle(boost.detail.win32.handle_manager* _this) {
        void* handle = *(void**)_this;
        if (handle != null && handle != (void*)(-1)) {
            CloseHandle(handle);
        }
    }
    /// <summary>
    /// Takes over the handle; CloseManagedHandle or ReleaseManagedHandle later closes it.
    /// </summary>
    internal static unsafe boost.detail.win32.handle_manager* InitManagedHandle(boost.detail.win32.handle_manager* _this, void* handle_to_manage_) {
        *(void**)_this = handle_to_manage_;
        return _this;
    }
    internal static unsafe boost.detail.win32.handle_manager* InitNullHandle(boost.detail.win32.handle_manager* _this) {
        *(long*)_this = 0L;
        return _this;
    }
    /// <summary>
    /// Performs the same checks and close as CloseManagedHandle. Use only one of the two per stored
    /// handle, because neither resets the field.
    /// </summary>
    internal static unsafe void ReleaseManagedHandle(boost.detail.win32.handle_manager* _this) {
        void* handle = *(void**)_this;
        if (handle != null && handle != (void*)(-1)) {
            CloseHandle(handle);
        }
    }
    /// <summary>
    /// The block must come from the process default heap, since that is the heap passed to
    /// HeapFree; flags are 0.
    /// </summary>
    internal static unsafe void FreeHeapMemory(void* heap_memory) {
        HeapFree(GetProcessHeap(), 0, heap_memory);
    }
    /// <summary>
    /// Forwards to DestroyTa, which passes the same object to ukn as both of its arguments.
    /// </summary>
    internal static unsafe void DestroyStdPk(std.pk* _this) {
        DestroyTa((std.Block16N23*)_this);
    }
    internal static unsafe boost.optional_ns.in_place_init_t* InitInPlaceTag(boost.optional_ns.in_place_init_t* _this, boost.optional_ns.in_place_init_t.init_tag tag) {
        return _this;
    }
    internal static unsafe boost.optional_ns.in_place_init_if_t* InitInPlaceIfTag(boost.optional_ns.in_place_init_if_t* _this, boost.optional_ns.in_place_init_if_t.init_tag tag) {
        return _this;
    }
    /// <summary>
    /// The copy is delegated entirely to rzr, with both paths viewed as std.fj.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe TypesDll.File* AssignFile(TypesDll.File* _this, TypesDll.File* strPath) {
        rzr((std.fj*)_this, (std.fj*)strPath);
        return _this;
    }
    /// <summary>
    /// other is never read; only trf runs on the target.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe TypesDll.CALFileID* AssignCalFileId(TypesDll.CALFileID* _this, TypesDll.CALFileID* other) {
        trf(_this);
        return _this;
    }
    /// <summary>
    /// Copies only the first 4 bytes of the source.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe TypesDll.TimeStamp* AssignTimeStamp(TypesDll.TimeStamp* _this, TypesDll.TimeStamp* from) {
        *(int*)_this = *(int*)from;
        return _this;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe boost.serialization.version_type* AssignVersionType(boost.serialization.version_type* _this, boost.serialization.version_type* t_) {
        *(int*)_this = *(int*)t_;
        return _this;
    }
    /// <summary>
    /// Sets the flag byte to 1. MoveScopeGuard copies the source's flag and then sets the source's
    /// flag to 1, so after a move the source holds the same state a freshly initialized guard has.
    /// </summary>
    internal static unsafe void InitScopeGuard(boost.multi_index.detail.scope_guard_impl_base* _this) {
        *(sbyte*)_this = 1;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe boost.multi_index.detail.scope_guard_impl_base* MoveScopeGuard(boost.multi_index.detail.scope_guard_impl_base* _this, boost.multi_index.detail.scope_guard_impl_base* other) {
        *(byte*)_this = *(byte*)other;
        *(sbyte*)other = 1;
        return _this;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe boost.serialization.collection_size_type* AssignCollectionSize(boost.serialization.collection_size_type* _this, boost.serialization.collection_size_type* t_) {
        *(long*)_this = *(long*)t_;
        return _this;
    }
    /// <summary>
    /// Copies nothing and returns the target unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe boost.multi_index.detail.unbounded_helper* AssignUnboundedHelper(boost.multi_index.detail.unbounded_helper* _this, boost.multi_index.detail.unbounded_helper* other) {
        return _this;
    }
    /// <summary>
    /// These helpers combine flags bitwise: 0b0101 &amp; 0b0011 gives 0b0001, while | gives 0b0111.
    /// </summary>
    internal static std.regex_constants.syntax_option_type IntersectSyntaxOptions(std.regex_constants.syntax_option_type _Left, std.regex_constants.syntax_option_type _Right) {
        return _Left & _Right;
    }
    internal static std.regex_constants.syntax_option_type UnionSyntaxOptions(std.regex_constants.syntax_option_type _Left, std.regex_constants.syntax_option_type _Right) {
        return _Left | _Right;
    }
    internal static std.regex_constants.match_flag_type IntersectMatchFlags(std.regex_constants.match_flag_type _Left, std.regex_constants.match_flag_type _Right) {
        return _Left & _Right;
    }
    internal static std.regex_constants.match_flag_type UnionMatchFlags(std.regex_constants.match_flag_type _Left, std.regex_constants.match_flag_type _Right) {
        return _Left | _Right;
    }
    /// <summary>
    /// Returns the digit value or -1. For example, base 10 '7' gives 7; base 8 '9' gives -1; base
    /// 16 'c' gives 12; base 10 'a' gives -1 because letters are only tried for base 16.
    /// </summary>
    internal static unsafe int DigitValue(std.ape* _this, char _Ch, int _Base) {
        // find digit for single character
        if (_Base != 8) {
            if ('0' <= _Ch && _Ch <= '9') {
                return _Ch - '0';
            }
        } else if ((ushort)(_Ch - '0') <= 7) {
            // convert octal digit
            return _Ch - '0';
        } else {
            return -1;
        }
        // This point is reached only for bases other than 8 when the character is not a decimal
        // digit; base 8 has already returned on both of its paths.
        if (_Base != 16) {
            return -1;
        } else if ((ushort)(_Ch - 'a') <= 5) {
            return _Ch - 'a' + 10;
        } else if ((ushort)(_Ch - 'A') <= 5) {
            return _Ch - 'A' + 10;
        } else {
            // failure is some character other than a digit
            return -1;
        }
    }
    internal static std._Node_flags IntersectNodeFlags(std._Node_flags _Left, std._Node_flags _Right) {
        return _Left & _Right;
    }
    internal static std._Node_flags UnionNodeFlags(std._Node_flags _Left, std._Node_flags _Right) {
        return _Left | _Right;
    }
    /// <summary>
    /// XOR flips each bit of _Right: 0b0110 ^ 0b0010 gives 0b0100.
    /// </summary>
    internal static std._Node_flags ToggleNodeFlags(std._Node_flags _Left, std._Node_flags _Right) {
        return _Left ^ _Right;
    }
    internal static unsafe std._Node_flags* AddNodeFlags(std._Node_flags* _Left, std._Node_flags _Right) {
        _Left[0]=(std._Node_flags)((int)_Left[0] | (int)_Right);
        return _Left;
    }
    /// <summary>
    /// Uses XOR, so bits of _Right that are already set are cleared, but bits that are not set get
    /// turned on: 0b0110 with 0b0010 gives 0b0100, while 0b0100 with 0b0010 gives 0b0110.
    /// </summary>
    internal static unsafe std._Node_flags* RemoveNodeFlags(std._Node_flags* _Left, std._Node_flags _Right) {
        _Left[0]=(std._Node_flags)((int)_Left[0] ^ (int)_Right);
        return _Left;
    }
    /// <summary>
    /// Reads the first int of the status and returns it as the file type.
    /// </summary>
    internal static unsafe std.experimental.filesystem.v1.file_type GetFileType(std.experimental.filesystem.v1.file_status* _this) {
        return (std.experimental.filesystem.v1.file_type)(*(int*)_this);
    }
    /// <summary>
    /// ClearPath calls the one-argument overload of rzm, and AppendPath calls the two-argument
    /// overload.
    /// </summary>
    internal static unsafe std.experimental.filesystem.v1.path* ClearPath(std.experimental.filesystem.v1.path* _this) {
        rzm((std.OptionalValue*)_this);
        return _this;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.experimental.filesystem.v1.path* AppendPath(std.experimental.filesystem.v1.path* _this, std.experimental.filesystem.v1.path* _Right) {
        rzm((std.OptionalValue*)_this, (std.OptionalValue*)_Right);
        return _this;
    }
    internal static unsafe std.experimental.filesystem.v1.path* ConcatPath(std.experimental.filesystem.v1.path* _Newraii, std.experimental.filesystem.v1.path* _Right) {
        afwo((std.OptionalValue*)_Newraii, (std.OptionalValue*)_Right);
        return _Newraii;
    }
    internal static unsafe std.experimental.filesystem.v1.path* AssignPath(std.experimental.filesystem.v1.path* _this, std.experimental.filesystem.v1.path* _Right) {
        afxn((std.OptionalValue*)_this, (std.OptionalValue*)_Right);
        return _this;
    }
    internal static unsafe std.experimental.filesystem.v1.path* ReplaceFilenamePath(std.experimental.filesystem.v1.path* _Newtempres, std.experimental.filesystem.v1.path* _Right) {
        snh((std.OptionalValue*)_Newtempres, (std.OptionalValue*)_Right);
        return _Newtempres;
    }
    internal static unsafe std.experimental.filesystem.v1.path* SetPath(std.experimental.filesystem.v1.path* _this, std.experimental.filesystem.v1.path* _Path) {
        return tyi(_this, (std.OptionalValue*)_Path);
    }
    internal static unsafe char* GetPathString(std.experimental.filesystem.v1.path* _this) {
        return sah((std.GmHandle*)_this);
    }
    /// <summary>
    /// The entry's path sits at offset 0, so the entry pointer is reused as the path pointer.
    /// </summary>
    internal static unsafe std.experimental.filesystem.v1.path* GetDirectoryEntryPath(std.experimental.filesystem.v1.directory_entry* _this) {
        return (std.experimental.filesystem.v1.path*)_this;
    }
    /// <summary>
    /// The first byte is the initialized flag; uzg runs only when it is nonzero, and this method
    /// does not clear the flag itself.
    /// </summary>
    internal static unsafe void ResetOptional(boost.apl* optional) {
        var initialized = *(byte*)optional;
        if (initialized != 0) {
            uzg((boost.optional_detail.aqr*)optional);
        }
    }
    /// <summary>
    /// Gets the title and text pointers through sah and shows a box owned by hwndWPFApp;
    /// MessageBoxW blocks the calling thread until the box is dismissed.
    /// </summary>
    internal static unsafe void WinMsgBox(std.OptionalValue* text, std.OptionalValue* title) {
        char* messageText;
        var titleText = sah((std.GmHandle*)title);
        messageText=sah((std.GmHandle*)text);
        MessageBoxW(hwndWPFApp, messageText, titleText, 0u);
    }
    /// <summary>
    /// With a null verb, ShellExecuteW uses the default action for the target, so the URL opens in
    /// whatever handler is registered for it.
    /// </summary>
    internal static unsafe void OpenURL(std.OptionalValue* url) {
        var urlText = sah((std.GmHandle*)url);
        ShellExecuteW(null, null, urlText, null, null, 5);
    }
    internal static void LogErrorArchive() {
    }
    /// <summary>
    /// new string(char*) copies characters up to the first null, so the text returned by sah must
    /// be null-terminated.
    /// </summary>
    internal static unsafe string ConvertToSysString(std.OptionalValue* inStr) {
        var text = sah((std.GmHandle*)inStr);
        return new string(text);
    }
    internal static unsafe void DestroyApm(std.apm* _this) {
        uoa((std.ArjRef*)_this);
    }
    /// <summary>
    /// ung always runs; bit 0 of _Flags then adds freeing the 112-byte block, and the input pointer
    /// is returned either way.
    /// </summary>
    internal static unsafe void* DeleteALTimer(ALTimerImpl* _this, uint _Flags) {
        ung((boost.asio.detail.atb*)_this);
        if ((_Flags & 1) != 0) {
            delete((void*)_this, 112ul);
        }
        return _this;
    }
    internal static unsafe void DestroyALTimer(ALTimerImpl* _this) {
        ung((boost.asio.detail.atb*)_this);
    }
    internal static unsafe std.ot* AssignOt(std.ot* _Newcapture, std.ot* _Other) {
        ubb((std.ou*)_Newcapture, (std.ou*)_Other);
        return _Newcapture;
    }
    /// <summary>
    /// When bRestartTimer is set, timer 100 on MainWnd is killed first. In both cases timer 100 is
    /// then set to fire every MaterialRenderExitDelay milliseconds, and because no callback is
    /// given, WM_TIMER goes to MainWnd.
    /// </summary>
    internal static unsafe void StartDestroyTimer(bool bRestartTimer) {
        if (bRestartTimer) {
            KillTimer(MainWnd, 100);
        }
        SetTimer(MainWnd, 100, (uint)MaterialRenderExitDelay, null);
    }
    /// <summary>
    /// Timer 101 fires every 1000 ms, with WM_TIMER posted to MainWnd.
    /// </summary>
    internal static unsafe void StartALValidTimer() {
        SetTimer(MainWnd, 101, 1000, null);
    }
    internal static void ResetAcmo() {
        acmo();
    }
    internal static unsafe bp.__l2.apq* InitAlThreadRef(bp.__l2.apq* _this, ALThread* _This) {
        *(ALThread**)_this = _This;
        return _this;
    }
    /// <summary>
    /// SortWideStrings, SortWideStringsAlt and SortAnsiStrings leave the range from _First to _Last
    /// untouched.
    /// </summary>
    internal static unsafe void SortWideStrings(char** _First, char** _Last) {
    }
    internal static unsafe void SortWideStringsAlt(char** _First, char** _Last) {
    }
    internal static unsafe void SortAnsiStrings(sbyte** _First, sbyte** _Last) {
    }
    internal static unsafe global::std.chrono.qi* InitChronoValue(global::std.chrono.qi* this_, long* _Val) {
        *(long*)this_ = *_Val;
        return this_;
    }
    /// <summary>
    /// The context's first word is passed to uib, and uib's result is returned as the IOCP context.
    /// </summary>
    internal static unsafe boost.asio.detail.win_iocp_io_context* GetIocpFromContext(boost.asio.execution_context* e) {
        return uib(*(long*)e);
    }
    internal static unsafe std.qk* InitTaskChorePtr(std.qk* _this, Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore* _Ptr) {
        *(Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore**)_this = _Ptr;
        return _this;
    }
    /// <summary>
    /// The source pointer is read before the source is nulled and the target written, so moving an
    /// object onto itself keeps the chore.
    /// </summary>
    internal static unsafe std.qk* MoveTaskChorePtr(std.qk* _Newraii, std.qk* _Right) {
        var chore = *(Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore**)_Right;
        *(void**)_Right=null;
        *(Concurrency.details._DefaultPPLTaskScheduler._PPLTaskChore**)_Newraii = chore;
        return _Newraii;
    }
    internal static unsafe std.ql* InitTaskProcHandle(std.ql* _this, Concurrency.details._TaskProcHandle* _Ptr) {
        *(Concurrency.details._TaskProcHandle**)_this = _Ptr;
        return _this;
    }
    internal static unsafe Concurrency.scheduler_interface* GetSchedulerFromNs(std.ns* _this) {
        return *(Concurrency.scheduler_interface**)_this;
    }
    /// <summary>
    /// Returns the iterator unchanged; _Off_ is never applied.
    /// </summary>
    internal static unsafe std.jv* AdvanceIterator(std.jv* _It, long _Off_) {
        return _It;
    }
    internal static unsafe Concurrency.details._ExceptionHolder* GetExceptionHolder(std.OaHandle* _this) {
        return *(Concurrency.details._ExceptionHolder**)_this;
    }
    /// <summary>
    /// Returns true when the first word is nonzero, that is, when an implementation is held;
    /// nullValue is not read.
    /// </summary>
    internal static unsafe bool IsTaskImplNull(std.ArgHolder* _Left, void* nullValue) {
        int hasImpl;
        if (*(long*)_Left != 0L) {
            hasImpl=1;
        } else {
            hasImpl=0;
        }
        return (byte)hasImpl!=0;
    }
    internal static unsafe Concurrency.details._Task_impl_base* GetTaskImplBase(std.ArgHolder* _this) {
        return *(Concurrency.details._Task_impl_base**)_this;
    }
    internal static unsafe Concurrency.oo* GetTaskGroupImpl(Concurrency.oo* _Arg) {
        return _Arg;
    }
    internal static unsafe std.QmHandle* GetQmArg(std.QmHandle* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Returns the io_context stored in the first word of t; _this and p are not read.
    /// </summary>
    internal static unsafe boost.asio.io_context* QueryIoContext(asio_query_fn.impl* _this, boost.asio.io_context.ank* t, boost.asio.execution.detail.alu* p) {
        return *(boost.asio.io_context**)t;
    }
    /// <summary>
    /// For long.MinValue the negation wraps in an unchecked context, so that input comes back as
    /// long.MinValue.
    /// </summary>
    internal static long AbsoluteValue(long x) {
        long result;
        if (x < 0) {
            result=-x;
        } else {
            result=x;
        }
        return result;
    }
    internal static unsafe bool AreStringsEqual(std.OptionalValue* _Left, std.OptionalValue* _Right) {
        return ura(_Left, _Right);
    }
    internal static unsafe std.fj* GetFjArg(std.fj* _Arg) {
        return _Arg;
    }
    internal static unsafe std.OptionalValue* GetFkArg(std.OptionalValue* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Only '/' maps to '\\'; every other character, including '\\', passes through unchanged.
    /// </summary>
    internal static unsafe char NormalizePathSeparator(std.experimental.filesystem.v1.dj.__l2.alv* _this, char _Ch)
        {
            // translate a preferred separator
            char _Translated = _Ch;

            return (_Translated == '/' ? '\\' : _Translated);
        }
    internal static unsafe bool ArePathsEqual(std.experimental.filesystem.v1.apj* _Left, std.experimental.filesystem.v1.apj* _Right) {
        return unu(_Left, _Right);
    }
    internal static unsafe std.thread* StartThread(std.thread* _this, bl.__l2.ApkRef* _Fx) {
        ujj(_this, _Fx);
        return _this;
    }
    /// <summary>
    /// ujl always receives null as its third argument, whatever is passed as unused.
    /// </summary>
    internal static unsafe boost.asio.apn* InitAsyncWaitApn(boost.asio.apn* _Initial, boost.asio.io_context* context, void* unused) {
        ujl((boost.asio.detail.atb*)_Initial, context, null);
        return _Initial;
    }
    internal static unsafe void InitiateAsyncWait(boost.asio.apn.initiate_async_wait* initiation, std.apm* token) {
        usu(initiation, token);
    }
    /// <summary>
    /// Returns true exactly when ujt returns false.
    /// </summary>
    internal static unsafe bool IsOtEmpty(std.ot* f) {
        return (byte)(!ujt(f)?1:0)!=0;
    }
    internal static unsafe void ResetAqq(boost.asio.detail.aqq* this_) {
    }
    internal static unsafe boost.asio.apn.initiate_async_wait* InitInitiateAsyncWait(boost.asio.apn.initiate_async_wait* _this, boost.asio.apn* self) {
        *(boost.asio.apn**)_this = self;
        return _this;
    }
    internal static unsafe void ResetOptionalDetail(boost.optional_detail.aqr* optional) {
        var initialized = *(byte*)optional;
        if (initialized != 0) {
            uzg(optional);
        }
    }
    internal static unsafe std.experimental.filesystem.v1.directory_entry* GetDirectoryEntry(std.experimental.filesystem.v1.directory_entry* _Val) {
        return _Val;
    }
    internal static unsafe void ResetAqm(std.aqm* _this) {
        unp(_this);
    }
    /// <summary>
    /// Doubling and then shifting right by one gives back _Size for ordinary lengths (5 becomes 10,
    /// then 5). For sizes of 2^62 or more, the doubling loses the top bit and the signed shift
    /// copies the sign bit, so the length changes.
    /// </summary>
    internal static unsafe global::std.OptionalValue* InitStringFromChars(global::std.OptionalValue* _Newtempres, char* _First, ulong _Size, std._Unused_parameter unused) {
        return urg(_Newtempres, _First, (ulong)((long)(_Size * 2ul) >> 1));
    }
    /// <summary>
    /// Hands the buffer to the caller and nulls the field, so a later DestroyArc passes null to
    /// acka instead of the buffer.
    /// </summary>
    internal static unsafe sbyte* ReleaseArcPointer(msclr.interop.details.arc* _this) {
        sbyte* _Ptr = *(sbyte**)_this;
        *(sbyte**)_this = null;
        return _Ptr;
    }
    internal static unsafe sbyte* GetArcPointer(msclr.interop.details.arc* _this) {
        return *(sbyte**)_this;
    }
    internal static unsafe void DestroyArc(msclr.interop.details.arc* _this) {
        acka(*(sbyte**)_this);
    }
    /// <summary>
    /// Stores whatever ackb returns for _size; GetArcPointer reads it back without taking
    /// ownership.
    /// </summary>
    internal static unsafe msclr.interop.details.arc* InitArc(msclr.interop.details.arc* _this, ulong _size) {
        *(long*)_this = (long)ackb(_size);
        return _this;
    }
    /// <summary>
    /// A flag byte of 0 gives false and any nonzero byte gives true, so the result is true when the
    /// optional holds a value.
    /// </summary>
    internal static unsafe bool IsOptionalEmpty(boost.apl* _this) {
        return (byte)((byte)(*(byte*)_this==0?1:0)==0?1:0)!=0;
    }
    internal static unsafe void DestroyArj(std.ArjRef* _this) {
        uoa(_this);
    }
    internal static unsafe std.OptionalValue* GetRwString(std.rw* _this) {
        return *(std.OptionalValue**)_this;
    }
    /// <summary>
    /// Exchanges the two thread-data pointers through a temporary; swapping an object with itself
    /// leaves it unchanged.
    /// </summary>
    internal static unsafe void SwapThreadData(boost.sx* _this, boost.sx* rhs) {
        var threadInfo = *(boost.detail.thread_data_base**)_this;
        *(long*)_this = *(long*)rhs;
        *(boost.detail.thread_data_base**)rhs = threadInfo;
    }
    /// <summary>
    /// tqu receives the pointer, as an unsigned number, only when it is nonzero; the field is not
    /// cleared afterwards.
    /// </summary>
    internal static unsafe void ReleaseThreadData(boost.sx* _this) {
        ulong threadInfo = (ulong)(*(long*)_this);
        if (threadInfo != 0) {
            tqu(threadInfo);
        }
    }
    internal static unsafe boost.sx* InitThreadData(boost.sx* _this) {
        *(long*)_this = 0L;
        return _this;
    }
    internal static unsafe void DestroySy(std.SyRef* _this) {
        uod(_this);
    }
    internal static unsafe void InitSz(std.SzRef* _this, std.ElementRef* _Val) {
        ukl(_this, _Val);
    }
    internal static unsafe void DestroySz(std.SzRef* _this) {
        uoe(_this);
    }
    internal static unsafe void DestroyTa(std.Block16N23* _this) {
        ukn((std.Block16N82*)_this, (std.XsRef*)_this);
    }
    internal static unsafe void ResetTw(std.tw* _this, std.LockObject* lockObject) {
    }
    /// <summary>
    /// Always returns false, whatever the object holds.
    /// </summary>
    internal static unsafe bool IsTwValid(std.tw* _this) {
        return false;
    }
    /// <summary>
    /// With no implementation, tnt runs first; if tnt returns, tou is still called, with 0.
    /// </summary>
    internal static unsafe Concurrency.task_group_status GetTaskGroupState(Concurrency.oo* _this) {
        ulong groupImpl = (ulong)(*(long*)_this);
        int hasGroup;
        if (groupImpl == 0) {
            hasGroup=0;
        } else {
            hasGroup=1;
        }
        if ((byte)hasGroup==0) {
            tnt();
        }
        return tou(groupImpl);
    }
    internal static unsafe Concurrency.oo* AssignTaskGroupImpl(Concurrency.oo* _this, Concurrency.oo* _Other) {
        if (_this != _Other) {
            uoq((std.QmHandle*)_this, (std.QmHandle*)_Other);
        }
        return _this;
    }
}
