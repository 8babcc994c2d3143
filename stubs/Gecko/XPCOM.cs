// Stand-in for Firefox's XPCOM (Gecko), which is not on this machine. Every interface pointer
// points at one 32-bit word, the GCHandle of the managed object behind it, so casts between the
// interfaces of one object work. Pages are built from well-formed markup with System.Xml; layout
// is not computed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

/// <summary>
/// XPCOM's entry points, and the map from managed objects to interface pointers.
/// </summary>
public static unsafe class XPCOM
{
	public const uint NS_OK = 0;
	public const uint NS_ERROR_FAILURE = 0x80004005;
	public const uint NS_ERROR_FACTORY_NOT_REGISTERED = 0x80040154;

	static readonly Dictionary<object, IntPtr> s_pointers = new Dictionary<object, IntPtr>();
	static readonly Dictionary<string, object> s_services = new Dictionary<string, object>();

	static XPCOM()
	{
		AppStartup = new AppStartup();
		s_services.Add("@mozilla.org/toolkit/app-startup;1", AppStartup);
	}

	/// <summary>
	/// The application's startup service, which Firefox quits through.
	/// </summary>
	public static AppStartup AppStartup { get; private set; }

	public static uint NS_GetServiceManager(nsIServiceManager** aResult)
	{
		*aResult = Wrap<nsIServiceManager>(s_services);
		return NS_OK;
	}

	internal static object GetService(string aContractID)
	{
		object service;
		lock (s_services)
			return s_services.TryGetValue(aContractID, out service) ? service : null;
	}

	/// <summary>
	/// The interface pointer of a managed object: the same pointer every time, null for null.
	/// </summary>
	internal static T* Wrap<T>(object target) where T : unmanaged
	{
		if (target == null)
			return null;
		lock (s_pointers)
		{
			IntPtr pointer;
			if (!s_pointers.TryGetValue(target, out pointer))
			{
				pointer = Marshal.AllocHGlobal(sizeof(int));
				*(int*)pointer = GCHandle.ToIntPtr(GCHandle.Alloc(target)).ToInt32();
				s_pointers.Add(target, pointer);
			}
			return (T*)pointer;
		}
	}

	internal static object Target(int handle)
	{
		return GCHandle.FromIntPtr(new IntPtr(handle)).Target;
	}
}

/// <summary>
/// Records each mode it is asked to quit with.
/// </summary>
public class AppStartup
{
	public readonly List<uint> QuitModes = new List<uint>();
}

/// <summary>
/// A page loaded from markup, as Firefox loads one: its navigation and its document.
/// </summary>
public unsafe class GeckoPage
{
	public GeckoPage(string url, string markup)
	{
		Url = url;
		Document = new HTMLDocument();
		Document.ReadyState = "loading";
		Document.LoadXml(markup);
		Document.ReadyState = "complete";
	}

	public string Url { get; private set; }
	public HTMLDocument Document { get; private set; }

	public nsIWebNavigation* WebNavigation
	{
		get { return XPCOM.Wrap<nsIWebNavigation>(this); }
	}
}

public class HTMLDocument : XmlDocument
{
	public string ReadyState { get; internal set; }

	public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
	{
		return new HTMLElement(prefix, localName, namespaceURI, this);
	}
}

/// <summary>
/// An element; the events dispatched on it are recorded in order.
/// </summary>
public class HTMLElement : XmlElement
{
	public readonly List<DOMEvent> DispatchedEvents = new List<DOMEvent>();

	protected internal HTMLElement(string prefix, string localName, string namespaceURI, XmlDocument doc)
		: base(prefix, localName, namespaceURI, doc)
	{
	}

	/// <summary>
	/// The inline style's properties, in order.
	/// </summary>
	internal List<KeyValuePair<string, string>> Style
	{
		get
		{
			List<KeyValuePair<string, string>> style = new List<KeyValuePair<string, string>>();
			foreach (string declaration in GetAttribute("style").Split(';'))
			{
				int colon = declaration.IndexOf(':');
				if (colon > 0)
					style.Add(new KeyValuePair<string, string>(declaration.Substring(0, colon).Trim().ToLowerInvariant(), declaration.Substring(colon + 1).Trim()));
			}
			return style;
		}
		set
		{
			List<string> declarations = new List<string>();
			foreach (KeyValuePair<string, string> property in value)
				declarations.Add(property.Key + ": " + property.Value);
			SetAttribute("style", string.Join("; ", declarations.ToArray()));
		}
	}

	internal string GetStyleProperty(string name)
	{
		foreach (KeyValuePair<string, string> property in Style)
		{
			if (property.Key == name.ToLowerInvariant())
				return property.Value;
		}
		return "";
	}

	/// <summary>
	/// A px value of the inline style, such as top: 10px; 0 when it is not one.
	/// </summary>
	internal int GetStylePixels(string name)
	{
		string value = GetStyleProperty(name);
		int pixels;
		if (value.EndsWith("px") && int.TryParse(value.Substring(0, value.Length - 2), out pixels))
			return pixels;
		return 0;
	}
}

public class DOMEvent
{
	public string EventInterface;
	public string Type;
	public bool Bubbles;
	public bool Cancelable;
	public XmlNode Target;
}
