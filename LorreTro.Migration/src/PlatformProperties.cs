namespace LorreTro.Migration
{
	/// <summary>
	/// Platform properties that IPlatformProvider.GetPropertyValue can be asked for; no platform
	/// offers one yet.
	/// </summary>
	public enum PlatformProperties
	{
	}
}
