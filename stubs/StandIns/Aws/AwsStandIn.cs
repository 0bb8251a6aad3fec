// Stand-in for the AWS endpoint (S3 and EC2) on this machine: a small HTTP server that answers the
// requests AmazonProvider makes through the AWS SDK, keeping objects as files under a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace LorreTro.Stubs.Aws
{
	/// <summary>
	/// Serves S3 (path style) and the EC2 query API on a free loopback port. Requests must be signed
	/// (Signature V4) with the one key pair given at construction. Start returns the URL for the
	/// SDK's setting AWS_ENDPOINT_URL; Stop (or Dispose) ends the server.
	/// </summary>
	public sealed partial class AwsStandIn : HttpStandIn
	{
		readonly string folder;
		readonly string accessKeyId;
		readonly string secretKey;
		readonly object gate = new object();
		int nextId;

		/// <summary>
		/// folder keeps the buckets (one sub folder each, under "s3") and the parts of uploads in
		/// progress; it is created when missing.
		/// </summary>
		public AwsStandIn(string folder, string accessKeyId, string secretKey)
		{
			this.folder = folder;
			this.accessKeyId = accessKeyId;
			this.secretKey = secretKey;
			Directory.CreateDirectory(Path.Combine(folder, "s3"));
		}

		/// <summary>
		/// The endpoint URL, e.g. "http://127.0.0.1:41234/" (an IP address, so that the SDK addresses
		/// S3 path style); null until started.
		/// </summary>
		public string Url { get; private set; }

		/// <summary>
		/// Starts answering on a free loopback port and returns the endpoint URL.
		/// </summary>
		public string Start()
		{
			Url = string.Format("http://{0}:{1}/", IPAddress.Loopback, Listen(IPAddress.Loopback.ToString(), 0));
			return Url;
		}

		/// <summary>
		/// Creates an empty bucket (AmazonProvider expects the bucket to exist).
		/// </summary>
		public void CreateBucket(string name)
		{
			Directory.CreateDirectory(Path.Combine(folder, "s3", name));
		}

		protected override void Handle(HttpListenerContext context)
		{
			var request = context.Request;
			byte[] body;
			using (var buffer = new MemoryStream())
			{
				request.InputStream.CopyTo(buffer);
				body = buffer.ToArray();
			}

			// EC2 takes form posts on the root path; everything else is S3.
			var isEc2 = request.HttpMethod == "POST" && RawPath(request) == "/";
			AwsError error;
			try
			{
				Authorize(request, body, isEc2);
				lock (gate)
				{
					if (isEc2)
						HandleEc2(context, ParseQuery(Encoding.UTF8.GetString(body)));
					else
						HandleS3(context, body);
				}
				return;
			}
			catch (AwsError refused)
			{
				error = refused;
			}
			catch (Exception ex)
			{
				// A request the stand-in could not take apart.
				error = new AwsError(500, "InternalError", ex.Message);
			}

			var requestId = Guid.NewGuid().ToString();
			context.Response.StatusCode = error.Status;
			if (isEc2)
				Reply(context, new XElement("Response",
					new XElement("Errors", new XElement("Error", new XElement("Code", error.Code), new XElement("Message", error.Message))),
					new XElement("RequestID", requestId)));
			else
				Reply(context, new XElement("Error", new XElement("Code", error.Code), new XElement("Message", error.Message),
					new XElement("RequestId", requestId)));
		}

		/// <summary>
		/// Checks the Signature V4 Authorization header against the stand-in's key pair.
		/// </summary>
		void Authorize(HttpListenerRequest request, byte[] body, bool isEc2)
		{
			const string algorithm = "AWS4-HMAC-SHA256";
			var authorization = request.Headers["Authorization"];
			if (authorization == null || !authorization.StartsWith(algorithm + " ", StringComparison.Ordinal))
				throw isEc2 ? new AwsError(401, "AuthFailure", "Request is not signed with Signature V4.")
					: new AwsError(403, "AccessDenied", "Request is not signed with Signature V4.");

			var fields = authorization.Substring(algorithm.Length + 1).Split(',')
				.Select(field => field.Trim().Split(new[] { '=' }, 2))
				.ToDictionary(field => field[0], field => field.Length > 1 ? field[1] : "");
			string credential, signedHeaders, signature;
			fields.TryGetValue("Credential", out credential);
			fields.TryGetValue("SignedHeaders", out signedHeaders);
			fields.TryGetValue("Signature", out signature);
			var scope = (credential ?? "").Split('/');
			if (scope.Length != 5 || scope[0] != accessKeyId)
				throw isEc2 ? new AwsError(401, "AuthFailure", "AWS was not able to validate the provided access credentials")
					: new AwsError(403, "InvalidAccessKeyId", "The AWS Access Key Id you provided does not exist in our records.");

			var canonicalHeaders = string.Concat((signedHeaders ?? "").Split(';').Select(name =>
				name + ":" + Regex.Replace((request.Headers[name] ?? "").Trim(), " +", " ") + "\n"));
			var payloadHash = request.Headers["x-amz-content-sha256"] ?? Hex(Sha256(body));
			var canonicalRequest = string.Join("\n", request.HttpMethod, RawPath(request), CanonicalQuery(request.RawUrl),
				canonicalHeaders, signedHeaders, payloadHash);
			var stringToSign = string.Join("\n", algorithm, request.Headers["x-amz-date"], string.Join("/", scope, 1, 4),
				Hex(Sha256(Encoding.UTF8.GetBytes(canonicalRequest))));

			var key = Encoding.UTF8.GetBytes("AWS4" + secretKey);
			foreach (var part in scope.Skip(1))
				key = Hmac(key, part);
			if (Hex(Hmac(key, stringToSign)) != signature)
				throw isEc2 ? new AwsError(401, "AuthFailure", "AWS was not able to validate the provided access credentials")
					: new AwsError(403, "SignatureDoesNotMatch", "The request signature we calculated does not match the signature you provided.");
		}

		/// <summary>
		/// Sorted name=value pairs, each part encoded as Signature V4 requires.
		/// </summary>
		static string CanonicalQuery(string rawUrl)
		{
			var mark = rawUrl.IndexOf('?');
			if (mark < 0)
				return "";
			return string.Join("&", rawUrl.Substring(mark + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => pair.Split(new[] { '=' }, 2))
				.Select(pair => Encode(Uri.UnescapeDataString(pair[0])) + "=" + Encode(pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : ""))
				.OrderBy(pair => pair, StringComparer.Ordinal));
		}

		static string Encode(string text)
		{
			var encoded = new StringBuilder();
			foreach (var b in Encoding.UTF8.GetBytes(text))
			{
				var c = (char)b;
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
					encoded.Append(c);
				else
					encoded.AppendFormat("%{0:X2}", b);
			}
			return encoded.ToString();
		}

		/// <summary>
		/// Decoded name/value pairs of a query string or form body.
		/// </summary>
		static Dictionary<string, string> ParseQuery(string query)
		{
			var values = new Dictionary<string, string>();
			foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var parts = pair.Split(new[] { '=' }, 2);
				values[Uri.UnescapeDataString(parts[0].Replace('+', ' '))] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
			}
			return values;
		}

		static string RawPath(HttpListenerRequest request)
		{
			return request.RawUrl.Split('?')[0];
		}

		static void Reply(HttpListenerContext context, XElement xml)
		{
			var bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml.ToString(SaveOptions.DisableFormatting));
			context.Response.ContentType = "application/xml";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// A new id made of the prefix and 17 hex digits, as AWS shapes its ids.
		/// </summary>
		string NewId(string prefix)
		{
			return string.Format("{0}-{1:x17}", prefix, Interlocked.Increment(ref nextId));
		}

		static byte[] Sha256(byte[] data)
		{
			using (var sha = SHA256.Create())
				return sha.ComputeHash(data);
		}

		static byte[] Hmac(byte[] key, string data)
		{
			using (var hmac = new HMACSHA256(key))
				return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
		}

		static string Hex(byte[] data)
		{
			return string.Concat(data.Select(b => b.ToString("x2")));
		}

		/// <summary>
		/// An AWS error answer: HTTP status, error code and message.
		/// </summary>
		sealed class AwsError : Exception
		{
			public AwsError(int status, string code, string message) : base(message)
			{
				Status = status;
				Code = code;
			}

			public int Status { get; private set; }

			public string Code { get; private set; }
		}
	}
}
