// Stand-in for an ESX host's vSphere web service on this machine: a small HTTP server on the loopback
// address that answers the calls of the Vim25Api stand-in (stubs/Vim25Api/VimService.cs) from a
// datastore folder (EsxInventory.cs) and serves that folder's files for download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Text;
using System.Xml.Serialization;

namespace LorreTro.Stubs.Esx
{
	/// <summary>
	/// Serves the host's service at http://localhost:&lt;port&gt;/sdk to one user name and password.
	/// Start returns the service URL format for VMwareProvider's ESX_SDK_URL setting; Dispose ends
	/// the server.
	/// </summary>
	public sealed partial class EsxStandIn : HttpStandIn
	{
		/// <summary>
		/// The host name clients connect to: the server answers on the loopback address only.
		/// </summary>
		public const string Host = "localhost";

		const string HostId = "ha-host";
		const string Datacenter = "ha-datacenter";
		const string SessionCookie = "vmware_soap_session";

		readonly string root;
		readonly string datastoreName;
		readonly string userName;
		readonly string password;
		readonly HashSet<string> sessions = new HashSet<string>();

		/// <summary>
		/// datastore is the folder of the host's one datastore, named after it.
		/// </summary>
		public EsxStandIn(string datastore, string userName, string password)
		{
			root = Path.GetFullPath(datastore).TrimEnd(Path.DirectorySeparatorChar);
			datastoreName = Path.GetFileName(root);
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// Starts answering on port (0 for a free one) and returns the service URL format, e.g.
		/// "http://{0}:8902/sdk", in which {0} stands for <see cref="Host"/>.
		/// </summary>
		public string Start(int port)
		{
			port = Listen(Host, port);
			return "http://{0}:" + port + "/sdk";
		}

		/// <summary>
		/// A refused call answers with its message.
		/// </summary>
		protected override void Fail(HttpListenerContext context, Exception error)
		{
			context.Response.StatusCode = error is InvalidCredentialException ? 401 :
				error is FileNotFoundException || error is DirectoryNotFoundException ? 404 : 500;
			byte[] message = Encoding.UTF8.GetBytes(error.Message);
			context.Response.OutputStream.Write(message, 0, message.Length);
		}

		protected override void Handle(HttpListenerContext context)
		{
			Handle(context.Request, context.Response);
		}

		void Handle(HttpListenerRequest request, HttpListenerResponse response)
		{
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
			Dictionary<string, string> form = ReadForm(request);
			if (path == "/sdk/Login")
			{
				if (form["userName"] != userName || form["password"] != password)
					throw new InvalidCredentialException("Cannot complete login due to an incorrect user name or password.");
				string session = Guid.NewGuid().ToString("N");
				sessions.Add(session);
				response.SetCookie(new Cookie(SessionCookie, session, "/"));
				return;
			}

			Cookie cookie = request.Cookies[SessionCookie];
			if (cookie == null || !sessions.Contains(cookie.Value))
				throw new InvalidCredentialException("The session is not authenticated.");

			if (path.StartsWith("/folder/", StringComparison.Ordinal))
			{
				if (request.QueryString["dcPath"] != Datacenter)
					throw new FileNotFoundException("No datacenter " + request.QueryString["dcPath"]);
				using (FileStream file = File.OpenRead(ToLocalPath(string.Format("[{0}] {1}", request.QueryString["dsName"], path.Substring("/folder/".Length)))))
				{
					response.ContentLength64 = file.Length;
					file.CopyTo(response.OutputStream);
				}
				return;
			}

			switch (path)
			{
				case "/sdk/Logout":
					sessions.Remove(cookie.Value);
					break;
				case "/sdk/RetrieveInventory":
					Write(response, RetrieveInventory());
					break;
				case "/sdk/GetVirtualMachineConfig":
					Write(response, GetVirtualMachineConfig(form["vm"]));
					break;
				case "/sdk/PowerOffVM_Task":
					PowerOffVM(form["vm"]);
					break;
				case "/sdk/PowerOnVM_Task":
					PowerOnVM(form["vm"]);
					break;
				default:
					throw new FileNotFoundException("No such call: " + path);
			}
		}

		/// <summary>
		/// Reads a form post's name=value pairs.
		/// </summary>
		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			using (var reader = new StreamReader(request.InputStream))
				return reader.ReadToEnd().Split('&').Where(pair => pair.Length > 0).Select(pair => pair.Split('='))
					.ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
		}

		static void Write<T>(HttpListenerResponse response, T value)
		{
			response.ContentType = "text/xml";
			new XmlSerializer(typeof(T)).Serialize(response.OutputStream, value);
		}
	}
}
