// Starts one of the stand-in servers in this folder and keeps it running until Enter is pressed or
// the process ends; see README for each one's arguments.
using System;
using System.Threading;

namespace LorreTro.Stubs
{
	static class Program
	{
		static int Main(string[] args)
		{
			IDisposable server;
			switch (args.Length > 0 ? args[0] : "")
			{
				case "aws":
					// aws <folder> <access key id> <secret key>: prints the URL it serves, the value
					// for the AWS SDK's setting AWS_ENDPOINT_URL.
					var aws = new Aws.AwsStandIn(args[1], args[2], args[3]);
					Console.WriteLine(aws.Start());
					server = aws;
					break;
				case "esx":
					// esx <datastore folder> <port> [user password] (root and no password when left
					// out): prints the value for ESX_SDK_URL.
					var esx = new Esx.EsxStandIn(args[1], args.Length > 4 ? args[3] : "root", args.Length > 4 ? args[4] : "");
					Console.WriteLine(esx.Start(int.Parse(args[2])));
					server = esx;
					break;
				default:
					Console.Error.WriteLine("usage: StandIns aws|esx ...");
					return 1;
			}
			using (server)
			{
				if (Console.IsInputRedirected)
					Thread.Sleep(Timeout.Infinite);
				Console.ReadLine();
			}
			return 0;
		}
	}
}
