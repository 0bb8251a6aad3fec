/*
 * Starts a private azurite-blob process for each instance on a port that is free at startup, with
 * its blobs in a new temp folder. Both output streams are collected into one buffer that is used
 * only in the startup error message. The constructor then tries a TCP connect every 200 ms for up
 * to 60 seconds, and Endpoint is set only once a connect succeeds. If the process exits or time
 * runs out, the instance disposes itself and throws with the captured output. Container and Read
 * authenticate with the account name and key, and Dispose stops the process and removes its
 * folder.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LorreTro.Stubs;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;

namespace LorreTro.Migration.Tests
{
	/// <summary>
	/// Azurite's blob service (npm package azurite, `azurite-blob` on the PATH) on a free port of
	/// AZURE_STANDIN_HOST (default 127.0.0.1), keeping its blobs in a temporary folder; stopped on Dispose.
	/// </summary>
	public sealed class Azurite : IDisposable
	{
		/// <summary>
		/// Azurite's well-known development account and its key.
		/// </summary>
		public const string Account = "devstoreaccount1";
		public const string Key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

		readonly string folder = Path.Combine(Path.GetTempPath(), "azurite-" + Guid.NewGuid().ToString("N"));
		readonly StringBuilder output = new StringBuilder();
		readonly Process process;

		public Azurite()
		{
			var host = Environment.GetEnvironmentVariable("AZURE_STANDIN_HOST") ?? "127.0.0.1";
			int port = HttpStandIn.FreePort();

			var start = new ProcessStartInfo("azurite-blob", string.Format(
				"--location {0} --blobHost {1} --blobPort {2} --skipApiVersionCheck --loose --silent --disableTelemetry", folder, host, port))
			{ UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			try
			{
				process = Process.Start(start);
			}
			catch (Win32Exception e)
			{
				// Process.Start throws Win32Exception when it cannot find the executable, so this
				// turns that into a message that names the missing tool.
				throw new InvalidOperationException("azurite-blob is not on the PATH: install Azurite (npm install -g azurite), as .ci/run does.", e);
			}
			// The two handlers can run at the same time on different threads, so both lock the
			// shared StringBuilder, as does the error path that reads it.
			process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();

			// The loop has no condition; it ends only through the break after a successful connect
			// or through the throw, and it sleeps after each failed attempt.
			for (var deadline = DateTime.UtcNow.AddSeconds(60); ; Thread.Sleep(200))
			{
				if (process.HasExited || DateTime.UtcNow > deadline)
				{
					// A constructor that throws leaves no object for a using block or the fixture
					// to dispose, so it disposes here to stop the process and delete the folder.
					Dispose();
					lock (output)
						throw new InvalidOperationException("Azurite did not start: " + output);
				}
				try
				{
					// A connect that succeeds means the port accepts connections; the using block
					// closes the probe connection right away.
					using (new TcpClient(host, port))
						break;
				}
				catch (SocketException)
				{
				}
			}
			// Uses path-style addressing, with the account name as the first path segment after
			// host:port.
			Endpoint = string.Format("http://{0}:{1}/{2}", host, port, Account);
		}

		/// <summary>
		/// The account's URI, e.g. http://127.0.0.1:PORT/devstoreaccount1.
		/// </summary>
		public string Endpoint { get; private set; }

		public CloudBlobContainer Container(string name)
		{
			return new CloudBlobContainer(new Uri(Endpoint + "/" + name), new StorageCredentials(Account, Key));
		}

		/// <summary>
		/// A blob's content, read with the account key.
		/// </summary>
		public byte[] Read(string blobUri)
		{
			using (var content = new MemoryStream())
			{
				// Reads the blob as a page blob; the URI must already include the container and
				// blob name, as the VHD URIs that tests pass in do.
				new CloudPageBlob(new Uri(blobUri), new StorageCredentials(Account, Key)).DownloadToStream(content);
				return content.ToArray();
			}
		}

		public void Dispose()
		{
			// Kills only a process that is still running. WaitForExit then makes sure it has ended
			// before its folder is deleted.
			if (!process.HasExited)
				process.Kill();
			process.WaitForExit();
			process.Dispose();
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}
}
