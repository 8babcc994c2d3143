/*
 * Exposes a native image element via the base class by upcasting its pointer; alt always reads as
 * null.
 */
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;

internal class FireFoxHTMLImgElement : FireFoxHTMLElement, IMellaTorHTMLImgElement
{
	public virtual string alt
	{
		get
		{
			return null;
		}
		set
		{
		}
	}

	public unsafe FireFoxHTMLImgElement(nsIDOMHTMLImageElement* pHTMLElement) : base((nsIDOMHTMLElement*)pHTMLElement)
	{
	}
}
