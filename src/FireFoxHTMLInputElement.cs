/*
 * Exposes a native input element through the base class by upcasting its pointer.
 */
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;

internal class FireFoxHTMLInputElement : FireFoxHTMLElement, IMellaTorHTMLInputElement
{
	public unsafe FireFoxHTMLInputElement(nsIDOMHTMLInputElement* pHTMLElement) : base((nsIDOMHTMLElement*)pHTMLElement)
	{
	}
}
