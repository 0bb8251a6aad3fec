// SHELL: to be written
using System;
using System.Management;

namespace LorreTro.Migration.HyperV.WmiTools
{
	internal static class Utility
	{
		public static ManagementObject GetTargetComputer(string vmName, ManagementScope scope) { throw new NotImplementedException(); }
	}
}
