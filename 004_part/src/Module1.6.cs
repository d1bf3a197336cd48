internal partial class Module1 {
/// <summary>
/// Sized release of unmanaged memory, taking the block and its byte count. The Deallocate overloads
/// below pass each node type's fixed size here: 72, 48, 40 or 16 bytes.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurity]
internal static extern unsafe void delete(void* p0, ulong p1);
/// <summary>
/// Unsized form of the same release, taking only the pointer.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurity]
internal static extern unsafe void delete(void* p0);

/// <summary>
/// Frees one 72-byte node through the sized delete. The allocator argument is never read, so any
/// instance may be passed.
/// </summary>
internal static unsafe void Deallocate(          std.StringAllocatorNode* _Al,          std.Block72N52* _Ptr) {
delete(_Ptr, 72L);
}

/// <summary>
/// Same 72-byte release for the second node type. Only the pointee type differs from the overload
/// above.
/// </summary>
internal static unsafe void Deallocate(          std.AllocatorAlt* _Al,          std.Block72N53* _Ptr) {
delete(_Ptr, 72L);
}

/// <summary>
/// Reads the count through the pointer and defers to the 32-byte-element Allocate, so the same
/// overflow check and size-based routing apply.
/// </summary>
internal static unsafe std.OptionalValue* AllocateCount(          std.NativeAllocator* _Al,          ulong* _Count) {
    return Allocate(_Al,   *_Count);
}

/// <summary>
/// The iterator is a plain pointer slot, so dereferencing the slot yields the element address.
/// </summary>
internal static unsafe std.OptionalValue* GetIteratorValue(          std.OptionalValue** _It) {
    return *_It;
}

/// <summary>
/// Identity pass-through. The slot address is returned as given, with nothing copied.
/// </summary>
internal static unsafe std.OptionalValue** ForwardRef(          std.OptionalValue** _Arg) {
    return _Arg;
}

internal static unsafe std.OptionalValue* GetIteratorPointer(          std.OptionalValue** _It) {
    return *_It;
}

internal static unsafe std.OptionalValue* Forward(          std.OptionalValue* _Arg) {
    return _Arg;
}

/// <summary>
/// Copy-constructs the element at _Ptr from a through afwo. The allocator parameter plays no part,
/// unlike the move path, which goes through rzm.
/// </summary>
internal static unsafe void ConstructCopy(          std.NativeAllocator* __unnamed000,          std.OptionalValue* _Ptr,          std.OptionalValue* a) {
afwo(_Ptr, a);
}

internal static unsafe std.OptionalValue* ToAddress(          std.OptionalValue* _Ptr) {
    return _Ptr;
}

internal static unsafe std.OptionalValue* Move(          std.OptionalValue* _Arg) {
    return _Arg;
}

/// <summary>
/// Hands the search for the _Count2-char pattern inside [_First1, _Last1) to __std_search_2 and
/// casts its untyped result back to char*.
/// </summary>
internal static unsafe char* SearchChars(          char* _First1,          char* _Last1,          char* _First2,          ulong _Count2) {
    return (char*)__std_search_2(_First1, _Last1, _First2, _Count2);
}

internal static unsafe std.Block16N77* Forward(          std.Block16N77* _Val) {
    return _Val;
}

internal static unsafe std.Block16N77* Move(          std.Block16N77* _Val) {
    return _Val;
}

/// <summary>
/// The elements are raw pointers, which have no destructor, so destroying a range of them needs no
/// work.
/// </summary>
internal static unsafe void DestroyRange(          osp.ImageOperation** _First,          osp.ImageOperation** _Last,          std.ImageOperationAllocator* _Al) { }

internal static unsafe void DestroyRange(          osp.Light** _First,          osp.Light** _Last,          std.LightAllocator* _Al) { }

internal static unsafe void DestroyRange(          osp.Instance** _First,          osp.Instance** _Last,          std.InstanceAllocator* _Al) { }

internal static unsafe std.Block16N76* Forward(          std.Block16N76* _Val) {
    return _Val;
}

internal static unsafe std.Block16N79* Forward(          std.Block16N79* _Val) {
    return _Val;
}

internal static unsafe std.Block16N80* Forward(          std.Block16N80* _Val) {
    return _Val;
}

/// <summary>
/// Same as the other pointer ranges: the RenderSetParam pointers themselves need no teardown.
/// </summary>
internal static unsafe void DestroyRange(          RenderSetParam** _First,          RenderSetParam** _Last,          std.RenderSetParamAllocator* _Al) { }

/// <summary>
/// Plain ints need no destructor, so the range is left untouched.
/// </summary>
internal static unsafe void DestroyRange(          int* _First,          int* _Last,          std.IntAllocator* _Al) { }

/// <summary>
/// Passes the block to xwy viewed as std.bor. This relies on both types sharing their layout at
/// offset zero.
/// </summary>
internal static unsafe void DestroyBlock(          std.Block16N57* a) {
xwy((std.bor*)a);
}

internal static unsafe std.bnj* Forward(          std.bnj* _Val) {
    return _Val;
}

/// <summary>
/// Tears the buffer down by treating its memory as a boost.FunctionBuffer and calling xzk, the same
/// routine the FunctionBuffer overload uses.
/// </summary>
internal static unsafe void DestroyBuffer(          boost.algorithm.detail.BotBuffer* a) {
xzk((boost.FunctionBuffer*)a);
}

/// <summary>
/// The allocator view is the same address reinterpreted, so no memory or state is copied.
/// </summary>
internal static unsafe std.NodeAllocator* GetNodeAllocator(          std.bov* a) {
    return (std.NodeAllocator*)a;
}

/// <summary>
/// The first pointer-sized word of the object holds a bnj pointer, which is read and returned.
/// </summary>
internal static unsafe std.bnj* GetHead(          std.bmq* a) {
    return *(std.bnj**)a;
}

/// <summary>
/// Overwrites the first 8 bytes with xwr's result. xwr runs on the same address viewed as a
/// NodeAllocator, and because the call happens before the store, it sees the prior contents.
/// </summary>
internal static unsafe void InitNodes(          std.Block16N24* a) {
*(long*)a = xwr((std.NodeAllocator*)a);
}

internal static unsafe std.NativeAllocator* GetAllocator(          std.adc* a) {
    return (std.NativeAllocator*)a;
}

internal static unsafe std.NativeAllocator* GetAllocatorAlt(          std.adc* a) {
    return (std.NativeAllocator*)a;
}

/// <summary>
/// The iterator is a single pointer word, so setting it overwrites that word with _It.
/// </summary>
internal static unsafe void SetIterator(          std.bmm* a,          std.OptionalValue* _It) {
*(std.OptionalValue**)a = _It;
}

internal static unsafe void AdoptIterator(          std.bmm* a,          std.bmm* _Right) { }

/// <summary>
/// Largest count whose 32-byte total still fits in 64 bits: 576460752303423487 × 32 = 2^64 − 32.
/// Allocate and GetStringArrayBytes enforce the same bound.
/// </summary>
internal static unsafe ulong MaxSize(          std.NativeAllocator* A_0) {
  return 576460752303423487UL;
}

/// <summary>
/// Each GetAllocator overload reinterprets the container's own address as its allocator type. No
/// separate allocator object is created.
/// </summary>
internal static unsafe std.RenderListItemAllocator* GetAllocator(          std.qz* a) {
    return (std.RenderListItemAllocator*)a;
}

internal static unsafe std.ImageOperationAllocator* GetAllocator(          std.ra* a) {
    return (std.ImageOperationAllocator*)a;
}

internal static unsafe std.LightAllocator* GetAllocator(          std.rb* a) {
    return (std.LightAllocator*)a;
}

internal static unsafe std.InstanceAllocator* GetAllocator(          std.rd* a) {
    return (std.InstanceAllocator*)a;
}

internal static unsafe std.NodeAllocatorBase* GetAllocator(          std.abc* a) {
    return (std.NodeAllocatorBase*)a;
}

internal static unsafe std.StringAllocatorNode* GetAllocator(          std.abd* a) {
    return (std.StringAllocatorNode*)a;
}

internal static unsafe std.AllocatorAlt* GetAllocator(          std.abe* a) {
    return (std.AllocatorAlt*)a;
}

internal static unsafe std.RenderTemplateAllocator* GetAllocator(          std.rh* a) {
    return (std.RenderTemplateAllocator*)a;
}

internal static unsafe std.RenderSetParamAllocator* GetAllocator(          std.rj* a) {
    return (std.RenderSetParamAllocator*)a;
}

internal static unsafe std.IntAllocator* GetAllocator(          std.rt* a) {
    return (std.IntAllocator*)a;
}

/// <summary>
/// Writes _Ptr into the caller-supplied iterator storage b and returns b, so the result lives in b
/// and a is not read.
/// </summary>
internal static unsafe std.bmp* MakeIterator(          std.rw* a,          std.bmp* b,          std.OptionalValue* _Ptr) {
*(std.OptionalValue**)b = _Ptr;
return b;
}

internal static unsafe void OrphanRange(          std.rw* a,          std.OptionalValue* A_0,          std.OptionalValue* A_1) { }

/// <summary>
/// Compares the two addresses first. When both are the same object, the copy through xxm is skipped
/// and the object is never read while also being overwritten.
/// </summary>
internal static unsafe void AssignFrom(          std.rw* a,          std.rw* _Right) {
   if ((long)a != (long)_Right) {
    xxm((std.akq*)a,   (std.akq*)_Right);
  }
}

/// <summary>
/// Returns the allocator it was given, so the result aliases the argument.
/// </summary>
internal static unsafe std.NativeAllocator* InitAllocator(          std.NativeAllocator* a) {
    return a;
}

/// <summary>
/// Advances by one char: the stored address rises by 2 bytes, since each char is a 16-bit unit. For
/// example, 0x1000 becomes 0x1002.
/// </summary>
internal static unsafe std.CharIteratorWrapper* Increment(          std.CharIteratorWrapper* a) {
*(long*)a = *(long*)a + 2L;
return a;
}

/// <summary>
/// The wrapper's first word is the raw char address.
/// </summary>
internal static unsafe char* GetPointer(          std.CharIteratorWrapper* a) {
    return *(char**)a;
}

/// <summary>
/// The empty state is an all-zero word, a null char pointer.
/// </summary>
internal static unsafe std.CharIteratorWrapper* InitEmpty(          std.CharIteratorWrapper* a) {
*(long*)a = 0L;
return a;
}

/// <summary>
/// Same one-char step as the wrapper overload, adding 2 bytes to the stored address.
/// </summary>
internal static unsafe std.CharIteratorHandle* Increment(          std.CharIteratorHandle* a) {
*(long*)a = *(long*)a + 2L;
return a;
}

internal static unsafe char* GetPointer(          std.CharIteratorHandle* a) {
    return *(char**)a;
}

/// <summary>
/// Same teardown path as the other 16-byte block, via xwy on an std.bor view.
/// </summary>
internal static unsafe void DestroyBlock(          std.Block16N63* a) {
xwy((std.bor*)a);
}

internal static unsafe std.CharIteratorHandle* InitEmpty(          std.CharIteratorHandle* a) {
*(long*)a = 0L;
return a;
}

/// <summary>
/// The range begin is its first pointer-sized field.
/// </summary>
internal static unsafe char* GetBegin(          boost.bnu* c) {
    return *(char**)c;
}

/// <summary>
/// Copies [_First, _Last) to _Dest through wwk and returns whatever wwk returns.
/// </summary>
internal static unsafe char* CopyChars(          char* _First,          char* _Last,          char* _Dest) {
    return wwk(_First, _Last, _Dest);
}

/// <summary>
/// Copies the raw 8-byte address from the unwrapped iterator back into _It. No bounds or ownership
/// change goes with it.
/// </summary>
internal static unsafe void SeekTo(          char** _It,          char** _UIt) {
*(long*)_It = *(long*)_UIt;
}

internal static unsafe char* Unwrap(          char** _It) {
    return *_It;
}

internal static unsafe int ZeroOffset(          std.OptionalValue* A_0) {
    return 0;
}

/// <summary>
/// The range_tag local only selects the yag overload, and its contents are never set. The int
/// parameter only separates this overload from the two-argument one.
/// </summary>
internal static unsafe boost.IteratorRange* InitRange(          boost.IteratorRange* a,          std.OptionalValue* r,          int __unnamed001) { 
   boost.iterator_range_detail.range_tag b;
yag(a, r, b);
  return a;
}

internal static unsafe void VerifyRange(          boost.iterators.IteratorBase* _First,          boost.iterators.IteratorBase* _Last) { }

internal static unsafe boost.iterators.IteratorBase* Forward(          boost.iterators.IteratorBase* _Arg) {
    return _Arg;
}

internal static unsafe std.Block40N50** Forward(          std.Block40N50** _Arg) {
    return _Arg;
}

internal static unsafe bool* Forward(          bool* _Arg) {
    return _Arg;
}

internal static unsafe std.bnj* Move(          std.bnj* _Val) {
    return _Val;
}

/// <summary>
/// Copies the stored node pointer word for word into _Obj.
/// </summary>
internal static unsafe void ConstructPointer(          std.Block40N50** _Obj,          std.Block40N50** a) {
*(long*)_Obj = *(long*)a;
}

internal static unsafe std.Block40N50** Move(          std.Block40N50** _Arg) {
    return _Arg;
}

/// <summary>
/// Reads the old pointer before storing the new one. For example, a slot holding P, given a new
/// value Q, ends holding Q and returns P, so the caller still has P to free.
/// </summary>
internal static unsafe std.Block40N50* Exchange(          std.Block40N50** _Val,          std.Block40N50** _New_val) {
      std.Block40N50* a =  *_Val;
*(long*)_Val = *(long*)_New_val;
  return a;
}

/// <summary>
/// Releases one 40-byte node, the size Allocate multiplies by for NodeAllocator.
/// </summary>
internal static unsafe void Deallocate(          std.NodeAllocator* _Al,          std.Block40N50* _Ptr) {
delete(_Ptr, 40L);
}

internal static unsafe void Destroy(          std.Block40N50** _Obj) { }

/// <summary>
/// Same read-then-store exchange for 48-byte nodes.
/// </summary>
internal static unsafe std.Block48N49* Exchange(          std.Block48N49** _Val,          std.Block48N49** _New_val) {
      std.Block48N49* a =  *_Val;
*(long*)_Val = *(long*)_New_val;
  return a;
}

/// <summary>
/// Releases one 48-byte node.
/// </summary>
internal static unsafe void Deallocate(          std.NodeAllocatorBase* _Al,          std.Block48N49* _Ptr) {
delete(_Ptr, 48L);
}

internal static unsafe void Destroy(          std.Block48N49** _Obj) { }

/// <summary>
/// Exchange for 72-byte nodes. The old pointer is returned so the caller can pass it to the 72-byte
/// Deallocate.
/// </summary>
internal static unsafe std.Block72N52* Exchange(          std.Block72N52** _Val,          std.Block72N52** _New_val) {
      std.Block72N52* a =  *_Val;
*(long*)_Val = *(long*)_New_val;
  return a;
}

internal static unsafe void Destroy(          std.Block72N52** _Obj) { }

internal static unsafe std.Block72N53* Exchange(          std.Block72N53** _Val,          std.Block72N53** _New_val) {
      std.Block72N53* a =  *_Val;
*(long*)_Val = *(long*)_New_val;
  return a;
}

internal static unsafe void Destroy(          std.Block72N53** _Obj) { }

/// <summary>
/// Constructs in place through afwo, the same routine ConstructCopy uses.
/// </summary>
internal static unsafe void ConstructInPlace(          std.OptionalValue* _Obj,          std.OptionalValue* a) {
afwo(_Obj, a);
}

/// <summary>
/// Moves into _Ptr through rzm instead of copying through afwo.
/// </summary>
internal static unsafe void ConstructMove(          std.NativeAllocator* __unnamed000,          std.OptionalValue* _Ptr,          std.OptionalValue* a) {
rzm(_Ptr, a);
}

internal static unsafe std.bnz* Forward(          std.bnz* _Arg) {
    return _Arg;
}

internal static unsafe RenderListItem* ToAddress(          RenderListItem* _Ptr) {
    return _Ptr;
}

/// <summary>
/// Runs xla on the item without freeing its storage. DestroyAndFree adds the 1592-byte release when
/// asked.
/// </summary>
internal static unsafe void Destroy(          std.RenderListItemAllocator* __unnamed000,          RenderListItem* _Ptr) {
xla(_Ptr);
}

internal static unsafe RenderTemplateStruct* ToAddress(          RenderTemplateStruct* _Ptr) {
    return _Ptr;
}

/// <summary>
/// Same exchange, but the new value arrives as an untyped pointer whose value is stored as a 64-bit
/// integer.
/// </summary>
internal static unsafe std.Block40N50* Exchange(          std.Block40N50** _Val,          void** _New_val) {
      std.Block40N50* a =  *_Val;
*(long*)_Val = (long)*_New_val;
  return a;
}

internal static unsafe void Destroy(          std.NodeAllocator* __unnamed000,          std.bnj* _Ptr) { }

internal static unsafe std.OptionalValue* AddressOf(          std.OptionalValue* _Ptr) {
    return _Ptr;
}

internal static unsafe std.rw* Forward(          std.rw* _Val) {
    return _Val;
}

internal static unsafe void PropagateOnSwap(          std.NativeAllocator* _Left,          std.NativeAllocator* _Right) { }

/// <summary>
/// Forwards to xzk, which the BotBuffer overload also ends up in.
/// </summary>
internal static unsafe void DestroyBuffer(          boost.FunctionBuffer* a) {
xzk(a);
}

/// <summary>
/// Zeroes the first word, the mark IsEmpty tests, before yas copies from Other. yas therefore
/// starts from an empty target rather than leftover bytes.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe boost.algorithm.detail.BotBuffer* InitBuffer(          boost.algorithm.detail.BotBuffer* a,          boost.algorithm.detail.BotBuffer* Other) {
*(long*)a = 0L;
yas((boost.FunctionBuffer*)a, (boost.FunctionBuffer*)Other);
  return a;
}

