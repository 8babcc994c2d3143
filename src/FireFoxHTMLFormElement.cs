/*
 * Exposes a native form element via the base class by upcasting its pointer; each OnSubmit read
 * returns a new, distinct object.
 */
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;

internal class FireFoxHTMLFormElement : FireFoxHTMLElement, IMellaTorHTMLFormElement
{
	public virtual object OnSubmit
	{
		get
		{
			return new object();
		}
		set
		{
		}
	}

	public unsafe FireFoxHTMLFormElement(nsIDOMHTMLFormElement* pHTMLElement) : base((nsIDOMHTMLElement*)pHTMLElement)
	{
	}
}
