// Stand-in for AWS S3 (path style): lists buckets, stores objects put whole or in parts as files
// under the stand-in's folder ("s3/<bucket>/<key>").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace LorreTro.Stubs.Aws
{
	public sealed partial class AwsStandIn
	{
		static readonly XNamespace s3 = "http://s3.amazonaws.com/doc/2006-03-01/";

		/// <summary>
		/// Multipart uploads in progress: upload id to "bucket/key"; parts are kept in "uploads/<id>".
		/// </summary>
		readonly Dictionary<string, string> uploads = new Dictionary<string, string>();

		/// <summary>
		/// The file holding the object, or null when the bucket has no such object.
		/// </summary>
		public string GetObjectPath(string bucket, string key)
		{
			var path = Path.Combine(folder, "s3", bucket, key);
			return File.Exists(path) ? path : null;
		}

		void HandleS3(HttpListenerContext context, byte[] body)
		{
			var request = context.Request;
			var query = ParseQuery(request.RawUrl.Contains("?") ? request.RawUrl.Substring(request.RawUrl.IndexOf('?') + 1) : "");
			var path = Uri.UnescapeDataString(RawPath(request)).TrimStart('/').Split(new[] { '/' }, 2);
			if (path[0] == "" && request.HttpMethod == "GET")
			{
				ListBuckets(context);
				return;
			}

			var bucket = path[0];
			var key = path.Length > 1 ? path[1] : "";
			if (!Directory.Exists(Path.Combine(folder, "s3", bucket)))
				throw new AwsError(404, "NoSuchBucket", "The specified bucket does not exist");
			// Requests on a bucket itself, such as listing its objects, answer 501 here, whereas
			// S3 serves them.
			if (key == "")
				throw new AwsError(501, "NotImplemented", "Bucket operations are not implemented.");

			string uploadId;
			query.TryGetValue("uploadId", out uploadId);
			if (uploadId != null && (!uploads.ContainsKey(uploadId) || uploads[uploadId] != bucket + "/" + key))
				throw new AwsError(404, "NoSuchUpload", "The specified upload does not exist.");

			var partFolder = Path.Combine(folder, "uploads", uploadId ?? "");
			// Objects can only be uploaded here. GET, HEAD and a DELETE without an upload id fall
			// through to the 501 below, whereas S3 serves them.
			if (request.HttpMethod == "PUT" && uploadId == null)
			{
				var data = Payload(request, body);
				var file = Path.Combine(folder, "s3", bucket, key);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, data);
				context.Response.AddHeader("ETag", "\"" + Hex(Md5(data)) + "\"");
			}
			else if (request.HttpMethod == "POST" && query.ContainsKey("uploads"))
			{
				uploadId = Guid.NewGuid().ToString("N");
				uploads[uploadId] = bucket + "/" + key;
				Directory.CreateDirectory(Path.Combine(folder, "uploads", uploadId));
				Reply(context, new XElement(s3 + "InitiateMultipartUploadResult", new XElement(s3 + "Bucket", bucket),
					new XElement(s3 + "Key", key), new XElement(s3 + "UploadId", uploadId)));
			}
			else if (request.HttpMethod == "PUT")
			{
				var data = Payload(request, body);
				// Part numbers are not checked against S3's range of 1 to 10000.
				File.WriteAllBytes(Path.Combine(partFolder, int.Parse(query["partNumber"]).ToString()), data);
				context.Response.AddHeader("ETag", "\"" + Hex(Md5(data)) + "\"");
			}
			else if (request.HttpMethod == "POST" && uploadId != null)
			{
				CompleteUpload(context, bucket, key, uploadId, XElement.Parse(Encoding.UTF8.GetString(body)));
			}
			else if (request.HttpMethod == "DELETE" && uploadId != null)
			{
				Directory.Delete(partFolder, true);
				uploads.Remove(uploadId);
				context.Response.StatusCode = 204;
			}
			else
				throw new AwsError(501, "NotImplemented", request.HttpMethod + " on objects is not implemented.");
		}

		void ListBuckets(HttpListenerContext context)
		{
			Reply(context, new XElement(s3 + "ListAllMyBucketsResult",
				new XElement(s3 + "Owner", new XElement(s3 + "ID", accessKeyId), new XElement(s3 + "DisplayName", accessKeyId)),
				new XElement(s3 + "Buckets", Directory.GetDirectories(Path.Combine(folder, "s3")).Select(bucket =>
					new XElement(s3 + "Bucket", new XElement(s3 + "Name", Path.GetFileName(bucket)),
						new XElement(s3 + "CreationDate", Directory.GetCreationTimeUtc(bucket).ToString("yyyy-MM-ddTHH:mm:ss.fffZ")))))));
		}

		/// <summary>
		/// Joins the listed parts, in the order given, into the object.
		/// </summary>
		void CompleteUpload(HttpListenerContext context, string bucket, string key, string uploadId, XElement parts)
		{
			var partFolder = Path.Combine(folder, "uploads", uploadId);
			var numbers = parts.Elements().Where(part => part.Name.LocalName == "Part")
				.Select(part => part.Elements().First(e => e.Name.LocalName == "PartNumber").Value).ToList();
			// Unlike S3, this stub ignores the ETags in the list, does not require ascending part
			// order and sets no minimum part size.
			if (numbers.Count == 0 || numbers.Any(number => !File.Exists(Path.Combine(partFolder, number))))
				throw new AwsError(400, "InvalidPart", "One or more of the specified parts could not be found.");

			var file = Path.Combine(folder, "s3", bucket, key);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			var partHashes = new List<byte>();
			using (var output = File.Create(file))
			{
				foreach (var number in numbers)
				{
					var data = File.ReadAllBytes(Path.Combine(partFolder, number));
					partHashes.AddRange(Md5(data));
					output.Write(data, 0, data.Length);
				}
			}
			Directory.Delete(partFolder, true);
			uploads.Remove(uploadId);

			Reply(context, new XElement(s3 + "CompleteMultipartUploadResult",
				new XElement(s3 + "Location", Url + bucket + "/" + key), new XElement(s3 + "Bucket", bucket), new XElement(s3 + "Key", key),
				new XElement(s3 + "ETag", string.Format("\"{0}-{1}\"", Hex(Md5(partHashes.ToArray())), numbers.Count))));
		}

		/// <summary>
		/// The object's bytes: aws-chunked bodies ("size;chunk-signature=...\r\n" data "\r\n" ...,
		/// a 0-size chunk, then trailer lines such as the checksum) are decoded; a plain body must
		/// match its signed SHA-256.
		/// </summary>
		static byte[] Payload(HttpListenerRequest request, byte[] body)
		{
			var contentHash = request.Headers["x-amz-content-sha256"] ?? "";
			if (!contentHash.StartsWith("STREAMING-", StringComparison.Ordinal))
			{
				if (contentHash != "UNSIGNED-PAYLOAD" && contentHash != Hex(Sha256(body)))
					throw new AwsError(400, "XAmzContentSHA256Mismatch", "The provided 'x-amz-content-sha256' header does not match what was computed.");
				return body;
			}

			using (var data = new MemoryStream())
			{
				var at = 0;
				while (true)
				{
					var end = at;
					while (end + 1 < body.Length && !(body[end] == '\r' && body[end + 1] == '\n'))
						end++;
					// Chunk signatures and trailing checksums are not verified here, whereas S3
					// rejects a chunk whose signature does not match.
					var size = Convert.ToInt32(Encoding.ASCII.GetString(body, at, end - at).Split(';')[0], 16);
					at = end + 2;
					if (size == 0)
						return data.ToArray();
					data.Write(body, at, size);
					at += size + 2;
				}
			}
		}

		static byte[] Md5(byte[] data)
		{
			using (var md5 = MD5.Create())
				return md5.ComputeHash(data);
		}
	}
}
