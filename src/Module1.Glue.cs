/*
 * Supplies the low-level helpers that the XPCOM glue code calls: 4-byte word copies for pointer
 * pairs, accessors and release calls for smart-pointer holders, a growable array of element
 * pointers, a small-buffer string, an append-only log file, and the glue object's creation and
 * IPC-backed entry points. Holders, iterators and pairs are read and written as 32-bit words at
 * fixed byte offsets, so every layout here assumes 4-byte pointers. The array keeps its start,
 * last and end pointers at offsets 0, 4 and 8. PushBackVector and ReserveVector grow it through
 * GrowCapacity, AllocateElements and CopyRange, and FreeVector drops the old buffer. The string
 * keeps its size at offset 16 and its capacity at offset 20, and AssignString is the only string
 * routine that allocates. Defining DEBUG here makes the Debug.WriteLine call in WriteDebugMessage
 * compile into this file.
 */
#define DEBUG
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using MellaTor.IdVaultCore;
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;
using MellaTor.IdVaultCore.PersonalInfoManager;
using MellaTor.Utilities;
using MellaTor.IdVaultCore.IPC;
using StringBuffer = std.StringBuffer;



internal partial class Module1
    {
        /// <summary>
        /// Copies both 4-byte words of _Right into e and returns e, so calls can be chained. The
        /// Copy functions through CopyPairOmFromLf all do this, and it works across the differently
        /// named pair types only because each one is two 4-byte words.
        /// </summary>
        internal static unsafe IntPair* CopyIntPair(IntPair* e, IntPair* _Right) { *((int*)e) = *((int*)_Right); *((int*)((byte*)e + 4)) = *((int*)((byte*)_Right + 4)); return e;}
        internal static unsafe IntPairOm* CopyIntPairOm(IntPairOm* e, IntPairOm* _Right) { *((int*)e) = *((int*)_Right); *((int*)((byte*)e + 4)) = *((int*)((byte*)_Right + 4)); return e;}
        /// <summary>
        /// Dereferences each argument and stores the pointer it points to, not the argument's own
        /// address. The pair therefore holds the two interface pointers, and changing the variables
        /// behind _Val1 or _Val2 later does not change the pair.
        /// </summary>
        internal static unsafe ElementGluePair* InitElementGluePair(ElementGluePair* e, nsIDOMXULElement** _Val1, FireFoxGlue** _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        internal static unsafe DocShellElementPair* InitDocShellElementPair(DocShellElementPair* e, nsIDocShell** _Val1, nsIDOMXULElement** _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        internal static unsafe ElementDocShellPair* InitElementDocShellPair(ElementDocShellPair* e, nsIDOMXULElement** _Val1, nsIDocShell** _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        internal static unsafe DocShellGluePair* InitDocShellGluePair(DocShellGluePair* e, nsIDocShell** _Val1, FireFoxGlue** _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        internal static unsafe PairOi* CopyPairOi(PairOi* e, PairOh* _Right) { *((int*)e) = *((int*)_Right); *((int*)((byte*)e + 4)) = *((int*)((byte*)_Right + 4)); return e;}
        internal static unsafe PairMs* CopyPairMs(PairMs* e, PairKq* _Right) { *((int*)e) = *((int*)_Right); *((int*)((byte*)e + 4)) = *((int*)((byte*)_Right + 4)); return e;}
        internal static unsafe IntPair* CopyPairMtFromKr(IntPair* e, PairKr* _Right) { *((int*)e) = *((int*)_Right); *((int*)((byte*)e + 4)) = *((int*)((byte*)_Right + 4)); return e;}
        internal static unsafe IntPairOm* CopyPairOmFromLf(IntPairOm* e, PairLf* _Right) { *((int*)e) = *((int*)_Right); *((int*)((byte*)e + 4)) = *((int*)((byte*)_Right + 4)); return e;}
        /// <summary>
        /// The Identity functions return their argument unchanged and have no effect.
        /// </summary>
        internal static unsafe nsIDOMXULElement** IdentityDomElementPtr(nsIDOMXULElement** _Arg) { return (_Arg);}
        internal static unsafe FireFoxGlue** IdentityGluePtr(FireFoxGlue** _Arg) { return (_Arg);}
        internal static unsafe nsIDocShell** IdentityDocShellPtr(nsIDocShell** _Arg) { return (_Arg);}
        internal static unsafe nsIDocShell** IdentityDocShellPtrCopy(nsIDocShell** _Arg) { return (_Arg);}
        internal static unsafe nsIDOMXULElement** IdentityDomElementPtrCopy(nsIDOMXULElement** _Arg) { return (_Arg);}
        internal static unsafe nsIDocShell** IdentityDocShellPtrThird(nsIDocShell** _Arg) { return (_Arg);}
        internal static unsafe ElementGluePair* InitElementGluePairFromArgs(ElementGluePair* e, nsIDOMXULElement** _Val1, FireFoxGlue** _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        internal static unsafe GuardToken* IdentityGuardToken(GuardToken* _Arg) { return (_Arg);}
        /// <summary>
        /// Takes the first 4-byte word of the guard token as the pair's first value. The FromGuard
        /// initializers that follow read their GuardToken argument the same way, on whichever side
        /// of the pair it sits.
        /// </summary>
        internal static unsafe DocShellElementPair* InitDocShellElementPairFromGuard(DocShellElementPair* e, GuardToken* _Val1, nsIDOMXULElement** _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        internal static unsafe ElementDocShellPair* InitElementDocShellPairFromGuard(ElementDocShellPair* e, nsIDOMXULElement** _Val1, GuardToken* _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        internal static unsafe DocShellGluePair* InitDocShellGluePairFromGuard(DocShellGluePair* e, GuardToken* _Val1, FireFoxGlue** _Val2) { *((int*)e) = *((int*)_Val1); *((int*)((byte*)e + 4)) = *((int*)_Val2); return e;}
        /// <summary>
        /// Stores only the address of aContractID, not a copy of its characters. The string must
        /// stay valid for as long as this object is used. do_GetService, on the next line, does
        /// exactly the same.
        /// </summary>
        internal static unsafe nsGetServiceByContractID* StoreContractId(nsGetServiceByContractID* e, sbyte* aContractID) { *((int*)e) = ((int)aContractID); return e;}
        internal static unsafe nsGetServiceByContractID* do_GetService(nsGetServiceByContractID* e, sbyte* aContractID) { *((int*)e) = ((int)aContractID); return e;}
        internal static unsafe FireFoxGlobalUtilities* ReturnGlobalUtilities(FireFoxGlobalUtilities* e) { return e;}
        /// <summary>
        /// Does nothing. The utilities object owns nothing here that needs releasing.
        /// </summary>
        internal static unsafe void ReleaseGlobalUtilities(FireFoxGlobalUtilities* e) { return;}
        /// <summary>
        /// The Release functions cast their holder to nsCOMPtr_base and pass it to ReleaseComPtr.
        /// This works because each holder is a single pointer word.
        /// </summary>
        internal static unsafe void ReleaseDocumentHolder(DocumentHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e);}
        internal static unsafe void ReleaseNodeListHolder(NodeListHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e);}
        internal static unsafe void ReleaseIdVaultHolder(IdVaultHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e);}
        internal static unsafe void ReleasePrefServiceHolder(PrefServiceHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e);}
        internal static unsafe void ReleasePrefBranchHolder(PrefBranchHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e);}
        /// <summary>
        /// Sets the stored pointer to 0 and does not release it. Use it only on storage that holds
        /// no reference, otherwise the old reference is lost without a release. The other Reset
        /// functions follow the same rule.
        /// </summary>
        internal static unsafe SmartPtrHolder* ResetSmartPtrHolder(SmartPtrHolder* e) { *((int*)e) = 0; return e;}
        /// <summary>
        /// Reads the raw interface pointer out of rhs and passes it to AssignComPtr, which updates
        /// e.
        /// </summary>
        internal static unsafe SmartPtrHolder* AssignSmartPtrHolder(SmartPtrHolder* e, SmartPtrHolder* rhs) { AssignComPtr((nsCOMPtr_base*)e, (nsISupports*)(*(int*)(rhs)));return e;}
        /// <summary>
        /// Returns the stored pointer as it is. This function makes no change to the reference
        /// count, so the holder still owns the reference. The other Get functions on holders behave
        /// the same way.
        /// </summary>
        internal static unsafe nsIDOMElement* GetSmartPtrValue(SmartPtrHolder* e) { return (nsIDOMElement*)(*(int*)(e));}
        internal static unsafe SmartPtrOther* AssignSmartPtrOther(SmartPtrOther* e, SmartPtrOther* rhs) { AssignComPtr((nsCOMPtr_base*)e, (nsISupports*)(*(int*)(rhs)));return e;}
        internal static unsafe nsIDOMDocumentXBL* GetDocumentHolderXbl(DocumentHolder* e) { return (nsIDOMDocumentXBL*)(*(int*)(e));}
        internal static unsafe nsIDOMDocumentXBL* GetDocumentHolderXblAlt(DocumentHolder* e) { return (nsIDOMDocumentXBL*)(*(int*)(e));}
        /// <summary>
        /// Zeroes the start, last and end words, which gives an empty array with no buffer.
        /// </summary>
        internal static unsafe PointerVector* ResetVector(PointerVector* e) { *((int*)e) = 0; *((int*)((byte*)e + 4)) = 0; *((int*)((byte*)e + 8)) = 0; return e;}
        /// <summary>
        /// Zeroes e and then moves _Right into it through MoveAssignVector. After the call, e owns
        /// _Right's buffer and _Right is left empty; no elements are duplicated.
        /// </summary>
        internal static unsafe PointerVector* CopyVector(PointerVector* e, PointerVector* _Right) { *((int*)e) = 0; *((int*)((byte*)e + 4)) = 0; *((int*)((byte*)e + 8)) = 0; MoveAssignVector(e, _Right); return e;}
        /// <summary>
        /// Orphans the iterators and frees the buffer only when the start pointer is non-zero, then
        /// zeroes all three words. Calling it twice is therefore harmless. FreeVector does the
        /// same.
        /// </summary>
        internal static unsafe void ClearVector(PointerVector* e) { if (*(int*)(e) != 0) {OrphanAllIterators((std._Container_base0*)e);delete((void*)*(int*)(e));}*((int*)e) = 0; *((int*)((byte*)e + 4)) = 0; *((int*)((byte*)e + 8)) = 0;}
        /// <summary>
        /// The begin iterator is just the start pointer, and the end iterator on the next line is
        /// the last pointer. On an empty array the two are equal.
        /// </summary>
        internal static unsafe VectorIterator* GetVectorBegin(PointerVector* e, VectorIterator* p) { *((int*)p) = ((int)*(int*)(e)); return p;}
        internal static unsafe VectorIterator* GetVectorEnd(PointerVector* e, VectorIterator* p) { *((int*)p) = *((int*)((byte*)e + 4)); return p;}
        /// <summary>
        /// Computes start + _Pos * 4 and does no bounds check. For example, with start 0x1000 and
        /// _Pos 3 the result is 0x100C. _Pos must be below VectorSize.
        /// </summary>
        internal static unsafe nsIDOMXULElement** VectorItemAt(PointerVector* e, uint _Pos) { return (nsIDOMXULElement**)((int)(_Pos * 4u) + *(int*)(e));}
        /// <summary>
        /// Appends one element pointer. If _Val points into this same array, ReserveVector could
        /// move the buffer and leave _Val pointing at freed memory. So the code keeps the element's
        /// index and re-reads it from the buffer after the reserve.
        /// </summary>
        internal static unsafe void PushBackVector(PointerVector* e, nsIDOMXULElement** _Val) {
            uint _Oldlast = (uint)*((int*)((byte*)e + 4));
            // This is the same half-open test as IsInVectorRange: _Val is inside the array when
            // start is at or below _Val and _Val is below last.
            if (((uint)_Val < _Oldlast) && ((uint)*(int*)(e) <= (uint)_Val)) {
                // Turns the byte distance into a slot index. For example, with start 0x1000 and
                // _Val 0x1008 the index is 8 >> 2 = 2.
                int _Idx = ((int)_Val - *(int*)(e)) >> 2;
                // A full buffer (last equals end) must grow before the write. ReserveVector(e, 1)
                // either returns at once or moves everything to a larger buffer.
                if ((int)_Oldlast == *((int*)((byte*)e + 8))) {
                    ReserveVector(e, 1u);
                }
                // Rebuilds the source address from the index and the start pointer, which may be
                // new. It must not reuse _Val.
                nsIDOMXULElement** _Src = (nsIDOMXULElement**)(_Idx * 4 + *(int*)(e));
                nsIDOMXULElement** _Ptr = (nsIDOMXULElement**)*((int*)((byte*)e + 4));
                nsIDOMXULElement** _Last = _Ptr;
                bool ok = false;
                try {
                    // Writes only when the slot address is non-null. The finally block passes the
                    // slot to the two-argument delete only when the store did not finish, that is,
                    // when ok is still false.
                    if (_Ptr != null) {
                        *((int*)_Ptr) = *((int*)_Src);
                    }
                    ok = true;
                } finally {
                    if (!ok) {
                        delete((void*)_Last, (void*)_Ptr);
                    }
                }
                *((int*)((byte*)e + 4)) += 4;
            } else
            {
                // This branch handles values from outside the array. Growing first cannot
                // invalidate _Val, so it is read directly after the reserve.
                if ((int)_Oldlast == *((int*)((byte*)e + 8))) {
                    ReserveVector(e, 1u);
                }
                void* _Ptr2 = (void*)*((int*)((byte*)e + 4));
                nsIDOMXULElement** _Last2 = (nsIDOMXULElement**)_Ptr2;
                bool ok = false;
                try {
                    if (_Ptr2 != null) {
                        *((int*)_Ptr2) = *((int*)_Val);
                    }
                    ok = true;
                } finally {
                    if (!ok) {
                        delete((void*)_Last2, _Ptr2);
                    }
                }
                *((int*)((byte*)e + 4)) += 4;
            }
        }
        /// <summary>
        /// Empties the holder without a release, under the same rule as ResetSmartPtrHolder.
        /// </summary>
        internal static unsafe NodeListHolder* ResetNodeListHolder(NodeListHolder* e) { *((int*)e) = 0; return e;}
        internal static unsafe nsIDOMNodeList* GetNodeList(NodeListHolder* e) { return (nsIDOMNodeList*)(*(int*)(e));}
        internal static unsafe nsIDOMNodeList* GetNodeListAlt(NodeListHolder* e) { return (nsIDOMNodeList*)(*(int*)(e));}
        internal static unsafe nsIDOMNode* GetNode(NodeHolder* e) { return (nsIDOMNode*)(*(int*)(e));}
        internal static unsafe WebProgressHolder* ResetWebProgressHolder(WebProgressHolder* e) { *((int*)e) = 0; return e;}
        internal static unsafe nsIWebProgress* GetWebProgress(WebProgressHolder* e) { return (nsIWebProgress*)(*(int*)(e));}
        /// <summary>
        /// Reads the element address that the iterator currently holds.
        /// </summary>
        internal static unsafe nsIDOMXULElement** GetIteratorValue(VectorIterator* e) { return (nsIDOMXULElement**)(*(int*)(e));}
        /// <summary>
        /// Steps forward one 4-byte slot. Iterators are plain addresses, so going past the end is
        /// not detected.
        /// </summary>
        internal static unsafe VectorIterator* IncrementIterator(VectorIterator* e) { *((int*)e) += 4; return e;}
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorNotEqual(VectorIteratorConst* e, VectorIteratorConst* _Right) { return *(int*)(e) != *(int*)(_Right);}
        internal static unsafe nsIBrowserBoxObject* GetBoxObject(BoxObjectHolder* e) { return (nsIBrowserBoxObject*)(*(int*)(e));}
        internal static unsafe IMellaTorJSUtilities* GetIdVaultHolder(IdVaultHolder* e) { return (IMellaTorJSUtilities*)(*(int*)(e));}
        internal static unsafe nsIPrefService* GetPrefService(PrefServiceHolder* e) { return (nsIPrefService*)(*(int*)(e));}
        internal static unsafe PrefBranchHolder* ResetPrefBranchHolder(PrefBranchHolder* e) { *((int*)e) = 0; return e;}
        internal static unsafe nsIPrefBranch* GetPrefBranch(PrefBranchHolder* e) { return (nsIPrefBranch*)(*(int*)(e));}
        internal static unsafe nsIDOMDocumentXBL* GetDocumentHolderXblSecond(DocumentHolder* e) { return (nsIDOMDocumentXBL*)(*(int*)(e));}
        /// <summary>
        /// Move assignment. The self check keeps an assignment to itself from freeing the buffer it
        /// is about to take.
        /// </summary>
        internal static unsafe void MoveAssignVector(PointerVector* e, PointerVector* _Right) {
            if (e != _Right) {
                // Frees e's own buffer first. After this, e takes over _Right's memory instead of
                // copying it.
                if (*(int*)(e) != 0) {
                    OrphanAllIterators((std._Container_base0*)e);
                    delete((void*)*(int*)(e));
                }
                *((int*)e) = 0; *((int*)((byte*)e + 4)) = 0; *((int*)((byte*)e + 8)) = 0;
                // SwapContainers runs on the container bases before the three pointer words are
                // taken from _Right. _Right is then zeroed, so only e owns the buffer and it is
                // freed only once.
                SwapContainers((std._Container_base0*)e, (std._Container_base0*)_Right);
                *((int*)e) = ((int)*(int*)(_Right));
                *((int*)((byte*)e + 4)) = *((int*)((byte*)_Right + 4));
                *((int*)((byte*)e + 8)) = *((int*)((byte*)_Right + 8));
                *((int*)_Right) = 0; *((int*)((byte*)_Right + 4)) = 0; *((int*)((byte*)_Right + 8)) = 0;
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IsInVectorRange(PointerVector* e, nsIDOMXULElement** _Ptr) { return ((uint)_Ptr < (uint)*((int*)((byte*)e + 4))) && ((uint)*(int*)(e) <= (uint)_Ptr);}
        internal static unsafe void FreeVector(PointerVector* e) { if (*(int*)(e) != 0) {OrphanAllIterators((std._Container_base0*)e);delete((void*)*(int*)(e));}*((int*)e) = 0; *((int*)((byte*)e + 4)) = 0; *((int*)((byte*)e + 8)) = 0;}
        /// <summary>
        /// These Noop helpers deliberately do nothing. Destroying a pointer element, or a range of
        /// them, needs no work.
        /// </summary>
        internal static unsafe void NoopVectorHelper(PointerVector* e, nsIDOMXULElement** p, nsIDOMXULElement** r) { return;}
        /// <summary>
        /// Starts an empty vector with all three words at 0. The allocator argument is ignored.
        /// </summary>
        internal static unsafe VectorBase* InitVectorBase(VectorBase* e, ElementAllocator* _Al) { *((int*)e) = 0; *((int*)((byte*)e + 4)) = 0; *((int*)((byte*)e + 8)) = 0; return e;}
        internal static unsafe void NoopVectorBase(VectorBase* e) { return;}
        internal static unsafe ElementAllocator* AllocatorAddress(ElementAllocator* e) { return (e); }
        [SpecialName]
        internal static unsafe ElementAllocator* AllocatorRebind(ElementAllocator* e, ElementAllocator* _Right) { return (e); }
        internal static unsafe nsIDOMNodeList* GetNodeListValue(NodeListHolder* e) { return ((nsIDOMNodeList*)(*(int*)(e))); }
        /// <summary>
        /// Stores only the element address. _Pvector is not recorded, so the iterator does not know
        /// which array it belongs to.
        /// </summary>
        internal static unsafe VectorIterator* InitIterator(VectorIterator* e, nsIDOMXULElement** _Parg, std._Container_base0* _Pvector) {*((int*)e) = ((int)_Parg); return (e);}
        internal static unsafe nsIDOMXULElement** GetIteratorPointer(VectorIteratorConst* e) { return ((nsIDOMXULElement**)(*(int*)(e))); }
        internal static unsafe VectorIteratorConst* IncrementConstIterator(VectorIteratorConst* e) { *((int*)e) += 4; return (e); }
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorEqual(VectorIteratorConst* e, VectorIteratorConst* _Right) { return *(int*)(e) == *(int*)(_Right); }
        internal static unsafe IMellaTorJSUtilities* GetIdVaultHolderAlt(IdVaultHolder* e) { return ((IMellaTorJSUtilities*)(*(int*)(e))); }
        internal static unsafe nsIPrefService* GetPrefServiceAlt(PrefServiceHolder* e) { return ((nsIPrefService*)(*(int*)(e))); }
        internal static unsafe nsIPrefBranch* GetPrefBranchAlt(PrefBranchHolder* e) { return ((nsIPrefBranch*)(*(int*)(e))); }
        /// <summary>
        /// Has the same steps as PushBackVector, including saving the index and re-reading it when
        /// _Val lies inside the array.
        /// </summary>
        internal static unsafe void PushBackVectorCopy(PointerVector* e, nsIDOMXULElement** _Val) {uint _Oldlast = (uint)*((int*)((byte*)e + 4));if (((uint)_Val < _Oldlast) && ((uint)*(int*)(e) <= (uint)_Val)) {int _Idx = ((int)_Val - *(int*)(e)) >> 2;if ((int)_Oldlast == *((int*)((byte*)e + 8))) {ReserveVector(e, 1u);}nsIDOMXULElement** _Src = (nsIDOMXULElement**)(_Idx * 4 + *(int*)(e));nsIDOMXULElement** _Ptr = (nsIDOMXULElement**)*((int*)((byte*)e + 4));nsIDOMXULElement** _Last = _Ptr;bool ok = false;try {if (_Ptr != null) {*((int*)_Ptr) = *((int*)_Src);}ok = true;} finally { if (!ok) {delete((void*)_Last, (void*)_Ptr);}}*((int*)((byte*)e + 4)) += 4;} else {if ((int)_Oldlast == *((int*)((byte*)e + 8))) {ReserveVector(e, 1u);}nsIDOMXULElement** _Ptr2 = (nsIDOMXULElement**)*((int*)((byte*)e + 4));nsIDOMXULElement** _Last2 = _Ptr2;bool ok = false;try {if (_Ptr2 != null) {*((int*)_Ptr2) = *((int*)_Val);}ok = true;} finally { if (!ok) {delete((void*)_Last2, (void*)_Ptr2);}}*((int*)((byte*)e + 4)) += 4;}}
        /// <summary>
        /// Capacity is (end - start) / 4. For example, with start 0x1000 and end 0x1010 the
        /// capacity is 4 slots.
        /// </summary>
        internal static unsafe uint VectorCapacity(PointerVector* e) {return (uint)((*((int*)((byte*)e + 8)) - *(int*)(e)) >> 2);}
        /// <summary>
        /// Size is (last - start) / 4. It is 0 for an empty array and for one with no buffer.
        /// </summary>
        internal static unsafe uint VectorSize(PointerVector* e) {return (uint)((*((int*)((byte*)e + 4)) - *(int*)(e)) >> 2);}
        /// <summary>
        /// 1073741823 is the largest count whose byte size at 4 bytes per slot, 4294967292, still
        /// fits in a uint.
        /// </summary>
        internal static unsafe uint VectorMaxSize(PointerVector* e) { return 1073741823u; }
        internal static unsafe ElementAllocator* GetVectorAllocator(PointerVector* e, ElementAllocator* p) {return (p);}
        internal static unsafe void NoopVectorRange(PointerVector* e, nsIDOMXULElement** _First, nsIDOMXULElement** _Last) { return;}
        /// <summary>
        /// Grows by half the current capacity, with a minimum of _Count. For example, capacity 4
        /// grows by 2 to 6; if 7 slots are needed, the result is 7. A zero capacity gives 0, so the
        /// result is raised to _Count, such as 1. If adding half would go past the maximum, the new
        /// size falls back to 0 and is then raised to _Count.
        /// </summary>
        internal static unsafe uint GrowCapacity(PointerVector* e, uint _Count) {uint _Capacity = (uint)((*((int*)((byte*)e + 8)) - *(int*)(e)) >> 2);uint _Grow = _Capacity >> 1;uint _Newsize = (1073741823u - _Grow < _Capacity) ? 0u : (_Grow + _Capacity);if (_Newsize < _Count) {_Newsize = _Count;}return (_Newsize);}
        /// <summary>
        /// Frees the whole block. The count argument is not used.
        /// </summary>
        internal static unsafe void DeallocateElements(ElementAllocator* e, nsIDOMXULElement** _Ptr, uint __unnamed001) { delete((void*)_Ptr); }
        /// <summary>
        /// Makes room for _Count more slots. When they do not fit, a buffer of GrowCapacity slots
        /// takes the elements and the old buffer is freed.
        /// </summary>
        internal static unsafe void ReserveVector(PointerVector* e, uint _Count) {
            // Writes the overflow test as max - _Count < _Size, so _Size + _Count is never
            // computed when it could wrap.
            uint _Size = VectorSize(e);
            if (VectorMaxSize(e) - _Count < _Size) {
                throw new InvalidOperationException("vector<T> too long");
            }
            if (_Size + _Count <= VectorCapacity(e)) {
                return;
            }
            // Example: size 3, capacity 3 and _Count 1 ask GrowCapacity for 4. Half of 3 is 1, so
            // the new size is 4 and 4 slots are allocated.
            uint _Capacity = GrowCapacity(e, _Size + _Count);
            nsIDOMXULElement** _Ptr = AllocateElements((ElementAllocator*)e, _Capacity);
            // Copies the live elements into the new buffer before FreeVector clears e, since e's
            // start and last are still needed here.
            CopyRange((nsIDOMXULElement**)*(int*)(e), (nsIDOMXULElement**)*((int*)((byte*)e + 4)), _Ptr);
            // FreeVector orphans the old iterators, frees the old block and zeroes e. The next
            // line then sets start, last = start + size * 4, and end = start + capacity * 4.
            FreeVector(e);
            *((int*)e) = ((int)_Ptr); *((int*)((byte*)e + 4)) = ((int)_Ptr + (int)(_Size * 4u)); *((int*)((byte*)e + 8)) = ((int)_Ptr + (int)(_Capacity * 4u));
        }
        /// <summary>
        /// Allocates _Count 4-byte slots; the second argument only names the element type.
        /// </summary>
        internal static unsafe nsIDOMXULElement** AllocateElementArray(uint _Count, int __unnamed001) {
            // Refusing counts above MaxAllocSize keeps _Count * 4 below 2^32, so the byte count
            // cannot wrap.
            if (MaxAllocSize(null) < _Count) {
                throw new OutOfMemoryException();
            }
            return (nsIDOMXULElement**)Allocate(_Count * 4u);
        }
        /// <summary>
        /// Like InitIterator, this keeps only the address. The const form is what IteratorEqual and
        /// IteratorNotEqual compare.
        /// </summary>
        internal static unsafe VectorIteratorConst* InitConstIterator(VectorIteratorConst* e, nsIDOMXULElement** _Parg, std._Container_base0* _Pvector) { *((int*)e) = ((int)_Parg); return (e);}
        internal static unsafe void NoopConstIterator(VectorIteratorConst* e, VectorIteratorConst* p) { return; }
        /// <summary>
        /// The allocator is ignored. Every allocation goes through AllocateElementArray and its
        /// size check.
        /// </summary>
        internal static unsafe nsIDOMXULElement** AllocateElements(ElementAllocator* e, uint _Count) { return AllocateElementArray(_Count, 0); }
        internal static unsafe uint MaxAllocSize(ElementAllocator* e) { return 1073741823u; }
        /// <summary>
        /// The Getter initializers store the address of the holder, not the interface inside it.
        /// </summary>
        internal static unsafe ElementGetter* InitElementGetter(ElementGetter* e, SmartPtrHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool EqualsNodeHolder(NodeHolder* lhs, nsIDOMNode* rhs) { return *(int*)(lhs) == (int)rhs; }
        internal static unsafe NodeListGetter* InitNodeListGetter(NodeListGetter* e, NodeListHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe PrefBranchGetter* InitPrefBranchGetter(PrefBranchGetter* e, PrefBranchHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe PointerVector* IdentityVector(PointerVector* _Arg) { return (_Arg); }
        internal static unsafe nsIDOMXULElement** IdentityElementPtr(nsIDOMXULElement** _Val) { return (_Val); }
        /// <summary>
        /// Copies the pointer word from _Src into _Pdest when _Pdest is non-null. The finally block
        /// runs the two-argument delete only if the store did not finish. The other Construct
        /// functions below follow the same pattern.
        /// </summary>
        internal static unsafe void ConstructElement(ElementAllocator* _Alval, nsIDOMXULElement** _Pdest, nsIDOMXULElement** _Src) {
            nsIDOMXULElement** _Last = _Pdest;
            bool ok = false;
            try {
                if (_Pdest != null) {
                    *((int*)_Pdest) = ((int)*(int*)(_Src));
                }
                ok = true;
            } finally {
                if (!ok) {
                    delete((void*)_Last, (void*)_Pdest);
                }
            }
        }
        internal static unsafe void ConstructElementAlt(ElementAllocator* _Alval, nsIDOMXULElement** _Pdest, nsIDOMXULElement** _Src) {
            void* _Ptr = (void*)_Pdest;
            nsIDOMXULElement** _Last = _Pdest;
            bool ok = false;
            try {
                if (_Pdest != null) {
                    *((int*)_Pdest) = ((int)*(int*)(_Src));
                }
                ok = true;
            } finally {
                if (!ok) {
                    delete((void*)_Last, _Ptr);
                }
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool NeverEqualAllocators(ElementAllocator* _Left, ElementAllocator* _Right) { return false; }
        internal static unsafe nsIDOMXULElement** IdentityElementPtrAlt(nsIDOMXULElement** _Val) { return (_Val); }
        internal static unsafe void ConstructElementCopy(ElementAllocator* _Alval, nsIDOMXULElement** _Pdest, nsIDOMXULElement** _Src) {
            nsIDOMXULElement** _Last = _Pdest;
            bool ok = false;
            try {
                if (_Pdest != null) {
                    *((int*)_Pdest) = ((int)*(int*)(_Src));
                }
                ok = true;
            } finally {
                if (!ok) {
                    delete((void*)_Last, (void*)_Pdest);
                }
            }
        }
        /// <summary>
        /// Works out the byte count in whole slots, moves the range to _Ptr, and returns the
        /// address just past the copied data. memmove returns its destination, so that is _Ptr plus
        /// the byte count.
        /// </summary>
        internal static unsafe nsIDOMXULElement** MoveRangeToPtr(PointerVector* e, nsIDOMXULElement** _First, nsIDOMXULElement** _Last, nsIDOMXULElement** _Ptr) {uint _Sz = (uint)((((int)_Last - (int)_First) >> 2) * 4);return ((nsIDOMXULElement**)((int)memmove((void*)_Ptr, (void*)_First, _Sz) + (int)_Sz));}
        internal static unsafe void NoopRangeAlloc(nsIDOMXULElement** _First, nsIDOMXULElement** _Last, ElementAllocator* _Al) { return; }
        /// <summary>
        /// Copies [_First, _Last) to _Dest with memmove, which also handles overlapping ranges, and
        /// returns _Dest plus the bytes copied. For example, _First 0x100 and _Last 0x10C give 12
        /// bytes and return _Dest + 12. An empty range copies nothing and returns _Dest.
        /// </summary>
        internal static unsafe nsIDOMXULElement** CopyRange(nsIDOMXULElement** _First, nsIDOMXULElement** _Last, nsIDOMXULElement** _Dest) {uint _Sz = (uint)((((int)_Last - (int)_First) >> 2) * 4);memmove((void*)_Dest, (void*)_First, _Sz);return ((nsIDOMXULElement**)((int)_Sz + (int)_Dest));}
        internal static unsafe ElementGetter* InitElementGetterAlt(ElementGetter* e, SmartPtrHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe void ConstructAtPtr(ElementAllocator* e, nsIDOMXULElement** _Ptr, nsIDOMXULElement** _Val) {void* _Ptr2 = (void*)_Ptr;nsIDOMXULElement** _Last = _Ptr;bool ok = false;try {if (_Ptr != null) {*((int*)_Ptr) = ((int)*(int*)(_Val));}ok = true;} finally { if (!ok) {delete((void*)_Last, _Ptr2);}}}
        internal static unsafe void ConstructAtPtrCopy(ElementAllocator* e, nsIDOMXULElement** _Ptr, nsIDOMXULElement** _Val) {nsIDOMXULElement** _Last = _Ptr;bool ok = false;try {if (_Ptr != null) {*((int*)_Ptr) = ((int)*(int*)(_Val));}ok = true;} finally { if (!ok) {delete((void*)_Last, (void*)_Ptr);}}}
        internal static unsafe NodeListGetter* InitNodeListGetterAlt(NodeListGetter* e, NodeListHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe PrefBranchGetter* InitPrefBranchGetterAlt(PrefBranchGetter* e, PrefBranchHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe void ConstructAtPtrAlt(ElementAllocator* e, nsIDOMXULElement** _Ptr, nsIDOMXULElement** _Val) {nsIDOMXULElement** _Last = _Ptr;bool ok = false;try {if (_Ptr != null) {*((int*)_Ptr) = ((int)*(int*)(_Val));}ok = true;} finally { if (!ok) {delete((void*)_Last, (void*)_Ptr);}}}
        internal static unsafe nsIDOMXULElement** IdentityElementPtrThird(nsIDOMXULElement** _Arg) { return (_Arg); }
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool AlwaysEqualAllocators(ElementAllocator* e, ElementAllocator* p) { return true; }
        /// <summary>
        /// Gives the same result as CopyRange. The allocator argument is not used.
        /// </summary>
        internal static unsafe nsIDOMXULElement** CopyRangeAlloc(nsIDOMXULElement** _First, nsIDOMXULElement** _Last, nsIDOMXULElement** _Dest, ElementAllocator* _Al) {uint _Sz = (uint)((((int)_Last - (int)_First) >> 2) * 4);return ((nsIDOMXULElement**)((int)memmove((void*)_Dest, (void*)_First, _Sz) + (int)_Sz));}
        /// <summary>
        /// Returns a fresh tag value. Its two arguments only select this overload.
        /// </summary>
        internal static unsafe std._Scalar_ptr_iterator_tag MakeScalarIteratorTag(nsIDOMXULElement** e, nsIDOMXULElement** p) { std._Scalar_ptr_iterator_tag r = new std._Scalar_ptr_iterator_tag(); return (r); }
        internal static unsafe void NoopRangeScalar(nsIDOMXULElement** _First, nsIDOMXULElement** _Last, ElementAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003) { return; }
        internal static unsafe nsIDOMXULElement** CopyRangeScalar(nsIDOMXULElement** _First, nsIDOMXULElement** _Last, nsIDOMXULElement** _Dest, std._Scalar_ptr_iterator_tag __unnamed003) {uint _Sz = (uint)((((int)_Last - (int)_First) >> 2) * 4);memmove((void*)_Dest, (void*)_First, _Sz);return ((nsIDOMXULElement**)((int)_Sz + (int)_Dest));}
        internal static unsafe void ConstructPtr(nsIDOMXULElement** _Ptr, nsIDOMXULElement** _Val) {void* _Ptr2 = (void*)_Ptr;nsIDOMXULElement** _Last = _Ptr;bool ok = false;try {if (_Ptr != null) {*((int*)_Ptr) = ((int)*(int*)(_Val));}ok = true;} finally { if (!ok) {delete((void*)_Last, _Ptr2);}}}
        /// <summary>
        /// Ignores its argument and always returns null.
        /// </summary>
        internal static unsafe nsIDOMXULElement** NullElementPtr(nsIDOMXULElement** e) { return null; }
        internal static unsafe nsIDOMXULElement** CopyRangeScalarAlloc(nsIDOMXULElement** _First, nsIDOMXULElement** _Last, nsIDOMXULElement** _Dest, ElementAllocator* __unnamed003, nsIDOMXULElement** __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005) {uint _Sz = (uint)((((int)_Last - (int)_First) >> 2) * 4);return ((nsIDOMXULElement**)((int)memmove((void*)_Dest, (void*)_First, _Sz) + (int)_Sz));}
        /// <summary>
        /// Zeroes the handle before opening, so a failed open leaves it at 0. WriteLog then
        /// declines to write.
        /// </summary>
        internal static unsafe Log* InitLog(Log* e) { *((int*)e) = 0; OpenLog(e); return e;}
        /// <summary>
        /// Opens the component's log file for appending. The handle stays 0 when it cannot be
        /// opened.
        /// </summary>
        internal static unsafe void OpenLog(Log* e) {
            // The file name is relative, so the C runtime opens it against the process's current
            // directory. Mode "a" creates the file if it is missing and appends to it otherwise.
            IntPtr _Filename = Marshal.StringToHGlobalAnsi("IdVault.XPCOM.log");
            IntPtr _Mode = Marshal.StringToHGlobalAnsi("a");
            try {
                _iobuf* fil = null;
                // fopen_s returns 0 on success. The handle is stored only then, so any error
                // leaves the word at 0.
                if (fopen_s(&fil, (sbyte*)_Filename, (sbyte*)_Mode) == 0) {
                    *((int*)e) = ((int)fil);
                }
            } finally {
                // Both unmanaged strings are freed in the finally block, whether or not the open
                // worked and even if it throws.
                Marshal.FreeHGlobal(_Filename);
                Marshal.FreeHGlobal(_Mode);
            }
        }
        /// <summary>
        /// Closes the file only when a handle is stored, then zeroes it, so a second close does
        /// nothing.
        /// </summary>
        internal static unsafe void CloseLog(Log* e) { uint fil = unchecked((uint)(*(int*)(e)));if (fil != 0u) {fclose((_iobuf*)fil);*((int*)e) = 0;}}
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool WriteLog(Log* e, sbyte* contents) { uint fil = unchecked((uint)(*(int*)(e)));if (fil == 0u) {return false;}fputs(contents, (_iobuf*)fil);fflush((_iobuf*)*(int*)(e));return true;}
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CloseLogChecked(Log* e) { uint fil = unchecked((uint)(*(int*)(e)));if (fil != 0u) {fclose((_iobuf*)fil);*((int*)e) = 0;}return true;}
        internal static unsafe nsIModule* IdentityModule(nsIModule* e) { return (e); }
        /// <summary>
        /// NS_CStringCloneData makes a separate, null-terminated copy of aStr. The caller owns the
        /// returned buffer.
        /// </summary>
        internal static unsafe sbyte* ToNewCString(nsACString* aStr) { return NS_CStringCloneData(aStr); }
        internal static unsafe void ReleaseEnumeratorHolder(EnumeratorHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e); }
        internal static unsafe void ReleaseCookieManagerHolder(CookieManagerHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e); }
        internal static unsafe void ReleaseCookieHolder(CookieHolder* e) { ReleaseComPtr((nsCOMPtr_base*)e); }
        internal static unsafe EnumeratorHolder* ResetEnumeratorHolder(EnumeratorHolder* e) { *((int*)e) = 0; return e; }
        internal static unsafe nsISimpleEnumerator* GetEnumerator(EnumeratorHolder* e) { return (nsISimpleEnumerator*)(*(int*)(e)); }
        internal static unsafe nsICookieManager* GetCookieManager(CookieManagerHolder* e) { return (nsICookieManager*)(*(int*)(e)); }
        internal static unsafe CookieHolder* ResetCookieHolder(CookieHolder* e) { *((int*)e) = 0; return e; }
        internal static unsafe nsICookie* GetCookie(CookieHolder* e) { return (nsICookie*)(*(int*)(e)); }
        internal static unsafe nsISimpleEnumerator* GetEnumeratorAlt(EnumeratorHolder* e) { return (nsISimpleEnumerator*)(*(int*)(e)); }
        internal static unsafe nsICookieManager* GetCookieManagerAlt(CookieManagerHolder* e) { return (nsICookieManager*)(*(int*)(e)); }
        internal static unsafe nsICookie* GetCookieAlt(CookieHolder* e) { return (nsICookie*)(*(int*)(e)); }
        internal static unsafe EnumeratorGetter* InitEnumeratorGetter(EnumeratorGetter* e, EnumeratorHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe CookieGetter* InitCookieGetter(CookieGetter* e, CookieHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe EnumeratorGetter* InitEnumeratorGetterAlt(EnumeratorGetter* e, EnumeratorHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        internal static unsafe CookieGetter* InitCookieGetterAlt(CookieGetter* e, CookieHolder* aSmartPtr) { *((int*)e) = ((int)aSmartPtr); return e;}
        /// <summary>
        /// Clears the authentication handle that sits at byte offset 100 inside the glue object.
        /// </summary>
        internal static unsafe void ResetGlueAuthentication(FireFoxGlue* e) { SetAuthHandle((GlueCounter*)((byte*)e + 100), null); }
        internal static unsafe void ReleaseFrameElement(ComPointerWrapper* e) { ReleaseComPtr((nsCOMPtr_base*)e); }
        internal static unsafe void ReleaseIFrameElement(CompPtrWrapper* e) { ReleaseComPtr((nsCOMPtr_base*)e); }
        /// <summary>
        /// The reference count is the word at offset 4. The function returns the count after the
        /// increment, so a freshly zeroed glue goes from 0 to 1.
        /// </summary>
        internal static unsafe uint IncrementGlueRef(FireFoxGlue* e) {*((int*)((byte*)e + 4)) += 1;return (uint)*((int*)((byte*)e + 4));}
        /// <summary>
        /// Output appears only because DEBUG is defined at the top of the file. Debug.WriteLine
        /// calls are compiled in only where that symbol is set.
        /// </summary>
        internal static void WriteDebugMessage(string debugMsg) {Debug.WriteLine(debugMsg);}
        /// <summary>
        /// Creates the glue as Firefox's component factory does: zeroed native memory with one
        /// reference, an empty element handle at offset 88, and at offset 100 the authentication
        /// for the browser window.
        /// </summary>
        internal static unsafe FireFoxGlue* CreateFireFoxGlue(int browserHandle)
        {
            // AllocHGlobal throws OutOfMemoryException when it cannot allocate. The memory is
            // native and is not tracked by the garbage collector.
            FireFoxGlue* e = (FireFoxGlue*)Marshal.AllocHGlobal(sizeof(FireFoxGlue)).ToPointer();
            // Zeroes every byte so that all fields, including the reference count at offset 4,
            // start from 0 before the steps below set them.
            for (int i = 0; i < sizeof(FireFoxGlue); i++) { *((byte*)e + i) = 0; }
            IncrementGlueRef(e);
            AllocEmptyElementHandle((ElementHandle*)((byte*)e + 88));
            // AllocEmptyAuthHandle prepares the slot at offset 100. SetAuthHandle then stores a
            // new IPCAuthentication built from browserHandle in it.
            SetAuthHandle(AllocEmptyAuthHandle((GlueCounter*)((byte*)e + 100)), new IPCAuthentication(browserHandle));
            return e;
        }
        internal static unsafe IMellaTorFirefoxGlue* IdentityGlueInterface(IMellaTorFirefoxGlue* e) { return e; }
        /// <summary>
        /// Writes 0 to _retval before the proxy query, so the output is defined even if that query
        /// throws. It then writes 1 when the proxy reports the vault available, else 0. The return
        /// value is always 0, which XPCOM treats as success.
        /// </summary>
        internal static unsafe uint GetIdVaultAvailability(FireFoxGlue* e, int* _retval) { *_retval = 0;*_retval = (IPCProxy.IPCProxyInstance(e)).IsIdVaultAvailable ? 1 : 0;return 0u; }
        internal static unsafe void ReleaseHTMLDocument(HTMLDocumentPointer* e) { ReleaseComPtr((nsCOMPtr_base*)e); }
        internal static unsafe void PostUpgradeOrReceive(FireFoxGlue* e, string siteDatabaseId, [MarshalAs(UnmanagedType.U1)] bool bWantsToUpgrade, string url)
        {
            // The site-specific path needs an id other than "0" and a URL the proxy does not flag
            // as having multiple sites. Because && short-circuits, GetAreMultipleSites is not
            // called when the id is "0".
            if (String.Compare(siteDatabaseId, "0") != 0 && (IPCProxy.IPCProxyInstance(e)).GetAreMultipleSites(url) == false)
            {
                // With id "42" and bWantsToUpgrade true, the command becomes ("create",
                // "/create42"). Without the upgrade flag, "/create42" goes straight to
                // ReceiveArguments. The id is joined to "/create" with no separator.
                if (bWantsToUpgrade == true)
                {
                    (IPCProxy.IPCProxyInstance(e)).SetPostUpgradeCommand("create", "/create" + siteDatabaseId);
                }
                else
                {
                    (IPCProxy.IPCProxyInstance(e)).ReceiveArguments("/create" + siteDatabaseId);
                }
            }
            else
            {
                // For example, url "x" gives "/finCreate$$x". The finCreate path also runs when
                // the id is "0", even for a URL with a single site.
                if (bWantsToUpgrade == true)
                {
                    (IPCProxy.IPCProxyInstance(e)).SetPostUpgradeCommand("finCreate", "/finCreate" + "$$" + url);
                }
                else
                {
                    (IPCProxy.IPCProxyInstance(e)).ReceiveArguments("/finCreate" + "$$" + url);
                }
            }
        }
        /// <summary>
        /// A null document makes the call do nothing. Otherwise the document is wrapped and handed
        /// to CreditCardCheck together with the glue's IPC proxy.
        /// </summary>
        internal static unsafe void PromptCreditCardFill(FireFoxGlue* e, nsIDOMHTMLDocument* domHTMLDocument)
        {
            if (domHTMLDocument != null)
            {
                FireFoxHTMLDocument firefoxhtmldocument = new FireFoxHTMLDocument(domHTMLDocument);
                CreditCardCheck.PromptAndFillSelection(IPCProxy.IPCProxyInstance(e), firefoxhtmldocument, null, false);
            }
        }
        /// <summary>
        /// Ignores url and domWindow and always returns 0.
        /// </summary>
        internal static unsafe uint ReturnZeroForWindow(FireFoxGlue* e, sbyte* url, nsIDOMWindow* domWindow)
        {
            return 0u;
        }
        internal static unsafe void ShowErrorMessage(FireFoxGlue* e, string msg, uint result)
        {
            // Formats result as uppercase hex. For example, "Load failed" with result 2147500037
            // shows "Load failed. Error Code = 80004005".
            System.Windows.MessageBox.Show(string.Format("{0}. Error Code = {1:X}", msg, result), "IDVault Error");
        }

        /// <summary>
        /// Sets up an empty inline string first: capacity 15, size 0 and a terminating zero in the
        /// first byte. This way AssignString sees a small buffer and does not free whatever was in
        /// the pointer word.
        /// </summary>
        [SpecialName]
        internal static unsafe StringBuffer* InitStringBuffer(StringBuffer* e, StringBuffer* _Right)
        {
            *((int*)((byte*)e + 20)) = ((int)15);
            *((int*)((byte*)e + 16)) = 0;
            *((sbyte*)e) = ((sbyte)0);
            // Passing uint.MaxValue as the count copies the whole of _Right from offset 0.
            AssignSubstring(e, _Right, 0u, uint.MaxValue);
            return e;
        }
        /// <summary>
        /// Assigns _Count characters of _Right from _Roff on, or all that remain when fewer do.
        /// </summary>
        internal static unsafe StringBuffer* AssignSubstring(StringBuffer* e, StringBuffer* _Right, uint _Roff, uint _Count)
        {
            // The size word of _Right is at offset 16. _Roff may equal the size, which gives an
            // empty result, but anything larger throws.
            uint _Size = (uint)*((int*)((byte*)_Right + 16));
            if (_Size < _Roff)
            {
                throw new ArgumentOutOfRangeException("_Roff", "invalid string position");
            }
            // Clamps the count to what remains. For example, with size 10, _Roff 4 and _Count 100,
            // the result is 6 characters.
            uint _Num = _Size - _Roff;
            if (_Count < _Num)
            {
                _Num = _Count;
            }
            return AssignString(e, GetStringData(_Right) + _Roff, _Num);
        }
        /// <summary>
        /// Assigns _Count characters from _Ptr, which may point into this string. A capacity
        /// below _Count gets a new buffer, and the old one is freed after the copy.
        /// </summary>
        internal static unsafe StringBuffer* AssignString(StringBuffer* e, sbyte* _Ptr, uint _Count)
        {
            // The capacity word is at offset 20. A new buffer is needed only when _Count is larger
            // than it.
            uint _Res = (uint)*((int*)((byte*)e + 20));
            if (_Res < _Count)
            {
                // Setting the low four bits rounds the capacity up; for example, 20 becomes 31.
                // One more byte is allocated for the terminating zero.
                uint _Newres = _Count | 15u;
                sbyte* _Newptr = (sbyte*)Allocate(_Newres + 1u);
                memmove((void*)_Newptr, (void*)_Ptr, _Count);
                // A capacity of 16 or more means the old text is on the heap and must be freed. A
                // smaller capacity means it is in the inline buffer, which must not be deleted.
                if (16u <= _Res)
                {
                    delete((void*)*(int*)(e));
                }
                *((int*)e) = ((int)_Newptr);
                *((int*)((byte*)e + 20)) = ((int)_Newres);
            }
            else
            {
                // Copies in place with memmove, so a source that overlaps this string's own data
                // is handled correctly.
                memmove((void*)GetStringData(e), (void*)_Ptr, _Count);
            }
            *((int*)((byte*)e + 16)) = ((int)_Count);
            // Writes the terminator after the size is updated, so GetStringData already points at
            // the buffer chosen above.
            GetStringData(e)[_Count] = 0;
            return e;
        }
        /// <summary>
        /// The characters sit in the 16-byte buffer while the capacity is below 16, and behind
        /// the pointer at offset 0 after that.
        /// </summary>
        internal static unsafe sbyte* GetStringData(StringBuffer* e) { return (*((int*)((byte*)e + 20)) < 16) ? (sbyte*)e : (sbyte*)*(int*)(e); }
        /// <summary>
        /// Passes rhs to AssignComPtr to store it in the holder.
        /// </summary>
        internal static unsafe EventTargetHolder* InitEventTargetHolder(EventTargetHolder* e, nsIDOMEventTarget* rhs) { AssignComPtr((nsCOMPtr_base*)e, (nsISupports*)rhs); return e; }
    }
