using System;
using System.IO;
using MellaTor.IdVaultCore.Browser;
using MellaTor.IdVaultCore.IPC;
using MellaTor.IdVaultCore.PersonalInfoManager;

/// <summary>
/// Does what Firefox does for the component: loads a page, creates the component for its window,
/// asks the component's commands, drives the browser's navigation and closes it.
/// </summary>
unsafe static class Program
{
	const int BrowserWindowHandle = 0x10020;

	static int Main(string[] args)
	{
		// Exactly two arguments are accepted, the page file and the site id; anything else prints
		// the usage and exits with code 2.
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: FirefoxHost.exe <page file> <site id>");
			return 2;
		}
		// The full path becomes a file URI, and that same string is both the page's address and
		// the URL handed to the vault command.
		string pageUrl = new Uri(Path.GetFullPath(args[0])).AbsoluteUri;
		GeckoPage page = new GeckoPage(pageUrl, File.ReadAllText(args[0]));
		nsIDOMDocument* document = null;
		page.WebNavigation->GetDocument(&document);
		Console.WriteLine("Page: " + pageUrl);

		// The handle is passed as given; CreateFireFoxGlue builds the glue's IPC authentication
		// from it.
		FireFoxGlue* glue = Module1.CreateFireFoxGlue(BrowserWindowHandle);
		int available = 0;
		Module1.GetIdVaultAvailability(glue, &available);
		Console.WriteLine("IdVault available: " + available);

		// With false as the upgrade flag, the command goes to the vault at once instead of being
		// stored until after an upgrade.
		Module1.PostUpgradeOrReceive(glue, args[1], false, pageUrl);
		foreach (VaultCommand command in Vault.ReceivedCommands)
		{
			string session = command.Message.Headers.GetHeader<string>(AuthorizationMessageHeader.HeaderName, AuthorizationMessageHeader.HeaderNamespace);
			Console.WriteLine("Vault received: " + command.Arguments + " (session " + session + ")");
		}

		FireFoxBrowser browser = new FireFoxBrowser(page.WebNavigation);
		browser.NavigationCompleted += (sender, e) => Console.WriteLine("Event: NavigationCompleted " + e.Success);
		browser.DocumentCompleted += (sender, e) => Console.WriteLine("Event: DocumentCompleted " + e.Success);
		browser.PostDocumentCompletedPollingDone += (sender, e) => Console.WriteLine("Event: PostDocumentCompletedPollingDone " + e.Success);
		browser.MediatorNavigationStart();
		// This is printed before and after the document is attached, so the output shows the state
		// on both sides of MediatorDocumentComplete.
		Console.WriteLine("Navigation completed: " + browser.IsNavigationCompleted());
		browser.HTMLDocument = new FireFoxHTMLDocument((nsIDOMHTMLDocument*)document);
		browser.MediatorDocumentComplete();
		Console.WriteLine("Navigation completed: " + browser.IsNavigationCompleted());
		Console.WriteLine("HTML document element loaded: " + browser.IsHTMLDocumentElementLoaded());

		Module1.PromptCreditCardFill(glue, (nsIDOMHTMLDocument*)document);
		FireFoxHTMLDocument prompted = (FireFoxHTMLDocument)CreditCardCheck.LastDocument;
		Console.WriteLine("Vault's credit card prompt got the page: " + (prompted.GetFireFoxDocumentObject() == (nsIDOMHTMLDocument*)document) + ", ready state " + prompted.ReadyState);

		browser.Close();
		Console.WriteLine("Firefox asked to quit: " + (nsIAppStartup.nsIAppStartupFlags)XPCOM.AppStartup.QuitModes[0]);
		return 0;
	}
}
