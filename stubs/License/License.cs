// Stand-in for the vendor's licence record (see PerHostLicensingHelper); it is never issued.
namespace LorreTro.License.Tools
{
	public sealed class License
	{
		License()
		{
		}

		public enum ActivationStatus
		{
			Valid,
			ActivatedByDirect
		}

		public bool IsFullVersion()
		{
			return false;
		}

		public ActivationStatus IsActivated()
		{
			throw new System.InvalidOperationException("No licence is installed.");
		}
	}
}
