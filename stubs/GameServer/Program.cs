// Stands in for the game's server: runs Server on 127.0.0.1 until killed.
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8642);
			if (args.Length > 1)
				server.LatestVersion = args[1];
			server.Start();
			Console.WriteLine(server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
