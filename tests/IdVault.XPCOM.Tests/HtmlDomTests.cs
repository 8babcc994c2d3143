using System;
using System.Collections.Generic;
using MellaTor.IdVaultCore.Browser;
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;
using Xunit;

public unsafe class HtmlDomTests
{
	/// <summary>
	/// The upper-case PASSWORD type and the inline top/left styles are what the finder and position
	/// tests rely on.
	/// </summary>
	const string Markup =
		"<html><body>" +
		"<form id='login' name='login'>" +
		"<input id='user' type='text' name='user'/>" +
		"<input id='pass' type='PASSWORD' name='pass'/>" +
		"<input id='go' type='submit'/>" +
		"</form>" +
		"<a id='link' href='/help'>Help <b>now</b></a>" +
		"<iframe id='frame' src='/ad'/><frame id='old'/>" +
		"<div id='outer' style='top: 20px; left: 15px'><div id='inner' style='top: 10px; left: 5px'>Hi</div></div>" +
		"<img id='logo'/><select id='pick'/><button id='btn'/>" +
		"</body></html>";

	/// <summary>
	/// xUnit builds a new instance for each test, so changes such as Visible or Top never carry
	/// over between tests.
	/// </summary>
	readonly GeckoPage m_page = new GeckoPage("http://shop.example/login", Markup);

	nsIDOMHTMLElement* Root
	{
		get { return RootOf(m_page); }
	}

	FireFoxHTMLDocument Document
	{
		get { return new FireFoxHTMLDocument(DocumentOf(m_page)); }
	}

	static nsIDOMHTMLDocument* DocumentOf(GeckoPage page)
	{
		nsIDOMDocument* document = null;
		page.WebNavigation->GetDocument(&document);
		return (nsIDOMHTMLDocument*)document;
	}

	static nsIDOMHTMLElement* RootOf(GeckoPage page)
	{
		nsIDOMElement* root = null;
		((nsIDOMDocument*)DocumentOf(page))->GetDocumentElement(&root);
		return (nsIDOMHTMLElement*)root;
	}

	nsIDOMHTMLElement* ById(string id)
	{
		return DOMUtilities.FindElementWithAttr(Root, "id", id);
	}

	FireFoxHTMLElement Element(string id)
	{
		// Every id used maps to FireFoxHTMLElement or a subclass of it, so this cast holds for the
		// tag-specific types too.
		return (FireFoxHTMLElement)HTMLMappedElement.GetMappedHTMLElement(ById(id));
	}

	string Id(nsIDOMHTMLElement* element)
	{
		string id;
		((nsIDOMElement*)element)->GetAttribute("id", out id);
		return id;
	}

	List<string> Ids(NSDOMCollection* collection)
	{
		List<string> ids = new List<string>();
		foreach (FireFoxHTMLElement element in new FireFoxHTMLElementCollection((nsIDOMHTMLCollection*)collection))
			ids.Add(Id(element.GetInternalDOMNSHTMLElement()));
		return ids;
	}

	[Fact]
	public void PositionSumsOffsetsUpTheParents()
	{
		FireFoxHTMLElement inner = Element("inner");
		// Top adds the parent's offsets: 10 + 20 = 30, and Left 5 + 15 = 20. The Offset values are
		// the element's own.
		Assert.Equal(30, inner.Top);
		Assert.Equal(20, inner.Left);
		Assert.Equal(10, inner.OffsetTop);
		Assert.Equal(5, inner.OffsetLeft);
	}

	[Fact]
	public void PositionCacheHoldsOnlyPositiveValues()
	{
		FireFoxHTMLElement inner = Element("inner");
		// A positive set value is returned as is; setting 0 or a negative falls back to the
		// computed 30 and 20.
		inner.Top = 7;
		Assert.Equal(7, inner.Top);
		inner.Top = 0;
		Assert.Equal(30, inner.Top);
		inner.Left = -4;
		Assert.Equal(20, inner.Left);
		// An element with no inline position gives 0.
		Assert.Equal(0, Element("user").Top);
		Assert.Throws<NotImplementedException>(() => inner.OffsetTop = 1);
	}

	[Fact]
	public void VisibleReadsAndWritesTheInlineStyle()
	{
		FireFoxHTMLElement user = Element("user");
		// The input starts out not visible. Setting it true writes opacity 1; setting it false
		// writes visibility hidden and opacity 0.
		Assert.False(user.Visible);
		user.Visible = true;
		Assert.True(user.Visible);
		Assert.Equal("1", user.GetStyle("opacity"));
		user.Visible = false;
		Assert.Equal("hidden", user.GetStyle("visibility"));
		Assert.Equal("0", user.GetStyle("opacity"));
		Assert.False(user.Visible);
	}

