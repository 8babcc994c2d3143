using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel.Channels;
using MellaTor.IdVaultCore.IPC;
using MellaTor.IdVaultCore.PersonalInfoManager;
using Xunit;

public unsafe class VaultCommandTests
{
	/// <summary>
	/// One glue, with window handle 4242, is shared by every test in this class.
	/// </summary>
	static readonly IntPtr s_glue = new IntPtr(Module1.CreateFireFoxGlue(4242));

	static FireFoxGlue* Glue
	{
		get { return (FireFoxGlue*)s_glue.ToPointer(); }
	}

	static IPCAuthentication AuthenticationOf(FireFoxGlue* glue)
	{
		// These fixed byte offsets tie the tests to FireFoxGlue's memory layout; moving a field
		// breaks them.
		return Module1.GetAuthHandle((GlueCounter*)((byte*)glue + 100));
	}

	static string AuthorizationOf(Message message)
	{
		return message.Headers.GetHeader<string>(AuthorizationMessageHeader.HeaderName, AuthorizationMessageHeader.HeaderNamespace);
	}

	[Fact]
	public void StartCreatesTheGlueWithOneReferenceAndItsAuthentication()
	{
		FireFoxGlue* glue = Module1.CreateFireFoxGlue(7);
		Assert.Equal(1, *(int*)((byte*)glue + 4));
		Assert.Null(Module1.GetElementHandle((ElementHandle*)((byte*)glue + 88)));

		IPCAuthentication authentication = AuthenticationOf(glue);
		var packet = authentication.AuthenticationPacket;
		Assert.Equal(7, packet.BrowserWindowHandle);
		Assert.Equal(Process.GetCurrentProcess().Id, packet.ProcessId);
		Assert.Equal(Process.GetCurrentProcess().ProcessName, packet.ProcessName);
		Assert.NotEqual(0, packet.WindowMessengerHandle);
		// The session id is 64 lowercase hex characters, the length of a SHA-256 digest in hex.
		// Each glue gets its own id, and the packet is built once and reused.
		Assert.Matches("^[0-9a-f]{64}$", packet.SessionId);
		Assert.Same(packet, authentication.AuthenticationPacket);
		Assert.NotEqual(packet.SessionId, AuthenticationOf(Glue).AuthenticationPacket.SessionId);
	}

	[Fact]
	public void AvailabilityIsOneWhileTheVaultListens()
	{
		TcpListener vault = new TcpListener(IPAddress.Loopback, 0);
		vault.Start();
		int available = -1;
		try
		{
			// Port 0 lets the system pick a free port, which the vault is then told about through
			// this variable.
			Environment.SetEnvironmentVariable(Vault.PortSetting, ((IPEndPoint)vault.LocalEndpoint).Port.ToString());
			Assert.Equal(0u, Module1.GetIdVaultAvailability(Glue, &available));
			Assert.Equal(1, available);
		}
		finally
		{
			vault.Stop();
		}
		// Once the listener stops, or when no port is set, availability drops to 0.
		Module1.GetIdVaultAvailability(Glue, &available);
		Assert.Equal(0, available);
		Environment.SetEnvironmentVariable(Vault.PortSetting, null);
		Module1.GetIdVaultAvailability(Glue, &available);
		Assert.Equal(0, available);
	}

	[Fact]
	public void SiteCommandsReachTheVaultNowOrAfterUpgrade()
	{
		Vault.Sites.Clear();
		Vault.Sites.AddRange(new[] { "https://bank.example/a", "https://BANK.example/b", "https://shop.example/" });
		Vault.ReceivedCommands.Clear();
		Vault.PostUpgradeCommands.Clear();

		// The five calls give three received commands and two kept for after upgrade. An id of 0
		// sends nothing, and the bank page's finCreate appears in both sets.
		Module1.PostUpgradeOrReceive(Glue, "17", false, "https://shop.example/login");
		Module1.PostUpgradeOrReceive(Glue, "0", false, "https://shop.example/login");
		Module1.PostUpgradeOrReceive(Glue, "17", false, "https://bank.example/login");
		Module1.PostUpgradeOrReceive(Glue, "17", true, "https://shop.example/login");
		Module1.PostUpgradeOrReceive(Glue, "17", true, "https://bank.example/login");

		Assert.Equal(new[] { "/create17", "/finCreate$$https://shop.example/login", "/finCreate$$https://bank.example/login" },
			Vault.ReceivedCommands.ConvertAll(command => command.Arguments));
		Assert.Equal("/create17", Vault.PostUpgradeCommands["create"].Arguments);
		Assert.Equal("/finCreate$$https://bank.example/login", Vault.PostUpgradeCommands["finCreate"].Arguments);

		string sessionId = AuthenticationOf(Glue).AuthenticationPacket.SessionId;
		// Every command carries the glue's session id in its authorization header, whether it is
		// sent now or kept for later.
		foreach (VaultCommand command in Vault.ReceivedCommands)
			Assert.Equal(sessionId, AuthorizationOf(command.Message));
		Assert.Equal(sessionId, AuthorizationOf(Vault.PostUpgradeCommands["create"].Message));
	}

	[Fact]
	public void CreditCardFillHandsThePageDocumentToTheVault()
	{
		GeckoPage page = new GeckoPage("https://shop.example/pay", "<html><input name='card'/></html>");
		nsIDOMDocument* document = null;
		page.WebNavigation->GetDocument(&document);

		Module1.PromptCreditCardFill(Glue, (nsIDOMHTMLDocument*)document);
		FireFoxHTMLDocument handed = (FireFoxHTMLDocument)CreditCardCheck.LastDocument;
		Assert.True(handed.GetFireFoxDocumentObject() == (nsIDOMHTMLDocument*)document);
		Assert.Same(IPCProxy.IPCProxyInstance(Glue), CreditCardCheck.LastProxy);

		// A null document hands nothing, so the earlier document stays.
		Module1.PromptCreditCardFill(Glue, null);
		Assert.Same(handed, CreditCardCheck.LastDocument);
	}

	[Fact]
	public void InspectorHandsRepliesToItsCallbackElseReturnsTheBufferedCopy()
	{
		Message checkedReply = Message.CreateMessage(MessageVersion.Default, "checked");
		Message reply = Message.CreateMessage(MessageVersion.Default, "reply");
		// When a callback is given, the reply is replaced by what it returns.
		new XPCOMMessageInspector(buffer => checkedReply).AfterReceiveReply(ref reply, null);
		Assert.Same(checkedReply, reply);

		Message original = Message.CreateMessage(MessageVersion.Default, "reply");
		reply = original;
		// Without a callback, the reply becomes a buffered copy with the same action.
		new XPCOMMessageInspector("blob").AfterReceiveReply(ref reply, null);
		Assert.NotSame(original, reply);
		Assert.Equal("reply", reply.Headers.Action);

		Message request = Message.CreateMessage(MessageVersion.Default, "request");
		new XPCOMMessageInspector().BeforeSendRequest(ref request, null);
		// A request sent through the inspector gets an authorization header, empty here.
		Assert.Equal("", AuthorizationOf(request));
	}
}
