using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the example host on its own data folder, played with typed commands.
/// </summary>
public sealed class Game
{
	public readonly string DataPath;
	private readonly StringWriter Output = new StringWriter();

	// prepare runs before the menu starts, with persistentDataPath already pointing at the folder.
	public Game(string dataPath = null, Action prepare = null)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		ResourcesCache.MainScenePreload = false;
		Engine.Out = Output;
		Directory.CreateDirectory(DataPath);
		Application.persistentDataPath = DataPath;
		if (prepare != null)
			prepare();
		Host.Start(DataPath);
	}

	/// <summary>
	/// Runs the commands and returns what the host printed meanwhile; no script may throw.
	/// </summary>
	public string Run(params string[] commands)
	{
		Output.GetStringBuilder().Clear();
		Host.Run(new StringReader(string.Join("\n", commands)));
		string printed = Output.ToString();
		Assert.DoesNotContain("exception:", printed);
		return printed;
	}

	public static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string At(string command, double x, double y)
	{
		return FormattableString.Invariant($"{command} {x} {y}");
	}

	// The menu's places, as the example builds it.
	public const string Intro = "wait 4.2";
	public const string Play = "tap 8.9 4";
	public const string Back = "tap 0.9 9.5";

	public static string Pack(int index)
	{
		return At("tap", 6.2 + 3.2 * index, 5);
	}

	public static string Cell(int index)
	{
		return At("tap", 4.26 + 1.82 * (index % 6), 6.88 - 1.8 * (index / 6));
	}

	/// <summary>
	/// Plays the intro, opens the pack and taps the level's cell; its window still slides in.
	/// </summary>
	public void OpenLevel(int pack, int level)
	{
		Run(Intro, Play, "wait 0.5", Pack(pack), "wait 0.5", Cell(level));
	}

	/// <summary>
	/// Opens the level and waits until its window is open.
	/// </summary>
	public void StartLevel(int pack, int level)
	{
		OpenLevel(pack, level);
		Run("wait 0.5");
	}

	public static void SaveProgress(params int[][] packs)
	{
		File.WriteAllText(Application.persistentDataPath + "/Prog.bytes",
			"{\"Progress\":[" + string.Join(",", packs.Select(p => "{\"Pack\":[" + string.Join(",", p) + "]}")) + "]}");
	}
}
