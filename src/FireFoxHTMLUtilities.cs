/*
 * Wraps Firefox's native DOM interface pointers in the IMellaTorHTML element, event, collection
 * and document types that the rest of the program uses. DOMUtilities searches a subtree by passing
 * an ElementSelector delegate, with an attribute name and value, to FindElement or FindElements.
 * FindElement returns the first match, and FindElements fills a collection the caller supplies.
 * HTMLMappedElement turns a raw element pointer into the most specific wrapper for its tag.
 * FireFoxHTMLElement uses it to walk up the parent chain when it adds up page coordinates.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

using System.Security;

using MellaTor.IdVaultCore.DOMHTML;
using IMellaTorHTML = MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;
using Browser = MellaTor.IdVaultCore.Browser;

using MellaTor.IdVaultCore.DOMHTML.XPath;


using MellaTor.IdVaultCore;

	unsafe partial class DOMUtilities
	{
		public DOMUtilities()
		{
		}

		/// <summary>
		/// Returns the first element under htmlElement whose attributeName matches attributeValue,
		/// as judged by SearchAttrSelector, or null when nothing matches, which is what
		/// FindSubmitElement relies on.
		/// </summary>
		public static nsIDOMHTMLElement* FindElementWithAttr(nsIDOMHTMLElement* htmlElement, string attributeName, string attributeValue)
		{
			ElementSelector selector = new ElementSelector(SearchAttrSelector);
			return (nsIDOMHTMLElement*)FindElement((nsIDOMNode*)htmlElement, selector, attributeName, attributeValue);
		}

		public static nsIDOMHTMLElement* FindSubmitElement(nsIDOMHTMLElement* documentElement)
		{
			// Tries type "submit" first, then "button", then "image". The first search that finds
			// anything wins, so a page with both a submit and an image input yields the submit.
			// Null comes back only when all three searches miss.
			nsIDOMHTMLElement* submitElement = (nsIDOMHTMLElement*)FindElement((nsIDOMNode*)documentElement, new ElementSelector(SearchAttrSelector), "type", "submit");

			if (submitElement == null)
				submitElement = (nsIDOMHTMLElement*)FindElement((nsIDOMNode*)documentElement, new ElementSelector(SearchAttrSelector), "type", "button");

			if (submitElement == null)
				submitElement = (nsIDOMHTMLElement*)FindElement((nsIDOMNode*)documentElement, new ElementSelector(SearchAttrSelector), "type", "image");

			return submitElement;
		}

		public static nsIDOMHTMLElement* FindPasswordElement(nsIDOMHTMLElement* documentElement)
		{
			ElementSelector selector = new ElementSelector(SearchAttrSelector);
			return (nsIDOMHTMLElement*)FindElement((nsIDOMNode*)documentElement, selector, "type", "password");
		}

		public static void FindElementsByName(nsIDOMHTMLElement* element, string name, NSDOMCollection* pElements)
		{
			// A null root or a null output collection is rejected with NullReferenceException
			// before any search runs. The matches go into pElements through FindElements.
			if (element == null || pElements == null)
				throw new NullReferenceException("FindElementsByName");

			ElementSelector selector = new ElementSelector(SearchElementNameSelector);
			FindElements((nsIDOMNode*)element, selector, "name", name, pElements);
		}

		public static void FindElementsByTagName(nsIDOMHTMLElement* element, string tagName, NSDOMCollection* pElements)
		{
			if (element == null || pElements == null)
				throw new NullReferenceException("FindElementsByTagName");

			ElementSelector selector = new ElementSelector(SearchElementTagNameSelector);
			// Follows the same pattern as FindElementsByName, but the key passed with the value is
			// "tagname" rather than an attribute name.
			FindElements((nsIDOMNode*)element, selector, "tagname", tagName, pElements);
		}

		public static void FindFrameElements(nsIDOMHTMLElement* element, NSDOMCollection* pElements)
		{
			if (element == null || pElements == null)
				throw new NullReferenceException("FindElementsByName");

			// Only the selector picks the matches here, so empty strings fill the attribute name
			// and value arguments that FindElements requires.
			ElementSelector selector = new ElementSelector(SearchFrameElementSelector);
			string emptyValue = "";
			FindElements((nsIDOMNode*)element, selector, emptyValue, emptyValue, pElements);
		}

		public static void FindFormElements(nsIDOMHTMLElement* element, NSDOMCollection* pElements)
		{
			if (element == null || pElements == null)
				throw new NullReferenceException("FindElementsByName");

			ElementSelector selector = new ElementSelector(SearchFormElementSelector);
			string emptyValue = "";
			FindElements((nsIDOMNode*)element, selector, emptyValue, emptyValue, pElements);
		}
	}

	/// <summary>
	/// Carries only the native nsIDOMEvent pointer given to its constructor. EventObject always
	/// returns null, keyCode always reads 0, and writes to keyCode are ignored, so callers that
	/// need event details must use GetNSEventObject.
	/// </summary>
	unsafe class FireFoxHTMLEventObj : IMellaTorHTML.IMellaTorHTMLEventObj
	{
		public override object EventObject
		{
			get
			{
				return null;
			}
		}

		public override int keyCode
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public nsIDOMEvent* GetNSEventObject()
		{
			return m_eventObject;
		}
		
		private nsIDOMEvent* m_eventObject;

		public FireFoxHTMLEventObj(nsIDOMEvent* eventObj)
		{
			m_eventObject = eventObj;
		}
	};


	class HTMLMappedElement
	{
		public HTMLMappedElement()
		{
		}

		/// <summary>
		/// The wrapper for an element by its tag; FireFoxHTMLElement for other tags, null for null.
		/// </summary>
		public static unsafe IMellaTorHTML.IMellaTorHTMLElement GetMappedHTMLElement(nsIDOMHTMLElement* element)
		{
			if (element == null)
				return null;

			string tagName;
			((nsIDOMElement*)element)->GetTagName(out tagName);
			// Tag names are upper-cased with the invariant culture, so "input" and "INPUT" map to
			// the same wrapper. Each case casts the pointer to the matching native interface
			// before wrapping it.
			switch (tagName.ToUpperInvariant())
			{
				case "A":
					return new FireFoxHTMLAnchorElement(element);
				case "BUTTON":
					return new FireFoxHTMLButtonElement((nsIDOMHTMLButtonElement*)element);
				case "FORM":
					return new FireFoxHTMLFormElement((nsIDOMHTMLFormElement*)element);
				case "IMG":
					return new FireFoxHTMLImgElement((nsIDOMHTMLImageElement*)element);
				case "INPUT":
					return new FireFoxHTMLInputElement((nsIDOMHTMLInputElement*)element);
				case "SELECT":
					return new FireFoxHTMLSelectElement((nsIDOMHTMLSelectElement*)element);
				default:
					return new FireFoxHTMLElement(element);
			}
		}
	};



	unsafe class FireFoxHTMLElementCollection : MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML.IMellaTorHTMLElementCollection
	{
		private List<object> m_elementList;
		private nsIDOMHTMLCollection* m_nsHTMLCollection;

		/// <summary>
		/// The list holds the mapped elements the collection has now.
		/// </summary>
		public FireFoxHTMLElementCollection(nsIDOMHTMLCollection* nsHTMLCollection)
		{
			m_nsHTMLCollection = nsHTMLCollection;
			m_elementList = new List<object>();
			// The enumerator runs to the end once here, so length is the count taken at
			// construction time.
			FireFoxHTMLElementEnumerator elements = new FireFoxHTMLElementEnumerator(nsHTMLCollection);
			while (elements.MoveNext())
				m_elementList.Add(elements.Current);
		}

		/// <summary>
		/// Each call starts a new enumerator over the native collection rather than over the list
		/// built in the constructor.
		/// </summary>
		public override System.Collections.IEnumerator GetEnumerator()
		{
			return new FireFoxHTMLElementEnumerator(m_nsHTMLCollection);
		}
		
		

		public override int length
		{
			get
			{
				return m_elementList.Count;
			}
			set
			{
			}
		}
	};

	unsafe partial class FireFoxHTMLElementEnumerator : System.Collections.IEnumerator
	{
		/// <summary>
		/// Current position in the native collection. The value uint.MaxValue, set by Reset, means
		/// no element is current yet.
		/// </summary>
		private uint m_currentIndex;
		
		private nsIDOMHTMLCollection* m_nativeCollection;

		
		public FireFoxHTMLElementEnumerator(nsIDOMHTMLCollection* nativeCollection)
		{
			m_nativeCollection = nativeCollection;
			// Reset runs in the constructor so that a new enumerator starts before the first
			// element, as IEnumerator requires.
			this.Reset();
		}

		public void Reset()
		{
			m_currentIndex = 0xFFFFFFFF;
		}
	};

	unsafe partial class FireFoxHTMLDocument : IMellaTorHTML.IMellaTorHTMLDocument, IDisposable
	{
		private nsIDOMHTMLDocument* m_htmlDocument;

		private nsIDOMDocument* m_htmlDocumentExt;

		private string m_readyState;
		private IXPath m_xpathProcessor;

		public override Browser.MellaTorBrowserType BrowserType
		{
			get
			{
				return Browser.MellaTorBrowserType.STANDARD_FIREFOX_WEB_BROWSER;
			}
		}

		public override IXPath XPathProcessor
		{
			get
			{
				return m_xpathProcessor;
				
			}
		}

		public override string  ReadyState
		{
			get { return m_readyState; }
		}
	 
		public override Type DocumentFrameDiverType
		{
			get
			{
				return this.GetDocumentFrameDiverType();
			}
	    }
		
		public nsIDOMHTMLDocument*	GetFireFoxDocumentObject()
		{
			return m_htmlDocument;
		}

		public nsIDOMDocument*	GetFireFoxExtDocumentObject()
		{
			return m_htmlDocumentExt;
		}

		/// <summary>
		/// Builds a throwaway document wrapper over the same native pointer, and a
		/// FireFoxHTMLFrameDiver around it, only to read the frame diver's runtime type. Neither
		/// object is kept.
		/// </summary>
		private Type GetDocumentFrameDiverType()
		{
			IMellaTorHTML.IMellaTorHTMLDocument emptyDocument = new FireFoxHTMLDocument(m_htmlDocument);
			return (new FireFoxHTMLFrameDiver(emptyDocument)).GetType();
		}

		/// <summary>
		/// Runs the bool overload with true, then calls GC.SuppressFinalize so the runtime will not
		/// finalize this object later.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}  
	
		
	}

	unsafe partial class FireFoxHTMLElement : IMellaTorHTML.IMellaTorHTMLElement , IDisposable
	{
		/// <summary>
		/// Offsets are read through m_HTMLElementExt cast to nsIDOMNSHTMLElement. Events, inner
		/// text and parent mapping use this pointer.
		/// </summary>
		private nsIDOMHTMLElement* m_HTMLElement;
		
		private nsIDOMHTMLElement* m_HTMLElementExt;

		/// <summary>
		/// Caches for Left and Top. Any value of zero or less counts as not yet computed.
		/// </summary>
		int m_cacheLeft;
		int m_cacheTop;
		int m_sourceIndex;

		/// <summary>
		/// Offset as reported by the native element. It is read-only here, because the setter
		/// throws.
		/// </summary>
		public override int OffsetLeft
		{
			get
			{
				int offsetLeft = 0;
				((nsIDOMNSHTMLElement*)m_HTMLElementExt)->GetOffsetLeft(&offsetLeft);
				return offsetLeft;
			}
			set
			{
				throw new NotImplementedException("NotImplementedException: OffsetLeft");
			}
		}

		/// <summary>
		/// Absolute top is the sum of OffsetTop over this element and every ancestor reached
		/// through ParentElement. The unchecked block lets a huge sum wrap instead of throwing in a
		/// checked build.
		/// </summary>
		public override int Top
		{
			get
			{
				// Only a positive cached value short-circuits, so an element whose total is 0 or
				// negative is recomputed on every read. For example, once a read returns 30, later
				// reads return 30 without walking the parents, even if the layout has changed.
				if (m_cacheTop > 0)
					return m_cacheTop;
				unchecked
				{
					// Adds OffsetTop of the mapped element and each ParentElement. Offsets 10
					// and 20 give 30.
					int top = 0;
					IMellaTorHTML.IMellaTorHTMLElement parentElement = HTMLMappedElement.GetMappedHTMLElement(m_HTMLElement);

					while (parentElement != null)
					{
						top = parentElement.OffsetTop + top;

						parentElement = parentElement.ParentElement;
					}

					m_cacheTop = top;
					return top;
				}
			}

			set
			{
				// Writing stores straight into the cache. Writing 0 or a negative value makes the
				// next read recompute the sum.
				m_cacheTop = value;
			}
		}

		public override int Left
		{
			get
			{
				// Caching works as it does in Top: only a positive m_cacheLeft is returned without
				// walking the chain.
				if (m_cacheLeft > 0)
					return m_cacheLeft;
				unchecked
				{
					// Same sum as Top, using OffsetLeft. Offsets 5 and 15 give 20.
					int left = 0;
					IMellaTorHTML.IMellaTorHTMLElement parentElement = HTMLMappedElement.GetMappedHTMLElement(m_HTMLElement);

					while (parentElement != null)
					{
						left = parentElement.OffsetLeft + left;
						parentElement = parentElement.ParentElement;
					}

					m_cacheLeft = left;
					return left;
				}
			}

			set
			{
				m_cacheLeft = value;
			}
		}

		public override int OffsetTop
		{
			get
			{
				int offsetTop = 0;
				((nsIDOMNSHTMLElement*)m_HTMLElementExt)->GetOffsetTop(&offsetTop);
				return offsetTop;
			}
			set
			{
				throw new NotImplementedException("NotImplementedException: OffsetTop");
			}
		}
		
		static string m_visibleStyleName = "visibility";
		public override bool Visible
		{
			
			get
			{
				// True only when the visibility style is exactly "visible"; any other string gives
				// false.
				return (this.GetStyle(m_visibleStyleName) == "visible" ? true : false);
			}

			set
			{
				string visibility = null;
				if (value)
					visibility = "visible";
				else
					visibility = "hidden";

				// Setting writes both visibility and opacity: true gives "visible" and "1", and
				// false gives "hidden" and "0". The getter reads only visibility.
				SetStyle(m_visibleStyleName, visibility);
				SetStyle("opacity", value ? "1" : "0");
			}
		}

		public override int SourceIndex
		{
			get
			{
				// Returns the wrapper's GetHashCode value; nothing here reads the element's
				// position in the document.
				return this.GetHashCode();
			}

			set
			{
				throw new NotImplementedException("NotImplementedException: SourceIndex");
			}
		}

		public override Object All
		{
			get
			{
				return GetAllElements();
			}
		}

		public override Object Children
		{
			get
			{
				return GetChildrenElements();
			}
		}

		public override Object Document
		{
			get
			{
				return GetOwnerDocument();
			}
		}

		
		public override string InnerText
		{
			get
			{
				// The text is gathered from the native node by DOMUtilities.GetInnerText. Setting
				// it throws NotSupportedException.
				return DOMUtilities.GetInnerText((nsIDOMNode*)m_HTMLElement);
			}
			set
			{
				throw new NotSupportedException("InnerText:Set");
			}
		}

		public override string OuterHTML
		{
			get
			{
				// The cast requires ParentElement to be a FireFoxHTMLElement or null; any other
				// implementation throws InvalidCastException.
				FireFoxHTMLElement parentElement = (FireFoxHTMLElement)this.ParentElement;
				if(parentElement != null)
				{
					// When the parent has an extended pointer, the parent's InnerHTML is returned,
					// and that holds this element's markup along with its siblings'. Otherwise
					// this element's InnerHTML is wrapped in HTML tags.
					if(parentElement.m_HTMLElementExt != null)
						return this.ParentElement.InnerHTML;
								else
									return "<HTML>" + this.InnerHTML + "</HTML>";
				}
	
					return "<HTML>" + this.InnerHTML + "</HTML>";
			}

			set
			{
				throw new NotImplementedException("Set: OuterHTML");
			}
		}

		public override string OuterText
		{
			set
			{
				throw new NotImplementedException("Set: OuterText");
			}
		}

		/// <summary>
		/// Each get returns a new plain object and each set is discarded. OnKeyPress, OnKeyUp and
		/// OnClick behave the same way.
		/// </summary>
		public override Object OnKeyDown
		{
			get
			{
				return new object(); 
			}
			set
			{
			}
		}

		public override Object OnKeyPress
		{
			get
			{
				return new object(); 
			}
			set
			{
				
			}
		}
		public override Object OnKeyUp
		{
			get
			{
				return new object();
			}
			set
			{
			}
		}

		public override Object OnClick
		{
			get
			{
				return new object(); 
			}
			set
			{
			}
		}

		public override void Click()
		{
			IMellaTorHTML.IMellaTorHTMLEventObj eventObj = null;
			// Fires "click" on the native element through FireEventSelector. The event object
			// starts as null and is passed by ref so the callee can fill it.
			FireEventSelector(m_HTMLElement,@"click",ref eventObj);
		}

		public override void Focus()
		{
			IMellaTorHTML.IMellaTorHTMLEventObj eventObj = null;
			FireEventSelector(m_HTMLElement, @"focus", ref eventObj);
		}

		public override String GetAdjacentText(String Where)
		{
			throw new NotImplementedException("GetAdjacentText");
		}

		public nsIDOMHTMLElement* GetInternalDOMNSHTMLElement()
		{
			return m_HTMLElementExt;
		}

		/// <summary>
		/// Does nothing for a null element or a null or empty color. Otherwise the element must be
		/// a FireFoxHTMLElement, because the cast throws InvalidCastException for any other
		/// IMellaTorHTMLElement.
		/// </summary>
		public static void SetElementBackground(IMellaTorHTML.IMellaTorHTMLElement inputElem, string color)
		{
			if (inputElem != null && !string.IsNullOrEmpty(color))
			{
				FireFoxHTMLElement fireInpElem = (FireFoxHTMLElement)inputElem;
				fireInpElem.SetStyle("background", color);
			}

		}

		/// <summary>
		/// A null element yields null; otherwise this returns whatever GetStyle reports for
		/// "background".
		/// </summary>
		public static string GetElementBackground(IMellaTorHTML.IMellaTorHTMLElement inputElem)
		{
			if (inputElem != null)
			{
				FireFoxHTMLElement fireInpElem = (FireFoxHTMLElement)inputElem;
				return fireInpElem.GetStyle("background");
			}
			return null;
		}

		
		protected nsIDOMHTMLElement* GetInternalDOMHTMLElement()
		{
			return m_HTMLElement; 
		}

		/// <summary>
		/// Uses the same disposal pattern as FireFoxHTMLDocument.Dispose.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}  

		
	}
