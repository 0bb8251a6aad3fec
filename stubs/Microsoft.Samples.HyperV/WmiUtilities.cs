// Stand-in for Microsoft's Hyper-V WMI sample library (Microsoft.Samples.HyperV.Common, not
// served): finding the image management service and checking a method's result.
using System.Globalization;
using System.Management;

namespace Microsoft.Samples.HyperV.Common
{
	public static class PublicStorageUtilities
	{
		/// <summary>
		/// The host's Msvm_ImageManagementService.
		/// </summary>
		public static ManagementObject GetImageManagementService(ManagementScope scope)
		{
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM Msvm_ImageManagementService")))
			using (ManagementObjectCollection services = searcher.Get())
			{
				foreach (ManagementObject service in services)
					return service;
			}
			throw new ManagementException("The host has no Msvm_ImageManagementService.");
		}
	}

	public static class WmiUtilities
	{
		/// <summary>
		/// True when the method completed (ReturnValue 0); throws ManagementException with the
		/// return value otherwise.
		/// </summary>
		public static bool ValidateOutput(ManagementBaseObject outputParameters, ManagementScope scope)
		{
			uint returnValue = (uint)outputParameters["ReturnValue"];
			if (returnValue != 0)
			{
				throw new ManagementException(string.Format(CultureInfo.InvariantCulture,
					"The WMI method failed with return value {0}.", returnValue));
			}
			return true;
		}
	}
}
