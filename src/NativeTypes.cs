using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

// Native types of the component, its XPCOM glue, the C and C++ runtimes and Windows, as the
// Module1 functions see them: raw memory of a fixed size, read and written at byte offsets.
// Gecko's interfaces come from the Gecko assembly.

// Smart pointers, GCHandle slots and iterators: one 32-bit word.
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsCOMPtr_base { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsCOMPtr_helper { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsQueryInterface { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsGetServiceByContractID { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsAutoRefCnt { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsSupportsWeakReference { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct Log { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct BoxObjectHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct ComPointerWrapper { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct CookieHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct CookieManagerHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct DocumentHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct HTMLDocumentHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct DocumentHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct EnumeratorHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct EventTargetHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct GuardToken { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct HTMLElementPointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct IdVaultHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct InlineStylePointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct InputElementPointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct LocationHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct NodeHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct NodeListHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct OptionElementPointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct OptionsCollectionHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct OptionsCollectionPointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PrefBranchHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PrefServiceHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct HTMLDocumentPointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct NodeListGetter { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PrefBranchGetter { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct SelectElementPointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct SmartPtrHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct SmartPtrOther { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct ElementGetter { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct EnumeratorGetter { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct CookieGetter { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct StyleDeclarationHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct StyleDeclarationPointer { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct WebProgressHolder { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct VectorIterator { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct VectorIteratorConst { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct BrowserHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct DictionaryHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct ElementHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct GlueCounter { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct StringHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct UtilitiesHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct WindowHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct WriterHandle { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct IDOMEventListener { }
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct IMellaTorFirefoxGlue { }

// Pairs of two 32-bit words, at offsets 0 and 4.
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct IntPair { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct IntPairOm { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PairKq { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PairKr { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PairLf { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PairMs { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PairOh { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PairOi { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct ElementGluePair { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct DocShellElementPair { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct ElementDocShellPair { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct DocShellGluePair { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsQueryInterfaceWithError { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsGetServiceByContractIDWithError { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct QITableEntry { }
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct _EXCEPTION_POINTERS { }

// Vectors of pointers: first, last and end of storage, at offsets 0, 4 and 8.
[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PointerVector { }
[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct VectorBase { }

// Empty allocators, markers and string bases.
[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct ElementAllocator { }
[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct NSCAP_Zero { }
[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct FireFoxGlobalUtilities { }
[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsAString { }
[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsACString { }

// String containers of the XPCOM glue: data, length and flags.
[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsStringContainer { }
[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsString_external { }
[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsCStringContainer { }

// C runtime and Windows structures.
[StructLayout(LayoutKind.Sequential, Size=16), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct nsID { }
[StructLayout(LayoutKind.Sequential, Size=16), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct _SYSTEMTIME { }
[StructLayout(LayoutKind.Sequential, Size=16), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct _s__ThrowInfo { }
[StructLayout(LayoutKind.Sequential, Size=32), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct _iobuf { }

/// <summary>
/// The component's DOM event listener: its interface at offset 0, its reference count at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct DOMEventListener { }

/// <summary>
/// The component Firefox creates: reference count at offset 4, flags at 15 and 16, element
/// handle at 88, authentication handle at 100.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=104), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct FireFoxGlue { }

internal enum nsCStringEncoding
{
	NS_CSTRING_ENCODING_ASCII = 0,
	NS_CSTRING_ENCODING_UTF8 = 1,
	NS_CSTRING_ENCODING_NATIVE_FILESYSTEM = 2
}

internal class DomainShutdown
{
	internal class Progress
	{
		internal enum State
		{
			NotStarted = 0,
			Started = 1,
			Succeeded = 2
		}
	}
}

namespace MellaTor.Utilities
{
	[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct IMellaTorJSUtilities { }
}

namespace std
{
	// Containers, their allocators and iterators.
	[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct _Container_base0 { }
	[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct _Scalar_ptr_iterator_tag { }
	[StructLayout(LayoutKind.Sequential, Size=1), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct PointerSwapper { }

	[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct ListenerPointerIterator { }
	[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct ListenerIterator { }

	[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct ListenerVector { }
	[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct ListenerVectorBase { }

	/// <summary>
	/// Its vtable, message and ownership flag.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=12), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct exception { }
	[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct _Exception_ptr { }

	/// <summary>
	/// An MSVC std::string: a 16-byte buffer or a pointer at offset 0, the size at 16 and the
	/// capacity at 20.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size=24), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct StringBuffer { }

	[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct locale
	{
		[StructLayout(LayoutKind.Sequential, Size=8), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
		internal struct facet { }
	}
}
