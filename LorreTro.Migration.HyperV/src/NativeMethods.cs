using System;
using System.Runtime.InteropServices;

namespace LorreTro.Migration.HyperV
{
	/// <summary>
	/// Windows logon and token functions used to impersonate the Hyper-V host's account.
	/// </summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// Non-zero on success.
		/// </summary>
		[DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int LogonUser(string userName, string domain, string password, int logonType, int logonProvider, ref IntPtr token);

		/// <summary>
		/// Non-zero on success.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true)]
		internal static extern int DuplicateToken(IntPtr token, int impersonationLevel, ref IntPtr duplicateToken);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool CloseHandle(IntPtr handle);
	}
}
