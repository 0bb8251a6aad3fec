namespace LorreTro.Migration
{
	/// <summary>
	/// Power state of a managed entity, as kept in its "State" property.
	/// </summary>
	public enum ResourceState
	{
		Running = 1
	}
}
