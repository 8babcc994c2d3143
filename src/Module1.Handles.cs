/*
 * Bridges managed objects and raw native memory for a browser-integration layer. It keeps
 * GCHandles for dictionaries, stream writers, strings, browsers, utilities, windows, HTML elements
 * and authentication objects in 4-byte native fields. It runs a growable array of event-listener
 * pointers laid out as three addresses: first, last and end-of-storage at byte offsets 0, 4 and 8.
 * It also reads, clears and releases interface pointers kept in single-field wrappers. A handle
 * field goes through AllocEmpty (or Alloc), then any number of Set and Get calls, then Free, which
 * zeroes it. PushBackListener grows the array through ReserveListeners, which sizes the new buffer
 * with GetGrowthCapacity, copies with CopyListenerRange and frees the old buffer with
 * ReleaseVector.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using IMellaTorHTMLElement = MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML.IMellaTorHTMLElement;
using Utilitites = MellaTor.IdVaultCore.Browser.Utilitites;

internal partial class Module1
{
	/// <summary>
	/// Replaces the target of the GCHandle already stored in the first 4 bytes of self, so
	/// AllocEmptyDictionaryHandle must have run on self first. No new handle is allocated, and the
	/// previous dictionary stops being kept alive by this handle. Returns self so calls can be
	/// chained.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe DictionaryHandle *SetDictionaryHandle(DictionaryHandle *self, Dictionary<long, IMellaTorHTMLElement> value)
	{
		// The field holds the handle's IntPtr as an int; new IntPtr widens it back to the value
		// GCHandle.FromIntPtr expects.
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	/// <summary>
	/// Returns the current target cast to the dictionary type. A handle still empty from its
	/// allocation yields null, and a target of another type makes the cast throw
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Dictionary<long, IMellaTorHTMLElement> GetDictionaryHandle(DictionaryHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (Dictionary<long, IMellaTorHTMLElement>)handle.Target;
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and writes its IntPtr into the first 4 bytes of
	/// self, overwriting whatever the field held. A GCHandle lives until freed, so this must be
	/// matched by FreeWriterHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe WriterHandle *AllocEmptyWriterHandle(WriterHandle *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the handle and then zeroes the field. The zeroed field refers to no handle, so Get,
	/// Set or another Free on it needs a fresh AllocEmptyWriterHandle first.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeWriterHandle(WriterHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	/// <summary>
	/// Swaps the target of the existing handle to value; the handle must already be allocated, and
	/// passing null returns it to the empty state.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe WriterHandle *SetWriterHandle(WriterHandle *self, StreamWriter value)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	/// <summary>
	/// Returns the writer currently targeted, or null while the handle is still empty.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe StreamWriter GetWriterHandle(WriterHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (StreamWriter)handle.Target;
	}

	/// <summary>
	/// Reads the field the same way as GetWriterHandle and returns the same target.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe StreamWriter ReadWriterHandle(WriterHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (StreamWriter)handle.Target;
	}

	/// <summary>
	/// Same allocation as AllocEmptyWriterHandle, for a handle that will later target a string.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe StringHandle *AllocEmptyStringHandle(StringHandle *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Allocates the handle with value already as its target, doing in one step what
	/// AllocEmptyStringHandle followed by SetStringHandle does. A null value leaves the same state
	/// as the empty allocation. It still needs FreeStringHandle later.
	/// </summary>
	internal static unsafe StringHandle *AllocStringHandle(StringHandle *self, string value)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(value));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the string handle and zeroes the field, as FreeWriterHandle does for writers.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeStringHandle(StringHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	/// <summary>
	/// Retargets the already allocated handle at value without allocating a new one.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe StringHandle *SetStringHandle(StringHandle *self, string value)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	/// <summary>
	/// Points self's existing handle at the string held by source. Both fields need allocated
	/// handles. Source is read before self is touched, so passing the same field twice works. The
	/// string is shared by reference, which is harmless because strings cannot be changed.
	/// </summary>
	internal static unsafe StringHandle *CopyStringHandle(StringHandle *self, StringHandle *source)
	{
		string text = GetStringHandle(source);
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = text;
		return self;
	}

	/// <summary>
	/// Returns the string targeted by the handle, or null while it is empty.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe string GetStringHandle(StringHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (string)handle.Target;
	}

	/// <summary>
	/// Same read as GetStringHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe string ReadStringHandle(StringHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (string)handle.Target;
	}

	/// <summary>
	/// Zeroes first, last and end-of-storage, giving an empty vector with no buffer. Any buffer the
	/// fields pointed to is not deleted here, so use it only on fresh memory or after FreeVector.
	/// </summary>
	internal static unsafe std.ListenerVector *ResetVectorPointers(std.ListenerVector *self)
	{
		*(int *)self = 0;
		*(int *)((byte *)self + 4) = 0;
		*(int *)((byte *)self + 8) = 0;
		return self;
	}

	internal static unsafe void FreeVector(std.ListenerVector *self)
	{
		// A zero first address means no buffer was ever allocated, so there is nothing to delete.
		if (*(int *)self != 0)
		{
			OrphanAllIterators((std._Container_base0 *)self);
			delete((void *)*(int *)self);
		}
		*(int *)self = 0;
		*(int *)((byte *)self + 4) = 0;
		*(int *)((byte *)self + 8) = 0;
	}

	/// <summary>
	/// Element count is (last − first) / 4, each slot being one 4-byte pointer. For example, first
	/// 0x1000 and last 0x100C span 12 bytes, so 3 listeners.
	/// </summary>
	internal static unsafe uint GetVectorSize(std.ListenerVector *self)
	{
		return (uint)(*(int *)((byte *)self + 4) - *(int *)self) >> 2;
	}

	/// <summary>
	/// Returns first + _Pos × 4 with no bounds check. On a buffer at 0x1000, _Pos 2 gives 0x1008
	/// whether or not that slot is in use.
	/// </summary>
	internal static unsafe IDOMEventListener **GetVectorItemAt(std.ListenerVector *self, uint _Pos)
	{
		return (IDOMEventListener **)(_Pos * 4U + *(int *)self);
	}

	/// <summary>
	/// Appends the listener pointer stored at _Val, growing the buffer when last has reached
	/// end-of-storage. There are two paths because _Val may address a slot inside this vector's own
	/// buffer, which growth would move.
	/// </summary>
	internal static unsafe void PushBackListener(std.ListenerVector *self, IDOMEventListener **_Val)
	{
		uint last = (uint)*(int *)((byte *)self + 4);
		// _Val lies in [first, last) only when it addresses an existing element of this vector;
		// addresses are compared as unsigned values.
		if ((uint)_Val < last && (uint)*(int *)self <= (uint)_Val)
		{
			// The index is taken before growing because ReserveListeners may move the buffer and leave
			// _Val dangling. The source is rebuilt from the index after growth.
			int index = (int)_Val - *(int *)self >> 2;
			// The buffer is full when last equals end-of-storage, so exactly one more slot is
			// requested.
			if (last == (uint)*(int *)((byte *)self + 8))
			{
				ReserveListeners(self, 1U);
			}
			IDOMEventListener **source = (IDOMEventListener **)(index * 4 + *(int *)self);
			// Last is read again here because ReserveListeners may have replaced all three fields.
			void *dest = (void *)*(int *)((byte *)self + 4);
			IDOMEventListener **destListener = (IDOMEventListener **)dest;
			IDOMEventListener **placed = destListener;
			bool constructed = false;
			try
			{
				// A null slot address counts as constructed and nothing is written. Last still
				// advances by one slot below.
				if (dest == null)
				{
					constructed = true;
				}
				else
				{
					*(int *)dest = *(int *)source;
					constructed = true;
				}
			}
			finally
			{
				// Constructed stays false only if writing the slot threw. In that case the slot
				// memory goes to delete, and the exception then continues.
				if (!constructed)
				{
					delete(placed, dest);
				}
			}
			*(int *)((byte *)self + 4) += 4;
		}
		else
		{
			// _Val is outside the buffer here, so growth cannot move it and it is read directly
			// after ReserveListeners.
			if (last == (uint)*(int *)((byte *)self + 8))
			{
				ReserveListeners(self, 1U);
			}
			void *dest = (void *)*(int *)((byte *)self + 4);
			IDOMEventListener **destListener = (IDOMEventListener **)dest;
			bool constructed = false;
			try
			{
				if (dest == null)
				{
					constructed = true;
				}
				else
				{
					*(int *)dest = *(int *)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(destListener, dest);
				}
			}
			*(int *)((byte *)self + 4) += 4;
		}
	}

	/// <summary>
	/// Same handle pattern as the writer handle, here holding a FireFoxBrowser once
	/// SetBrowserHandle runs.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe BrowserHandle *AllocEmptyBrowserHandle(BrowserHandle *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the browser handle and zeroes the field; a later use needs AllocEmptyBrowserHandle
	/// again.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeBrowserHandle(BrowserHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	/// <summary>
	/// Retargets the existing handle at value; self must hold an allocated handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe BrowserHandle *SetBrowserHandle(BrowserHandle *self, FireFoxBrowser value)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	/// <summary>
	/// Returns the browser target, or null while the handle is still empty.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe FireFoxBrowser GetBrowserHandle(BrowserHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (FireFoxBrowser)handle.Target;
	}

	/// <summary>
	/// Same read as GetBrowserHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe FireFoxBrowser ReadBrowserHandle(BrowserHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (FireFoxBrowser)handle.Target;
	}

	/// <summary>
	/// Allocates the empty handle that SetUtilitiesHandle later targets; FreeUtilitiesHandle
	/// releases it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe UtilitiesHandle *AllocEmptyUtilitiesHandle(UtilitiesHandle *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeUtilitiesHandle(UtilitiesHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	/// <summary>
	/// Swaps the target to value without reallocating the handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe UtilitiesHandle *SetUtilitiesHandle(UtilitiesHandle *self, Utilitites value)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Utilitites GetUtilitiesHandle(UtilitiesHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (Utilitites)handle.Target;
	}

	/// <summary>
	/// Same handle pattern, here for an IWin32Window target.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe WindowHandle *AllocEmptyWindowHandle(WindowHandle *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeWindowHandle(WindowHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	/// <summary>
	/// Retargets the window handle; AllocEmptyWindowHandle must have run on self first.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe WindowHandle *SetWindowHandle(WindowHandle *self, System.Windows.Forms.IWin32Window value)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe System.Windows.Forms.IWin32Window GetWindowHandle(WindowHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (System.Windows.Forms.IWin32Window)handle.Target;
	}

	/// <summary>
	/// Same read as GetWindowHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe System.Windows.Forms.IWin32Window ReadWindowHandle(WindowHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (System.Windows.Forms.IWin32Window)handle.Target;
	}

	/// <summary>
	/// Same handle pattern, for an HTML element target.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ElementHandle *AllocEmptyElementHandle(ElementHandle *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeElementHandle(ElementHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	/// <summary>
	/// Also reached through SetGlueElementHandle, which passes the handle embedded in a
	/// FireFoxGlue.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ElementHandle *SetElementHandle(ElementHandle *self, IMellaTorHTMLElement value)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe IMellaTorHTMLElement GetElementHandle(ElementHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (IMellaTorHTMLElement)handle.Target;
	}

	/// <summary>
	/// The field type is GlueCounter, but the layout is the same: a GCHandle IntPtr in the first 4
	/// bytes, targeting an IPCAuthentication once SetAuthHandle runs.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe GlueCounter *AllocEmptyAuthHandle(GlueCounter *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the authentication handle and zeroes the field.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeAuthHandle(GlueCounter *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe GlueCounter *SetAuthHandle(GlueCounter *self, IPCAuthentication value)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Target = value;
		return self;
	}

	/// <summary>
	/// Returns the IPCAuthentication target, or null while the handle is empty.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe IPCAuthentication GetAuthHandle(GlueCounter *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (IPCAuthentication)handle.Target;
	}

	/// <summary>
	/// Same read as GetAuthHandle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe IPCAuthentication ReadAuthHandle(GlueCounter *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		return (IPCAuthentication)handle.Target;
	}

	/// <summary>
	/// Returns the interface pointer stored in the wrapper's first field unchanged; no reference
	/// count is touched here.
	/// </summary>
	internal static unsafe nsIDOMHTMLDocument *GetDocumentPointer(HTMLDocumentPointer *self)
	{
		return (nsIDOMHTMLDocument *)*(int *)self;
	}

	/// <summary>
	/// Writes first into the iterator. For an empty vector this equals the value
	/// CopyVectorLastPointer gives, so a loop between them runs zero times.
	/// </summary>
	internal static unsafe std.ListenerPointerIterator *CopyVectorFirstPointer(std.ListenerVector *self, std.ListenerPointerIterator *result)
	{
		*(int *)result = *(int *)self;
		return result;
	}

	/// <summary>
	/// Writes last, one past the final element, into the iterator.
	/// </summary>
	internal static unsafe std.ListenerPointerIterator *CopyVectorLastPointer(std.ListenerVector *self, std.ListenerPointerIterator *result)
	{
		*(int *)result = *(int *)((byte *)self + 4);
		return result;
	}

	/// <summary>
	/// True when first ≤ _Ptr &lt; last, the same range test PushBackListener makes inline.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsVectorPointerInRange(std.ListenerVector *self, IDOMEventListener **_Ptr)
	{
		return (uint)_Ptr < (uint)*(int *)((byte *)self + 4) && (uint)*(int *)self <= (uint)_Ptr;
	}

	/// <summary>
	/// Same steps as FreeVector. ReserveListeners relies on it deleting the old buffer and zeroing
	/// all three fields before the new addresses are written.
	/// </summary>
	internal static unsafe void ReleaseVector(std.ListenerVector *self)
	{
		if (*(int *)self != 0)
		{
			// The first field is passed as the container base, so that base sits at offset 0 of
			// the vector.
			OrphanAllIterators((std._Container_base0 *)self);
			delete((void *)*(int *)self);
		}
		*(int *)self = 0;
		*(int *)((byte *)self + 4) = 0;
		*(int *)((byte *)self + 8) = 0;
	}

	/// <summary>
	/// Has no body; calling it leaves the range and the vector unchanged.
	/// </summary>
	internal static unsafe void ClearVectorRange(std.ListenerVector *self, IDOMEventListener **first, IDOMEventListener **last)
	{
	}

	/// <summary>
	/// Zeroes the three vector fields; _Al is not read.
	/// </summary>
	internal static unsafe std.ListenerVectorBase *InitVectorWithAllocator(std.ListenerVectorBase *self, std.PointerSwapper *_Al)
	{
		*(int *)self = 0;
		*(int *)((byte *)self + 4) = 0;
		*(int *)((byte *)self + 8) = 0;
		return self;
	}

	/// <summary>
	/// Has no body; the vector base is left as it is.
	/// </summary>
	internal static unsafe void ResetVectorBase(std.ListenerVectorBase *self)
	{
	}

	/// <summary>
	/// Returns self unchanged; no allocator state is read.
	/// </summary>
	internal static unsafe std.PointerSwapper *GetAllocator(std.PointerSwapper *self)
	{
		return self;
	}

	/// <summary>
	/// Returns self; other is not read, so the assignment copies no state.
	/// </summary>
	[SpecialName]
	internal static unsafe std.PointerSwapper *AssignAllocator(std.PointerSwapper *self, std.PointerSwapper *other)
	{
		return self;
	}

	/// <summary>
	/// Same read as GetDocumentPointer.
	/// </summary>
	internal static unsafe nsIDOMHTMLDocument *ReadDocumentPointer(HTMLDocumentPointer *self)
	{
		return (nsIDOMHTMLDocument *)*(int *)self;
	}

	/// <summary>
	/// Returns capacity in slots, (end-of-storage − first) / 4. ReserveListeners compares against
	/// it to decide whether growth is needed. For example, a 32-byte buffer gives 8.
	/// </summary>
	internal static unsafe uint GetVectorCount(std.ListenerVector *self)
	{
		return (uint)(*(int *)((byte *)self + 8) - *(int *)self) >> 2;
	}

	/// <summary>
	/// Fixed at 1073741823 slots, so a slot count times 4 still fits in a uint: 1073741823 × 4 =
	/// 4294967292.
	/// </summary>
	internal static unsafe uint GetVectorMaxSize(std.ListenerVector *self)
	{
		return 1073741823U;
	}

	/// <summary>
	/// Has no body; no check is made on the range.
	/// </summary>
	internal static unsafe void ValidateVectorRange(std.ListenerVector *self, IDOMEventListener **_First, IDOMEventListener **_Last)
	{
	}

	/// <summary>
	/// New capacity is the old one plus half, but never less than _Count. For example, capacity 4
	/// gives half 2 and grown 6, so _Count 5 returns 6. An empty vector gives grown 0, so _Count 1
	/// returns 1.
	/// </summary>
	internal static unsafe uint GetGrowthCapacity(std.ListenerVector *self, uint _Count)
	{
		uint capacity = (uint)(*(int *)((byte *)self + 8) - *(int *)self) >> 2;
		uint half = capacity >> 1;
		uint grown;
		// If capacity + half would pass 1073741823, grown is set to 0, so the requested _Count is
		// returned below.
		if (1073741823U - half < capacity)
		{
			grown = 0U;
		}
		else
		{
			grown = half + capacity;
		}
		uint result = grown;
		if (grown < _Count)
		{
			result = _Count;
		}
		return result;
	}

	/// <summary>
	/// Makes room for _Count more listeners. When they do not fit, a buffer of GetGrowthCapacity
	/// slots takes the listeners and the old buffer is freed.
	/// </summary>
	internal static unsafe void ReserveListeners(std.ListenerVector *self, uint _Count)
	{
		uint size = GetVectorSize(self);
		// Throws when size + _Count would exceed the maximum. For example, size 10 with _Count
		// 1073741820 gives 1073741823 − 1073741820 = 3, which is less than 10.
		if (GetVectorMaxSize(self) - _Count < size)
		{
			throw new InvalidOperationException("vector<T> too long");
		}
		// There is enough spare capacity, so nothing moves and pointers into the buffer stay
		// valid.
		if (size + _Count <= GetVectorCount(self))
		{
			return;
		}
		// The requested total is size + _Count, so the growth rule sees the full need.
		uint capacity = GetGrowthCapacity(self, size + _Count);
		IDOMEventListener **buffer = AllocateListeners((std.PointerSwapper *)self, capacity);
		// The copy must come before ReleaseVector, which deletes the old buffer. Size was captured
		// before the release zeroed the fields, and it sets the new last address.
		CopyListenerRange((IDOMEventListener **)*(int *)self, (IDOMEventListener **)*(int *)((byte *)self + 4), buffer);
		ReleaseVector(self);
		*(int *)self = (int)buffer;
		*(int *)((byte *)self + 4) = (int)buffer + (int)(size * 4U);
		*(int *)((byte *)self + 8) = (int)buffer + (int)(capacity * 4U);
	}

	/// <summary>
	/// Allocates _Count 4-byte listener slots; the second argument only names the element type.
	/// </summary>
	internal static unsafe IDOMEventListener **AllocateListenerArray(uint _Count, IDOMEventListener **unused)
	{
		// Checking the count first keeps _Count × 4 below 2^32, so the byte size passed to
		// Allocate cannot wrap.
		if (GetMaxAllocatorSize(null) < _Count)
		{
			throw new OutOfMemoryException();
		}
		return (IDOMEventListener **)Allocate(_Count * 4U);
	}

	/// <summary>
	/// Only the address goes to delete; count is not read.
	/// </summary>
	internal static unsafe void DeallocateListeners(std.PointerSwapper *self, IDOMEventListener **_Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Stores only the element address; the container pointer is not recorded.
	/// </summary>
	internal static unsafe std.ListenerPointerIterator *InitPointerIterator(std.ListenerPointerIterator *self, IDOMEventListener **_Parg, std._Container_base0 *_Pvector)
	{
		*(int *)self = (int)_Parg;
		return self;
	}

	/// <summary>
	/// Compares the stored element addresses of the two iterators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(std.ListenerIterator *self, std.ListenerIterator *_Right)
	{
		return *(int *)self != *(int *)_Right;
	}

	/// <summary>
	/// Self is not read; the allocation goes through AllocateListenerArray and its size check.
	/// </summary>
	internal static unsafe IDOMEventListener **AllocateListeners(std.PointerSwapper *self, uint _Count)
	{
		return AllocateListenerArray(_Count, null);
	}

	/// <summary>
	/// Same limit as GetVectorMaxSize, which keeps both checks consistent.
	/// </summary>
	internal static unsafe uint GetMaxAllocatorSize(std.PointerSwapper *self)
	{
		return 1073741823U;
	}

	/// <summary>
	/// Stores only _Parg; _Pvector is not recorded.
	/// </summary>
	internal static unsafe std.ListenerIterator *InitListIterator(std.ListenerIterator *self, IDOMEventListener **_Parg, std._Container_base0 *_Pvector)
	{
		*(int *)self = (int)_Parg;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorEqual(std.ListenerIterator *self, std.ListenerIterator *_Right)
	{
		// Iterators are equal exactly when they hold the same address.
		return *(int *)self == *(int *)_Right;
	}

	/// <summary>
	/// Has no body; the pair is not checked.
	/// </summary>
	internal static unsafe void ValidateIteratorPair(std.ListenerIterator *self, std.ListenerIterator *other)
	{
	}

	/// <summary>
	/// Compares the value in lhs's first field with the address rhs itself, not with anything
	/// stored at rhs.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRawPointerNotEqual(GuardToken *lhs, NSCAP_Zero *rhs)
	{
		return *(int *)lhs != (int)rhs;
	}

	/// <summary>
	/// Same comparison as IsRawPointerNotEqual, for a DocumentHandle.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSmartPointerNotEqual(DocumentHandle *lhs, NSCAP_Zero *rhs)
	{
		return *(int *)lhs != (int)rhs;
	}

	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	internal static unsafe IDOMEventListener **ReturnListenerPointer(IDOMEventListener **_Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies the pointer at _Src into the slot at _Pdest. A null _Pdest writes nothing, and if the
	/// write throws, the slot memory goes to delete. _Alval is not read.
	/// </summary>
	internal static unsafe void CopyListenerToDestination(std.PointerSwapper *_Alval, IDOMEventListener **_Pdest, IDOMEventListener **_Src)
	{
		IDOMEventListener **placed = _Pdest;
		bool constructed = false;
		try
		{
			if (_Pdest == null)
			{
				constructed = true;
			}
			else
			{
				*(int *)_Pdest = *(int *)_Src;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(placed, _Pdest);
			}
		}
	}

	/// <summary>
	/// Same slot write as CopyListenerToDestination.
	/// </summary>
	internal static unsafe void AssignListenerAtDestination(std.PointerSwapper *_Alval, IDOMEventListener **_Pdest, IDOMEventListener **_Src)
	{
		void *memory = _Pdest;
		IDOMEventListener **placed = _Pdest;
		bool constructed = false;
		try
		{
			if (_Pdest == null)
			{
				constructed = true;
			}
			else
			{
				*(int *)_Pdest = *(int *)_Src;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(placed, memory);
			}
		}
	}

	/// <summary>
	/// Moves the whole pointer range with memmove, which allows source and destination to overlap,
	/// and returns the address just past the last copied slot. For example, 3 listeners give
	/// byteCount 12 and a result of _Dest + 12. An empty range copies nothing and returns _Dest.
	/// </summary>
	internal static unsafe IDOMEventListener **CopyListenerRange(IDOMEventListener **_First, IDOMEventListener **_Last, IDOMEventListener **_Dest)
	{
		// The byte span is shifted down and back up, so it is rounded down to whole 4-byte slots.
		uint byteCount = (uint)(((int)_Last - (int)_First >> 2) * 4);
		memmove(_Dest, _First, byteCount);
		return (IDOMEventListener **)(byteCount + (uint)_Dest);
	}

	/// <summary>
	/// Same copy as CopyListenerRange, returning the end address from memmove's result; self is not
	/// read.
	/// </summary>
	internal static unsafe IDOMEventListener **CopyListenerRangeToPointer(std.ListenerVector *self, IDOMEventListener **_First, IDOMEventListener **_Last, IDOMEventListener **_Ptr)
	{
		uint byteCount = (uint)(((int)_Last - (int)_First >> 2) * 4);
		return (IDOMEventListener **)((byte *)memmove(_Ptr, _First, byteCount) + byteCount);
	}

	/// <summary>
	/// Has no body; the listener pointers in the range are left untouched.
	/// </summary>
	internal static unsafe void DestroyListenerRange(IDOMEventListener **_First, IDOMEventListener **_Last, std.PointerSwapper *_Al)
	{
	}

	/// <summary>
	/// Same slot write as CopyListenerToDestination; self is not read.
	/// </summary>
	internal static unsafe void AssignListenerAt(std.PointerSwapper *self, IDOMEventListener **_Ptr, IDOMEventListener **_Val)
	{
		IDOMEventListener **placed = _Ptr;
		void *memory = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
			}
			else
			{
				*(int *)_Ptr = *(int *)_Val;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(placed, memory);
			}
		}
	}

	/// <summary>
	/// Returns the stored frame-element pointer without changing any reference count.
	/// </summary>
	internal static unsafe nsIDOMHTMLFrameElement *GetFrameElement(ComPointerWrapper *self)
	{
		return (nsIDOMHTMLFrameElement *)*(int *)self;
	}

	/// <summary>
	/// Returns the stored iframe-element pointer as is.
	/// </summary>
	internal static unsafe nsIDOMHTMLIFrameElement *GetIFrameElement(CompPtrWrapper *self)
	{
		return (nsIDOMHTMLIFrameElement *)*(int *)self;
	}

	/// <summary>
	/// Same read as GetFrameElement.
	/// </summary>
	internal static unsafe nsIDOMHTMLFrameElement *ReadFrameElement(ComPointerWrapper *self)
	{
		return (nsIDOMHTMLFrameElement *)*(int *)self;
	}

	/// <summary>
	/// Same read as GetIFrameElement.
	/// </summary>
	internal static unsafe nsIDOMHTMLIFrameElement *ReadIFrameElement(CompPtrWrapper *self)
	{
		return (nsIDOMHTMLIFrameElement *)*(int *)self;
	}

	/// <summary>
	/// Stores the address of the wrapper aSmartPtr, not the interface pointer inside it, so the
	/// wrapper must stay at that address while self is used.
	/// </summary>
	internal static unsafe HTMLDocumentHandle *SetDocumentHandle(HTMLDocumentHandle *self, HTMLDocumentPointer *aSmartPtr)
	{
		*(int *)self = (int)aSmartPtr;
		return self;
	}

	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	internal static unsafe IDOMEventListener **ForwardListenerPointer(IDOMEventListener **_Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same slot write as CopyListenerToDestination.
	/// </summary>
	internal static unsafe void AssignListenerPointer(std.PointerSwapper *self, IDOMEventListener **_Ptr, IDOMEventListener **_Val)
	{
		IDOMEventListener **placed = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
			}
			else
			{
				*(int *)_Ptr = *(int *)_Val;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(placed, _Ptr);
			}
		}
	}

	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	internal static unsafe IDOMEventListener **ReturnListenerArg(IDOMEventListener **_Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns a default tag; first and last are not read.
	/// </summary>
	internal static unsafe std._Scalar_ptr_iterator_tag CreateScalarIteratorTag(IDOMEventListener **first, IDOMEventListener **last)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same copy as CopyListenerRange; the tag is not read.
	/// </summary>
	internal static unsafe IDOMEventListener **CopyListenerRangeTagged(IDOMEventListener **_First, IDOMEventListener **_Last, IDOMEventListener **_Dest, std._Scalar_ptr_iterator_tag tag)
	{
		uint byteCount = (uint)(((int)_Last - (int)_First >> 2) * 4);
		memmove(_Dest, _First, byteCount);
		return (IDOMEventListener **)(byteCount + (uint)_Dest);
	}

	/// <summary>
	/// Same copy as CopyListenerRange; _Al is not read.
	/// </summary>
	internal static unsafe IDOMEventListener **CopyListenerRangeAndEnd(IDOMEventListener **_First, IDOMEventListener **_Last, IDOMEventListener **_Dest, std.PointerSwapper *_Al)
	{
		uint byteCount = (uint)(((int)_Last - (int)_First >> 2) * 4);
		return (IDOMEventListener **)((byte *)memmove(_Dest, _First, byteCount) + byteCount);
	}

	/// <summary>
	/// Has no body; nothing in the range is changed.
	/// </summary>
	internal static unsafe void DestroyListenerRangeTagged(IDOMEventListener **_First, IDOMEventListener **_Last, std.PointerSwapper *_Al, std._Scalar_ptr_iterator_tag tag)
	{
	}

	/// <summary>
	/// Same slot write as CopyListenerToDestination, with no allocator argument.
	/// </summary>
	internal static unsafe void AssignListenerPointerSimple(IDOMEventListener **_Ptr, IDOMEventListener **_Val)
	{
		IDOMEventListener **placed = _Ptr;
		void *memory = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr == null)
			{
				constructed = true;
			}
			else
			{
				*(int *)_Ptr = *(int *)_Val;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(placed, memory);
			}
		}
	}

	/// <summary>
	/// Same as SetDocumentHandle: it stores the wrapper's address.
	/// </summary>
	internal static unsafe HTMLDocumentHandle *SetSmartDocumentHandle(HTMLDocumentHandle *self, HTMLDocumentPointer *aSmartPtr)
	{
		*(int *)self = (int)aSmartPtr;
		return self;
	}

	/// <summary>
	/// Returns null whatever listener is passed.
	/// </summary>
	internal static unsafe IDOMEventListener **GetNullListenerPointer(IDOMEventListener **listener)
	{
		return null;
	}

	/// <summary>
	/// Same copy as CopyListenerRange; the allocator, unused and tag arguments are not read.
	/// </summary>
	internal static unsafe IDOMEventListener **CopyListenerRangeWithEnd(IDOMEventListener **_First, IDOMEventListener **_Last, IDOMEventListener **_Dest, std.PointerSwapper *allocator, IDOMEventListener **unused, std._Scalar_ptr_iterator_tag tag)
	{
		uint byteCount = (uint)(((int)_Last - (int)_First >> 2) * 4);
		return (IDOMEventListener **)((byte *)memmove(_Dest, _First, byteCount) + byteCount);
	}

	/// <summary>
	/// Hands the wrapper to ReleaseComPtr, reinterpreted as an nsCOMPtr_base at the same address.
	/// </summary>
	internal static unsafe void ReleaseInputElement(InputElementPointer *self)
	{
		ReleaseComPtr((nsCOMPtr_base *)self);
	}

	/// <summary>
	/// Same release path as ReleaseInputElement.
	/// </summary>
	internal static unsafe void ReleaseInlineStyleElement(InlineStylePointer *self)
	{
		ReleaseComPtr((nsCOMPtr_base *)self);
	}

	/// <summary>
	/// Same release path as ReleaseInputElement.
	/// </summary>
	internal static unsafe void ReleaseStyleDeclaration(StyleDeclarationPointer *self)
	{
		ReleaseComPtr((nsCOMPtr_base *)self);
	}

	/// <summary>
	/// Returns the stored input-element pointer as is.
	/// </summary>
	internal static unsafe nsIDOMHTMLInputElement *GetInputElement(InputElementPointer *self)
	{
		return (nsIDOMHTMLInputElement *)*(int *)self;
	}

	internal static unsafe nsIDOMHTMLInputElement *ReadInputElement(InputElementPointer *self)
	{
		return (nsIDOMHTMLInputElement *)*(int *)self;
	}

	/// <summary>
	/// Returns the stored location pointer as is.
	/// </summary>
	internal static unsafe nsIDOMLocation *GetLocation(LocationHandle *self)
	{
		return (nsIDOMLocation *)*(int *)self;
	}

	internal static unsafe nsIDOMElementCSSInlineStyle *GetInlineStyleElement(InlineStylePointer *self)
	{
		return (nsIDOMElementCSSInlineStyle *)*(int *)self;
	}

	internal static unsafe nsIDOMElementCSSInlineStyle *ReadInlineStyleElement(InlineStylePointer *self)
	{
		return (nsIDOMElementCSSInlineStyle *)*(int *)self;
	}

	/// <summary>
	/// Clears the stored pointer without calling ReleaseComPtr, so any interface it held is not
	/// released here.
	/// </summary>
	internal static unsafe StyleDeclarationPointer *ResetStyleDeclaration(StyleDeclarationPointer *self)
	{
		*(int *)self = 0;
		return self;
	}

	internal static unsafe nsIDOMCSSStyleDeclaration *GetStyleDeclaration(StyleDeclarationPointer *self)
	{
		return (nsIDOMCSSStyleDeclaration *)*(int *)self;
	}

	internal static unsafe nsIDOMHTMLInputElement *PeekInputElement(InputElementPointer *self)
	{
		return (nsIDOMHTMLInputElement *)*(int *)self;
	}

	internal static unsafe nsIDOMElementCSSInlineStyle *PeekInlineStyleElement(InlineStylePointer *self)
	{
		return (nsIDOMElementCSSInlineStyle *)*(int *)self;
	}

	internal static unsafe nsIDOMCSSStyleDeclaration *PeekStyleDeclaration(StyleDeclarationPointer *self)
	{
		return (nsIDOMCSSStyleDeclaration *)*(int *)self;
	}

	/// <summary>
	/// Stores the address of aSmartPtr itself, so later reads through self go via the wrapper.
	/// </summary>
	internal static unsafe StyleDeclarationHandle *SetStyleDeclarationHandle(StyleDeclarationHandle *self, StyleDeclarationPointer *aSmartPtr)
	{
		*(int *)self = (int)aSmartPtr;
		return self;
	}

	/// <summary>
	/// Same store as SetStyleDeclarationHandle.
	/// </summary>
	internal static unsafe StyleDeclarationHandle *AssignStyleDeclarationHandle(StyleDeclarationHandle *self, StyleDeclarationPointer *aSmartPtr)
	{
		*(int *)self = (int)aSmartPtr;
		return self;
	}

	/// <summary>
	/// Same release path as ReleaseInputElement.
	/// </summary>
	internal static unsafe void ReleaseSelectElement(SelectElementPointer *self)
	{
		ReleaseComPtr((nsCOMPtr_base *)self);
	}

	internal static unsafe void ReleaseOptionsCollection(OptionsCollectionPointer *self)
	{
		ReleaseComPtr((nsCOMPtr_base *)self);
	}

	internal static unsafe void ReleaseOptionElement(OptionElementPointer *self)
	{
		ReleaseComPtr((nsCOMPtr_base *)self);
	}

	internal static unsafe nsIDOMHTMLSelectElement *GetSelectElement(SelectElementPointer *self)
	{
		return (nsIDOMHTMLSelectElement *)*(int *)self;
	}

	/// <summary>
	/// Clears the pointer without releasing what it held.
	/// </summary>
	internal static unsafe OptionsCollectionPointer *ResetOptionsCollection(OptionsCollectionPointer *self)
	{
		*(int *)self = 0;
		return self;
	}

	internal static unsafe nsIDOMHTMLOptionsCollection *GetOptionsCollection(OptionsCollectionPointer *self)
	{
		return (nsIDOMHTMLOptionsCollection *)*(int *)self;
	}

	internal static unsafe nsIDOMHTMLOptionElement *GetOptionElement(OptionElementPointer *self)
	{
		return (nsIDOMHTMLOptionElement *)*(int *)self;
	}

	internal static unsafe nsIDOMHTMLSelectElement *ReadSelectElement(SelectElementPointer *self)
	{
		return (nsIDOMHTMLSelectElement *)*(int *)self;
	}

	internal static unsafe nsIDOMHTMLOptionsCollection *ReadOptionsCollection(OptionsCollectionPointer *self)
	{
		return (nsIDOMHTMLOptionsCollection *)*(int *)self;
	}

	internal static unsafe nsIDOMHTMLOptionElement *ReadOptionElement(OptionElementPointer *self)
	{
		return (nsIDOMHTMLOptionElement *)*(int *)self;
	}

	/// <summary>
	/// Stores the wrapper's address, as SetStyleDeclarationHandle does.
	/// </summary>
	internal static unsafe OptionsCollectionHandle *SetOptionsCollectionHandle(OptionsCollectionHandle *self, OptionsCollectionPointer *aSmartPtr)
	{
		*(int *)self = (int)aSmartPtr;
		return self;
	}

	internal static unsafe OptionsCollectionHandle *AssignOptionsCollectionHandle(OptionsCollectionHandle *self, OptionsCollectionPointer *aSmartPtr)
	{
		*(int *)self = (int)aSmartPtr;
		return self;
	}

	/// <summary>
	/// The FireFoxGlue holds an ElementHandle at byte offset 88. That handle must already be
	/// allocated there, because SetElementHandle only swaps its target.
	/// </summary>
	internal static unsafe void SetGlueElementHandle(FireFoxGlue *self, IMellaTorHTMLElement element)
	{
		SetElementHandle((ElementHandle *)((byte *)self + 88), element);
	}

	/// <summary>
	/// Adds one to the int counter at byte offset 4 of the listener and returns the new value; for
	/// example, 1 becomes 2.
	/// </summary>
	internal static unsafe uint IncrementListenerRefCount(DOMEventListener *self)
	{
		int *refCount = (int *)((byte *)self + 4);
		int count = *refCount + 1;
		*refCount = count;
		return (uint)*refCount;
	}

	/// <summary>
	/// Returns self unchanged.
	/// </summary>
	internal static unsafe IDOMEventListener *ReturnListenerHandle(IDOMEventListener *self)
	{
		return self;
	}

	/// <summary>
	/// Allocates the handle that SetDictionaryHandle and GetDictionaryHandle expect to find in
	/// self; FreeDictionaryHandle releases it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe DictionaryHandle *AllocEmptyDictionaryHandle(DictionaryHandle *self)
	{
		IntPtr handlePtr = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int *)self = (int)handlePtr.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the dictionary handle and zeroes the field.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeDictionaryHandle(DictionaryHandle *self)
	{
		IntPtr handlePtr = new IntPtr(*(int *)self);
		GCHandle handle = GCHandle.FromIntPtr(handlePtr);
		handle.Free();
		*(int *)self = 0;
	}

	internal static unsafe nsIDOMHTMLElement *GetHTMLElement(HTMLElementPointer *self)
	{
		return (nsIDOMHTMLElement *)*(int *)self;
	}

	/// <summary>
	/// Reads the single byte at offset 15 of the glue; any nonzero value counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsGlueFlagSet(FireFoxGlue *self)
	{
		return *((byte *)self + 15) != 0;
	}

	/// <summary>
	/// Writes value into byte 15 as a one-byte bool, which IsGlueFlagSet then reads back.
	/// </summary>
	internal static unsafe void SetGlueFlag(FireFoxGlue *self, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		*(bool *)((byte *)self + 15) = value;
	}

	/// <summary>
	/// Reads the byte at offset 16, next to the first flag; any nonzero value counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsGlueSecondFlagSet(FireFoxGlue *self)
	{
		return *((byte *)self + 16) != 0;
	}

	/// <summary>
	/// Writes value into byte 16 as a one-byte bool, which IsGlueSecondFlagSet then reads back.
	/// </summary>
	internal static unsafe void SetGlueSecondFlag(FireFoxGlue *self, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		*(bool *)((byte *)self + 16) = value;
	}
}
