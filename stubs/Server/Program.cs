// Stand-in of the game's HTTP service (see ServiceServer.cs). Usage: Server [port], default 8790.
using System;

namespace ServiceStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8790;
			ServiceServer server = ServiceServer.Start(port, true);
			Console.WriteLine("service stand-in listening on 127.0.0.1:" + server.Port + "; clients reach it with http_proxy=http://127.0.0.1:" + server.Port);
			server.WaitForShutdown();
		}
	}
}
