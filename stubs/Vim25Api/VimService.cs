// Stand-in for VMware's vSphere API client library (Vim25Api): a session with the vSphere web
// service of an ESX host, reduced to the calls VMwareProvider makes. Each call is a form post to
// <service URL>/<call> answered with its result as XML; the session cookie of the login goes with
// every later request, and datastore files come from GET /folder/<path>?dcPath=...&dsName=....
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Vim25Api
{
	/// <summary>
	/// A session with an ESX host. A call the host refuses throws InvalidCredentialException for a
	/// refused login or session and InvalidOperationException with the host's message otherwise; a
	/// host that can't be reached throws WebException.
	/// </summary>
	public sealed class VimService
	{
		/// <summary>
		/// The one datacenter of a standalone host.
		/// </summary>
		const string Datacenter = "ha-datacenter";

		readonly string url;
		readonly CookieContainer cookies = new CookieContainer();

		/// <param name="url">The service URL, e.g. "https://esx01/sdk".</param>
		public VimService(string url)
		{
			this.url = url;
		}

		public void Login(string userName, string password)
		{
			Invoke("Login", "userName", userName, "password", password);
		}

		public void Logout()
		{
			Invoke("Logout");
		}

		/// <summary>
		/// Every datacenter, folder, host and virtual machine the session sees.
		/// </summary>
		public ManagedObjectInfo[] RetrieveInventory()
		{
			return Read<ManagedObjectInfo[]>(Invoke("RetrieveInventory"));
		}

		public VirtualMachineConfig GetVirtualMachineConfig(string vmId)
		{
			return Read<VirtualMachineConfig>(Invoke("GetVirtualMachineConfig", "vm", vmId));
		}

		/// <summary>
		/// Powers the machine off; the task has completed when this returns.
		/// </summary>
		public void PowerOffVM_Task(string vmId)
		{
			Invoke("PowerOffVM_Task", "vm", vmId);
		}

		/// <summary>
		/// Powers the machine on; the task has completed when this returns.
		/// </summary>
		public void PowerOnVM_Task(string vmId)
		{
			Invoke("PowerOnVM_Task", "vm", vmId);
		}

		/// <summary>
		/// Downloads a datastore file ("[datastore1] web01/web01.vmdk") to a local file, reporting
		/// bytes copied and the file's size after each chunk.
		/// </summary>
		public void DownloadFile(string datastorePath, string localPath, Action<long, long> progress)
		{
			Match path = Regex.Match(datastorePath, @"^\[([^\]]+)\] (.+)$");
			var request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(url), string.Format("/folder/{0}?dcPath={1}&dsName={2}",
				string.Join("/", path.Groups[2].Value.Split('/').Select(Uri.EscapeDataString)), Datacenter, Uri.EscapeDataString(path.Groups[1].Value))));
			request.CookieContainer = cookies;
			using (WebResponse response = Send(request))
			using (Stream source = response.GetResponseStream())
			using (FileStream target = File.Create(localPath))
			{
				var buffer = new byte[1024 * 1024];
				long copied = 0;
				int read;
				while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
				{
					target.Write(buffer, 0, read);
					copied += read;
					if (progress != null)
						progress(copied, response.ContentLength);
				}
			}
		}

		/// <summary>
		/// Posts a call with its parameters (name, value, name, value...) and returns the answer.
		/// </summary>
		byte[] Invoke(string call, params string[] parameters)
		{
			var request = (HttpWebRequest)WebRequest.Create(url + "/" + call);
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			request.CookieContainer = cookies;
			var form = new StringBuilder();
			for (int i = 0; i < parameters.Length; i += 2)
				form.AppendFormat("{0}{1}={2}", i == 0 ? "" : "&", parameters[i], Uri.EscapeDataString(parameters[i + 1]));
			byte[] body = Encoding.UTF8.GetBytes(form.ToString());
			using (Stream stream = request.GetRequestStream())
				stream.Write(body, 0, body.Length);

			using (WebResponse response = Send(request))
			using (var answer = new MemoryStream())
			{
				response.GetResponseStream().CopyTo(answer);
				return answer.ToArray();
			}
		}

		static WebResponse Send(HttpWebRequest request)
		{
			try
			{
				return request.GetResponse();
			}
			catch (WebException error)
			{
				var response = error.Response as HttpWebResponse;
				if (response == null)
					throw;

				string message;
				using (response)
				using (var reader = new StreamReader(response.GetResponseStream()))
					message = reader.ReadToEnd();
				if (response.StatusCode == HttpStatusCode.Unauthorized)
					throw new InvalidCredentialException(message);
				throw new InvalidOperationException(message, error);
			}
		}

		static T Read<T>(byte[] xml)
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(new MemoryStream(xml));
		}
	}
}
