// Stand-in for Azure Blob storage: an HTTP server on a free port of this machine answering the
// requests the storage SDK makes to upload page blobs (container properties and create, create
// page blob, put page), with shared-key authentication for one account. Blobs are files under
// AzureCloud.Root/storage/<account>/<container>/<blob>.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace AzureStandIn
{
	/// <summary>
	/// Start one per account; its container URIs are Endpoint + "/" + container (path-style).
	/// The host name comes from AZURE_STANDIN_HOST, localhost by default.
	/// </summary>
	public sealed class BlobStorageServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly string account;
		readonly byte[] key;
		readonly Thread thread;

		BlobStorageServer(string account, string key)
		{
			this.account = account;
			this.key = Convert.FromBase64String(key);

			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			var host = Environment.GetEnvironmentVariable("AZURE_STANDIN_HOST") ?? "localhost";
			listener.Prefixes.Add(string.Format("http://{0}:{1}/", host, port));
			listener.Start();
			Endpoint = new Uri(string.Format("http://{0}:{1}/{2}", host, port, account));

			thread = new Thread(Serve) { IsBackground = true };
			thread.Start();
		}

		/// <summary>
		/// Starts a server for the account, accepting requests signed with the given base64 key.
		/// </summary>
		public static BlobStorageServer Start(string account, string key)
		{
			return new BlobStorageServer(account, key);
		}

		/// <summary>
		/// The account's URI, e.g. http://localhost:PORT/account.
		/// </summary>
		public Uri Endpoint { get; private set; }

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		public void Dispose()
		{
			Stop();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}

				try
				{
					Handle(context.Request, context.Response);
				}
				catch (Exception e)
				{
					try
					{
						Reply(context.Request, context.Response, 500, "InternalError", e.Message);
					}
					catch (Exception)
					{
						context.Response.Abort();
					}
				}
			}
		}

		void Handle(HttpListenerRequest request, HttpListenerResponse response)
		{
			if (!IsSigned(request))
			{
				Reply(request, response, 403, "AuthenticationFailed", "The request is not signed with the account key.");
				return;
			}

			// path-style: /account/container[/blob]
			var parts = request.Url.AbsolutePath.TrimStart('/').Split(new[] { '/' }, 3);
			var method = request.HttpMethod;
			var containerFolder = parts.Length > 1 ? AzureCloud.BlobFile(new Uri(request.Url, "/" + parts[0] + "/" + parts[1])) : null;

			if (parts.Length == 2 && request.QueryString["restype"] == "container")
			{
				if (method == "HEAD" || method == "GET")
				{
					if (Directory.Exists(containerFolder))
						Reply(request, response, 200, null, null);
					else
						Reply(request, response, 404, "ContainerNotFound", "The specified container does not exist.");
					return;
				}
				if (method == "PUT")
				{
					if (Directory.Exists(containerFolder))
						Reply(request, response, 409, "ContainerAlreadyExists", "The specified container already exists.");
					else
					{
						Directory.CreateDirectory(containerFolder);
						Reply(request, response, 201, null, null);
					}
					return;
				}
			}

			if (parts.Length == 3 && method == "PUT")
			{
				if (!Directory.Exists(containerFolder))
				{
					Reply(request, response, 404, "ContainerNotFound", "The specified container does not exist.");
					return;
				}

				var file = AzureCloud.BlobFile(request.Url);
				if (request.QueryString["comp"] == null)
				{
					long length;
					if (request.Headers["x-ms-blob-type"] != "PageBlob" || !long.TryParse(request.Headers["x-ms-blob-content-length"], out length) || length < 0 || length % 512 != 0)
					{
						Reply(request, response, 400, "InvalidHeaderValue", "Only page blobs of a size that is a multiple of 512 bytes are kept here.");
						return;
					}
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					using (var stream = new FileStream(file, FileMode.Create))
						stream.SetLength(length);
					Reply(request, response, 201, null, null);
					return;
				}

				if (request.QueryString["comp"] == "page" && string.Equals(request.Headers["x-ms-page-write"], "update", StringComparison.OrdinalIgnoreCase))
				{
					PutPage(request, response, file);
					return;
				}
			}

			Reply(request, response, 400, "UnsupportedRequest", "The stand-in does not answer this request.");
		}

		void PutPage(HttpListenerRequest request, HttpListenerResponse response, string file)
		{
			if (!File.Exists(file))
			{
				Reply(request, response, 404, "BlobNotFound", "The specified blob does not exist.");
				return;
			}

			// bytes=start-end, both ends on 512-byte page boundaries
			var range = (request.Headers["x-ms-range"] ?? request.Headers["Range"] ?? "").Replace("bytes=", "").Split('-');
			long start, end;
			var data = new MemoryStream();
			request.InputStream.CopyTo(data);
			using (var stream = new FileStream(file, FileMode.Open))
			{
				if (range.Length != 2 || !long.TryParse(range[0], out start) || !long.TryParse(range[1], out end)
					|| start % 512 != 0 || (end + 1) % 512 != 0 || end < start || end >= stream.Length || data.Length != end - start + 1)
				{
					Reply(request, response, 416, "InvalidPageRange", "The page range specified is invalid.");
					return;
				}
				stream.Position = start;
				data.WriteTo(stream);
			}
			Reply(request, response, 201, null, null);
		}

		/// <summary>
		/// Checks the Authorization header: SharedKey account:HMAC-SHA256 of the request's canonical form.
		/// </summary>
		bool IsSigned(HttpListenerRequest request)
		{
			var headers = request.Headers;
			var contentLength = headers["Content-Length"] == "0" ? "" : headers["Content-Length"];
			var text = new StringBuilder(request.HttpMethod);
			foreach (var value in new[] { headers["Content-Encoding"], headers["Content-Language"], contentLength, headers["Content-MD5"],
				headers["Content-Type"], headers["Date"], headers["If-Modified-Since"], headers["If-Match"], headers["If-None-Match"],
				headers["If-Unmodified-Since"], headers["Range"] })
				text.Append('\n').Append(value);

			foreach (var name in headers.AllKeys.Select(k => k.ToLowerInvariant()).Where(k => k.StartsWith("x-ms-")).OrderBy(k => k, StringComparer.Ordinal))
				text.Append('\n').Append(name).Append(':').Append(headers[name].Trim());

			text.Append('\n').Append('/').Append(account).Append(request.Url.AbsolutePath);
			foreach (var name in request.QueryString.AllKeys.Where(k => k != null).OrderBy(k => k.ToLowerInvariant(), StringComparer.Ordinal))
				text.Append('\n').Append(name.ToLowerInvariant()).Append(':').Append(string.Join(",", request.QueryString.GetValues(name).OrderBy(v => v, StringComparer.Ordinal)));

			using (var hmac = new HMACSHA256(key))
			{
				var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())));
				return headers["Authorization"] == string.Format("SharedKey {0}:{1}", account, signature);
			}
		}

		static void Reply(HttpListenerRequest request, HttpListenerResponse response, int status, string code, string message)
		{
			response.StatusCode = status;
			response.Headers["x-ms-version"] = request.Headers["x-ms-version"];
			response.Headers["ETag"] = "\"0x" + DateTime.UtcNow.Ticks.ToString("X", CultureInfo.InvariantCulture) + "\"";
			response.Headers["Last-Modified"] = DateTime.UtcNow.ToString("R", CultureInfo.InvariantCulture);
			byte[] body = new byte[0];
			if (code != null)
			{
				response.Headers["x-ms-error-code"] = code;
				if (request.HttpMethod != "HEAD")
				{
					body = Encoding.UTF8.GetBytes(string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><Error><Code>{0}</Code><Message>{1}</Message></Error>", code, System.Security.SecurityElement.Escape(message)));
					response.ContentType = "application/xml";
				}
			}
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}
}
