/*
 * Creates an authenticated provider session, choosing the provider class from the Platform value.
 */
using System;

using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration
{
	internal static class ProviderFactory
	{
		public static ProviderSession CreateSession(Platform platform, string address, string userName, string password)
		{
			IPlatformProvider provider = null;
			switch (platform)
			{
				case Platform.VMware:
					provider = new LorreTro.Migration.VMware.VMwareProvider();
					break;
				case Platform.Hyperv:
					provider = new LorreTro.Migration.HyperV.HyperVProvider();
					break;
				case Platform.Amazon:
					provider = new LorreTro.Migration.Aws.AmazonProvider();
					break;
				case Platform.Azure:
					provider = new LorreTro.Migration.Azure.AzureProvider();
					break;
			}
			
			// Any platform value without a case above leaves provider null and is rejected here.
			if( provider == null)
				ExceptionPolicy.RaiseException( new NotImplementedException(
					string.Format("Provider for platform '{0}' is not supported.", platform)));

			// Authentication happens before the session exists, so a failed login disposes the
			// provider here.
			try
			{
				provider.Authenticate(address, userName, password);
			}
			catch
			{
				provider.Dispose();
				throw;
			}
			// On success the session owns the provider and disposes it when the session itself is
			// disposed.
			return new ProviderSession(address, provider);
		}
	}
}
