// Stand-in for Firefox's XPCOM DOM interfaces: one struct per interface the component uses, each
// one 32-bit word, the GCHandle of the object behind it. Methods keep the XPCOM names and return
// an nsresult; strings pass as C# strings. Only the methods the component calls are here.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMNode
{
	int m_handle;

	public const ushort ELEMENT_NODE = 1;
	public const ushort TEXT_NODE = 3;

	XmlNode Node
	{
		get { return (XmlNode)XPCOM.Target(m_handle); }
	}

	public uint GetNodeType(ushort* aNodeType)
	{
		XmlNodeType type = Node.NodeType;
		*aNodeType = (type == XmlNodeType.Whitespace || type == XmlNodeType.SignificantWhitespace) ? TEXT_NODE : (ushort)type;
		return XPCOM.NS_OK;
	}

	public uint GetNodeValue(out string aNodeValue)
	{
		aNodeValue = Node.Value;
		return XPCOM.NS_OK;
	}

	public uint GetParentNode(nsIDOMNode** aParentNode)
	{
		*aParentNode = XPCOM.Wrap<nsIDOMNode>(Node.ParentNode);
		return XPCOM.NS_OK;
	}

	public uint GetFirstChild(nsIDOMNode** aFirstChild)
	{
		*aFirstChild = XPCOM.Wrap<nsIDOMNode>(Node.FirstChild);
		return XPCOM.NS_OK;
	}

	public uint GetNextSibling(nsIDOMNode** aNextSibling)
	{
		*aNextSibling = XPCOM.Wrap<nsIDOMNode>(Node.NextSibling);
		return XPCOM.NS_OK;
	}

	public uint GetOwnerDocument(nsIDOMDocument** aOwnerDocument)
	{
		*aOwnerDocument = XPCOM.Wrap<nsIDOMDocument>(Node.OwnerDocument);
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMElement
{
	int m_handle;

	XmlElement Element
	{
		get { return (XmlElement)XPCOM.Target(m_handle); }
	}

	public uint GetTagName(out string aTagName)
	{
		aTagName = Element.Name;
		return XPCOM.NS_OK;
	}

	public uint GetAttribute(string aName, out string aReturn)
	{
		aReturn = Element.GetAttribute(aName);
		return XPCOM.NS_OK;
	}

	public uint GetElementsByTagName(string aName, nsIDOMNodeList** aReturn)
	{
		// The list is a copy made now, unlike Firefox, whose list is live and shows elements added
		// or removed later.
		List<XmlNode> elements = new List<XmlNode>();
		foreach (XmlNode element in Element.GetElementsByTagName(aName))
			elements.Add(element);
		*aReturn = XPCOM.Wrap<nsIDOMNodeList>(elements);
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMNSHTMLElement
{
	int m_handle;

	HTMLElement Element
	{
		get { return (HTMLElement)XPCOM.Target(m_handle); }
	}

	/// <summary>
	/// Reads the element's inline px "top", not a layout offset; Firefox computes offsetTop from
	/// layout, so an element placed by a stylesheet or by flow gives 0 here.
	/// </summary>
	public uint GetOffsetTop(int* aOffsetTop)
	{
		*aOffsetTop = Element.GetStylePixels("top");
		return XPCOM.NS_OK;
	}

	public uint GetOffsetLeft(int* aOffsetLeft)
	{
		*aOffsetLeft = Element.GetStylePixels("left");
		return XPCOM.NS_OK;
	}

	public uint GetInnerHTML(out string aInnerHTML)
	{
		aInnerHTML = Element.InnerXml;
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMElementCSSInlineStyle
{
	int m_handle;

	public uint GetStyle(nsIDOMCSSStyleDeclaration** aStyle)
	{
		*aStyle = XPCOM.Wrap<nsIDOMCSSStyleDeclaration>(XPCOM.Target(m_handle));
		return XPCOM.NS_OK;
	}
}

/// <summary>
/// The inline style of an element, kept in its style attribute.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMCSSStyleDeclaration
{
	int m_handle;

	HTMLElement Element
	{
		get { return (HTMLElement)XPCOM.Target(m_handle); }
	}

	public uint GetPropertyValue(string aPropertyName, out string aReturn)
	{
		aReturn = Element.GetStyleProperty(aPropertyName);
		return XPCOM.NS_OK;
	}

	/// <summary>
	/// aPriority is ignored, so "important" is never applied, unlike Firefox, which applies the
	/// priority it is given.
	/// </summary>
	public uint SetProperty(string aPropertyName, string aValue, string aPriority)
	{
		string name = aPropertyName.ToLowerInvariant();
		List<KeyValuePair<string, string>> style = Element.Style;
		int index = style.FindIndex(property => property.Key == name);
		KeyValuePair<string, string> declaration = new KeyValuePair<string, string>(name, aValue);
		if (index < 0)
			style.Add(declaration);
		else
			style[index] = declaration;
		Element.Style = style;
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMDocument
{
	int m_handle;

	HTMLDocument Document
	{
		get { return (HTMLDocument)XPCOM.Target(m_handle); }
	}

	public uint GetDocumentElement(nsIDOMElement** aDocumentElement)
	{
		*aDocumentElement = XPCOM.Wrap<nsIDOMElement>(Document.DocumentElement);
		return XPCOM.NS_OK;
	}

	public uint GetReadyState(out string aReadyState)
	{
		aReadyState = Document.ReadyState;
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMDocumentEvent
{
	int m_handle;

	public uint CreateEvent(string aEventType, nsIDOMEvent** aReturn)
	{
		*aReturn = XPCOM.Wrap<nsIDOMEvent>(new DOMEvent { EventInterface = aEventType });
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMEvent
{
	int m_handle;

	public uint InitEvent(string aEventTypeArg, bool aCanBubbleArg, bool aCancelableArg)
	{
		DOMEvent domEvent = (DOMEvent)XPCOM.Target(m_handle);
		domEvent.Type = aEventTypeArg;
		domEvent.Bubbles = aCanBubbleArg;
		domEvent.Cancelable = aCancelableArg;
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMEventTarget
{
	int m_handle;

	/// <summary>
	/// No listeners run here: the event is recorded on its target.
	/// </summary>
	public uint DispatchEvent(nsIDOMEvent* aEvt, bool* _retval)
	{
		HTMLElement target = XPCOM.Target(m_handle) as HTMLElement;
		DOMEvent domEvent = (DOMEvent)XPCOM.Target(*(int*)aEvt);
		if (target == null || domEvent.Type == null)
			return XPCOM.NS_ERROR_FAILURE;
		domEvent.Target = target;
		target.DispatchedEvents.Add(domEvent);
		*_retval = true;
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIDOMHTMLCollection
{
	int m_handle;

	List<XmlNode> Nodes
	{
		get { return (List<XmlNode>)XPCOM.Target(m_handle); }
	}

	public uint GetLength(uint* aLength)
	{
		*aLength = (uint)Nodes.Count;
		return XPCOM.NS_OK;
	}

	public uint Item(uint index, nsIDOMNode** aReturn)
	{
		List<XmlNode> nodes = Nodes;
		*aReturn = index < nodes.Count ? XPCOM.Wrap<nsIDOMNode>(nodes[(int)index]) : null;
		return XPCOM.NS_OK;
	}
}

/// <summary>
/// A list of nodes that code appends to and reads as an nsIDOMHTMLCollection.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct NSDOMCollection
{
	int m_handle;

	public static NSDOMCollection* Create()
	{
		return XPCOM.Wrap<NSDOMCollection>(new List<XmlNode>());
	}

	public uint AppendElement(nsIDOMNode* aElement)
	{
		((List<XmlNode>)XPCOM.Target(m_handle)).Add((XmlNode)XPCOM.Target(*(int*)aElement));
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIWebNavigation
{
	int m_handle;

	public uint GetDocument(nsIDOMDocument** aDocument)
	{
		*aDocument = XPCOM.Wrap<nsIDOMDocument>(((GeckoPage)XPCOM.Target(m_handle)).Document);
		return XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIServiceManager
{
	int m_handle;

	public uint GetServiceByContractID(string aContractID, void** aResult)
	{
		object service = XPCOM.GetService(aContractID);
		*aResult = XPCOM.Wrap<nsISupports>(service);
		return service == null ? XPCOM.NS_ERROR_FACTORY_NOT_REGISTERED : XPCOM.NS_OK;
	}
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct nsIAppStartup
{
	int m_handle;

	public enum nsIAppStartupFlags : uint
	{
		eAttemptQuit = 0x02,
		eForceQuit = 0x03
	}

	/// <summary>
	/// The mode is only recorded in AppStartup.QuitModes, and nothing shuts down, unlike Firefox,
	/// which quits.
	/// </summary>
	public uint Quit(uint aMode)
	{
		AppStartup appStartup = (AppStartup)XPCOM.Target(m_handle);
		lock (appStartup.QuitModes)
			appStartup.QuitModes.Add(aMode);
		return XPCOM.NS_OK;
	}
}

// Interfaces the component names without calling them.
public struct nsISupports { int m_handle; }
public struct nsIDOMNodeList { int m_handle; }
public struct nsIDOMHTMLDocument { int m_handle; }
public struct nsIDOMHTMLElement { int m_handle; }
public struct nsIDOMHTMLButtonElement { int m_handle; }
public struct nsIDOMHTMLFormElement { int m_handle; }
public struct nsIDOMHTMLImageElement { int m_handle; }
public struct nsIDOMHTMLInputElement { int m_handle; }
public struct nsIDOMHTMLSelectElement { int m_handle; }
public struct nsIDOMHTMLFrameElement { int m_handle; }
public struct nsIDOMHTMLIFrameElement { int m_handle; }
public struct nsIDOMHTMLOptionElement { int m_handle; }
public struct nsIDOMHTMLOptionsCollection { int m_handle; }
public struct nsIDOMDocumentXBL { int m_handle; }
public struct nsIDOMXULElement { int m_handle; }
public struct nsIDOMLocation { int m_handle; }
public struct nsIDOMWindow { int m_handle; }
public struct nsIDocShell { int m_handle; }
public struct nsIWebProgress { int m_handle; }
public struct nsIBrowserBoxObject { int m_handle; }
public struct nsICookie { int m_handle; }
public struct nsICookieManager { int m_handle; }
public struct nsIModule { int m_handle; }
public struct nsIPrefBranch { int m_handle; }
public struct nsIPrefService { int m_handle; }
public struct nsISimpleEnumerator { int m_handle; }
