using System;

/// <summary>The start: builds the scene, boots, then runs one command a line from standard input (README lists them).</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = null;
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--prefs")
				prefs = args[i + 1];
		GameHost host = new GameHost(prefs);
		Console.Write(host.TakeOutput());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(host.Do(line));
			}
			catch (Exception e)
			{
				Console.Write(host.TakeOutput());
				Console.WriteLine("error: " + e.Message);
			}
			if (line.Trim() == "quit" || UnityEngine.EngineHost.QuitRequested)
				break;
		}
		return 0;
	}
}
