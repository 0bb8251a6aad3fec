using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Microsoft.Samples.HyperV.Common;

namespace LorreTro.Migration.HyperV.WmiTools
{
	/// <summary>
	/// WMI helpers for the Hyper-V namespace: queries, associations, services and method calls.
	/// </summary>
	internal static class Utility
	{
		/// <summary>
		/// The virtual machine whose WMI Name (its id) is vmName; null when there is none.
		/// </summary>
		public static ManagementObject GetTargetComputer(string vmName, ManagementScope scope)
		{
			return Query(scope, "SELECT * FROM Msvm_ComputerSystem WHERE Caption='Virtual Machine' AND Name='" + Escape(vmName) + "'").FirstOrDefault();
		}

		/// <summary>
		/// The objects a WQL query returns.
		/// </summary>
		public static List<ManagementObject> Query(ManagementScope scope, string query)
		{
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query)))
			using (ManagementObjectCollection found = searcher.Get())
			{
				return found.Cast<ManagementObject>().ToList();
			}
		}

		/// <summary>
		/// The objects of class relatedClass (any class when null) associated to source through
		/// relationshipClass (any association when null).
		/// </summary>
		public static List<ManagementObject> Related(ManagementObject source, string relatedClass, string relationshipClass)
		{
			using (ManagementObjectCollection found = source.GetRelated(relatedClass, relationshipClass, null, null, null, null, false, null))
			{
				return found.Cast<ManagementObject>().ToList();
			}
		}

		/// <summary>
		/// The host's single instance of a service class, e.g. Msvm_VirtualSystemManagementService.
		/// </summary>
		public static ManagementObject GetService(ManagementScope scope, string serviceClass)
		{
			ManagementObject service = Query(scope, "SELECT * FROM " + serviceClass).FirstOrDefault();
			if (service == null)
				throw new ManagementException(string.Format("The host has no {0}.", serviceClass));
			return service;
		}

		/// <summary>
		/// A new, empty instance of a class, to fill and pass as an embedded instance.
		/// </summary>
		public static ManagementObject NewInstance(ManagementScope scope, string className)
		{
			using (ManagementClass instanceClass = new ManagementClass(scope, new ManagementPath(className), null))
			{
				return instanceClass.CreateInstance();
			}
		}

		/// <summary>
		/// Calls a method with the given parameters (name, value pairs) and returns its output;
		/// throws ManagementException when the method fails.
		/// </summary>
		public static ManagementBaseObject Invoke(ManagementObject target, string method, params object[] parameters)
		{
			ManagementBaseObject inParams = target.GetMethodParameters(method);
			for (int i = 0; i < parameters.Length; i += 2)
				inParams[(string)parameters[i]] = parameters[i + 1];
			ManagementBaseObject outParams = target.InvokeMethod(method, inParams, null);
			WmiUtilities.ValidateOutput(outParams, target.Scope);
			return outParams;
		}

		/// <summary>
		/// Escapes a value for a quoted WQL string.
		/// </summary>
		public static string Escape(string value)
		{
			return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
		}
	}
}
