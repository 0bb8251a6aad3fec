// Stand-in for the vendor's per-host licensing library (LorreTro.License.Tools), which can't be
// had here. It holds no licence and grants none: every check and every request is refused.
namespace LorreTro.License.Tools
{
	public static class PerHostLicensingHelper
	{
		/// <summary>
		/// Finds no licence under licensePath: status gets the "not installed" text and the result
		/// is null.
		/// </summary>
		public static License GetLicenseStatus(string licensePath, int[] productCodes, out string status,
			string notInstalled, string fullVersion, string freeVersion, string invalid, string needToActivate,
			string expired, string expiresInDays, string notActivated, bool interactive, object owner)
		{
			status = notInstalled;
			return null;
		}

		/// <summary>
		/// No licence can be requested from here, so none is ever provided.
		/// </summary>
		public static bool RequestLicense(string licensePath, int[] productCodes, bool interactive, string uri, object owner)
		{
			return false;
		}
	}
}
