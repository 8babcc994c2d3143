// Stand-in for the vault's IPC client (IdVaultCore.dll). The vault program is not here: its side
// of the IPC is kept in this process, in Vault, where each command arrives as the message that
// the client's inspector sent.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace MellaTor.IdVaultCore.IPC
{
	/// <summary>
	/// What the vault's side of the IPC holds: its site list, set by its caller, the commands it
	/// received and the commands stored to run after an upgrade.
	/// </summary>
	public static class Vault
	{
		/// <summary>
		/// The environment variable that holds the TCP port the vault listens on, on this machine.
		/// </summary>
		public const string PortSetting = "IDVAULT_PORT";

		public static readonly List<string> Sites = new List<string>();
		public static readonly List<VaultCommand> ReceivedCommands = new List<VaultCommand>();
		public static readonly Dictionary<string, VaultCommand> PostUpgradeCommands = new Dictionary<string, VaultCommand>();
	}

	/// <summary>
	/// A command as the vault received it: its arguments and the message that carried them.
	/// </summary>
	public class VaultCommand
	{
		public VaultCommand(string arguments, Message message)
		{
			Arguments = arguments;
			Message = message;
		}

		public string Arguments { get; private set; }
		public Message Message { get; private set; }
	}

	public class IPCProxyBase
	{
		public static bool EnableTcpSocketTesting { get; set; }

		/// <summary>
		/// The inspector each outgoing message passes through.
		/// </summary>
		protected MessageInspector Inspector { get; set; }

		/// <summary>
		/// With socket testing on, the vault is available when a TCP connection to its port on
		/// this machine succeeds; there is no other channel to it here.
		/// </summary>
		public bool IsIdVaultAvailable
		{
			get
			{
				int port;
				if (!EnableTcpSocketTesting || !int.TryParse(Environment.GetEnvironmentVariable(Vault.PortSetting), out port))
					return false;
				try
				{
					using (TcpClient client = new TcpClient())
					{
						client.Connect(IPAddress.Loopback, port);
						return true;
					}
				}
				catch (SocketException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// True when more than one of the vault's sites is on the url's host.
		/// </summary>
		public bool GetAreMultipleSites(string url)
		{
			string host = new Uri(url).Host;
			int count = 0;
			lock (Vault.Sites)
			{
				foreach (string site in Vault.Sites)
				{
					if (string.Equals(new Uri(site).Host, host, StringComparison.OrdinalIgnoreCase))
						count++;
				}
			}
			return count > 1;
		}

		public void SetPostUpgradeCommand(string commandName, string arguments)
		{
			VaultCommand command = Send("SetPostUpgradeCommand", arguments);
			lock (Vault.PostUpgradeCommands)
				Vault.PostUpgradeCommands[commandName] = command;
		}

		public void ReceiveArguments(string arguments)
		{
			VaultCommand command = Send("ReceiveArguments", arguments);
			lock (Vault.ReceivedCommands)
				Vault.ReceivedCommands.Add(command);
		}

		VaultCommand Send(string action, string arguments)
		{
			Message request = Message.CreateMessage(MessageVersion.Default, action, arguments);
			if (Inspector != null)
				Inspector.BeforeSendRequest(ref request, null);
			return new VaultCommand(arguments, request);
		}
	}

	/// <summary>
	/// A WCF client message inspector: outgoing messages get the session password, and replies
	/// are checked on a buffered copy.
	/// </summary>
	public abstract class MessageInspector : IClientMessageInspector
	{
		protected abstract Message ApplySessionPassword(Message request);

		protected abstract Message CheckSessionPassword(MessageBuffer buffer);

		public object BeforeSendRequest(ref Message request, IClientChannel channel)
		{
			request = ApplySessionPassword(request);
			return null;
		}

		public void AfterReceiveReply(ref Message reply, object correlationState)
		{
			reply = CheckSessionPassword(reply.CreateBufferedCopy(Int32.MaxValue));
		}
	}

	/// <summary>
	/// The message header that carries the session's authorization blob.
	/// </summary>
	public class AuthorizationMessageHeader : MessageHeader
	{
		public const string HeaderName = "Authorization";
		public const string HeaderNamespace = "urn:idvault:ipc";

		public AuthorizationMessageHeader(string authBlob)
		{
			AuthBlob = authBlob;
		}

		public string AuthBlob { get; private set; }

		public override string Name
		{
			get { return HeaderName; }
		}

		public override string Namespace
		{
			get { return HeaderNamespace; }
		}

		protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
		{
			writer.WriteString(AuthBlob);
		}
	}

	/// <summary>
	/// Who the component is, for the vault: its process, its hidden window, the browser window
	/// and the session id.
	/// </summary>
	public class IPCAuthenticationPacket
	{
		public int ProcessId { get; set; }
		public int ProcessHandle { get; set; }
		public string ProcessName { get; set; }
		public int WindowMessengerHandle { get; set; }
		public string SessionId { get; set; }
		public int BrowserWindowHandle { get; set; }
	}
}
