// The start: does what Unity does when the game is opened (loads the first scene), then plays typed commands.
using System;
using UnityEngine;

public static class Program {

	public static void Main(string[] args) {
		Host.UsePrefsFile(Environment.GetEnvironmentVariable("TRAFFICRACER_PREFS") ?? "playerprefs.json");
		Game.Register();
		Host.LoadScene("Cover");
		Host.Run(1f);
		Console.WriteLine("Cover loaded. Commands: click NAME, down NAME, up NAME, tilt X, mouse X, wait SECONDS, show, quit");
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
			if (line.Trim() == "quit") {
				break;
			}
			Console.Write(Commands.Run(line));
		}
	}
}