/// <summary>
/// Default state is an empty buffer: only the first word is zeroed.
/// </summary>
internal static unsafe boost.algorithm.detail.BotBuffer* InitBuffer(          boost.algorithm.detail.BotBuffer* a) {
*(long*)a = 0L;
  return a;
}

/// <summary>
/// The bmr tag is never read. xtc fills a, viewed as an AlgorithmIterator, from x.
/// </summary>
internal static unsafe boost.iterators.IteratorBase* InitIterator(          boost.iterators.IteratorBase* a,          boost.algorithm.AlgorithmIterator* x,          boost.algorithm.detail.bmr f) {
xtc((boost.algorithm.AlgorithmIterator*)a, x);
  return a;
}

/// <summary>
/// Initialises the range through ybw, viewing it as bpl.
/// </summary>
internal static unsafe boost.IteratorRange* InitRange(          boost.IteratorRange* a) {
ybw((boost.iterator_range_detail.bpl*)a);
  return a;
}

internal static unsafe std.bnz* GetAllocator(          std.Block16N24* a) {
    return (std.bnz*)a;
}

/// <summary>
/// Returns the same bound as the NodeAllocator overload, the largest count of 40-byte nodes whose
/// byte total fits in 64 bits.
/// </summary>
internal static unsafe ulong MaxSize(          std.Block16N24* a) {
  return 461168601842738790UL;
}