	[Fact]
	public void ClickAndFocusDispatchBubblingCancelableEventsOnTheElement()
	{
		Element("go").Click();
		Element("go").Focus();
		// The test DOM records each dispatched event on its target element.
		HTMLElement target = (HTMLElement)m_page.Document.SelectSingleNode("//*[@id='go']");
		Assert.Equal(new[] { "click", "focus" }, target.DispatchedEvents.ConvertAll(e => e.Type));
		Assert.True(target.DispatchedEvents[0].Bubbles);
		Assert.True(target.DispatchedEvents[0].Cancelable);
		Assert.Equal("HTMLEvents", target.DispatchedEvents[0].EventInterface);

		IMellaTorHTMLEventObj eventObj = null;
		// The event wrapper holds the Gecko event, while its EventObject stays null.
		Element("link").FireEventSelector(ById("link"), "change", ref eventObj);
		Assert.True(((FireFoxHTMLEventObj)eventObj).GetNSEventObject() != null);
		Assert.Null(eventObj.EventObject);
	}

	[Fact]
	public void TextAndMarkup()
	{
		FireFoxHTMLElement link = Element("link");
		// InnerText drops tags and InnerHTML keeps them. OuterHTML writes attributes with double
		// quotes.
		Assert.Equal("Help now", link.InnerText);
		Assert.Equal("Help <b>now</b>", link.InnerHTML);
		Assert.Equal("<div id=\"inner\" style=\"top: 10px; left: 5px\">Hi</div>", Element("inner").OuterHTML);
		FireFoxHTMLElement root = (FireFoxHTMLElement)HTMLMappedElement.GetMappedHTMLElement(Root);
		Assert.Null(root.ParentElement);
		// The root's own tag comes out upper-case while nested tags keep their case.
		Assert.StartsWith("<HTML><body><form", root.OuterHTML);
		// InnerText cannot be set.
		Assert.Throws<NotSupportedException>(() => link.InnerText = "x");
	}

	[Fact]
	public void BackgroundIsSetAndReadOnlyForAnElementAndAColor()
	{
		FireFoxHTMLElement user = Element("user");
		FireFoxHTMLElement.SetElementBackground(user, "yellow");
		Assert.Equal("yellow", FireFoxHTMLElement.GetElementBackground(user));
		// Empty and null colours are ignored, so the earlier yellow stays.
		FireFoxHTMLElement.SetElementBackground(user, "");
		FireFoxHTMLElement.SetElementBackground(user, null);
		Assert.Equal("yellow", FireFoxHTMLElement.GetElementBackground(user));
		// A null element gives null, and an element never given a background gives an empty
		// string.
		Assert.Null(FireFoxHTMLElement.GetElementBackground(null));
		Assert.Equal("", FireFoxHTMLElement.GetElementBackground(Element("pass")));
	}

	[Fact]
	public void ElementsAreMappedByTag()
	{
		Assert.IsType<FireFoxHTMLAnchorElement>(Element("link"));
		Assert.IsType<FireFoxHTMLButtonElement>(Element("btn"));
		Assert.IsType<FireFoxHTMLFormElement>(Element("login"));
		Assert.IsType<FireFoxHTMLImgElement>(Element("logo"));
		Assert.IsType<FireFoxHTMLInputElement>(Element("user"));
		Assert.IsType<FireFoxHTMLSelectElement>(Element("pick"));
		Assert.IsType<FireFoxHTMLElement>(Element("inner"));
		Assert.Null(HTMLMappedElement.GetMappedHTMLElement(null));
		// ParentElement goes through the same tag mapping.
		Assert.IsType<FireFoxHTMLFormElement>(Element("user").ParentElement);
	}

	[Fact]
	public void DescendantsChildrenAndOwnerDocument()
	{
		FireFoxHTMLElement form = Element("login");
		// The form's three inputs are its descendants. For the sum, the link has one descendant
		// (b) and outer one child (inner), 1 + 1 = 2.
		Assert.Equal(3, ((FireFoxHTMLElementCollection)form.All).length);
		Assert.Equal(2, ((FireFoxHTMLElementCollection)Element("link").All).length + ((FireFoxHTMLElementCollection)Element("outer").Children).length);
		Assert.Equal("complete", ((FireFoxHTMLDocument)form.Document).ReadyState);
	}

