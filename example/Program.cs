// Starts the game in the menu and reads commands from standard input until it ends. Saved progress
// and settings go to the folder that PERSISTENT_DATA_PATH names, else to ./data.
using System;
using System.IO;

public static class Program
{
	public static void Main()
	{
		string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
		Host.Start(string.IsNullOrEmpty(dataPath) ? Path.Combine(Environment.CurrentDirectory, "data") : dataPath);
		Host.Run(Console.In);
	}
}
