// Stand-in for the vault's utilities (IdVaultCore.dll, CommonDotNET.dll): called members only.
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MellaTor.IdVaultCore.DOMHTML.IMellaTorHTML;
using MellaTor.IdVaultCore.IPC;
using Microsoft.Win32;

namespace MellaTor.IdVaultCore.Utils
{
	public static class IO
	{
		/// <summary>
		/// The Path value of the application's App Paths key on the local machine, or null when
		/// there is none.
		/// </summary>
		public static string GetWindowsApplicationWorkingFolder(string exeName)
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + exeName))
			{
				return key == null ? null : key.GetValue("Path") as string;
			}
		}
	}
}

namespace MellaTor.IdVaultCore.PersonalInfoManager
{
	/// <summary>
	/// The vault's credit card prompt. The prompt window is not here: the proxy and document it
	/// was handed are kept.
	/// </summary>
	public static class CreditCardCheck
	{
		public static IPCProxyBase LastProxy { get; private set; }
		public static IMellaTorHTMLDocument LastDocument { get; private set; }

		public static void PromptAndFillSelection(IPCProxyBase proxy, IMellaTorHTMLDocument document, IMellaTorHTMLElement selectedElement, bool fillSelectedOnly)
		{
			LastProxy = proxy;
			LastDocument = document;
		}
	}
}

namespace MellaTor.CommonDotNET.Encryption
{
	public static class TextProtector
	{
		public enum ProtectionAlgorithm
		{
			SHA256
		}

		/// <summary>
		/// The hash of the text followed by the salts, as lowercase hex.
		/// </summary>
		public static string GenerateEncryptedText(ProtectionAlgorithm algorithm, List<string> salts, string text)
		{
			using (HashAlgorithm hash = SHA256.Create())
			{
				byte[] digest = hash.ComputeHash(Encoding.UTF8.GetBytes(text + string.Concat(salts)));
				StringBuilder hex = new StringBuilder();
				foreach (byte b in digest)
					hex.Append(b.ToString("x2"));
				return hex.ToString();
			}
		}
	}
}