internal static unsafe std.bnj* AddressOf(          std.bnj* _Val) {
    return _Val;
}

/// <summary>
/// A zero word means nothing is held, so only a nonzero stored value is handed to xqb. The word
/// itself is not changed here.
/// </summary>
internal static unsafe void Release(          std.Block8N10* a) {
    long b =  *(long*)a;
  if (b != 0L) {
    xqb((ulong)b);
  }
}

internal static unsafe std.RenderListItemAllocator* GetAllocator(          std.ade* a) {
    return (std.RenderListItemAllocator*)a;
}

internal static unsafe std.ImageOperationAllocator* GetAllocator(          std.adf* a) {
    return (std.ImageOperationAllocator*)a;
}

internal static unsafe std.LightAllocator* GetAllocator(          std.adg* a) {
    return (std.LightAllocator*)a;
}

internal static unsafe std.InstanceAllocator* GetAllocator(          std.adh* a) {
    return (std.InstanceAllocator*)a;
}

internal static unsafe std.RenderTemplateAllocator* GetAllocator(          std.adl* a) {
    return (std.RenderTemplateAllocator*)a;
}

internal static unsafe std.RenderSetParamAllocator* GetAllocator(          std.adm* a) {
    return (std.RenderSetParamAllocator*)a;
}

internal static unsafe std.IntAllocator* GetAllocator(          std.xg* a) {
    return (std.IntAllocator*)a;
}

