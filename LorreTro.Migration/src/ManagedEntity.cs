using System.Collections.Generic;

namespace LorreTro.Migration
{
	/// <summary>
	/// A node of a platform's inventory (datacenter, folder, host or virtual machine) with
	/// whatever the platform knows of it in Properties.
	/// </summary>
	public sealed class ManagedEntity
	{
		public ManagedEntity(string type, string id, string name)
		{
			Type = type;
			Id = id;
			Name = name;
			Children = new List<ManagedEntity>();
			Properties = new Dictionary<string, object>();
		}

		public string Id { get; private set; }

		public string Name { get; private set; }

		public string Type { get; private set; }

		public ManagedEntity Parent { get; set; }

		public IList<ManagedEntity> Children { get; private set; }

		public IDictionary<string, object> Properties { get; private set; }
	}
}
