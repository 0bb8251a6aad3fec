/*
 * Pairs a host address with the provider that talks to it and owns that provider's lifetime.
 */
using System;

using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration
{
	public sealed class ProviderSession : IDisposable, ICloneable
	{
		readonly string hostAddress;
		IPlatformProvider provider;
		bool isDisposed;

		ProviderSession()
		{
		}

		/// <summary>
		/// Disposing more than once is harmless, and any exception from the provider's Dispose is
		/// swallowed.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if (isDisposed)
					return;

				if (provider != null)
				{
					provider.Dispose();
					provider = null;
				}

				isDisposed = true;
			}
			catch
			{
			}
		}
		/// <summary>
		/// MemberwiseClone is shallow, so the copy shares the same provider object, and disposing
		/// either session disposes the provider the other still holds.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
		
		#region internal interface
		internal IPlatformProvider Provider
		{
			get { return provider; }
		}

		internal string HostAddress
		{
			get { return hostAddress; }
		}

		internal ProviderSession(string hostAddress, IPlatformProvider provider) : this()
		{
			if( provider == null)
				ExceptionPolicy.RaiseException( new ArgumentNullException("provider"));

			this.provider = provider;
			this.hostAddress = hostAddress;
		}
		#endregion
	}
}