internal static unsafe std.OptionalValue* Allocate(          std.NativeAllocator* a,          ulong _Count) {
  if (_Count > 576460752303423487UL ) {
    ryt();
  }
  
  ulong b =  _Count * 32UL;
       void* c;
  if (b == 0UL) {
    c = null;
  } else if (b >= 4096UL) {
    c = scr(b);
  } else {
    c = @new(b);
  }
  
  return (std.OptionalValue*)c;
}

[System.Runtime.CompilerServices.SpecialName]
internal static unsafe std.NativeAllocator* InitAllocator(          std.NativeAllocator* a,          std.NativeAllocator* A_0) {
    return a;
}

/// <summary>
/// Runs xla on the item, then frees its 1592 bytes only when bit 0 of A_0 is set. The same address
/// is returned either way, so after a freeing call it must not be dereferenced.
/// </summary>
internal static unsafe void* DestroyAndFree(          RenderListItem* a,          uint A_0) {
xla(a);
  if ((A_0 & 1) != 0) {
    delete(a, 1592L);
  }
  return a;
}

/// <summary>
/// An empty function buffer is marked by a zero first word.
/// </summary>
internal static unsafe boost.FunctionBuffer* InitBuffer(          boost.FunctionBuffer* a) {
*(long*)a = 0L;
  return a;
}

/// <summary>
/// Same as the three-argument InitRange without the overload-selecting int.
/// </summary>
internal static unsafe boost.IteratorRange* InitRange(          boost.IteratorRange* a,          std.OptionalValue* r) { 
   boost.iterator_range_detail.range_tag b;
yag(a, r, b);
  return a;
}

internal static unsafe std.NativeAllocator* Forward(          std.NativeAllocator* _Arg) {
    return _Arg;
}

/// <summary>
/// Negates the IteratorCore equality after reinterpreting both operands.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool NotEqual(          boost.iterators.bpi* lhs,
   boost.iterators.bpi* rhs) {
  return !Equal((boost.iterators.IteratorCore*)lhs,   (boost.iterators.IteratorCore*)rhs);
}

