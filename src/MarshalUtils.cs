/*
 * Converts managed strings into the native string types used by the Mozilla interop layer, and
 * unmanaged bytes into managed arrays. Each string helper copies the text into temporary unmanaged
 * memory with Marshal and hands it to a Module1 routine that sets the target string. A finally
 * block then frees the temporary memory. The class also builds SecureString copies, and a small
 * class wraps a raw window handle for Windows Forms.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

unsafe class MarshalUtils
{
	public static void AssignManagedStrToNSStr(string value, nsString_external* nsStr)
	{
		char* nativeChars = null;
		try
		{
			nativeChars = (char*)Marshal.StringToHGlobalUni(value).ToPointer();
			// The length is passed in UTF-16 code units, matching the Unicode conversion. The
			// value must not be null, since value.Length is read.
			Module1.NS_StringSetData((nsAString*)nsStr, nativeChars, (uint)value.Length);
		}
		finally
		{
			if (nativeChars != null)
				Marshal.FreeHGlobal(new IntPtr(nativeChars));
		}
	}

	public static nsString_external* GetNSStrFromManagedStr(string value)
	{
		nsString_external* nsStr = null;
		char* nativeChars = null;
		try
		{
			// Allocates 12 bytes for the native string object. If InitString throws, the block is
			// deleted; once construction succeeds, ownership passes to the caller.
			nsString_external* memory = (nsString_external*)Module1.Allocate(12u);
			bool constructed = false;
			try
			{
				if (memory != null)
					nsStr = Module1.InitString(memory);
				else
					nsStr = null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
					Module1.delete(memory);
			}

			nativeChars = (char*)Marshal.StringToHGlobalUni(value).ToPointer();
			Module1.NS_StringSetData((nsAString*)nsStr, nativeChars, (uint)value.Length);
		}
		finally
		{
			if (nativeChars != null)
				Marshal.FreeHGlobal(new IntPtr(nativeChars));
		}
		// The string was allocated with Module1.Allocate, so the caller must release it.
		return nsStr;
	}

	public static void AssignManagedStrToSTLStr(string value, std.StringBuffer* stlStr)
	{
		sbyte* nativeChars = null;
		try
		{
			// Converted with the system ANSI code page, where a character may take two bytes, so
			// the length is counted in bytes up to the terminator.
			nativeChars = (sbyte*)Marshal.StringToHGlobalAnsi(value).ToPointer();
			uint byteLength = 0;
			while (nativeChars[byteLength] != 0)
				byteLength++;
			Module1.AssignString(stlStr, nativeChars, byteLength);
		}
		finally
		{
			if (nativeChars != null)
				Marshal.FreeHGlobal(new IntPtr(nativeChars));
		}
	}

	public static SecureString GetSecureString(string regString)
	{
		// Both null and empty input give null, not an empty SecureString.
		if (string.IsNullOrEmpty(regString))
			return null;

		SecureString secureString = new SecureString();
		for (int i = 0; i < regString.Length; i++)
		{
			secureString.AppendChar(regString[i]);
		}
		return secureString;
	}

	/// <summary>
	/// Each signed byte is reinterpreted, so -1 becomes 255. charArray must have at least
	/// arrayLength readable bytes, and an arrayLength of 0 yields an empty array.
	/// </summary>
	public static byte[] GetByteArrayFromUnmanagedCharArray(sbyte* charArray, int arrayLength)
	{
		byte[] bytes = new byte[arrayLength];
		for (int i = 0; i < arrayLength; i++)
		{
			bytes[i] = (byte)charArray[i];
		}
		return bytes;
	}

	public MarshalUtils()
	{
	}
}

/// <summary>
/// Exposes a raw window handle through IWin32Window, so it can be passed wherever Windows Forms
/// expects an owner window.
/// </summary>
public class FireFoxBrowserWinHandle : IWin32Window
{
	private IntPtr m_handle;

	public FireFoxBrowserWinHandle(IntPtr handle)
	{
		m_handle = handle;
	}

	public virtual IntPtr Handle
	{
		get
		{
			return m_handle;
		}
	}
}
