/*
 * Wraps a Firefox browser behind the browser interface, with helpers for IPC authentication and
 * locking. FireFoxBrowser keeps navigation state in flags that MediatorNavigationStart and
 * MediatorDocumentComplete set, and MediatorDocumentComplete raises its events synchronously. Its
 * static members probe whether Firefox and three support files are installed, and closing goes
 * through the XPCOM app-startup service. IPCProxy is built once per process, under Lock, from the
 * first glue pointer it is given. Its constructor takes a session id from an authentication packet
 * and gives it to an XPCOMMessageInspector, which adds that id as an authorization header to
 * requests. IPCAuthentication builds such a packet lazily from the current process, a hidden
 * window and a hashed random secret.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.ServiceModel.Channels;
using Message = System.ServiceModel.Channels.Message;
using System.Threading;
using System.Windows.Forms;

using MellaTor.CommonDotNET.Encryption;
using MellaTor.IdVaultCore;
using IPC = MellaTor.IdVaultCore.IPC;
using MellaTor.IdVaultCore.Browser;
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;
using MellaTor.IdVaultCore.Utils;

using FirefoxUtils;
using System.Security.Cryptography;

#endregion

public partial class FireFoxBrowser : IMellaTorBrowser
{
    #region Methods

    #region Constructor

    /// <summary>
    /// Chains to the parameterless constructor first, so the flags and the util manager are set up,
    /// then stores the navigation pointer as given. With a non-null pointer, IsBrowserRunningWithUs
    /// reports true.
    /// </summary>
    public unsafe FireFoxBrowser(nsIWebNavigation* navigationObject)
        : this()
    {
        m_nsIWebNavigation = navigationObject;
    }

    /// <summary>
    /// Navigation starts unflagged, so IsNavigationCompleted returns false until
    /// MediatorDocumentComplete runs.
    /// </summary>
    public FireFoxBrowser()
    {              
        m_navigationStarted = false;
        m_firefoxUtils = new FirefoxUtilManager(); 
    }

    #endregion

    #region Instance Properties

    public static bool IsFireFoxRunning
    {
        get 
        {
           return FirefoxUtilManager.IsFireFoxRunning;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the lookup of the working folder fails, so callers
    /// must handle null.
    /// </summary>
    public static string FirefoxWorkingFolder
    {
        get
        {
            try
            {
                return IO.GetWindowsApplicationWorkingFolder(m_firefoxAppName);                    
            }
            catch (Exception) { }

            return null;
        }
    }

    public static List<string> GetFirefoxFileLocations(string fileToLookFor)
    {
        return FirefoxUtilManager.GetFirefoxFileLocations(fileToLookFor);
    }

    /// <summary>
    /// Builds three paths under the working folder on each read. Unlike FirefoxWorkingFolder it
    /// does not catch a failing lookup, so that exception reaches the caller. A null folder yields
    /// paths that begin with a backslash.
    /// </summary>
    public static List<string> InstallationFiles
    {
        get
        {
            List<string> installFiles = new List<string>();
            string strFirefoxWorkingFolder = IO.GetWindowsApplicationWorkingFolder(m_firefoxAppName);
            installFiles.Add(strFirefoxWorkingFolder + @"\CommonDotNET.dll");
            installFiles.Add(strFirefoxWorkingFolder + @"\IdVaultCore.dll");
            installFiles.Add(strFirefoxWorkingFolder + @"\components\IdVault.XPCOM.dll");
            return installFiles;
        }
    }

    /// <summary>
    /// Any exception from the lookup is treated as not installed.
    /// </summary>
    public static bool IsFirefoxBrowserInstalled
    {
        get
        {            
            try 
            {
                return (IO.GetWindowsApplicationWorkingFolder(m_firefoxAppName) != null);
            }
            catch (Exception) { }

            return false;
        }
    }

    /// <summary>
    /// True only when every path in InstallationFiles exists. The first missing file returns false
    /// at once, and an exception from building the list or probing a file also gives false.
    /// </summary>
    public static bool IsIdVaultFirefoxSupportInstalled
    {
        get
        {
            try
            {
                foreach (String installFile in InstallationFiles)
                {
                    if (!File.Exists(installFile))
                        return false;
                }

                return true;
            }
            catch (Exception) { }

            return false;
        }
    }

    #endregion

    #endregion

    #region Implements IMellaTorBrowser

    #region Events

    /// <summary>
    /// Each event keeps its handlers in a private delegate field through explicit add and remove
    /// accessors. Each raise_ method copies that field into a local before the null test, so a
    /// handler removed on another thread between the test and the call cannot make the call
    /// dereference null.
    /// </summary>
    public virtual event BrowserNavigationEventHandler<IMellaTorBrowserNavigation,DocumentCompletedEventArgs> DocumentCompleted
    {
        add { m_docCompletedDel += value; }
        remove { m_docCompletedDel -= value; }
    }
    public virtual void raise_DocumentCompleted(IMellaTorBrowserNavigation sender, DocumentCompletedEventArgs e)
    {
        BrowserNavigationEventHandler<IMellaTorBrowserNavigation, DocumentCompletedEventArgs> handler = m_docCompletedDel;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    public virtual event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationErrorEventArgs> NavigationError
    {
        add { m_navErrorDel += value; }
        remove { m_navErrorDel -= value; }
    }
    public virtual void raise_NavigationError(IMellaTorBrowserNavigation sender, NavigationErrorEventArgs e)
    {
        BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationErrorEventArgs> handler = m_navErrorDel;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    public virtual event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> NavigationCompleted
    {
        add { m_navCompletedDel += value; }
        remove { m_navCompletedDel -= value; }
    }
    public virtual void raise_NavigationCompleted(IMellaTorBrowserNavigation sender, PostDocumentCompletedPollingEventArgs e)
    {
        BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> handler = m_navCompletedDel;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    public virtual event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> NavigationPollCompleted
    {
        add { m_navCompletedPollDel += value; }
        remove { m_navCompletedPollDel -= value; }
    }
    public virtual void raise_NavigationPollCompleted(IMellaTorBrowserNavigation sender, PostDocumentCompletedPollingEventArgs e)
    {
        BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> handler = m_navCompletedPollDel;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    public virtual event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationNewWindowEventArgs> NavigationNewWindow
    {
        add { m_navNewWindowDel += value; }
        remove { m_navNewWindowDel -= value; }
    }
    public virtual void raise_NavigationNewWindow(IMellaTorBrowserNavigation sender, NavigationNewWindowEventArgs e)
    {
        BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationNewWindowEventArgs> handler = m_navNewWindowDel;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    public virtual event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, BeforeNavigateEventArgs> BeforeNavigate
    {
        add { m_beforeNavigateDel += value; }
        remove { m_beforeNavigateDel -= value; }
    }
    public virtual void raise_BeforeNavigate(IMellaTorBrowserNavigation sender, BeforeNavigateEventArgs e)
    {
        BrowserNavigationEventHandler<IMellaTorBrowserNavigation, BeforeNavigateEventArgs> handler = m_beforeNavigateDel;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    public virtual event BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> PostDocumentCompletedPollingDone
    {
        add { m_postdocCompletedPollDoneDel += value; }
        remove { m_postdocCompletedPollDoneDel -= value; }
    }
    public virtual void raise_PostDocumentCompletedPollingDone(IMellaTorBrowserNavigation sender, PostDocumentCompletedPollingEventArgs e)
    {
        BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> handler = m_postdocCompletedPollDoneDel;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    /// <summary>
    /// Uses the no-argument handler type, so its raise method passes only the sender.
    /// </summary>
    public virtual event BrowserNavigationEventHandlerNoArgs<IMellaTorBrowserNavigation> DownloadComplete
    {
        add { m_downloadCompleteDel += value; }
        remove { m_downloadCompleteDel -= value; }
    }
    public virtual void raise_DownloadComplete(IMellaTorBrowserNavigation sender)
    {
        BrowserNavigationEventHandlerNoArgs<IMellaTorBrowserNavigation> handler = m_downloadCompleteDel;

        if (handler != null)
        {
            handler(sender);
        }
    }

    #endregion

    #region Instance Properties

    public virtual MellaTorBrowserType BrowserType
    {
        get
        {
            return MellaTorBrowserType.FireFox;
        }
    }

    /// <summary>
    /// Always reports true, and the setter discards the value.
    /// </summary>
    public virtual bool Visible
    {
        get
        {
            return true;
        }
        set
        {
        }
    }

    public virtual int HWND
    {
        get
        {
            return m_hWnd;
        }

        set
        {
            m_hWnd = value;
        }
    }

    public virtual IMellaTorHTMLDocument HTMLDocument
    {
        get
        {
            return m_htmlDocument;
        }
        set
        {
            m_htmlDocument = value;
        }
    }

    #endregion

    #region Method

    public virtual void RemoveBookmarks()
    {
    }

    /// <summary>
    /// True once the document of the last navigation started has completed.
    /// </summary>
    public virtual bool IsNavigationCompleted()
    {
        return m_navigationCompleted;
    }

    /// <summary>
    /// Delegates to MediatorIsHTMLDocumentElementLoaded, so each call casts and queries the native
    /// document again.
    /// </summary>
    public virtual bool IsHTMLDocumentElementLoaded()
    {
        return MediatorIsHTMLDocumentElementLoaded;
    }

    public virtual void Close()
    {
        System.Diagnostics.Debug.WriteLine("FirfoxBrowser::Close : Calling Close with nsIAppStartup::eAttemptQuit");
        // Both public close methods reach the same private Close and differ only in the
        // nsIAppStartup quit mode they pass.
        Close((uint)nsIAppStartup.nsIAppStartupFlags.eAttemptQuit);
    }

    /// <summary>
    /// Forcibly closes FireFox
    /// </summary>
    public void ForceClose()
    {
        System.Diagnostics.Debug.WriteLine("FirfoxBrowser::Close : Calling Close with nsIAppStartup::eForceQuit");
        Close((uint)nsIAppStartup.nsIAppStartupFlags.eForceQuit);
    }

    /// <summary>
    /// Asks Firefox's app-startup service to quit with the given nsIAppStartup mode.
    /// </summary>
    private unsafe void Close(uint quitMode)
    {
        // Both pointers start null. Quit runs only when NS_GetServiceManager and
        // GetServiceByContractID each return 0, the XPCOM success code. On any other result the
        // method returns without quitting and reports nothing.
        nsIServiceManager* serviceManager = null;
        nsIAppStartup* appStartup = null;
        if (XPCOM.NS_GetServiceManager(&serviceManager) == 0 &&
            serviceManager->GetServiceByContractID("@mozilla.org/toolkit/app-startup;1", (void**)&appStartup) == 0)
        {
            appStartup->Quit(quitMode);
        }
    }

    public virtual void SetBrowserProperty(string property, object value)
    {
    }

    #endregion

    #endregion

    #region Not Part of IMellaTorBrowserNavigation

    #region Instance Method

    /// <summary>
    /// Clears the completed flag, so IsNavigationCompleted stays false until the matching
    /// MediatorDocumentComplete.
    /// </summary>
    public void MediatorNavigationStart()
    {
        m_navigationStarted = true;
        m_navigationCompleted = false;
    }

    /// <summary>
    /// Sets the completed flag before any event fires, so handlers already see
    /// IsNavigationCompleted as true. Events then run on the calling thread in the order
    /// NavigationCompleted, DocumentCompleted, PostDocumentCompletedPollingDone.
    /// </summary>
    public void MediatorDocumentComplete()
    {
        m_navigationCompleted = true;
        PostDocumentCompletedPollingEventArgs navCompletedArgs = new PostDocumentCompletedPollingEventArgs(PostDocumentCompletedPollingEventArgs.NavigationSuccess.Succeeded);
        raise_NavigationCompleted(this, navCompletedArgs);
        // Blocks the calling thread for 500 ms between NavigationCompleted and DocumentCompleted,
        // so the later handlers start at least half a second after the first.
        Thread.Sleep(500);

        DocumentCompletedEventArgs docComplete = new DocumentCompletedEventArgs(DocumentCompletedEventArgs.DocumentCompletedSuccess.Succeeded, null, true);
        raise_DocumentCompleted(this, docComplete);
        // Reuses navCompletedArgs, so these handlers receive the same instance that
        // NavigationCompleted handlers got.
        raise_PostDocumentCompletedPollingDone(this, navCompletedArgs);
    }
           
    #endregion

    #region Instance Properties

    /// <summary>
    /// Same flag that IsNavigationCompleted returns, exposed as a property.
    /// </summary>
    public bool MediatorIsNavigationCompleted
    {
        get
        {
            return m_navigationCompleted;
        }
    }

    /// <summary>
    /// A document counts as loaded once its document element is an html element; with no document
    /// set it is false.
    /// </summary>
    public unsafe bool MediatorIsHTMLDocumentElementLoaded
    {
        get
        {
            if (HTMLDocument != null)
            {
                // documentElement starts null, so if GetDocumentElement leaves it unwritten the
                // null test yields false; its status result is not checked. The cast needs
                // HTMLDocument to be a FireFoxHTMLDocument, or it throws InvalidCastException.
                nsIDOMElement* documentElement = null;
                ((FireFoxHTMLDocument)HTMLDocument).GetFireFoxExtDocumentObject()->GetDocumentElement(&documentElement);
                return (documentElement != null && DOMUtilities.SearchElementTagNameSelector((nsIDOMNode*)documentElement, "tagname", "html"));
            }

            return false;
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Matches the TimerCallback signature. It ignores its argument and raises
    /// NavigationPollCompleted with a success result.
    /// </summary>
    private void NavCompletedPollHandler(Object arg)
    {
        PostDocumentCompletedPollingEventArgs args = new PostDocumentCompletedPollingEventArgs(PostDocumentCompletedPollingEventArgs.NavigationSuccess.Succeeded);
        raise_NavigationPollCompleted(this, args);
    }

    /// <summary>
    /// True when m_nsIWebNavigation is non-null, as after the pointer constructor with a non-null
    /// argument.
    /// </summary>
    private unsafe bool IsBrowserRunningWithUs
    {
        get
        {
            return (m_nsIWebNavigation != null);
        }
    }
    
    /// <summary>
    /// Does the same as NavCompletedPollHandler but with the object and EventArgs signature of an
    /// ordinary event handler. Both arguments are ignored.
    /// </summary>
    private void NavigationCompletedPollHandler(object sender, EventArgs e)
    {
        PostDocumentCompletedPollingEventArgs navCompletedArgs = new PostDocumentCompletedPollingEventArgs(PostDocumentCompletedPollingEventArgs.NavigationSuccess.Succeeded);
        raise_NavigationPollCompleted(this, navCompletedArgs);
    }

    #endregion

    #endregion

    #region Static Members

    /// <summary>
    /// Executable name used by every working-folder lookup above.
    /// </summary>
    static string m_firefoxAppName = @"firefox.exe";

    #endregion

    #region Variables

    #region Instance Variables

    System.Threading.Timer m_navTimer;

    // Events
    BrowserNavigationEventHandler<IMellaTorBrowserNavigation, DocumentCompletedEventArgs> m_docCompletedDel;
    BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationErrorEventArgs> m_navErrorDel;
    BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> m_navCompletedDel;
    BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> m_navCompletedPollDel;
    BrowserNavigationEventHandler<IMellaTorBrowserNavigation, NavigationNewWindowEventArgs> m_navNewWindowDel;
    BrowserNavigationEventHandler<IMellaTorBrowserNavigation, BeforeNavigateEventArgs> m_beforeNavigateDel;
    BrowserNavigationEventHandler<IMellaTorBrowserNavigation, PostDocumentCompletedPollingEventArgs> m_postdocCompletedPollDoneDel;
    BrowserNavigationEventHandlerNoArgs<IMellaTorBrowserNavigation> m_downloadCompleteDel;

    // Firefox Functions
    FirefoxUtilManager m_firefoxUtils;
    IMellaTorHTMLDocument m_htmlDocument;

    bool m_navigationStarted;
    bool m_navigationCompleted;
    bool m_showWarningMessage;

    int m_hWnd;

    #region Dependance on the XPCOM

    unsafe private nsIWebNavigation* m_nsIWebNavigation;

    #endregion

    #endregion

    #endregion
}

#region Class XPCOMMessageInspector

/// <summary>
/// Each non-default constructor sets only one field. An instance made with the callback has a null
/// auth blob, and one made with the blob has no callback.
/// </summary>
class XPCOMMessageInspector : IPC.MessageInspector
{
    #region Delegates

    public delegate Message ReceivedMessageCallBack(MessageBuffer buffer);

    #endregion

    #region Implements MessageInspector

    protected override Message ApplySessionPassword(Message request)
    {

        // This is a temporary fix, since the ServiceModel message will error out when a header is added
        // when the message is not buffered. This issue is only a problem with the XPCOM dll.
        Message ipcMessage = request.CreateBufferedCopy(Int32.MaxValue).CreateMessage();
        // The header carries m_authBlob as given, which is null for instances built with the
        // callback or the parameterless constructor.
        var authMessageHeader = new IPC.AuthorizationMessageHeader(m_authBlob);
        ipcMessage.Headers.Add(authMessageHeader);

        return ipcMessage;
    }

    /// <summary>
    /// Without a callback the buffer becomes a plain message, so the incoming content passes
    /// through unchanged.
    /// </summary>
    protected override Message CheckSessionPassword(MessageBuffer buffer)
    {
        if (ReceivedMessageCB != null)
        {
            return ReceivedMessageCB(buffer);
        }
        
        return buffer.CreateMessage();
    }

    #endregion

    #region Constructors
    public XPCOMMessageInspector(ReceivedMessageCallBack receivedMessageCB)
    {
        ReceivedMessageCB = receivedMessageCB;
    }

    public XPCOMMessageInspector(String authBlob)
    {
        m_authBlob = authBlob;
    }

    public XPCOMMessageInspector()
    {}

    #endregion

    #region Instance Properties

    public ReceivedMessageCallBack ReceivedMessageCB
    {
        get
        {
            return m_receivedMessageCB;
        }
        set
        {
            m_receivedMessageCB = value;
        }
    }

    #endregion

    #region Variables

    string m_authBlob;
    ReceivedMessageCallBack m_receivedMessageCB;

    IntPtr m_handle;

    #endregion
}

#endregion

#region IPCAuthentication

/// <summary>
/// The packet is built on first access and the same instance is returned afterward. The browser
/// handle is fixed at construction.
/// </summary>
class IPCAuthentication
{
    #region Constructor

    public IPCAuthentication(int browserHandle)
    {
        this.m_browserHandle = browserHandle;
    }

    #endregion

    #region Instance Properties

    public IPC.IPCAuthenticationPacket AuthenticationPacket
    {
        get
        {
            if (this.m_bhoIPCAuthenticationPacket == null)
            {
                // A 1x1 window that is minimized, placed at -1000,-1000 and kept out of the
                // taskbar supplies the messenger window handle. Its title is a fresh GUID that
                // also forms the salt.
                Form sessionForm = new Form();
                sessionForm.Width = 1;
                sessionForm.Height = 1;
                sessionForm.SetDesktopLocation(-1000, -1000);

                Guid sessionGuid = Guid.NewGuid();
                sessionForm.Text = sessionGuid.ToString();
                sessionForm.ShowInTaskbar = false;
                sessionForm.WindowState = FormWindowState.Minimized;
                sessionForm.ControlBox = false;
                // Show creates the window and setting Visible to false then hides it. Hiding does
                // not destroy the handle read below for WindowMessengerHandle.
                sessionForm.Show();
                sessionForm.Visible = false;


                this.m_bhoIPCAuthenticationPacket = new IPC.IPCAuthenticationPacket();
                // Process id, handle and name all come from the current process, so the packet
                // describes whichever process first reads this property.
                this.m_bhoIPCAuthenticationPacket.ProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
                System.IntPtr processHandle = System.Diagnostics.Process.GetCurrentProcess().Handle;
                this.m_bhoIPCAuthenticationPacket.ProcessHandle = processHandle.ToInt32();
                this.m_bhoIPCAuthenticationPacket.ProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                IntPtr windowHandle = sessionForm.Handle;
                this.m_bhoIPCAuthenticationPacket.WindowMessengerHandle = windowHandle.ToInt32();

                List<string> salts = new List<string>();
                // The only salt is the GUID title followed by a fixed suffix, so each packet gets
                // a different salt.
                salts.Add(sessionForm.Text + "SESSION_SALT_PLACEHOLDER");

                DateTime sessionDateTime = DateTime.Now;
                // The session id is a SHA256-protected value of the current tick count and 32
                // random bytes, salted with the window title, so the title and the time alone
                // cannot reproduce it.
                byte[] sessionSecret = new byte[32];
                using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                    random.GetBytes(sessionSecret);
                this.m_bhoIPCAuthenticationPacket.SessionId = TextProtector.GenerateEncryptedText(TextProtector.ProtectionAlgorithm.SHA256, salts, sessionDateTime.Ticks.ToString() + Convert.ToBase64String(sessionSecret));
                // m_browserHandle is passed through unchanged from the constructor.
                this.m_bhoIPCAuthenticationPacket.BrowserWindowHandle = m_browserHandle;
            }

            return this.m_bhoIPCAuthenticationPacket;
        }
    }

    #endregion

    #region Variables

    IPC.IPCAuthenticationPacket m_bhoIPCAuthenticationPacket;
    int m_browserHandle;

    #endregion
}

#endregion

#region FireFoxHTMLFrameDiver class


/// <summary>
/// Keeps the parent document typed as FireFoxHTMLDocument. The constructor rejects null with
/// NullReferenceException, and a document of another type makes the cast throw
/// InvalidCastException.
/// </summary>
class FireFoxHTMLFrameDiver : IMellaTorHTMLFrameDiver
{
    #region Constructors

    public FireFoxHTMLFrameDiver(IMellaTorHTMLDocument htmlParentDocument)
    {
        if (htmlParentDocument == null)
        {
            throw new System.NullReferenceException("Constructor arg is null");
        }

        m_ParentDocument = (FireFoxHTMLDocument)htmlParentDocument;
    }

    #endregion

    #region Member Variables

    FireFoxHTMLDocument m_ParentDocument;
    #endregion

    enum FrameType
    {
        IFRAME = 1,
        FRAME =  0
    };
}

#endregion

#region Class Lock

/// <summary>
/// Enters the monitor of the given object at construction and exits it on Dispose, for use in a
/// using block. Dispose must run exactly once, on the thread that built the Lock, because
/// Monitor.Exit throws SynchronizationLockException when the thread does not hold the monitor. With
/// no finalizer, an undisposed Lock leaves the monitor held.
/// </summary>
class Lock : IDisposable
{
    public Lock(object pObject)
    {
        m_pObject = pObject;
        Monitor.Enter(m_pObject);
    }

    private void Destructor()
    {
        Monitor.Exit(m_pObject);
    }

    /// <summary>
    /// Exits the monitor only when called with true, as Dispose does. With false it does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            Monitor.Exit(m_pObject);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    object m_pObject;
}

#endregion

#region Class IPCProxy

class IPCProxy : IPC.IPCProxyBase
{
    #region Constructor

    /// <summary>
    /// Creates both lock objects before any static method can use them, and sets the inherited
    /// EnableTcpSocketTesting to true.
    /// </summary>
    static IPCProxy()
    {
        m_ipcProxyLock = new Object();
        m_authObjProxyLock = new Object();
        EnableTcpSocketTesting = true;
    }

    /// <summary>
    /// Sends through an inspector that carries the session id of the glue's authentication.
    /// </summary>
    private unsafe IPCProxy()
    {
        // Runs while IPCProxyInstance holds m_ipcProxyLock, so in this code the two locks are
        // taken in that order.
        using (new Lock(m_authObjProxyLock))
        {
            // Reads the static m_ffGlue, so that field must be assigned before this constructor
            // runs. The packet's SessionId becomes the auth blob that the inspector adds to
            // requests.
            IPC.IPCAuthenticationPacket authenticationPacket = Module1.GetAuthHandle((GlueCounter*)((byte*)m_ffGlue + 100)).AuthenticationPacket;
            Inspector = new XPCOMMessageInspector(authenticationPacket.SessionId);
        }
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// One proxy per process, made for the first glue that asks.
    /// </summary>
    public static unsafe IPCProxy IPCProxyInstance(FireFoxGlue* ffGlue)
    {
        using (new Lock(m_ipcProxyLock))
        {
            // The glue pointer is stored only on the first call. Later calls return the existing
            // proxy and ignore their argument. m_ffGlue is assigned before the constructor runs
            // because the constructor reads it.
            if (m_ipcProxy == null)
            {
                m_ffGlue = ffGlue;
                m_ipcProxy = new IPCProxy();
            }

            return m_ipcProxy;
        }
    }

    #endregion

    #region Static Variables

    /// <summary>
    /// Holds the glue from the first IPCProxyInstance call for the life of the process.
    /// </summary>
    unsafe private static FireFoxGlue* m_ffGlue;

    private static IPCProxy m_ipcProxy;
    private static Object m_ipcProxyLock;
    private static Object m_authObjProxyLock;

    #endregion
}

#endregion