internal static unsafe std.Block40N50** AddressOf(          std.Block40N50** _Val) {
    return _Val;
}

internal static unsafe std.adw* Forward(          std.adw* _Val) {
    return _Val;
}

internal static unsafe void Destroy(          std.NodeAllocatorBase* __unnamed000,          std.adw* _Ptr) { }

internal static unsafe std.adx* Forward(          std.adx* _Val) {
    return _Val;
}

internal static unsafe std.ady* Forward(          std.ady* _Val) {
    return _Val;
}

internal static unsafe std.OptionalValue* ForwardValue(          std.OptionalValue* _Arg) {
    return _Arg;
}

internal static unsafe void ConstructFromMove(          std.NativeAllocator* __unnamed000,          std.OptionalValue* _Ptr,          std.OptionalValue* a) {
rzm(_Ptr, a);
}

internal static unsafe std.bnj* ForwardValue(          std.bnj* _Arg) {
    return _Arg;
}

internal static unsafe char* GetRawPointer(          std.CharIteratorHandle* _It) {
    return *(char**)_It;
}

/// <summary>
/// Same word copy as ConstructPointer.
/// </summary>
internal static unsafe void ConstructPointerAlt(          std.Block40N50** _Obj,          std.Block40N50** a) {
*(long*)_Obj = *(long*)a;
}

/// <summary>
/// Three-step swap through a temporary. The left value is saved first because the left slot is
/// overwritten before the right one is written.
/// </summary>
internal static unsafe void SwapIterators(          std.OptionalValue** _Left,          std.OptionalValue** _Right) {
            std.OptionalValue* a =  *(std.OptionalValue**)_Left;
*(long*)_Left = *(long*)_Right;
*_Right = a;
}

/// <summary>
/// Byte size for _Count 32-byte elements, with the same overflow guard as Allocate. For example, 3
/// gives 96.
/// </summary>
internal static ulong GetStringArrayBytes(          ulong _Count) {
  if (_Count > 576460752303423487L) {
    ryt();
  }
  return _Count * 32L;
}

/// <summary>
/// Calls xxc on the memory viewed as an AlgorithmIterator, then returns it as an IteratorBase.
/// DestroyIterator also calls xxc.
/// </summary>
internal static unsafe boost.iterators.IteratorBase* InitFacade(          boost.iterators.detail.bpk* a) {
xxc((boost.algorithm.AlgorithmIterator*)a);
  return (boost.iterators.IteratorBase*)a;
}

internal static unsafe boost.iterators.IteratorCore* InitIterator(          boost.iterators.IteratorCore* a,          boost.algorithm.AlgorithmIterator* iter) {
xtc((boost.algorithm.AlgorithmIterator*)a, iter);
  return a;
}

[System.Runtime.CompilerServices.SpecialName]
internal static unsafe boost.FunctionBuffer* InitBuffer(          boost.FunctionBuffer* a,          boost.FunctionBuffer* f) {
*(long*)a = 0L;
yas(a, f);
  return a;
}

/// <summary>
/// Shares the ybw initialisation with the other range types by viewing the object as bpl.
/// </summary>
internal static unsafe boost.iterator_range_detail.bph* InitRange(          boost.iterator_range_detail.bph* a) {
ybw((boost.iterator_range_detail.bpl*)a);
  return a;
}

internal static unsafe char* GetBegin(          boost.iterator_range_detail.bpm* a) {
    return *(char**)a;
}

internal static unsafe std.bnz* GetAllocator(          std.bop* a) {
    return (std.bnz*)a;
}

/// <summary>
/// 40-byte node limit: 461168601842738790 × 40 is the largest multiple of 40 within 64 bits.
/// </summary>
internal static unsafe ulong MaxSize(          std.NodeAllocator* A_0) {
  return 461168601842738790UL;
}

internal static unsafe std.Block40N50* Allocate(          std.NodeAllocator* a,          ulong _Count) {
  if (_Count > 461168601842738790UL) {
    ryt();
  }
  
  ulong b =  _Count * 40UL;
       void* c;
  if (b == 0UL) {
    c = null;
  } else if (b >= 4096UL) {
    c = scr(b);
  } else {
    c = @new(b);
  }
  
  return (std.Block40N50*)c;
}

internal static unsafe std.NodeAllocator* InitAllocator(          std.NodeAllocator* a) {
    return a;
}

internal static unsafe std.NodeAllocator* GetNodeAllocator(          std.Block16N24* a) {
    return (std.NodeAllocator*)a;
}

/// <summary>
/// The bmt tag only selects this overload. The comparison is the IteratorCore one.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Equal(          boost.iterators.IteratorBase* f1,
   boost.iterators.IteratorBase* f2,
   boost.mpl.bmt __unnamed002) {
    return Equal((boost.iterators.IteratorCore*)f1,   (boost.iterators.IteratorCore*)f2);
}

internal static unsafe std.Block40N50** ForwardValue(          std.Block40N50** _Arg) {
    return _Arg;
}

/// <summary>
/// Teardown reuses xxc on the AlgorithmIterator view.
/// </summary>
internal static unsafe void DestroyIterator(          boost.iterators.IteratorBase* f) {
xxc((boost.algorithm.AlgorithmIterator*)f);
}

/// <summary>
/// Byte size for 40-byte nodes with the same guard, for example 5 nodes giving 200 bytes.
/// </summary>
internal static ulong GetNodeArrayBytes(          ulong _Count) {
  if (_Count > 461168601842738790L) {
    ryt();
  }
  return _Count * 40L;
}

internal static unsafe boost.iterators.IteratorBase* GetDerived(          boost.iterators.detail.bpk* a) {
    return (boost.iterators.IteratorBase*)a;
}

internal static unsafe boost.iterators.IteratorBase* GetDerivedAlt(          boost.iterators.detail.bpk* a) {
    return (boost.iterators.IteratorBase*)a;
}

