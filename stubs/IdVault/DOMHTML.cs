// Stand-in for the vault's HTML abstraction (IdVaultCore.dll): the members the component's
// wrappers override and the vault calls.
using System;
using System.Collections;
using MellaTor.IdVaultCore.Browser;
using MellaTor.IdVaultCore.DOMHTML.XPath;

namespace MellaTor.IdVaultCore.DOMHTML.XPath
{
	public interface IXPath
	{
	}
}

namespace MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML
{
	public abstract class IMellaTorHTMLElement
	{
		public abstract int OffsetLeft { get; set; }
		public abstract int OffsetTop { get; set; }
		public abstract int Top { get; set; }
		public abstract int Left { get; set; }
		public abstract bool Visible { get; set; }
		public abstract int SourceIndex { get; set; }
		public abstract object All { get; }
		public abstract object Children { get; }
		public abstract object Document { get; }
		public abstract IMellaTorHTMLElement ParentElement { get; }
		public abstract string InnerHTML { get; }
		public abstract string InnerText { get; set; }
		public abstract string OuterHTML { get; set; }
		public abstract string OuterText { set; }
		public abstract object OnKeyDown { get; set; }
		public abstract object OnKeyPress { get; set; }
		public abstract object OnKeyUp { get; set; }
		public abstract object OnClick { get; set; }
		public abstract void Click();
		public abstract void Focus();
		public abstract string GetAdjacentText(string where);
	}

	public abstract class IMellaTorHTMLElementCollection : IEnumerable
	{
		public abstract IEnumerator GetEnumerator();
		public abstract int length { get; set; }
	}

	public abstract class IMellaTorHTMLDocument
	{
		public abstract MellaTorBrowserType BrowserType { get; }
		public abstract IXPath XPathProcessor { get; }
		public abstract string ReadyState { get; }
		public abstract Type DocumentFrameDiverType { get; }
		public abstract IMellaTorHTMLElementCollection GetElementsByName(string name);
	}

	public abstract class IMellaTorHTMLEventObj
	{
		public abstract object EventObject { get; }
		public abstract int keyCode { get; set; }
	}

	public interface IMellaTorHTMLFrameDiver
	{
	}

	public interface IMellaTorHTMLAnchorElement
	{
	}

	public interface IMellaTorHTMLButtonElement
	{
	}

	public interface IMellaTorHTMLFormElement
	{
		object OnSubmit { get; set; }
	}

	public interface IMellaTorHTMLImgElement
	{
		string alt { get; set; }
	}

	public interface IMellaTorHTMLInputElement
	{
	}

	public interface IMellaTorHTMLSelectElement
	{
	}
}
