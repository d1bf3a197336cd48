/*
 * Low-level helpers for a static class: allocator, iterator and character-trait shims over raw
 * pointers, thin wrappers around Win32 calls for file mappings, handles and error text, pointer
 * copies for intrusive and container nodes, and release forwarders for threads, trees, lists and
 * vectors. Most iterator and handle types are used as a single pointer-sized field at offset zero,
 * read and written through casts. Float and byte allocation both go through one size policy: zero
 * gives null, requests under 4096 bytes go to @new and larger ones go to AllocateLarge. The only
 * shared mutable state touched here is the static currentState, which CopyKnvFromKoi overwrites
 * from initialState.
 */
using std;

static internal partial class Module1
{
    /// <summary>
    /// Stores _Parg in the iterator's single pointer field and returns the same iterator so calls
    /// can chain; the container argument is not used, so no owner is recorded.
    /// </summary>
    internal static unsafe StringIterator* SetPointerValue(StringIterator* self, sbyte* _Parg, _Container_base0* _Pstring)
    {
        *(sbyte**)self = _Parg;
        return self;
    }

    /// <summary>
    /// Reinterprets the stream as a FileBuffer, so this only works while the stream's memory starts
    /// with the FileBuffer layout; the result is wherever ReadBufferStart says the read area
    /// begins.
    /// </summary>
    internal static unsafe sbyte* ToNativeBuffer(InputFileStream* self)
    {
        return ReadBufferStart((FileBuffer*)self);
    }

    /// <summary>
    /// Wide-character counterpart of ToNativeBuffer, relying on the same layout and delegating to
    /// ReadWideBufferStart.
    /// </summary>
    internal static unsafe sbyte* ToWideNativeBuffer(InputFileStream* self)
    {
        return ReadWideBufferStart((FileBuffer*)self);
    }

    /// <summary>
    /// Returns -1, the end-of-input or no-position marker; the character helpers below keep real
    /// byte values away from it.
    /// </summary>
    internal static int GetNoPosition()
    {
        return -1;
    }

