// The start: does Unity's part. Builds the first scene, then turns each line typed on standard input
// into the player's touches, clicks and keys, running the player loop in game time.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		HostGame.Boot();
		Console.WriteLine("Scene: " + UnityEngine.Application.loadedLevelName + ". Type 'help' for the commands.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			string reply = HostGame.Run(line);
			if (reply.Length > 0) Console.WriteLine(reply);
		}
		return 0;
	}
}
