using System;
using System.Text;

using IMellaTorHTML = MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;

	unsafe partial class DOMUtilities
	{
		/// <summary>
		/// Depth-first, in document order, from the node itself over its descendants: the first
		/// node the selector accepts, or null.
		/// </summary>
		public static nsIDOMNode* FindElement(nsIDOMNode* node, ElementSelector selector, string searchItem, string searchValue)
		{
			if (selector(node, searchItem, searchValue))
				return node;

			for (nsIDOMNode* child = FirstChild(node); child != null; child = NextSibling(child))
			{
				nsIDOMNode* found = FindElement(child, selector, searchItem, searchValue);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Same walk as FindElement, appending every node the selector accepts.
		/// </summary>
		public static void FindElements(nsIDOMNode* node, ElementSelector selector, string searchItem, string searchValue, NSDOMCollection* pElements)
		{
			if (selector(node, searchItem, searchValue))
				pElements->AppendElement(node);

			for (nsIDOMNode* child = FirstChild(node); child != null; child = NextSibling(child))
				FindElements(child, selector, searchItem, searchValue, pElements);
		}

		public static bool SearchAttrSelector(nsIDOMNode* nodeElement, string searchItem, string searchValue)
		{
			return IsElement(nodeElement) && string.Equals(GetAttribute(nodeElement, searchItem), searchValue, StringComparison.OrdinalIgnoreCase);
		}

		public static bool SearchElementNameSelector(nsIDOMNode* nodeElement, string searchItem, string searchValue)
		{
			return IsElement(nodeElement) && GetAttribute(nodeElement, "name") == searchValue;
		}

		public static bool SearchElementTagNameSelector(nsIDOMNode* nodeElement, string searchItem, string searchValue)
		{
			return IsElement(nodeElement) && string.Equals(GetTagName(nodeElement), searchValue, StringComparison.OrdinalIgnoreCase);
		}

		public static bool SearchFrameElementSelector(nsIDOMNode* nodeElement, string searchItem, string searchValue)
		{
			if (!IsElement(nodeElement))
				return false;
			string tagName = GetTagName(nodeElement);
			return string.Equals(tagName, "FRAME", StringComparison.OrdinalIgnoreCase) || string.Equals(tagName, "IFRAME", StringComparison.OrdinalIgnoreCase);
		}

		public static bool SearchFormElementSelector(nsIDOMNode* nodeElement, string searchItem, string searchValue)
		{
			return SearchElementTagNameSelector(nodeElement, searchItem, "FORM");
		}

		/// <summary>
		/// The text of every text node under the node, in document order.
		/// </summary>
		public static string GetInnerText(nsIDOMNode* node)
		{
			StringBuilder text = new StringBuilder();
			AppendInnerText(node, text);
			return text.ToString();
		}

		private static void AppendInnerText(nsIDOMNode* node, StringBuilder text)
		{
			ushort nodeType = 0;
			node->GetNodeType(&nodeType);
			if (nodeType == nsIDOMNode.TEXT_NODE)
			{
				string value;
				node->GetNodeValue(out value);
				text.Append(value);
			}

			for (nsIDOMNode* child = FirstChild(node); child != null; child = NextSibling(child))
				AppendInnerText(child, text);
		}

		public static bool IsElement(nsIDOMNode* node)
		{
			ushort nodeType = 0;
			node->GetNodeType(&nodeType);
			return nodeType == nsIDOMNode.ELEMENT_NODE;
		}

		public static nsIDOMNode* FirstChild(nsIDOMNode* node)
		{
			nsIDOMNode* child = null;
			node->GetFirstChild(&child);
			return child;
		}

		public static nsIDOMNode* NextSibling(nsIDOMNode* node)
		{
			nsIDOMNode* sibling = null;
			node->GetNextSibling(&sibling);
			return sibling;
		}

		private static string GetAttribute(nsIDOMNode* element, string attributeName)
		{
			string value;
			((nsIDOMElement*)element)->GetAttribute(attributeName, out value);
			return value;
		}

		private static string GetTagName(nsIDOMNode* element)
		{
			string tagName;
			((nsIDOMElement*)element)->GetTagName(out tagName);
			return tagName;
		}
	}

	unsafe partial class FireFoxHTMLElementEnumerator
	{
		public bool MoveNext()
		{
			uint length = 0;
			m_nativeCollection->GetLength(&length);
			m_currentIndex++;
			return m_currentIndex < length;
		}

		public object Current
		{
			get
			{
				nsIDOMNode* node = null;
				m_nativeCollection->Item(m_currentIndex, &node);
				return HTMLMappedElement.GetMappedHTMLElement((nsIDOMHTMLElement*)node);
			}
		}
	}

	unsafe partial class FireFoxHTMLDocument
	{
		/// <summary>
		/// The ready state is read once, from the document as it is now.
		/// </summary>
		public FireFoxHTMLDocument(nsIDOMHTMLDocument* htmlDocument)
		{
			m_htmlDocument = htmlDocument;
			m_htmlDocumentExt = (nsIDOMDocument*)htmlDocument;
			m_htmlDocumentExt->GetReadyState(out m_readyState);
		}

		/// <summary>
		/// Elements whose name attribute is the given name, from the document element down.
		/// </summary>
		public override IMellaTorHTML.IMellaTorHTMLElementCollection GetElementsByName(string name)
		{
			nsIDOMElement* documentElement = null;
			m_htmlDocumentExt->GetDocumentElement(&documentElement);
			NSDOMCollection* elements = NSDOMCollection.Create();
			DOMUtilities.FindElementsByName((nsIDOMHTMLElement*)documentElement, name, elements);
			return new FireFoxHTMLElementCollection((nsIDOMHTMLCollection*)elements);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_htmlDocument = null;
				m_htmlDocumentExt = null;
			}
		}
	}

	unsafe partial class FireFoxHTMLElement
	{
		/// <summary>
		/// The Ext pointer is the element's NS-HTML extension interface, which holds its offsets
		/// and inner HTML.
		/// </summary>
		public FireFoxHTMLElement(nsIDOMHTMLElement* pHTMLElement)
		{
			m_HTMLElement = pHTMLElement;
			m_HTMLElementExt = (nsIDOMHTMLElement*)(nsIDOMNSHTMLElement*)pHTMLElement;
		}

		/// <summary>
		/// The mapped parent element; null above the root element.
		/// </summary>
		public override IMellaTorHTML.IMellaTorHTMLElement ParentElement
		{
			get
			{
				nsIDOMNode* parentNode = null;
				((nsIDOMNode*)m_HTMLElement)->GetParentNode(&parentNode);
				if (parentNode == null || !DOMUtilities.IsElement(parentNode))
					return null;
				return HTMLMappedElement.GetMappedHTMLElement((nsIDOMHTMLElement*)parentNode);
			}
		}

		public override string InnerHTML
		{
			get
			{
				string innerHTML;
				((nsIDOMNSHTMLElement*)m_HTMLElementExt)->GetInnerHTML(out innerHTML);
				return innerHTML;
			}
		}

		/// <summary>
		/// A property of the inline style; empty when it is not set.
		/// </summary>
		public string GetStyle(string styleName)
		{
			string value;
			GetStyleDeclaration()->GetPropertyValue(styleName, out value);
			return value;
		}

		public void SetStyle(string styleName, string value)
		{
			GetStyleDeclaration()->SetProperty(styleName, value, "");
		}

		/// <summary>
		/// Creates an HTML event through the element's owner document, initialises it as a
		/// bubbling, cancelable event of the given name, dispatches it on the element and hands
		/// it back in eventObj.
		/// </summary>
		public void FireEventSelector(nsIDOMHTMLElement* element, string eventName, ref IMellaTorHTML.IMellaTorHTMLEventObj eventObj)
		{
			nsIDOMDocument* ownerDocument = null;
			((nsIDOMNode*)element)->GetOwnerDocument(&ownerDocument);
			nsIDOMEvent* domEvent = null;
			((nsIDOMDocumentEvent*)ownerDocument)->CreateEvent("HTMLEvents", &domEvent);
			domEvent->InitEvent(eventName, true, true);
			bool notCanceled = false;
			((nsIDOMEventTarget*)element)->DispatchEvent(domEvent, &notCanceled);
			eventObj = new FireFoxHTMLEventObj(domEvent);
		}

		/// <summary>
		/// Every element below this one, in document order.
		/// </summary>
		public FireFoxHTMLElementCollection GetAllElements()
		{
			nsIDOMNodeList* elements = null;
			((nsIDOMElement*)m_HTMLElement)->GetElementsByTagName("*", &elements);
			return new FireFoxHTMLElementCollection((nsIDOMHTMLCollection*)elements);
		}

		public FireFoxHTMLElementCollection GetChildrenElements()
		{
			NSDOMCollection* children = NSDOMCollection.Create();
			for (nsIDOMNode* child = DOMUtilities.FirstChild((nsIDOMNode*)m_HTMLElement); child != null; child = DOMUtilities.NextSibling(child))
			{
				if (DOMUtilities.IsElement(child))
					children->AppendElement(child);
			}
			return new FireFoxHTMLElementCollection((nsIDOMHTMLCollection*)children);
		}

		public FireFoxHTMLDocument GetOwnerDocument()
		{
			nsIDOMDocument* ownerDocument = null;
			((nsIDOMNode*)m_HTMLElement)->GetOwnerDocument(&ownerDocument);
			return new FireFoxHTMLDocument((nsIDOMHTMLDocument*)ownerDocument);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_HTMLElement = null;
				m_HTMLElementExt = null;
			}
		}

		private nsIDOMCSSStyleDeclaration* GetStyleDeclaration()
		{
			nsIDOMCSSStyleDeclaration* style = null;
			((nsIDOMElementCSSInlineStyle*)m_HTMLElement)->GetStyle(&style);
			return style;
		}
	}
