/*
 * Callback testing one DOM node against a search item and value, returning a one-byte bool.
 */
using System.Runtime.InteropServices;

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe delegate bool ElementSelector(nsIDOMNode* nodeElement, string searchItem, string searchValue);
