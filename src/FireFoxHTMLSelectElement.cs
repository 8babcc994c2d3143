/*
 * Exposes a native select element through the base class by upcasting its pointer.
 */
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;

internal class FireFoxHTMLSelectElement : FireFoxHTMLElement, IMellaTorHTMLSelectElement
{
	public unsafe FireFoxHTMLSelectElement(nsIDOMHTMLSelectElement* pHTMLElement) : base((nsIDOMHTMLElement*)pHTMLElement)
	{
	}
}
