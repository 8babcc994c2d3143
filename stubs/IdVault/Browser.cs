// Stand-in for the vault's browser abstraction (IdVaultCore.dll): the types the component
// implements and raises, with the members it uses.
using System;
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;

namespace MellaTor.IdVaultCore.Browser
{
	public enum MellaTorBrowserType
	{
		FireFox,
		STANDARD_FIREFOX_WEB_BROWSER
	}

	public delegate void BrowserNavigationEventHandler<TSender, TArgs>(TSender sender, TArgs e);

	public delegate void BrowserNavigationEventHandlerNoArgs<TSender>(TSender sender);

	public class DocumentCompletedEventArgs : EventArgs
	{
		public enum DocumentCompletedSuccess
		{
			Succeeded,
			Failed
		}

		public DocumentCompletedEventArgs(DocumentCompletedSuccess success, string url, bool topLevel)
		{
			Success = success;
			Url = url;
			TopLevel = topLevel;
		}

		public DocumentCompletedSuccess Success { get; private set; }
		public string Url { get; private set; }
		public bool TopLevel { get; private set; }
	}

	public class PostDocumentCompletedPollingEventArgs : EventArgs
	{
		public enum NavigationSuccess
		{
			Succeeded,
			Failed
		}

		public PostDocumentCompletedPollingEventArgs(NavigationSuccess success)
		{
			Success = success;
		}

		public NavigationSuccess Success { get; private set; }
	}

	public class NavigationErrorEventArgs : EventArgs { }

	public class NavigationNewWindowEventArgs : EventArgs { }

	public class BeforeNavigateEventArgs : EventArgs { }

	/// <summary>
	/// The navigation events a browser raises to the vault.
	/// </summary>
	public interface IMellaTorBrowserNavigation
	{
		event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, DocumentCompletedEventArgs> DocumentCompleted;
		event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationErrorEventArgs> NavigationError;
		event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> NavigationCompleted;
		event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> NavigationPollCompleted;
		event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationNewWindowEventArgs> NavigationNewWindow;
		event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, BeforeNavigateEventArgs> BeforeNavigate;
		event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> PostDocumentCompletedPollingDone;
		event BrowserNavigationEventHandlerNoArgs<IMellaTorBrowserNavigation> DownloadComplete;
	}

	/// <summary>
	/// A browser the vault drives.
	/// </summary>
	public interface IMellaTorBrowser : IMellaTorBrowserNavigation
	{
		MellaTorBrowserType BrowserType { get; }
		bool Visible { get; set; }
		int HWND { get; set; }
		IMellaTorHTMLDocument HTMLDocument { get; set; }
		void RemoveBookmarks();
		bool IsNavigationCompleted();
		bool IsHTMLDocumentElementLoaded();
		void Close();
		void SetBrowserProperty(string property, object value);
	}

	/// <summary>
	/// The vault's browser utilities, held by the component through a handle.
	/// </summary>
	public class Utilitites
	{
	}
}
