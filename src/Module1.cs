using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Paired with EncodePointer. A pointer must be decoded before use, because the encoded form is
	/// not a usable address.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* Ptr);

	/// <summary>
	/// An encoded null is not zero. An empty encoded slot must therefore be compared with this
	/// value rather than with a null pointer.
	/// </summary>
	[DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encoded_null();

	/// <summary>
	/// The ReliabilityContract lets these pointer-encoding calls be made inside constrained
	/// execution regions without corrupting state.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* Ptr);

	/// <summary>
	/// ThisCall: the first argument is the object the call acts on.
	/// </summary>
	[DllImport("MSVCP100.dll", EntryPoint = "??1facet@locale@std@@UAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseLocaleFacet(std.locale.facet* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "??2@YAPAXI@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* Allocate(uint p0);

	[DllImport("MSVCR100.dll", EntryPoint = "__CxxQueryExceptionSize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("MSVCR100.dll", EntryPoint = "__CxxDetectRethrow", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// Has no DllImport; MethodImplOptions.Unmanaged marks the body as native code rather than IL.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseComPtr(nsCOMPtr_base* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("MSVCR100.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "__CxxExceptionFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("MSVCR100.dll", EntryPoint = "??_V@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyObject(void* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_TableDrivenQI(void* p0, QITableEntry* p1, nsID* p2, void** p3);

	[DllImport("MSVCR100.dll", EntryPoint = "memmove", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* memmove(void* p0, void* p1, uint p2);

	[DllImport("MSVCR100.dll", EntryPoint = "?__ExceptionPtrCopy@@YAXPAXPBX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("MSVCR100.dll", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeNarrowString(sbyte* p0);

	[DllImport("xpcom.dll", EntryPoint = "NS_Free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeNarrowStringPointer(sbyte* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "??0exception@std@@QAE@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.exception* CopyException(std.exception* p0, std.exception* p1);

	[DllImport("MSVCR100.dll", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.exception* InitExceptionFromMessage(std.exception* p0, sbyte** p1);

	[DllImport("MSVCR100.dll", EntryPoint = "??1exception@std@@UAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyException(std.exception* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseWeakReference(nsSupportsWeakReference* p0);

	[DllImport("xpcom.dll", EntryPoint = "NS_CStringContainerFinish", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void NS_CStringContainerFinish(nsCStringContainer* p0);

	/// <summary>
	/// Returns an nsresult, with zero meaning success. A container must be finished with
	/// NS_CStringContainerFinish once initialised.
	/// </summary>
	[DllImport("xpcom.dll", EntryPoint = "NS_CStringContainerInit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_CStringContainerInit(nsCStringContainer* p0);

	[DllImport("xpcom.dll", EntryPoint = "NS_CStringContainerInit2", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_CStringContainerInit2(nsCStringContainer* p0, sbyte* p1, uint p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AssignComPtr(nsCOMPtr_base* p0, nsISupports* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void QueryComInterface(nsCOMPtr_base* p0, nsQueryInterface p1, nsID* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void QueryComInterfaceWithError(nsCOMPtr_base* p0, nsQueryInterfaceWithError* p1, nsID* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void GetServiceWithError(nsCOMPtr_base* p0, nsGetServiceByContractIDWithError* p1, nsID* p2);

	[DllImport("xpcom.dll", EntryPoint = "NS_CStringToUTF16", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_CStringToUTF16(nsACString* p0, nsCStringEncoding p1, nsAString* p2);

	/// <summary>
	/// Every container initialised here must be released with NS_StringContainerFinish.
	/// </summary>
	[DllImport("xpcom.dll", EntryPoint = "NS_StringContainerInit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_StringContainerInit(nsStringContainer* p0);

	[DllImport("xpcom.dll", EntryPoint = "NS_StringCopy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_StringCopy(nsAString* p0, nsAString* p1);

	[DllImport("xpcom.dll", EntryPoint = "NS_CStringCopy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_CStringCopy(nsACString* p0, nsACString* p1);

	[DllImport("xpcom.dll", EntryPoint = "NS_StringContainerFinish", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void NS_StringContainerFinish(nsStringContainer* p0);

	/// <summary>
	/// Compares without regard to case and returns zero when the strings match.
	/// </summary>
	[DllImport("MSVCR100.dll", EntryPoint = "_stricmp", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _stricmp(sbyte* p0, sbyte* p1);

	[DllImport("MSVCP100.dll", EntryPoint = "?_Orphan_all@_Container_base0@std@@QAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void OrphanAllIterators(std._Container_base0* p0);

	[DllImport("xpcom.dll", EntryPoint = "NS_GetServiceManager", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_GetServiceManager(nsIServiceManager** p0);

	[DllImport("xpcom.dll", EntryPoint = "NS_StringContainerInit2", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_StringContainerInit2(nsStringContainer* p0, char* p1, uint p2, uint p3);

	/// <summary>
	/// Returns the number of bytes written, or (uint)-1 when a character cannot be converted. p2
	/// caps the bytes written into p0.
	/// </summary>
	[DllImport("MSVCR100.dll", EntryPoint = "wcstombs", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint wcstombs(sbyte* p0, char* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* NS_strdup(char* p0);

	[DllImport("xpcom.dll", EntryPoint = "NS_StringSetData", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_StringSetData(nsAString* p0, char* p1, uint p2);

	[DllImport("MSVCR100.dll", EntryPoint = "_strdup", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* strdup(sbyte* p0);

	/// <summary>
	/// Returns null when the byte is not found in the first p2 bytes.
	/// </summary>
	[DllImport("MSVCR100.dll", EntryPoint = "memchr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* memchr(void* p0, int p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* GetStringBuffer(nsAString* p0);

	/// <summary>
	/// The return value is the length. The data pointer and the terminated flag come back through
	/// p1 and p2.
	/// </summary>
	[DllImport("xpcom.dll", EntryPoint = "NS_StringGetData", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint NS_StringGetData(nsAString* p0, char** p1, bool* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* AllocateBlock(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* GetCStringData(nsACString* p0);

	[DllImport("MSVCP100.dll", EntryPoint = "?_Swap_all@_Container_base0@std@@QAEXAAU12@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SwapContainers(std._Container_base0* p0, std._Container_base0* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void GetService(nsCOMPtr_base* p0, nsGetServiceByContractID p1, nsID* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void QueryComPtrHelper(nsCOMPtr_base* p0, nsCOMPtr_helper* p1, nsID* p2);

	[DllImport("MSVCR100.dll", EntryPoint = "_wtoi", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int _wtoi(char* p0);

	[DllImport("KERNEL32.dll", EntryPoint = "GetCurrentProcessId", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static uint GetCurrentProcessId();

	[DllImport("MSVCR100.dll", EntryPoint = "fclose", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fclose(_iobuf* p0);

	[DllImport("KERNEL32.dll", EntryPoint = "GetLocalTime", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void GetLocalTime(_SYSTEMTIME* p0);

	/// <summary>
	/// Returns zero on success and an error code otherwise. The file handle comes back through p0
	/// and is only valid on success.
	/// </summary>
	[DllImport("MSVCR100.dll", EntryPoint = "fopen_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fopen_s(_iobuf** p0, sbyte* p1, sbyte* p2);

	[DllImport("MSVCR100.dll", EntryPoint = "fflush", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fflush(_iobuf* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "fputs", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int fputs(sbyte* p0, _iobuf* p1);

	[DllImport("xpcom.dll", EntryPoint = "NS_CStringCloneData", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* NS_CStringCloneData(nsACString* p0);

	[DllImport("USER32.dll", EntryPoint = "FindWindowW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern HWND__* FindWindowW(char* p0, char* p1);

	[DllImport("USER32.dll", EntryPoint = "GetForegroundWindow", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern HWND__* GetForegroundWindow();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("MSVCR100.dll", EntryPoint = "_amsg_exit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("KERNEL32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void Sleep(uint p0);

	[DllImport("MSVCR100.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("MSVCR100.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("MSVCR100.dll", EntryPoint = "?terminate@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void terminate();

	/// <summary>
	/// Returns the same pointer so a reset can be chained into further setup of the counter.
	/// </summary>
	internal unsafe static nsAutoRefCnt* ResetRefCount(nsAutoRefCnt* e)
	{
		*(int*)e = 0;
		return e;
	}

	/// <summary>
	/// A plain read-modify-write with no interlocked operation, so callers must serialise access to
	/// one counter. The result is the new count, so a first AddRef on a reset counter returns 1.
	/// </summary>
	internal unsafe static uint AddRefCount(nsAutoRefCnt* e)
	{
		*(int*)e += 1;
		return (uint)(*(int*)e);
	}

	/// <summary>
	/// Returns the count after the decrement, and zero means the last reference is gone. This
	/// method frees nothing itself. Releasing at zero stores -1, which comes back as 0xFFFFFFFF
	/// after the uint cast.
	/// </summary>
	internal unsafe static uint ReleaseRefCount(nsAutoRefCnt* e)
	{
		*(int*)e += -1;
		return (uint)(*(int*)e);
	}

	/// <summary>
	/// The value is stored as int, so an aValue above int.MaxValue is held as a negative number.
	/// The caller still gets aValue back unchanged.
	/// </summary>
	internal unsafe static uint SetRefCount(nsAutoRefCnt* e, uint aValue)
	{
		*(int*)e = (int)aValue;
		return aValue;
	}

	internal unsafe static uint GetRefCount(nsAutoRefCnt* e)
	{
		return (uint)(*(int*)e);
	}

	/// <summary>
	/// Overwrites the stored pointer directly. It neither AddRefs rawPtr nor releases the previous
	/// pointer, so the caller owns both reference counts.
	/// </summary>
	internal unsafe static nsCOMPtr_base* SetComPtrRaw(nsCOMPtr_base* e, nsISupports* rawPtr)
	{
		*(nsISupports**)e = rawPtr;
		return e;
	}

	internal unsafe static nsISupports* AsRawPointer(nsISupports* e)
	{
		return e;
	}

	/// <summary>
	/// Assignment helper: the copy is left to __ExceptionPtrCopy, and e is returned so assignments
	/// can be chained.
	/// </summary>
	[SpecialName]
	internal unsafe static std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* e, std._Exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy((void*)e, (void*)_Rhs);
		return e;
	}

	internal unsafe static char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		// The count is in UTF-16 units while memmove takes bytes, so it is doubled by a shift: 5
		// chars become 10 bytes. A count of 2^31 or more loses its top bit in the shift, so
		// callers must keep counts below that. memmove is used rather than memcpy so the source
		// and destination may overlap.
		return (char*)memmove((void*)_S1, (void*)_S2, _N << 1);
	}

	/// <summary>
	/// Placement delete: the memory belongs to whoever placed the object there, so nothing is
	/// freed.
	/// </summary>
	internal unsafe static void delete(void* _Ptr, void* _Where)
	{
	}

	/// <summary>
	/// The nsString_external constructor: the memory becomes an empty string container.
	/// </summary>
	internal unsafe static nsString_external* InitString(nsString_external* e)
	{
		NS_StringContainerInit((nsStringContainer*)e);
		return e;
	}

	internal unsafe static char* CopyWideChars(char* _First1, char* _First2, uint _Count)
	{
		// Same conversion as wmemmove: _Count chars become _Count * 2 bytes, and overlapping
		// ranges are allowed. A zero count moves nothing and returns _First1.
		return (char*)memmove((void*)_First1, (void*)_First2, _Count << 1);
	}

	/// <summary>
	/// FixedAddressValueType keeps this static at one address for its whole lifetime, so native
	/// code may keep a pointer to it.
	/// </summary>
	[FixedAddressValueType]
	internal static int PendingCount;

	/// <summary>
	/// Progress of the read step during shutdown. It is kept apart from the write, flush and close
	/// states so each step can be tracked on its own.
	/// </summary>
	[FixedAddressValueType]
	internal static DomainShutdown.Progress.State ReadState;

	[FixedAddressValueType]
	internal static bool IsInitialized;

	[FixedAddressValueType]
	internal static DomainShutdown.Progress.State WriteState;

	/// <summary>
	/// Counter alongside PendingCount. Both are plain ints, so concurrent updates need outside
	/// synchronisation.
	/// </summary>
	[FixedAddressValueType]
	internal static int RetryCount;

	[FixedAddressValueType]
	internal static DomainShutdown.Progress.State FlushState;

	[FixedAddressValueType]
	internal static DomainShutdown.Progress.State CloseState;

	/// <summary>
	/// Size of the exit list that __onexitbegin_app_domain and __onexitend_app_domain bound.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start of the exit-callback list. Entries run as function pointers, so the list must hold
	/// only valid callable addresses.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Kept at a fixed address so native code may hold its location across garbage collections.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* CachedPointer;

	[FixedAddressValueType]
	internal static int LastErrorCode;
}
