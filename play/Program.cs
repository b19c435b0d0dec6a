// The start: boots the game into the Village and reads typed commands from stdin (see Commands).
using System;
using UnityEngine;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Boot();
			Engine.OnQuit = () => Environment.Exit(0);
			Console.WriteLine("scene Village. Commands: show [PATH], press PATH METHOD [ARG], tap PATH, drag PATH X Y, type PATH TEXT, key NAME, wait SECONDS, quit");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				Console.Write(Commands.Execute(line));
			}
			PlayerPrefs.Save();
			return 0;
		}
	}
}
