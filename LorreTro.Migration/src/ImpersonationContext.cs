using System;
using System.Security.Principal;

namespace LorreTro.Migration
{
	/// <summary>
	/// The identity a provider switched to, with the tokens it has to close again.
	/// </summary>
	public sealed class ImpersonationContext
	{
		public WindowsImpersonationContext Wic { get; set; }

		public IntPtr AuthenticationToken { get; set; }

		public IntPtr DuplicateToken { get; set; }
	}
}