    /// <summary>
    /// Maps the -1 marker to 0 and passes any other value through, so a caller gets a value
    /// distinct from the marker, for example -1 gives 0 and 65 gives 65.
    /// </summary>
    internal static int NormalizeMetaValue(int _Meta)
    {
        int result;
        if (_Meta != -1)
        {
            result = _Meta;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Plain integer equality, used to compare a character value against the -1 marker.
    /// </summary>
    internal static bool AreIntsEqual(int _Left, int _Right)
    {
        return _Left == _Right;
    }

    /// <summary>
    /// Goes through byte first so the result is always in 0 to 255 and can never equal the -1
    /// marker; for example sbyte -1 becomes 255 and -128 becomes 128.
    /// </summary>
    internal static int ToUnsignedByte(sbyte _Ch)
    {
        return (int)(byte)_Ch;
    }

    /// <summary>
    /// Keeps only the low 8 bits, the inverse of ToUnsignedByte for values 0 to 255; 255 gives -1
    /// and 256 gives 0.
    /// </summary>
    internal static sbyte ToSignedByte(int _Meta)
    {
        return (sbyte)_Meta;
    }

    /// <summary>
    /// Allocators here hold no state, so copying one is just returning the target.
    /// </summary>
    internal static unsafe FloatAllocator* PassThroughHandle(FloatAllocator* self, FloatAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// Nothing needs checking for a raw float pointer range, so this does no work.
    /// </summary>
    internal static unsafe void NoOpRangeInit(FloatIterator* _First, FloatIterator* _Last)
    {
    }

    /// <summary>
    /// The predicate is never consulted; the largest element of [_First, _Last) is found by
    /// __std_max_element_f, and its pointer is returned.
    /// </summary>
    internal static unsafe float* FindMaxFloat(float* _First, float* _Last, LessPredicate _Pred)
    {
        void* first = _First;
        void* last = _Last;
        return (float*)__std_max_element_f(first, last, false);
    }

    internal static unsafe float* ReadFloatPointer(float** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// Overwrites the iterator's pointer field with the raw pointer held in _UIt.
    /// </summary>
    internal static unsafe void CopyFloatIterator(FloatIterator* _It, float** _UIt)
    {
        *(float**)_It = *_UIt;
    }

    internal static unsafe void NoOpByteRangeFree(byte* _First, byte* _Last, ByteAllocator* _Al)
    {
    }

    /// <summary>
    /// Dereferences the count and forwards to AllocateFloatArray, which applies the size limit and
    /// allocation policy.
    /// </summary>
    internal static unsafe float* AllocateFloatBuffer(FloatAllocator* _Al, ulong* _Count)
    {
        return AllocateFloatArray(_Al, (ulong)(*_Count));
    }

    internal static unsafe float* DereferenceFloatIterator2(float** _It)
    {
        return *_It;
    }

    internal static unsafe float* PassThroughFloatPtr2(float* _Arg)
    {
        return _Arg;
    }

    internal static unsafe float* PassThroughFloatPtrAlt(float* _Arg)
    {
        return _Arg;
    }

    internal static unsafe FloatAllocator* PassThroughHandleAlt(FloatAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe float** PassThroughFloatIterator(float** _Arg)
    {
        return _Arg;
    }

    internal static unsafe FloatAllocator* PassThroughHandleSecond(FloatAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe RangeCheckedTag* PassThroughBekValue(RangeCheckedTag* _Val)
    {
        return _Val;
    }

    internal static unsafe NonIteratorTag* PassThroughUtValue(NonIteratorTag* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Reinterprets the base as the allocator, relying on both having the same address.
    /// </summary>
    internal static unsafe ByteAllocator* CastToByteAllocator(ByteAllocatorBase* self)
    {
        return (ByteAllocator*)self;
    }

    internal static unsafe void NoOpAllocatorRange(ByteAllocatorBase* self, byte* first, byte* last)
    {
    }

    internal static unsafe ByteAllocator* PassThroughAllocator(ByteAllocator* self)
    {
        return self;
    }

    /// <summary>
    /// Reads the raw float pointer the iterator wraps.
    /// </summary>
    internal static unsafe float* ReadFloatFromIterator(FloatIterator* self)
    {
        return *(float**)self;
    }

    /// <summary>
    /// 2^62 - 1, the same limit AllocateFloatArray enforces, so count times 4 bytes never overflows
    /// 64 bits.
    /// </summary>
    internal static unsafe ulong GetFloatMaxCount(FloatAllocator* allocator)
    {
        return 4611686018427387903uL;
    }

    /// <summary>
    /// Reads the buffer pointer from the first field and frees it only when it is non-null, so an
    /// empty holder does nothing.
    /// </summary>
    internal static unsafe void FreeNativeBuffer(Block8N04* self)
    {
        ulong address = (ulong)(*(void**)self);
        if (address != 0)
        {
            FreeBuffer(address);
        }
    }

    internal static unsafe FloatAllocator* CastToHandle(NodeBase* self)
    {
        return (FloatAllocator*)self;
    }

    internal static unsafe void NoOpFloatRange(NodeBase* self, float* first, float* last)
    {
    }

    /// <summary>
    /// Requests above MaxRuCount raise a length error before any memory is touched; otherwise
    /// storage is resized to exactly _Newcapacity, not rounded up.
    /// </summary>
    internal static unsafe void ReserveCapacity(NodeBase* self, ulong _Newcapacity)
    {
        if (_Newcapacity > MaxRuCount(self))
        {
            ThrowLengthError();
        }

        ReallocateExactly(self, _Newcapacity);
    }

    /// <summary>
    /// Same search as FindMaxFloat without a predicate argument; returns a pointer into the range,
    /// not the value.
    /// </summary>
    internal static unsafe float* FindMaxElementRange(float* _First, float* _Last)
    {
        void* first = _First;
        void* last = _Last;
        return (float*)__std_max_element_f(first, last, false);
    }

    /// <summary>
    /// Strict less-than, so equal values and any comparison with NaN give false.
    /// </summary>
    internal static unsafe bool IsFloatLessThan(LessPredicate* self, float* _Left, float* _Right)
    {
        return *_Left < *_Right;
    }

    internal static unsafe float** PassThroughFloatPointerPtr(float** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Dereferences the count and forwards to AllocateByteArray.
    /// </summary>
    internal static unsafe byte* AllocateByteBuffer(ByteAllocator* _Al, ulong* _Count)
    {
        return AllocateByteArray(_Al, *_Count);
    }

    /// <summary>
    /// Copies [_First, _Last) to _Dest and returns the end of the written range; copying 10 bytes
    /// to address D returns D + 10.
    /// </summary>
    internal static unsafe byte* CopyBytesToDestination(byte* _First, byte* _Last, byte* _Dest, ByteAllocator* _Al)
    {
        CopyByteRange(_First, _Last, _Dest);
        return (byte*)(_Last - _First + _Dest);
    }

    internal static unsafe byte* DereferenceByteIterator(byte** _It)
    {
        return *_It;
    }

    internal static unsafe byte* PassThroughBytePtr2(byte* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe byte* ReadBytePointer(byte** _Val)
    {
        return *_Val;
    }

    internal static unsafe float* PassThroughFloatAddress(float* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe float* ReadFloatPointerValue(float** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// This and the three assignments below copy one value through pointers; the allocator
    /// arguments are ignored.
    /// </summary>
    internal static unsafe void AssignFloat(float* _Obj, float* value)
    {
        *_Obj = *value;
    }

    internal static unsafe void AssignFloatAtPointer(FloatAllocator* allocator, float* _Ptr, float* value)
    {
        *_Ptr = *value;
    }

    internal static unsafe void AssignFloatValue(float* _Obj, float* value)
    {
        *_Obj = *value;
    }

    internal static unsafe void AssignFloatAtAddress(FloatAllocator* allocator, float* _Ptr, float* value)
    {
        *_Ptr = *value;
    }

    internal static unsafe byte* PassThroughByteAddress(byte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpBeqRelease(Block24N111* self)
    {
    }

    internal static unsafe void NoOpAwgRelease(Block24N129* self)
    {
    }

    /// <summary>
    /// Reinterprets the source as the allocator it contains at offset zero.
    /// </summary>
    internal static unsafe ByteAllocator* CastToAllocator(ByteAllocatorSource* self)
    {
        return (ByteAllocator*)self;
    }

    /// <summary>
    /// Byte allocators report long.MaxValue as their largest allocation.
    /// </summary>
    internal static unsafe ulong GetMaxAllocationSize(ByteAllocatorBase* self)
    {
        return long.MaxValue;
    }

    internal static unsafe FloatAllocator* CastToHandleFromXi(FloatAllocatorSource* self)
    {
        return (FloatAllocator*)self;
    }

    /// <summary>
    /// Points the iterator at _It without checking it.
    /// </summary>
    internal static unsafe void AssignIteratorPointer(FloatIterator* self, float* _It)
    {
        *(float**)self = _It;
    }

    /// <summary>
    /// Counts above 2^62 - 1 are rejected first, because count times 4 must fit in 64 bits.
    /// </summary>
    internal static unsafe float* AllocateFloatArray(FloatAllocator* self, ulong _Count)
    {
        if (_Count > 4611686018427387903L)
        {
            ThrowBadArrayLength();
        }

        ulong size = _Count * (ulong)sizeof(float);
        void* result;
        // A zero count returns null instead of allocating, so callers must accept null for empty
        // buffers.
        if (size == 0L)
        {
            result = (void*)null;
        }
        else if (size < 4096L)
        {
            result = @new(size);
        }
        else
        {
            result = AllocateLarge(size);
        }

        return (float*)result;
    }

    internal static unsafe byte* PassThroughByteAddressAlt(byte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe float** PassThroughFloatPointerAlt(float** _Arg)
    {
        return _Arg;
    }

    internal static unsafe float* PassThroughFloatValue(float* _Val)
    {
        return _Val;
    }

    internal static unsafe float* PassThroughFloatPointerSecond(float* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// This allocator reports the full ulong range as its maximum byte count.
    /// </summary>
    internal static unsafe ulong GetMaxByteCount(ByteAllocator* allocator)
    {
        return ulong.MaxValue;
    }

    internal static unsafe ByteAllocator* CastToAllocatorAlt(ByteAllocatorBase* self)
    {
        return (ByteAllocator*)self;
    }

    /// <summary>
    /// Same size policy as AllocateFloatArray with one byte per element, so _Count is already the
    /// byte size; a count of 0 returns null.
    /// </summary>
    internal static unsafe byte* AllocateByteArray(ByteAllocator* self, ulong _Count)
    {
        void* result;
        if (_Count == 0L)
        {
            result = (void*)null;
        }
        else if (_Count < 4096L)
        {
            result = @new(_Count);
        }
        else
        {
            result = AllocateLarge(_Count);
        }

        return (byte*)result;
    }

    internal static unsafe byte** PassThroughBytePointerPointer(byte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AssignByteAtPointer(ByteAllocator* allocator, byte* _Ptr, byte* value)
    {
        *_Ptr = *value;
    }

    internal static unsafe ByteAllocator* CastToAllocatorFromAtn(ByteAllocatorSource* self)
    {
        return (ByteAllocator*)self;
    }

    /// <summary>
    /// Placement allocation: no memory is obtained, the object is built at _Where, which is
    /// returned unchanged.
    /// </summary>
    internal static unsafe void* AllocatePlaced(ulong size, void* _Where, PlacementA.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Matching placement delete; nothing was allocated, so nothing is freed.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, PlacementA.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// The vector's components are read as a contiguous float array starting at the vector's own
    /// address.
    /// </summary>
    internal static unsafe float* CastVector4ToFloat(CALVector4* self)
    {
        return (float*)self;
    }

    /// <summary>
    /// True only for the two BGRA 4444 format values; every other format gives false.
    /// </summary>
    internal static unsafe bool IsFloatTextureFormat(AL_Texture* self, AL_Texture.eFormat format)
    {
        return format == AL_Texture.eFormat.AL_FORMAT_BGRA_4444_EXT || format == AL_Texture.eFormat.AL_FORMAT_BGRA_4444_EXT2;
    }

    /// <summary>
    /// Casts the wrapper's security attribute type to the native one, relying on identical layouts,
    /// then calls CreateFileMappingA; the result is the mapping handle or null on failure.
    /// </summary>
    internal static unsafe void* CreateFileMappingWithSecurity(void* hFile, boost.winapi._SECURITY_ATTRIBUTES* lpFileMappingAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, sbyte* lpName)
    {
        return CreateFileMappingA(hFile, (_SECURITY_ATTRIBUTES*)lpFileMappingAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName);
    }

    internal static unsafe int InitSecurityDescriptor(void* pSecurityDescriptor, uint dwRevision)
    {
        return InitializeSecurityDescriptor(pSecurityDescriptor, dwRevision);
    }

    /// <summary>
    /// Forwards to SetSecurityDescriptorDacl with the ACL pointer cast to the native type; the
    /// integer flags are Win32 BOOL values.
    /// </summary>
    internal static unsafe int SetSecurityDescriptorDacl2(void* pSecurityDescriptor, int bDaclPresent, boost.winapi._ACL* pDacl, int bDaclDefaulted)
    {
        return SetSecurityDescriptorDacl(pSecurityDescriptor, bDaclPresent, (_ACL*)pDacl, bDaclDefaulted);
    }

    /// <summary>
    /// Fills the caller's structure through GetSystemInfo after a layout-identical cast.
    /// </summary>
    internal static unsafe void ReadSystemInfo(boost.winapi._SYSTEM_INFO* lpSystemInfo)
    {
        GetSystemInfo((_SYSTEM_INFO*)lpSystemInfo);
    }

    internal static uint GetLastErrorCode()
    {
        return GetLastError();
    }

    /// <summary>
    /// Forwards to FormatMessageA; the result is the number of characters written, 0 on failure.
    /// </summary>
    internal static unsafe uint FormatSystemMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, sbyte* lpBuffer, uint nSize, sbyte** Arguments)
    {
        return FormatMessageA(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
    }

    /// <summary>
    /// Forwards to LocalFree, which returns null when the memory was released.
    /// </summary>
    internal static unsafe void* FreeLocalMemory(void* hmem)
    {
        return LocalFree(hmem);
    }

    /// <summary>
    /// Puts the sublanguage in bits 10 and up and the primary language in the low 10 bits; p = 9, s
    /// = 1 gives (1 &lt;&lt; 10) | 9 = 1033.
    /// </summary>
    internal static uint MakeLangPair(uint p, uint s)
    {
        return (uint)(((ushort)s << 10) | (ushort)p);
    }

    /// <summary>
    /// SwitchToThread returns 0 when no other thread was ready to run here, and only then is
    /// Sleep(0) used to give up the rest of the time slice.
    /// </summary>
    internal static void YieldThreadOrSleep()
    {
        if (SwitchToThread() == 0)
        {
            Sleep(0u);
        }
    }

    /// <summary>
    /// Sleeps at least one millisecond, a longer back-off than YieldThreadOrSleep.
    /// </summary>
    internal static void SleepOneMillisecond()
    {
        Sleep(1u);
    }

    /// <summary>
    /// Returns the Win32 BOOL as uint: nonzero on success, 0 on failure.
    /// </summary>
    internal static unsafe uint CloseHandleValue(void* handle)
    {
        return (uint)CloseHandle(handle);
    }

    internal static unsafe bool DuplicateProcessHandle(void* hSourceHandle, void** lpTargetHandle)
    {
        // Source and target process are both the current process; options value 2 requests the
        // same access as the source handle, so the access argument 0 is not used, and the new
        // handle is not inheritable.
        return 0 != DuplicateHandle(GetCurrentProcess(), hSourceHandle, GetCurrentProcess(), lpTargetHandle, 0u, 0, 2u);
    }

    /// <summary>
    /// Returns nonzero when the view was unmapped.
    /// </summary>
    internal static unsafe int UnmapView(void* address)
    {
        return UnmapViewOfFile(address);
    }

    /// <summary>
    /// Splits the 64-bit value into high and low 32-bit halves for the maximum size arguments, and
    /// passes access as the page protection; 0x1_0000_0010 gives high 1 and low 0x10.
    /// </summary>
    internal static unsafe void* CreateNamedFileMapping(void* handle, uint access, ulong file_offset, sbyte* name, boost.winapi._SECURITY_ATTRIBUTES* psec)
    {
        return CreateFileMappingA(handle, (_SECURITY_ATTRIBUTES*)psec, access, (uint)(file_offset >> 32), (uint)file_offset, name);
    }

    /// <summary>
    /// The second argument 0 makes the opened handle non-inheritable; the result is null on
    /// failure.
    /// </summary>
    internal static unsafe void* OpenNamedFileMapping(uint access, sbyte* name)
    {
        return OpenFileMappingA(access, 0, name);
    }

    /// <summary>
    /// Splits the file offset into high and low halves; offset 0x2_0000_1000 gives high 2 and low
    /// 0x1000. base_addr asks for a specific address, and the call returns null if it can't be
    /// used.
    /// </summary>
    internal static unsafe void* MapViewOfFileAt(void* handle, uint file_access, ulong offset, ulong numbytes, void* base_addr)
    {
        return MapViewOfFileEx(handle, file_access, (uint)(offset >> 32), (uint)offset, numbytes, base_addr);
    }

    internal static unsafe void ReadSystemInfoAlt(boost.winapi._SYSTEM_INFO* info)
    {
        GetSystemInfo((_SYSTEM_INFO*)info);
    }

    internal static unsafe HINSTANCE__* GetModuleHandleByName(sbyte* name)
    {
        return GetModuleHandleA(name);
    }

    /// <summary>
    /// Stores the handle in the closer's only field; CloseHandleFromCloser later closes exactly
    /// this value, so this must run first.
    /// </summary>
    internal static unsafe boost.interprocess.winapi.handle_closer* InitHandleCloser(boost.interprocess.winapi.handle_closer* self, void* handle)
    {
        *(void**)self = handle;
        return self;
    }

    /// <summary>
    /// Closes whatever handle the closer holds, with no null check and without clearing the field.
    /// </summary>
    internal static unsafe void CloseHandleFromCloser(boost.interprocess.winapi.handle_closer* self)
    {
        CloseHandle(*(void**)self);
    }

    /// <summary>
    /// A null pointer field means no explicit security attributes have been set.
    /// </summary>
    internal static unsafe boost.interprocess.permissions* InitPermissions(boost.interprocess.permissions* self)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe void ResetPermissions(boost.interprocess.permissions* self)
    {
        *(void**)self = null;
    }

    internal static unsafe void* GetPermissionsHandle(boost.interprocess.permissions* self)
    {
        return *(void**)self;
    }

    /// <summary>
    /// Same as GetLastErrorCode but returned as a signed int.
    /// </summary>
    internal static int GetLastErrorInt()
    {
        return (int)GetLastError();
    }

    /// <summary>
    /// Reads the error code stored in the first field of the error info.
    /// </summary>
    internal static unsafe int ReadErrorCode(boost.interprocess.error_info* self)
    {
        return *(int*)self;
    }

    /// <summary>
    /// -1 cast to a pointer, the Win32 invalid handle value, which differs from the null that a
    /// failed file mapping call returns.
    /// </summary>
    internal static unsafe void* GetInvalidHandle()
    {
        return (void*)(-1L);
    }

    /// <summary>
    /// Closes only a non-null handle and then clears the field, so calling this twice closes the
    /// handle once.
    /// </summary>
    internal static unsafe void CloseSharedMemoryHandle(boost.interprocess.windows_shared_memory* self)
    {
        ulong handle = (ulong)(*(void**)self);
        if (handle != 0)
        {
            CloseHandle((void*)handle);
            *(void**)self = null;
        }
    }

    internal static unsafe boost.container.ContainerBase* AssignContainerBgl(boost.container.ContainerBase* self, boost.container.ContainerBase* other)
    {
        return self;
    }

    /// <summary>
    /// Resets the shared static currentState from initialState; anything reading currentState
    /// afterwards sees the initial values.
    /// </summary>
    internal static unsafe void CopyKnvFromKoi()
    {
        currentState = initialState;
    }

    internal static unsafe void ReleaseMappedRegion(boost.interprocess.mapped_region* self)
    {
        CloseMappedRegion(self);
    }

    /// <summary>
    /// The mapped region's first field holds the base address of the mapped view.
    /// </summary>
    internal static unsafe void* GetMappedRegionAddress(boost.interprocess.mapped_region* self)
    {
        return *(void**)self;
    }

    internal static void loadHDRI()
    {
    }

    /// <summary>
    /// Frees the library only for a non-null handle, but clears the field in every case, so a later
    /// call does nothing.
    /// </summary>
    internal static unsafe void FreeModuleHandle(Module* self)
    {
        ulong handle = (ulong)(*(void**)self);
        if (handle != 0)
        {
            FreeLibrary((HINSTANCE__*)handle);
        }

        *(void**)self = null;
    }

    /// <summary>
    /// Registers RunExitCleanup with _atexit_m so it runs when the process or module shuts down;
    /// calling this more than once registers it more than once.
    /// </summary>
    internal static unsafe void RegisterExitHandler()
    {
        _atexit_m(&RunExitCleanup);
    }

    /// <summary>
    /// Node handles are one 64-bit pointer, so assignment copies those 8 bytes.
    /// </summary>
    internal static unsafe boost.container.dtl.DtlNode* AssignDtlNode(boost.container.dtl.DtlNode* self, boost.container.dtl.DtlNode* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    /// <summary>
    /// A sequentially consistent load, the strongest ordering, so it is ordered with all other
    /// seq_cst operations.
    /// </summary>
    internal static unsafe int LoadAtomicInt(AtomicInt* self)
    {
        return AtomicLoad((AtomicIntBase*)self, memory_order.memory_order_seq_cst);
    }

    internal static unsafe boost.container.dtl.DtlHeader* AssignDtlHeader(boost.container.dtl.DtlHeader* self, boost.container.dtl.DtlHeader* other)
    {
        return self;
    }

    internal static unsafe boost.container.dtl.DtlHeader* AssignDtlHeaderAlt(boost.container.dtl.DtlHeader* self, boost.container.dtl.DtlHeader* other)
    {
        return self;
    }

    /// <summary>
    /// Reinterprets the node as an intrusive node pointer, which works because both start with the
    /// same pointer field.
    /// </summary>
    internal static unsafe boost.intrusive.IntrusiveNodePtr* CastDtlNodeToIntrusive(boost.container.dtl.DtlNode* self)
    {
        return (boost.intrusive.IntrusiveNodePtr*)self;
    }

    internal static unsafe boost.intrusive.IntrusiveNodePtr* CastDtlTreeToIntrusive(boost.container.dtl.DtlTree* self)
    {
        return (boost.intrusive.IntrusiveNodePtr*)self;
    }

    /// <summary>
    /// This and the following 8-byte copies assign pointer-sized handles by value; both sides keep
    /// referring to the same node.
    /// </summary>
    internal static unsafe boost.intrusive.IntrusiveNodeRef* AssignIntrusiveBhf(boost.intrusive.IntrusiveNodeRef* self, boost.intrusive.IntrusiveNodeRef* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe boost.intrusive.IntrusiveNodePtr* AssignIntrusiveBhe(boost.intrusive.IntrusiveNodePtr* self, boost.intrusive.IntrusiveNodePtr* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe boost.intrusive.detail.KeyCompare* PassThroughDetailBho(boost.intrusive.detail.KeyCompare* self, boost.intrusive.detail.KeyCompare* x)
    {
        return self;
    }

    internal static unsafe boost.intrusive.detail.KeyCompare* AssignDetailBho(boost.intrusive.detail.KeyCompare* self, boost.intrusive.detail.KeyCompare* x)
    {
        return self;
    }

    internal static unsafe boost.intrusive.detail.KeyCompare* InitDetailBhoFromAddressLess(boost.intrusive.detail.KeyCompare* self, boost.interprocess.ipcdetail.sync_handles.address_less* t)
    {
        return self;
    }

    internal static unsafe boost.intrusive.detail.DetailNodePtr* AssignDetailBhv(boost.intrusive.detail.DetailNodePtr* self, boost.intrusive.detail.DetailNodePtr* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe boost.intrusive.detail.DetailNodePtr* AssignDetailBhvAlt(boost.intrusive.detail.DetailNodePtr* self, boost.intrusive.detail.DetailNodePtr* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe boost.interprocess.ipcdetail.sync_handles.address_less* PassThroughAddressLess(boost.interprocess.ipcdetail.sync_handles.address_less* t)
    {
        return t;
    }

    internal static unsafe int* CastBieToInt(AtomicIntStorage* _Source)
    {
        return (int*)_Source;
    }

    internal static unsafe boost.intrusive.IntrusiveTraits* AssignIntrusiveBif(boost.intrusive.IntrusiveTraits* self, boost.intrusive.IntrusiveTraits* x)
    {
        return self;
    }

    /// <summary>
    /// Reads the node pointer stored at n_ptr and keeps it as the iterator's position; the
    /// value-traits argument is ignored.
    /// </summary>
    internal static unsafe boost.intrusive.IntrusiveIterator* InitIntrusiveBig(boost.intrusive.IntrusiveIterator* self, boost.intrusive.IntrusiveNode** n_ptr, boost.intrusive.IntrusiveValueTraits** unused)
    {
        *(long*)self = *(long*)n_ptr;
        return self;
    }

    /// <summary>
    /// These value traits carry no state, so null stands in for a traits pointer.
    /// </summary>
    internal static unsafe boost.intrusive.IntrusiveValueTraits* GetNullBihFromBhf(boost.intrusive.IntrusiveNodeRef* self)
    {
        return null;
    }

    /// <summary>
    /// Returns the node the reference points to, read from its first field.
    /// </summary>
    internal static unsafe boost.intrusive.IntrusiveNode* GetBiaFromBhf(boost.intrusive.IntrusiveNodeRef* self)
    {
        return *(boost.intrusive.IntrusiveNode**)self;
    }

    internal static unsafe boost.intrusive.IntrusiveValueTraits* GetNullBihFromBhe(boost.intrusive.IntrusiveNodePtr* self)
    {
        return null;
    }

    internal static unsafe boost.intrusive.IntrusiveNode* GetBiaFromBhe(boost.intrusive.IntrusiveNodePtr* self)
    {
        return *(boost.intrusive.IntrusiveNode**)self;
    }

    /// <summary>
    /// The header holder and header share an address, so the cast gives the contained header.
    /// </summary>
    internal static unsafe boost.container.dtl.DtlHeader* CastBjdToDtlHeader(boost.intrusive.detail.HeaderHolder* self)
    {
        return (boost.container.dtl.DtlHeader*)self;
    }

    internal static unsafe boost.intrusive.detail.HeaderHolder* InitBjdFromDtlHeader(boost.intrusive.detail.HeaderHolder* self, boost.container.dtl.DtlHeader* t)
    {
        return self;
    }

    internal static unsafe boost.intrusive.IntrusiveValueTraits* GetNullBihFromBig(boost.intrusive.IntrusiveIterator* self)
    {
        return null;
    }

    internal static unsafe boost.container.dtl.DtlTree* AssignDtlTree(boost.container.dtl.DtlTree* self, boost.container.dtl.DtlTree* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe boost.intrusive.IntrusiveTree* AssignIntrusiveBim(boost.intrusive.IntrusiveTree* self, boost.intrusive.IntrusiveTree* x)
    {
        return self;
    }

    internal static unsafe boost.container.NodeContainer* CastBjzToBin(boost.intrusive.detail.ContainerHolder* self)
    {
        return (boost.container.NodeContainer*)self;
    }

    internal static unsafe boost.intrusive.detail.ContainerHolder* InitBjzFromBin(boost.intrusive.detail.ContainerHolder* self, boost.container.NodeContainer* t)
    {
        return self;
    }

    internal static unsafe boost.container.NodeContainer* AssignContainerBin(boost.container.NodeContainer* self, boost.container.NodeContainer* other)
    {
        return self;
    }

    internal static unsafe boost.intrusive.IntrusiveHook* AssignIntrusiveBio(boost.intrusive.IntrusiveHook* self, boost.intrusive.IntrusiveHook* x)
    {
        return self;
    }

    internal static unsafe boost.interprocess.ipcdetail.sync_handles.address_less* CastBhoToAddressLess(boost.intrusive.detail.KeyCompare* self)
    {
        return (boost.interprocess.ipcdetail.sync_handles.address_less*)self;
    }

    /// <summary>
    /// Second placement overload; like the first it returns _Where without allocating.
    /// </summary>
    internal static unsafe void* AllocatePlaced(ulong size, void* _Where, PlacementB.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void delete(void* pointer, void* place, PlacementB.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Forwards to _localtime64, which converts the 64-bit time to local broken-down time in a
    /// buffer it owns.
    /// </summary>
    internal static unsafe tm* GetLocalTime64(long* _Time)
    {
        return _localtime64(_Time);
    }

    /// <summary>
    /// Forwards to _time64, which returns the current time and also writes it through _Time when
    /// that pointer is non-null.
    /// </summary>
    internal static unsafe long GetTime64(long* _Time)
    {
        return _time64(_Time);
    }

    internal static unsafe void SetRenderSettingValue(RenderSettingStruct* self, int nw)
    {
        self->nWindow = nw;
    }

    internal static unsafe bool IsRenderItemOne(RenderListItem* self)
    {
        // Only the exact value 1 counts; any other value, including other nonzero ones, gives
        // false.
        return self->windetsoftlight == 1;
    }

    internal static unsafe int GetRenderParamInt(RenderSetParam* self)
    {
        // The cast truncates toward zero, so 2.9 gives 2 and -1.7 gives -1.
        return (int)self->X;
    }

    internal static unsafe bool IsRenderParamAboveHalf(RenderSetParam* self)
    {
        // Strictly greater, so exactly 0.5 gives false.
        return self->X > 0.5f;
    }

    /// <summary>
    /// Each map wrapper is released by reinterpreting it as its tree block and destroying its
    /// nodes.
    /// </summary>
    internal static unsafe void ReleasePwNode(MapWrapperA* self)
    {
        ReleaseRgNode((Block16N21*)self);
    }

    internal static unsafe void ReleasePzNode(MapWrapperB* self)
    {
        ReleaseRfNode((Block16N20*)self);
    }

    internal static unsafe void ReleaseQaNode(MapWrapperC* self)
    {
        ReleaseReNode((Block16N18*)self);
    }

    internal static unsafe void ReleaseHideItems(HideItems* self)
    {
        TidyHideItemStorage((HideItemStorage*)self);
    }

    internal static unsafe void ReleaseRsBase(RS_Base* self)
    {
        TidyBaseStorage((BaseStorage*)self);
    }

    /// <summary>
    /// Returns true for any argument, null included, since the pointer is never read.
    /// </summary>
    internal static unsafe bool AlwaysTrueChar(char* value)
    {
        return true;
    }

    /// <summary>
    /// Stores the type_info pointer in the index's only field; GetTypeInfoFromIndex reads it back.
    /// </summary>
    internal static unsafe boost.typeindex.stl_type_index* AssignStlTypeIndex(boost.typeindex.stl_type_index* self, type_info* data)
    {
        *(type_info**)self = data;
        return self;
    }

    internal static unsafe type_info* GetTypeInfoFromIndex(boost.typeindex.stl_type_index* self)
    {
        return *(type_info**)self;
    }

    /// <summary>
    /// Clearing the first field makes IsFunctionBaseEmpty return true.
    /// </summary>
    internal static unsafe boost.function_base* ClearFunctionBase(boost.function_base* self)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe bool IsFunctionBaseEmpty(boost.function_base* self)
    {
        return *(void**)self == null;
    }

    /// <summary>
    /// Tests only bit 0 of the first field's pointer value; a null field gives false.
    /// </summary>
    internal static unsafe bool HasFunctionBaseFlag(boost.function_base* self)
    {
        return ((byte)(ulong)(*(void**)self) & 1) != 0;
    }

    /// <summary>
    /// Each thread wrapper is stopped through its ALThread base by StopThread.
    /// </summary>
    internal static unsafe void ReleaseModelInitThread(ModelInitThread* self)
    {
        StopThread((ALThread*)self);
    }

    internal static unsafe void ReleasePostProcessThread(PostProcessThread* self)
    {
        StopThread((ALThread*)self);
    }

    internal static unsafe void ReleasePostProcessSwThread(PostProcessSwThread* self)
    {
        StopThread((ALThread*)self);
    }

    internal static unsafe void ReleaseBniNode(NodeListHolder* self)
    {
        ReleaseBnkNode((Block16N24*)self);
    }

    internal static unsafe void ReleaseModelRenderThread(ModelRenderThread* self)
    {
        StopThread((ALThread*)self);
    }

    /// <summary>
    /// Compares the 32-byte element with a character string through EqualsString.
    /// </summary>
    internal static unsafe bool IsStdFkEqualTo(OptionalValue* _Left, char* _Right)
    {
        return EqualsString(_Left, _Right);
    }

    /// <summary>
    /// Returns the element pointer the iterator holds, without bounds checking.
    /// </summary>
    internal static unsafe OptionalValue* GetStdFkFromBmp(StringVectorIterator* _It)
    {
        return *(OptionalValue**)_It;
    }

    internal static unsafe OptionalValue* GetStdFkFromBmpAlt(StringVectorIterator* _It)
    {
        return *(OptionalValue**)_It;
    }

    /// <summary>
    /// Exchanges the two bytes through a temporary; if both pointers are the same the byte is
    /// unchanged.
    /// </summary>
    internal static unsafe void SwapBytes(byte* left, byte* right)
    {
        byte temp = *left;
        *left = *right;
        *right = temp;
    }

    /// <summary>
    /// Follows the pointer in the first field and returns the address 28 bytes past it, where the
    /// list value is stored in the node.
    /// </summary>
    internal static unsafe ListValue* OffsetBnjFromBnm(Block8N69* self)
    {
        return (ListValue*)(*(byte**)self + 28);
    }

    /// <summary>
    /// Frees the list's nodes, passing the same block both as the list and as its allocator.
    /// </summary>
    internal static unsafe void ReleaseBnkNode(Block16N24* self)
    {
        FreeListNodes((Block16N77*)self, (NodeAllocator*)self);
    }

    /// <summary>
    /// Iterators are equal only when their pointer fields hold the same address.
    /// </summary>
    internal static unsafe bool IsBmmNotEqual(StringVectorConstIterator* self, StringVectorConstIterator* _Right)
    {
        return *(long*)self != *(long*)_Right;
    }

    /// <summary>
    /// The first field is the pointer to the first render item.
    /// </summary>
    internal static unsafe RenderListItem* GetRenderItemFromQz(RenderItemVector* self)
    {
        return *(RenderListItem**)self;
    }

    internal static unsafe void ReleaseQzNode(RenderItemVector* self)
    {
        TidyRenderItemVector(self);
    }

    internal static unsafe void ReleaseRaNode(VectorStorageA* self)
    {
        TidyVectorStorageA(self);
    }

    internal static unsafe void ReleaseRbNode(VectorStorageB* self)
    {
        TidyVectorStorageB(self);
    }

    internal static unsafe void ReleaseRdNode(VectorStorageC* self)
    {
        TidyVectorStorageC(self);
    }

    /// <summary>
    /// These three tree blocks are each passed both as tree and as allocator to their destroy
    /// routines.
    /// </summary>
    internal static unsafe void ReleaseReNode(Block16N18* self)
    {
        DestroyTreeNodesA((Block16N76*)self, (NodeAllocatorBase*)self);
    }

    internal static unsafe void ReleaseRfNode(Block16N20* self)
    {
        DestroyTreeNodesB((Block16N79*)self, (StringAllocatorNode*)self);
    }

    internal static unsafe void ReleaseRgNode(Block16N21* self)
    {
        DestroyTreeNodesC((Block16N80*)self, (AllocatorAlt*)self);
    }

    internal static unsafe void ReleaseRhNode(ListStorage* self)
    {
        TidyListStorage(self);
    }

    internal static unsafe void ReleaseRjNode(BaseStorage* self)
    {
        TidyBaseStorage(self);
    }

    internal static unsafe void ReleaseRtNode(HideItemStorage* self)
    {
        TidyHideItemStorage(self);
    }

    /// <summary>
    /// Elements are 32 bytes wide, so position 3 lies 96 bytes past the data pointer in the first
    /// field; no bounds check is made.
    /// </summary>
    internal static unsafe OptionalValue* OffsetStdFkFromRw(StringVector* self, ulong _Pos)
    {
        return (OptionalValue*)((long)(_Pos * 32) + *(long*)self);
    }

    /// <summary>
    /// The begin iterator is a copy of the vector's data pointer.
    /// </summary>
    internal static unsafe StringVectorIterator* CopyRwToBmp(StringVector* self, StringVectorIterator* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// EmplaceIntoRw fills result with the inserted element's position, and the same pointer is
    /// returned.
    /// </summary>
    internal static unsafe StringVectorIterator* InsertIntoRw(StringVector* self, StringVectorIterator* result, StringVectorConstIterator _Where, OptionalValue* _Val)
    {
        EmplaceIntoRw(self, result, _Where, _Val);
        return result;
    }

    internal static unsafe void EraseFromRw(StringVector* self, OptionalValue* _Val)
    {
        RemoveFromRw(self, _Val);
    }

    internal static unsafe void PushIntoRw(StringVector* self, OptionalValue* _Val)
    {
        AppendToRw(self, _Val);
    }

    internal static unsafe void ClearRw(StringVector* self)
    {
        TidyRw(self);
    }

    internal static unsafe void ReleaseBnoNode(boost.algorithm.detail.FinderHolder* self)
    {
        DestroyFinder((boost.algorithm.detail.FinderBase*)self);
    }

    /// <summary>
    /// Keeps only the node pointer; the list argument is not stored.
    /// </summary>
    internal static unsafe Block8N26* InitBnpNode(Block8N26* self, Block40N50* node, Block16N77* list)
    {
        *(Block40N50**)self = node;
        return self;
    }

    /// <summary>
    /// Wraps the element pointer as an iterator; the container argument is not recorded.
    /// </summary>
    internal static unsafe StringVectorIterator* InitBmpFromFk(StringVectorIterator* self, OptionalValue* pointer, _Container_base0* container)
    {
        *(OptionalValue**)self = pointer;
        return self;
    }

    internal static unsafe void NoOpBmpRange(StringVectorIterator* _First, StringVectorIterator* _Last)
    {
    }

    internal static unsafe void CopyBmpIterator(StringVectorIterator* _It, OptionalValue** _UIt)
    {
        *(OptionalValue**)_It = *_UIt;
    }

    internal static unsafe ListValue* PassThroughBnj(ListValue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe RenderListItem* PassThroughRenderItem(RenderListItem* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe PairValue* PassThroughAkq(PairValue* _Val)
    {
        return _Val;
    }

    internal static unsafe StringVector* PassThroughRw(StringVector* _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpAaiRange(NativeAllocator* _Left, NativeAllocator* _Right)
    {
    }

    /// <summary>
    /// Same layout as InitBnpNode: the node pointer becomes the handle's only field and the list is
    /// dropped.
    /// </summary>
    internal static unsafe Block8N69* InitBnmNode(Block8N69* self, Block40N50* _Pnode, Block16N77* _Plist)
    {
        *(Block40N50**)self = _Pnode;
        return self;
    }

    internal static unsafe Block16N77* CastBnkToBnr(Block16N24* self)
    {
        return (Block16N77*)self;
    }

    internal static unsafe Block16N77* CastBnkToBnrAlt(Block16N24* self)
    {
        return (Block16N77*)self;
    }

    internal static unsafe NodeAllocator* CastBnkToBnx(Block16N24* self)
    {
        return (NodeAllocator*)self;
    }

    /// <summary>
    /// Inclusive bound: 16 counts as small and 17 doesn't.
    /// </summary>
    internal static bool IsSmallSize(ulong size)
    {
        return size <= 16;
    }

    internal static unsafe bool AreBmmEqual(StringVectorConstIterator* self, StringVectorConstIterator* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// Byte distance shifted right by 5 divides by the 32-byte element size; pointers 96 bytes
    /// apart give 3, and a reversed pair gives -3 because the shift keeps the sign.
    /// </summary>
    internal static unsafe long DiffBmmCount(StringVectorConstIterator* self, StringVectorConstIterator* _Right)
    {
        return *(long*)self - *(long*)_Right >> 5;
    }

    /// <summary>
    /// Const iterators use the same single-pointer layout as mutable ones.
    /// </summary>
    internal static unsafe StringVectorConstIterator* InitBmmFromFk(StringVectorConstIterator* self, OptionalValue* _Parg, _Container_base0* _Pvector)
    {
        *(OptionalValue**)self = _Parg;
        return self;
    }

    internal static unsafe OptionalValue* GetFkFromBmp(StringVectorIterator* self)
    {
        return *(OptionalValue**)self;
    }

    internal static unsafe Block16N76* CastReToWp(Block16N18* self)
    {
        return (Block16N76*)self;
    }

    internal static unsafe NodeAllocatorBase* CastReToWq(Block16N18* self)
    {
        return (NodeAllocatorBase*)self;
    }

    internal static unsafe Block16N79* CastRfToWr(Block16N20* self)
    {
        return (Block16N79*)self;
    }

    internal static unsafe StringAllocatorNode* CastRfToWs(Block16N20* self)
    {
        return (StringAllocatorNode*)self;
    }

    internal static unsafe Block16N80* CastRgToWt(Block16N21* self)
    {
        return (Block16N80*)self;
    }

    internal static unsafe AllocatorAlt* CastRgToWu(Block16N21* self)
    {
        return (AllocatorAlt*)self;
    }

    /// <summary>
    /// The vector's allocator shares the vector's address, so it is obtained by a cast.
    /// </summary>
    internal static unsafe NativeAllocator* CastRwToAai(StringVector* self)
    {
        return (NativeAllocator*)self;
    }

    internal static unsafe NativeAllocator* CastRwToAaiAlt(StringVector* self)
    {
        return (NativeAllocator*)self;
    }

    /// <summary>
    /// 2^59 - 1, so that count times the 32-byte element size stays below 2^64.
    /// </summary>
    internal static unsafe ulong GetMaxRwCount(StringVector* self)
    {
        return 576460752303423487L;
    }

    /// <summary>
    /// Iterators that wrap a boost function are destroyed by releasing that function buffer.
    /// </summary>
    internal static unsafe void ReleaseBoaNode(boost.algorithm.AlgorithmIterator* self)
    {
        DestroyFunctionBuffer((boost.FunctionBuffer*)self);
    }

    internal static unsafe void ReleaseBobNode(boost.iterators.IteratorBase* self)
    {
        DestroyFunctionBuffer((boost.FunctionBuffer*)self);
    }

    /// <summary>
    /// Assignment goes through the algorithm-iterator form of both objects, which copies their
    /// function state, and then returns the target.
    /// </summary>
    internal static unsafe boost.iterators.IteratorBase* AssignBobIterator(boost.iterators.IteratorBase* self, boost.iterators.IteratorBase* other)
    {
        AssignAlgorithmIterator((boost.algorithm.AlgorithmIterator*)self, (boost.algorithm.AlgorithmIterator*)other);
        return self;
    }

    internal static unsafe boost.iterators.IteratorCore* AssignBocIterator(boost.iterators.IteratorCore* self, boost.iterators.IteratorCore* other)
    {
        AssignAlgorithmIterator((boost.algorithm.AlgorithmIterator*)self, (boost.algorithm.AlgorithmIterator*)other);
        return self;
    }

    internal static unsafe boost.iterators.IteratorBase* AssignBobIteratorAlt(boost.iterators.IteratorBase* self, boost.iterators.IteratorBase* other)
    {
        AssignAlgorithmIterator((boost.algorithm.AlgorithmIterator*)self, (boost.algorithm.AlgorithmIterator*)other);
        return self;
    }

    internal static unsafe boost.iterators.IteratorCore* AssignBocIteratorAlt(boost.iterators.IteratorCore* self, boost.iterators.IteratorCore* other)
    {
        AssignAlgorithmIterator((boost.algorithm.AlgorithmIterator*)self, (boost.algorithm.AlgorithmIterator*)other);
        return self;
    }

    internal static unsafe void ReleaseBocNode(boost.iterators.IteratorCore* self)
    {
        DestroyFunctionBuffer((boost.FunctionBuffer*)self);
    }

    /// <summary>
    /// The range's first field is its begin pointer.
    /// </summary>
    internal static unsafe char* ReadCharPointer(boost.StringRange* r)
    {
        return *(char**)r;
    }

    /// <summary>
    /// Returns the position just past the last copied character as given by CopyChars.
    /// </summary>
    internal static unsafe char* CopyCharsToDestination(char* _First, char* _Last, char* _Dest)
    {
        _Dest = CopyChars(_First, _Last, _Dest);
        return _Dest;
    }

    /// <summary>
    /// Returns the pointer held in _It; _Off is not added.
    /// </summary>
    internal static unsafe char* ReadCharPointerOffset(char** _It, long _Off)
    {
        return *_It;
    }

    /// <summary>
    /// The default range_tag value only selects the range-initialising overload of InitRangeFrom;
    /// it holds no data.
    /// </summary>
    internal static unsafe boost.IteratorRange* InitBodFromRange(boost.IteratorRange* self, OptionalValue* r)
    {
        boost.iterator_range_detail.range_tag range_tag = default(boost.iterator_range_detail.range_tag);
        InitRangeFrom(self, r, range_tag);
        return self;
    }

    internal static unsafe boost.iterators.IteratorBase* PassThroughBobIterator(boost.iterators.IteratorBase* _It)
    {
        return _It;
    }

    internal static unsafe OptionalValue** PassThroughFkIterator(OptionalValue** _Arg)
    {
        return _Arg;
    }

    internal static unsafe ListValue* PassThroughBnjAlt(ListValue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Block8N26* PassThroughBnp(Block8N26* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* PassThroughBoolPointer(bool* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Sized delete of a 40-byte node; the allocator argument is unused.
    /// </summary>
    internal static unsafe void FreeBnqNode(NodeAllocator* _Al, Block40N50* _Ptr)
    {
        delete(_Ptr, 40uL);
    }

    /// <summary>
    /// Sized delete of a 48-byte node; the allocator argument is unused.
    /// </summary>
    internal static unsafe void FreeZeNode(NodeAllocatorBase* _Al, Block48N49* _Ptr)
    {
        delete(_Ptr, 48uL);
    }
}
