// Stand-in for Azure Resource Manager behind the management SDK stand-ins: resources live as JSON
// files under Root, at the path of their resource id. Blob storage is Azurite, not this.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using Microsoft.Rest;
using Microsoft.Rest.Azure;
using Newtonsoft.Json;

namespace AzureStandIn
{
	/// <summary>
	/// The state of the stand-in cloud. A subscription is known only once AddSubscription has
	/// registered it with its access token and resource groups.
	/// </summary>
	public static class AzureCloud
	{
		static string root = Environment.GetEnvironmentVariable("AZURE_STANDIN_ROOT") ?? Path.Combine(Path.GetTempPath(), "azure-standin");

		/// <summary>
		/// The folder holding the cloud's state: AZURE_STANDIN_ROOT, or azure-standin in the temp folder.
		/// </summary>
		public static string Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>
		/// Registers a subscription reached with the given bearer token, with its resource groups.
		/// </summary>
		public static void AddSubscription(string subscriptionId, string accessToken, params string[] resourceGroups)
		{
			var folder = Path.Combine(Root, "subscriptions", subscriptionId);
			foreach (var group in resourceGroups)
				Directory.CreateDirectory(Path.Combine(folder, "resourceGroups", group));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "token"), accessToken);
		}

		public static string ResourceId(string subscriptionId, string resourceGroup, string type, string name)
		{
			return string.Format("/subscriptions/{0}/resourceGroups/{1}/providers/{2}/{3}", subscriptionId, resourceGroup, type, name);
		}

		/// <summary>
		/// Reads a resource as it was last stored; a missing one is refused as Azure does.
		/// </summary>
		public static T Read<T>(string resourceId)
		{
			var file = FileOf(resourceId);
			if (!File.Exists(file))
				throw Error("ResourceNotFound", "The resource '{0}' was not found.", resourceId);
			return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
		}

		internal static T Write<T>(string resourceId, T resource)
		{
			var file = FileOf(resourceId);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonConvert.SerializeObject(resource, Formatting.Indented));
			return Read<T>(resourceId);
		}

		/// <summary>
		/// Refuses a request whose bearer token is not the subscription's or whose group is unknown.
		/// </summary>
		internal static void Authorize(ServiceClientCredentials credentials, string subscriptionId, string resourceGroup)
		{
			var folder = Path.Combine(Root, "subscriptions", subscriptionId ?? "");
			if (string.IsNullOrEmpty(subscriptionId) || !File.Exists(Path.Combine(folder, "token")))
				throw Error("SubscriptionNotFound", "The subscription '{0}' could not be found.", subscriptionId);

			var request = new HttpRequestMessage();
			credentials.ProcessHttpRequestAsync(request, CancellationToken.None).Wait();
			if (request.Headers.Authorization == null || request.Headers.Authorization.Parameter != File.ReadAllText(Path.Combine(folder, "token")))
				throw Error("InvalidAuthenticationToken", "The access token is invalid.");

			if (!Directory.Exists(Path.Combine(folder, "resourceGroups", resourceGroup)))
				throw Error("ResourceGroupNotFound", "Resource group '{0}' could not be found.", resourceGroup);
		}

		internal static CloudException Error(string code, string format, params object[] args)
		{
			var message = string.Format(format, args);
			return new CloudException(message) { Body = new CloudError { Code = code, Message = message } };
		}

		static string FileOf(string resourceId)
		{
			return Path.Combine(Root, resourceId.TrimStart('/')) + ".json";
		}
	}
}