	[Fact]
	public void FindersSearchDepthFirstFromTheGivenNode()
	{
		Assert.Equal("go", Id(DOMUtilities.FindSubmitElement(Root)));
		Assert.Equal("pass", Id(DOMUtilities.FindPasswordElement(Root)));
		// Attribute values match regardless of case, so LOGIN finds login.
		Assert.Equal("login", Id(DOMUtilities.FindElementWithAttr(Root, "id", "LOGIN")));
		Assert.True(DOMUtilities.FindElementWithAttr(Root, "id", "missing") == null);
		// Searches cover only the given node's subtree.
		Assert.True(DOMUtilities.FindPasswordElement(ById("link")) == null);

		NSDOMCollection* found = NSDOMCollection.Create();
		DOMUtilities.FindElementsByTagName(Root, "INPUT", found);
		// Tag names match regardless of case, and results come in document order.
		Assert.Equal(new[] { "user", "pass", "go" }, Ids(found));
		found = NSDOMCollection.Create();
		DOMUtilities.FindFrameElements(Root, found);
		Assert.Equal(new[] { "frame", "old" }, Ids(found));
		found = NSDOMCollection.Create();
		DOMUtilities.FindFormElements(ById("login"), found);
		// The starting node itself is included when it matches.
		Assert.Equal(new[] { "login" }, Ids(found));
		found = NSDOMCollection.Create();
		DOMUtilities.FindElementsByName(Root, "USER", found);
		// Name values must match case exactly, so USER finds nothing.
		Assert.Empty(Ids(found));
	}

	[Fact]
	public void SubmitFallsBackToButtonThenImage()
	{
		nsIDOMHTMLElement* form = RootOf(new GeckoPage("http://a/", "<form><input id='i' type='image'/><input id='b' type='button'/></form>"));
		// With no submit input, a button is preferred over an image; starting at the image returns
		// the image itself.
		Assert.Equal("b", Id(DOMUtilities.FindSubmitElement(form)));
		Assert.Equal("i", Id(DOMUtilities.FindSubmitElement(DOMUtilities.FindElementWithAttr(form, "id", "i"))));
		Assert.True(DOMUtilities.FindSubmitElement(ById("link")) == null);
	}

	[Fact]
	public void SelectorsNeverAcceptTextNodes()
	{
		// The first child of inner is the text node holding Hi.
		nsIDOMNode* text = DOMUtilities.FirstChild((nsIDOMNode*)ById("inner"));
		Assert.False(DOMUtilities.SearchAttrSelector(text, "id", "inner"));
		Assert.False(DOMUtilities.SearchElementTagNameSelector(text, "tagname", "#text"));
		Assert.False(DOMUtilities.SearchElementNameSelector(text, "name", null));
		Assert.False(DOMUtilities.SearchFormElementSelector(text, "", ""));
		Assert.Equal("Hi", DOMUtilities.GetInnerText(text));
	}

	[Fact]
	public void NullArgumentsThrow()
	{
		NSDOMCollection* found = NSDOMCollection.Create();
		Assert.Throws<NullReferenceException>(() => DOMUtilities.FindElementsByName(null, "x", found));
		Assert.Throws<NullReferenceException>(() => DOMUtilities.FindElementsByTagName(Root, "x", null));
		Assert.Throws<NullReferenceException>(() => DOMUtilities.FindFrameElements(null, found));
		Assert.Throws<NullReferenceException>(() => DOMUtilities.FindFormElements(Root, null));
		// Null arguments surface as NullReferenceException, not ArgumentNullException.
		Assert.Throws<NullReferenceException>(() => new FireFoxHTMLFrameDiver(null));
	}

	[Fact]
	public void DocumentFindsElementsByNameAndEnumeratesThem()
	{
		FireFoxHTMLDocument document = Document;
		Assert.Equal("complete", document.ReadyState);
		Assert.Equal(MellaTorBrowserType.STANDARD_FIREFOX_WEB_BROWSER, document.BrowserType);
		Assert.Equal(typeof(FireFoxHTMLFrameDiver), document.DocumentFrameDiverType);

		IMellaTorHTMLElementCollection byName = document.GetElementsByName("pass");
		Assert.Equal(1, byName.length);
		System.Collections.IEnumerator elements = byName.GetEnumerator();
		Assert.True(elements.MoveNext());
		Assert.IsType<FireFoxHTMLInputElement>(elements.Current);
		Assert.False(elements.MoveNext());
		// The enumerator can be reset and walked again.
		elements.Reset();
		Assert.True(elements.MoveNext());
		Assert.Equal(0, document.GetElementsByName("nobody").length);
	}

	[Fact]
	public void BrowserSeesTheDocumentLoadedOnceItsElementIsHtml()
	{
		FireFoxBrowser browser = new FireFoxBrowser(m_page.WebNavigation);
		Assert.False(browser.IsHTMLDocumentElementLoaded());
		browser.HTMLDocument = Document;
		Assert.True(browser.IsHTMLDocumentElementLoaded());
		// The document element here is body, and its name attribute of html must not count as an
		// html element.
		browser.HTMLDocument = new FireFoxHTMLDocument(DocumentOf(new GeckoPage("http://a/", "<body name='html'><p/></body>")));
		Assert.False(browser.IsHTMLDocumentElementLoaded());
	}
}
