using System;
using System.IO;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Plays Unity's part: loads the saved preferences, starts scene 0 and runs the typed commands
	/// until quit or the end of input.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			bool running = true;
			Application.quitting += () => running = false;
			PlayerPrefs.Load(Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
			Scenes.Start();
			string line;
			while (running && (line = Console.ReadLine()) != null)
			{
				try
				{
					Commands.Run(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("Exception: " + e);
				}
			}
			if (running)
				Application.Quit();
		}
	}
}
