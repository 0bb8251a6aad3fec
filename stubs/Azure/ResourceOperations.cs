// Stand-in for the resource operations of Azure's management SDK (Microsoft.Azure.Management.Compute
// and .Network): CreateOrUpdate and Get of one resource type in the stand-in cloud (AzureCloud).
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;

namespace AzureStandIn
{
	/// <summary>
	/// What every top-level resource carries; Id, Name and Type are set by the cloud.
	/// </summary>
	public abstract class TrackedResource
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public string Type { get; set; }

		public string Location { get; set; }
	}

	/// <summary>
	/// CreateOrUpdate replaces a resource of the same name; check refuses what Azure would refuse.
	/// </summary>
	public sealed class ResourceOperations<T> where T : TrackedResource
	{
		readonly ServiceClientCredentials credentials;
		readonly Func<string> subscriptionId;
		readonly string type;
		readonly Action<string, string, T> check;

		internal ResourceOperations(ServiceClientCredentials credentials, Func<string> subscriptionId, string type, Action<string, string, T> check = null)
		{
			this.credentials = credentials;
			this.subscriptionId = subscriptionId;
			this.type = type;
			this.check = check;
		}

		public Task<T> CreateOrUpdateAsync(string resourceGroupName, string name, T parameters, CancellationToken cancellationToken = default(CancellationToken))
		{
			return Task.Run(() =>
			{
				var subscription = subscriptionId();
				AzureCloud.Authorize(credentials, subscription, resourceGroupName);
				var id = AzureCloud.ResourceId(subscription, resourceGroupName, type, name);
				parameters.Id = id;
				parameters.Name = name;
				parameters.Type = type;
				if (check != null)
					check(subscription, resourceGroupName, parameters);
				return AzureCloud.Write(id, parameters);
			}, cancellationToken);
		}

		public Task<T> GetAsync(string resourceGroupName, string name, CancellationToken cancellationToken = default(CancellationToken))
		{
			return Task.Run(() =>
			{
				var subscription = subscriptionId();
				AzureCloud.Authorize(credentials, subscription, resourceGroupName);
				return AzureCloud.Read<T>(AzureCloud.ResourceId(subscription, resourceGroupName, type, name));
			}, cancellationToken);
		}
	}
}