/// <summary>
/// Clears bit 0 of the stored word before using it as the manager address, so whatever is kept in
/// that bit is dropped. For example, 0x1001 yields 0x1000.
/// </summary>
internal static unsafe boost.detail.function.bpq* GetManager(          boost.FunctionBuffer* a) {
    return (boost.detail.function.bpq*)(*(long*)a & -2L);
}

internal static unsafe boost.iterator_range_detail.bpp* InitRange(          boost.iterator_range_detail.bpp* a) {
ybw((boost.iterator_range_detail.bpl*)a);
  return a;
}

internal static unsafe std.NodeAllocator* GetNodeAllocatorAlt(          std.bov* a) {
    return (std.NodeAllocator*)a;
}

/// <summary>
/// Always returns the shared kxr value.
/// </summary>
internal static unsafe boost.mpl.bmt* GetTag(          boost.bpr* a) {
    return kxr;
}

internal static unsafe char* Forward(          char* _Arg) {
    return _Arg;
}

/// <summary>
/// Compares the raw 16-bit code units numerically, with no locale or case folding.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Less(          std.bds* a,
   char* _Left,
   char* _Right) {
    return *(ushort*)_Left < *(ushort*)_Right;
}

/// <summary>
/// Moves [_First, _Last) to _Dest through ycb and returns its result.
/// </summary>
internal static unsafe char* MoveChars(          char* _First,          char* _Last,          char* _Dest) {
    return ycb(_First, _Last, _Dest);
}

/// <summary>
/// Saves the left char, copies the right into it, then writes the saved value to the right.
/// </summary>
internal static unsafe void SwapChars(          char* _Left,          char* _Right) {
            char a =  (char)*(ushort*)_Left;
*(ushort*)_Left = *(ushort*)_Right;
*_Right = a;
}

/// <summary>
/// The begin position comes from afwr on the same object viewed as a GmHandle. The wrapper
/// overloads use sah instead.
/// </summary>
internal static unsafe std.CharIteratorHandle* InitBegin(          std.CharIteratorHandle* a,          std.OptionalValue* r) {
*(long*)a = afwr((std.GmHandle*)r);
  return a;
}

/// <summary>
/// Equality is decided by ydn on the AlgorithmIterator views.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Equal(          boost.iterators.IteratorCore* a,
   boost.iterators.IteratorCore* x) {
  return ydn((boost.algorithm.AlgorithmIterator*)a,   (boost.algorithm.AlgorithmIterator*)x);
}

/// <summary>
/// Gets a position b from ycj, then reports a match only when b lies before _Last and the target is
/// not less than the char at b. Comparisons use raw 16-bit values.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool BinarySearch(          char* _First,
   char* _Last,
   char* _Val,
   std.bds _Pred) {
      int a;
        char* b;
  std.bds c =  _Pred;
b = ycj(_First, _Last, _Val, c);
  if (b != _Last && !(*(ushort*)_Val < *(ushort*)b)) {
    a = 1;
  } else {
    a = 0;
  }
  return a != 0;
}

/// <summary>
/// Reads the first word of the function buffer and passes it to xwq with the result storage and
/// both iterators. The returned pointer is the caller's storage a.
/// </summary>
internal static unsafe boost.IteratorRange* InvokeFinder(          boost.IteratorRange* a,          boost.detail.function.function_buffer* function_obj_ptr,          std.CharIteratorHandle a0,          std.CharIteratorHandle a1) {
xwq(*(long*)function_obj_ptr, a, a0, a1);
  return a;
}

internal static unsafe void DestroyIterator(          boost.iterators.IteratorCore* a) {
xxc((boost.algorithm.AlgorithmIterator*)a);
}

internal static unsafe char* Move(          char* _Arg) {
    return _Arg;
}

/// <summary>
/// Orders the three chars in place by code unit. For example, with first 'c', mid 'b' and last 'a':
/// the first step swaps to 'b','c','a', the second swaps mid and last to 'b','a','c', and the third
/// swaps first and mid to 'a','b','c'.
/// </summary>
internal static unsafe void MedianOfThree(          char* _First,          char* _Mid,          char* _Last,          std.bds _Pred) {
            char a;
        ushort b;
        ushort c;
        ushort d;
        ushort e =  *(ushort*)_Mid;
d = *(ushort*)_First;
  if (e < d) {
    char f =  (char)e;
*(ushort*)_Mid = d;
*_First = f;
  }
  c = *(ushort*)_Last;
  if (c < *(ushort*)_Mid) {
    a = (char)c;
*(ushort*)_Last = *(ushort*)_Mid;
*_Mid = a;
b = *(ushort*)_First;
    if (a < b) {
      *(ushort*)_Mid = b;
*_First = a;
    }
  }
}

internal static unsafe std.CharIteratorHandle* InitBeginFromRange(          std.CharIteratorHandle* a,          std.OptionalValue* r) {
*(long*)a = afwr((std.GmHandle*)r);
  return a;
}

