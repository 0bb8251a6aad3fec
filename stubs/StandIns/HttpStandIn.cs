// The HTTP server loop that the stand-in servers in this folder share: one listener on a loopback
// port, its requests answered one at a time on a background thread.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LorreTro.Stubs
{
	/// <summary>
	/// A stand-in server: Listen starts it, Dispose stops it.
	/// </summary>
	public abstract class HttpStandIn : IDisposable
	{
		HttpListener listener;
		Thread server;

		/// <summary>
		/// Starts answering at http://host:port/ (port 0 for a free one) and returns the port.
		/// </summary>
		protected int Listen(string host, int port)
		{
			if (port == 0)
				port = FreePort();

			listener = new HttpListener();
			listener.Prefixes.Add(string.Format("http://{0}:{1}/", host, port));
			listener.Start();
			server = new Thread(Serve) { IsBackground = true, Name = GetType().Name };
			server.Start();
			return port;
		}

		/// <summary>
		/// A loopback port that nothing listens on now.
		/// </summary>
		public static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		public void Dispose()
		{
			if (listener == null)
				return;
			listener.Close();
			server.Join();
			listener = null;
		}

		/// <summary>
		/// Answers one request; what it throws goes to Fail.
		/// </summary>
		protected abstract void Handle(HttpListenerContext context);

		/// <summary>
		/// Answers a request that Handle threw on; by default it gets no answer.
		/// </summary>
		protected virtual void Fail(HttpListenerContext context, Exception error)
		{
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
					// The listener was closed.
					return;
				}

				try
				{
					Handle(context);
				}
				catch (Exception error)
				{
					try
					{
						Fail(context, error);
					}
					catch (Exception)
					{
						// The client went away mid-request; nothing to answer.
					}
				}
				finally
				{
					context.Response.Close();
				}
			}
		}
	}
}
