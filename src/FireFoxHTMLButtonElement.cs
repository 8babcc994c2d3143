/*
 * Exposes a native button element through the base class by upcasting its pointer.
 */
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;

internal class FireFoxHTMLButtonElement : FireFoxHTMLElement, IMellaTorHTMLButtonElement
{
	public unsafe FireFoxHTMLButtonElement(nsIDOMHTMLButtonElement* pHTMLElement) : base((nsIDOMHTMLElement*)pHTMLElement)
	{
	}
}