[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Equal(          boost.iterators.bpw* lhs,
   boost.iterators.bpw* rhs) {
  return ydn((boost.algorithm.AlgorithmIterator*)lhs,   (boost.algorithm.AlgorithmIterator*)rhs);
}

[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool LessAlt(          std.bds* a,
   char* _Left,
   char* _Right) {
    return *(ushort*)_Left < *(ushort*)_Right;
}

/// <summary>
/// Forwards the manage request to yco with a default bmu tag.
/// </summary>
internal static unsafe void ManageFunctor(          boost.detail.function.function_buffer* in_buffer,          boost.detail.function.function_buffer*  
   out_buffer,          boost.detail.function.functor_manager_operation_type op,          boost.detail.function.function_obj_tag __unnamed003) { 
    boost.bmu a;
  yco(in_buffer,   out_buffer,   op, a);
}

internal static unsafe boost.algorithm.AlgorithmIterator* GetBase(          boost.iterators.IteratorCore* a) {
    return (boost.algorithm.AlgorithmIterator*)a;
}

/// <summary>
/// Same xxc call as the bpk overload, but the result is typed as an AlgorithmIterator.
/// </summary>
internal static unsafe boost.algorithm.AlgorithmIterator* InitFacade(          boost.iterators.detail.bpx* a) {
xxc((boost.algorithm.AlgorithmIterator*)a);
  return (boost.algorithm.AlgorithmIterator*)a;
}

/// <summary>
/// Container begin also goes through afwr.
/// </summary>
internal static unsafe std.CharIteratorHandle* InitFromContainer(          std.CharIteratorHandle* a,          std.OptionalValue* c) {
*(long*)a = afwr((std.GmHandle*)c);
  return a;
}

internal static unsafe boost.algorithm.detail.bno* Forward(          boost.algorithm.detail.bno* o) {
    return o;
}

[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Equal(          boost.algorithm.AlgorithmIterator* f1,
   boost.algorithm.AlgorithmIterator* f2,
   boost.mpl.bmt __unnamed002) {
    return ydn(f1, f2);
}

/// <summary>
/// Same raw address copy as SeekTo.
/// </summary>
internal static unsafe void SeekToAlt(          char** _It,          char** _UIt) {
*(long*)_It = *(long*)_UIt;
}

internal static unsafe void DestroyIterator(          boost.algorithm.AlgorithmIterator* f) {
xxc(f);
}

/// <summary>
/// Deleting through this hook releases nothing.
/// </summary>
internal static unsafe void NoOpDelete(          boost.bpv* a,          void* A_0) { }

internal static unsafe boost.algorithm.AlgorithmIterator* GetBase(          boost.iterators.detail.bpx* a) {
    return (boost.algorithm.AlgorithmIterator*)a;
}

internal static unsafe boost.algorithm.AlgorithmIterator* GetBaseAlt(          boost.iterators.detail.bpx* a) {
    return (boost.algorithm.AlgorithmIterator*)a;
}

/// <summary>
/// Tears down through xmy, then frees 48 bytes only when bit 0 of A_0 is set. The address is
/// returned either way.
/// </summary>
internal static unsafe void* DestroyAndFree(          boost.algorithm.detail.bno* a,          uint A_0) {
xmy((boost.algorithm.detail.bng*)a);
  if ((A_0 & 1) != 0) {
    delete(a, 48L);
  }
  return a;
}

/// <summary>
/// Moves by _Off chars, which is _Off × 2 bytes. A negative offset moves back, and an offset of 3
/// adds 6 to the address.
/// </summary>
internal static unsafe void Advance(          char** _Where,          long _Off) {
*(long*)_Where = *(long*)_Where + _Off * 2;
}

internal static unsafe char** Forward(          char** _Arg) {
    return _Arg;
}

/// <summary>
/// Type-index equality is decided by xli on the stl_type_index views.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Equal(          boost.typeindex.bpy* lhs,
   boost.typeindex.bpy* rhs) {
    return xli((boost.typeindex.stl_type_index*)lhs,
   (boost.typeindex.stl_type_index*)rhs);
}

/// <summary>
/// Range equality is decided by ydt.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Equal(          boost.IteratorRange* l,          boost.IteratorRange* r) {
    return ydt(l, r);
}

/// <summary>
/// A zero first word is the empty mark that both InitBuffer overloads write.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsEmpty(          boost.algorithm.detail.BotBuffer* a) { 
    return *(long*)a == 0L;
}

/// <summary>
/// The two iterator-category locals only select the ydw overload.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static bool SequenceEqual(          std.CharIteratorHandle first1,          std.CharIteratorHandle last1,          std.CharIteratorHandle first2,          std.CharIteratorHandle last2) { 
    std.random_access_iterator_tag a;
    std.random_access_iterator_tag b;
  return ydw(first1,   last1,   first2,   last2,   b,
   a);
}

/// <summary>
/// Byte difference halved into chars. Subtraction binds before the shift, and the arithmetic shift
/// keeps the sign, so 0x110 minus 0x100 gives 16 bytes, which is 8 chars.
/// </summary>
internal static unsafe long Difference(          std.CharIteratorWrapper* a,          std.CharIteratorWrapper* _Right) {
    return *(long*)a - *(long*)_Right >> 1;
}

/// <summary>
/// Same conversion, measured from _First to _Last, so a reversed pair yields a negative count.
/// </summary>
internal static unsafe long Distance(          char** _First,          char** _Last) {
    return *(long*)_Last - *(long*)_First >> 1;
}

internal static unsafe char* CheckedPointer(          std.CharIteratorHandle* _It,          long _Off) {
    return *(char**)_It;
}

/// <summary>
/// Equality by raw code unit, with no case folding. CompareIgnoreCase does the folding.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool EqualChars(          std.bmv* a,
   char* _Left,
   char* _Right) {
    return *(ushort*)_Left == *(ushort*)_Right;
}

/// <summary>
/// Placement form: no memory is obtained and _Where is returned as given.
/// </summary>
internal static unsafe void* AllocatePlaced(          ulong __unnamed000,          void* _Where,          au.__clr_placement_new_t __unnamed002) {
    return _Where;
}

/// <summary>
/// Matching placement delete, which releases nothing.
/// </summary>
internal static unsafe void delete(          void* A_0,          void* A_1,          au.__clr_placement_new_t A_2) { }

/// <summary>
/// Takes the absolute value through double and back. Every float is exactly representable as a
/// double, so no precision is lost.
/// </summary>
internal static float fabsf(          float _X) { 
  return (float)System.Math.Abs((double)_X);
}

internal static float fabs(          float _Xx) { 
  return (float)System.Math.Abs((double)_Xx);
}

