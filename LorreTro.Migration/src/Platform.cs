namespace LorreTro.Migration
{
	/// <summary>
	/// The platforms a session can be opened to.
	/// </summary>
	public enum Platform
	{
		VMware,
		Hyperv,
		Amazon,
		Azure
	}
}
