/*
 * Holds native-layout helper structs alongside the anchor-element wrapper. CompPtrWrapper is one
 * 4-byte pointer in size, so its address can be reinterpreted as a native smart-pointer base for
 * release. The anchor class exposes a native DOM element through IMellaTorHTMLAnchorElement and
 * adds nothing beyond its base.
 */
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native-layout wrapper over an nsCOMPtr; Release hands the pointer to Module1.ReleaseComPtr for
/// cleanup.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=4), MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct CompPtrWrapper
{
	/// <summary>
	/// The cast relies on the sequential, 4-byte layout matching the native smart pointer exactly.
	/// </summary>
	public unsafe static void Release(CompPtrWrapper* e)
	{
		Module1.ReleaseComPtr((nsCOMPtr_base*)e);
	}
}

[MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
internal struct PointerSwapper
{
	public unsafe static void Swap(PointerSwapper* e, PointerSwapper* p)
	{
	}
}

internal class FireFoxHTMLAnchorElement : FireFoxHTMLElement, IMellaTorHTMLAnchorElement
{
	/// <summary>
	/// The element pointer already has the base type, so it passes through uncast.
	/// </summary>
	public unsafe FireFoxHTMLAnchorElement(nsIDOMHTMLElement* pHTMLElement) : base(pHTMLElement)
	{
	}
}