/// <summary>
/// The int becomes a float before yeh. Values beyond 2^24 can round, so 16777217 becomes 16777216.
/// </summary>
internal static unsafe RenderSetParam* InitRenderSetParam(          RenderSetParam* a,          int @in) {
yeh(a, (float)@in);
  return a;
}

/// <summary>
/// Stores 1.0 for true and 0.0 for false in the first float.
/// </summary>
internal static unsafe RenderSetParam* InitRenderSetParam(          RenderSetParam* a,          [System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)] bool @in) {
         float b;
  if (@in) {
    b = 1;
  } else {
    b = 0;
  }
  *(float*)a = b;
  return a;
}

internal static void EmptyCallback() { }

internal static void IgnoreInt1(          int v) { }

internal static void IgnoreInt2(          int v) { }

internal static void IgnoreInt3(          int v) { }

internal static void IgnoreInt4(          int v) { }

internal static void IgnoreFlag1(          [System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)] bool b) { }

internal static void IgnoreFlag2(          [System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)] bool param1) { }

/// <summary>
/// ura reports equality by returning zero.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool Equal(          std.OptionalValue* _Left,          std.OptionalValue* _Right) {
    return ura(_Left, _Right) == 0;
}

/// <summary>
/// The comparer is torn down by destroying the locale at its start through tcr.
/// </summary>
internal static unsafe void DestroyComparer(          boost.algorithm.is_iequal* a) {
tcr((std.locale*)a);
}

/// <summary>
/// The const_range_tag local only selects the ygy overload.
/// </summary>
internal static unsafe boost.bsf* InitConstRange(          boost.bsf* a,          std.OptionalValue* r) { 
   boost.iterator_range_detail.const_range_tag b;
ygy(a, r, b);
  return a;
}

/// <summary>
/// Maps both chars through acpl with the facet uki gets from the locale, then compares the mapped
/// values. ConvertCase uses the same path, so both agree on every char.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool CompareIgnoreCase(          boost.algorithm.is_iequal* a,
   char* Arg1,
   char* Arg2) {
            char b;
        ushort c;
        char d =  (char)*(ushort*)Arg1;
c = acpl(uki((std.locale*)a), d);
b =  (char)*(ushort*)Arg2;
  return c == acpl(uki((std.locale*)a),
   b);
}

/// <summary>
/// Frees the 16-byte object only when _Dealloc is true. Otherwise nothing happens.
/// </summary>
internal static unsafe void Destroy(          std.bse* a,          [System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U1)]
    bool _Dealloc) {
  if (_Dealloc) {
delete(a, 16L);
  }
}

internal static unsafe std.avr* InitAllocator(          std.avr* a) {
    return a;
}

internal static unsafe boost.bsf* InitConstRange(          boost.bsf* a,          std.OptionalValue* r,          int __unnamed001) { 
   boost.iterator_range_detail.const_range_tag b;
ygy(a, r, b);
  return a;
}

/// <summary>
/// The same acpl-through-uki mapping that CompareIgnoreCase applies to each argument.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U2)]
internal static unsafe char ConvertCase(          [System.Runtime.InteropServices.MarshalAs(
   System.Runtime.InteropServices.UnmanagedType.U2)] char _Ch,
   std.locale* _Loc) {
    return acpl(uki(_Loc), _Ch);
}

internal static unsafe boost.bsf* InitConstRangeAlt(          boost.bsf* a,          std.OptionalValue* r) { 
   boost.iterator_range_detail.const_range_tag b;
ygy(a, r, b);
  return a;
}

/// <summary>
/// Wrapper iterators take their start from sah, while handle iterators use afwr.
/// </summary>
internal static unsafe std.CharIteratorWrapper* InitBegin(          std.CharIteratorWrapper* a,          std.OptionalValue* r) {
*(long*)a = sah((std.GmHandle*)r);
  return a;
}

internal static unsafe std.CharIteratorWrapper* InitBeginFromRange(          std.CharIteratorWrapper* a,          std.OptionalValue* r) {
*(long*)a = sah((std.GmHandle*)r);
  return a;
}

internal static unsafe std.CharIteratorWrapper* InitFromContainer(          std.CharIteratorWrapper* a,          std.OptionalValue* c) {
*(long*)a = sah((std.GmHandle*)c);
  return a;
}

internal static unsafe void* AllocatePlaced(          ulong __unnamed000,          void* _Where,          ap.__clr_placement_new_t __unnamed002) {
    return _Where;
}

internal static unsafe void delete(          void* A_0,          void* A_1,          ap.__clr_placement_new_t A_2) { }

/// <summary>
/// If Lib.CLIRender.Get returns null, the request is dropped without error.
/// </summary>
internal static void RequestUIOperations() {
	    Lib.CLIRender renderSys = Lib.CLIRender.Get();
    if (renderSys != null)
    {
        renderSys.onRequestUIOperations();
    }
}

/// <summary>
/// Same null guard, so there is no effect when no render system exists.
/// </summary>
internal static void SetRenderQualityInterface() {
	    Lib.CLIRender renderSys = Lib.CLIRender.Get();
    if (renderSys != null)
    {
        renderSys.SetRenderQualityInterface();
    }
}

/// <summary>
/// The text is converted with ConvertToSysString only once a render system is found, and percent is
/// passed through unchanged.
/// </summary>
internal static unsafe void UpdateProgress(          std.OptionalValue* text,          int percent) {
	    Lib.CLIRender renderSys = Lib.CLIRender.Get();
    if (renderSys != null)
    {
        renderSys.UpdateProgressBar(
   ConvertToSysString(text),   percent);
    }
}

/// <summary>
/// Third placement form, which again just returns _Where.
/// </summary>
internal static unsafe void* AllocatePlaced(          ulong __unnamed000,          void* _Where,          av.__clr_placement_new_t __unnamed002) {
    return _Where;
}
}
