/*
 * Holds the state both scenes share in static fields that outlive scene loads. CacheResources
 * fills the prefab, sprite and clip fields by Resources path and reads the sound setting from
 * PlayerPrefs. Progress is kept as JSON in Prog.bytes: SetDefaultProgress builds and writes a
 * fresh record, and LoadProgress reads that file back whole, so the file must exist before it is
 * called. LoadLevel parses one level's JSON into LoadedLevel and sets MainScenePreload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// What both scenes share: the prefabs, sprites and clips loaded once, the saved settings, the
/// player's progress (Prog.bytes in persistentDataPath), the selected pack and level, and the level
/// last loaded.
/// </summary>
public static class ResourcesCache
{
	/// <summary>
	/// Serializable so that JsonUtility writes and reads its list.
	/// </summary>
	[System.Serializable]
	public class PackProgress
	{
		// One state per level, as SelectionLevelCell.LevelState reads it.
		public List<int> Pack = new List<int>();
	}

	/// <summary>
	/// Holds one PackProgress per pack, where the list index is the pack index.
	/// </summary>
	[System.Serializable]
	public class GameProgress
	{
		public List<PackProgress> Progress = new List<PackProgress>();
	}

	public static GameObject MoveForward_Button;
	public static GameObject TurnLeft_Button;
	public static GameObject TurnRight_Button;
	public static GameObject Sleep_Button;
	public static GameObject Jump_Button;
	public static GameObject PickUp_Button;
	public static GameObject Use_Button;
	public static GameObject CreateBlock_Button;
	public static GameObject Algorithm_Main;
	public static GameObject Algorithm_Proc1;
	public static GameObject Algorithm_Proc2;
	public static GameObject Algorithm_Proc3;
	public static GameObject Algorithm_IF;
	public static GameObject Algorithm_For;
	public static GameObject InsertHighLight;
	public static GameObject FunctionsPanel;
	public static GameObject SelectionAlgorithm;
	public static GameObject AlgorithmBackground;
	public static GameObject AlgorithmLayoutPanel;
	public static GameObject ExecutingObject;
	public static GameObject CicleFor;
	public static GameObject Start_If_A;
	public static GameObject Start_If_B;
	public static GameObject SelectionLevelPanel;
	public static GameObject LevelCellObject;
	public static GameObject PackStartsCompleted;
	public static Sprite SelectionLevelLock;
	public static Sprite SelectionLevelStar;
	public static Sprite SelectionLevelSkip;
	public static AudioClip Click;
	public static AudioClip AddMethod;
	public static AudioClip MainScreenPanels;
	public static AudioClip MainScreenLight;
	public static AudioClip CreateLevel;

	/// <summary>
	/// True until CacheResources reads the saved setting.
	/// </summary>
	public static bool SoundOn = true;
	public static bool MainScenePreload;
	/// <summary>
	/// Together with SelectionLevelIndex, these name the pack and level currently chosen.
	/// </summary>
	public static int SelectionPackIndex;
	public static int SelectionLevelIndex;
	public static GameProgress CurrentGameProgress;
	public static LevelData LoadedLevel;

	/// <summary>
	/// Packs 0 to 4 are probed when default progress is built.
	/// </summary>
	private const int PackCount = 5;

	private static string ProgressPath
	{
		// Plain concatenation with "/" puts the file directly inside persistentDataPath.
		get { return Application.persistentDataPath + "/Prog.bytes"; }
	}

	/// <summary>
	/// A path with no asset leaves its field null, and every field is reassigned on each call.
	/// </summary>
	public static void CacheResources()
	{
		MoveForward_Button = Resources.Load<GameObject>("MoveForward_Button");
		TurnLeft_Button = Resources.Load<GameObject>("TurnLeft_Button");
		TurnRight_Button = Resources.Load<GameObject>("TurnRight_Button");
		Sleep_Button = Resources.Load<GameObject>("Sleep_Button");
		Jump_Button = Resources.Load<GameObject>("Jump_Button");
		PickUp_Button = Resources.Load<GameObject>("PickUp_Button");
		Use_Button = Resources.Load<GameObject>("Use_Button");
		CreateBlock_Button = Resources.Load<GameObject>("CreateBlock_Button");
		Algorithm_Main = Resources.Load<GameObject>("Algorithm_Main");
		Algorithm_Proc1 = Resources.Load<GameObject>("Algorithm_Proc1");
		Algorithm_Proc2 = Resources.Load<GameObject>("Algorithm_Proc2");
		Algorithm_Proc3 = Resources.Load<GameObject>("Algorithm_Proc3");
		Algorithm_IF = Resources.Load<GameObject>("Algorithm_IF");
		Algorithm_For = Resources.Load<GameObject>("Algorithm_For");
		InsertHighLight = Resources.Load<GameObject>("InsertHighLight");
		FunctionsPanel = Resources.Load<GameObject>("FunctionsPanel");
		SelectionAlgorithm = Resources.Load<GameObject>("SelectionAlgorithm");
		AlgorithmBackground = Resources.Load<GameObject>("AlgorithmBackground");
		AlgorithmLayoutPanel = Resources.Load<GameObject>("AlgorithmLayoutPanel");
		ExecutingObject = Resources.Load<GameObject>("ExecutingObject");
		CicleFor = Resources.Load<GameObject>("CicleFor");
		Start_If_A = Resources.Load<GameObject>("Start_If_A");
		Start_If_B = Resources.Load<GameObject>("Start_If_B");
		SelectionLevelPanel = Resources.Load<GameObject>("SelectionLevelPanel");
		LevelCellObject = Resources.Load<GameObject>("LevelCellObject");
		PackStartsCompleted = Resources.Load<GameObject>("PackStartsCompleted");
		SelectionLevelLock = Resources.Load<Sprite>("SelectionLevelLock");
		SelectionLevelStar = Resources.Load<Sprite>("SelectionLevelStar");
		SelectionLevelSkip = Resources.Load<Sprite>("SelectionLevelSkip");
		Click = Resources.Load<AudioClip>("Click");
		AddMethod = Resources.Load<AudioClip>("AddMethod");
		MainScreenPanels = Resources.Load<AudioClip>("MainScreenPanels");
		MainScreenLight = Resources.Load<AudioClip>("MainScreenLight");
		CreateLevel = Resources.Load<AudioClip>("CreateLevel");

		// A stored 1 means on, and an absent key counts as 1. Any other stored value turns sound
		// off.
		SoundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
	}

	/// <summary>
	/// Every shipped level of each pack: the first open, the rest locked. The file is written too, so
	/// that this is what LoadProgress reads next.
	/// </summary>
	public static void SetDefaultProgress()
	{
		CurrentGameProgress = new GameProgress();
		for (int PackIndex = 0; PackIndex < PackCount; PackIndex++)
		{
			PackProgress Pack = new PackProgress();
			// Levels are probed as Level0, Level1 and so on until one is missing, so numbering
			// must run unbroken from 0. A pack with twelve levels gets [0, 1, 1, …] of length 12,
			// and a pack without Level0 gets an empty list.
			while (Resources.Load<TextAsset>("Levels/Pack" + PackIndex + "/Level" + Pack.Pack.Count) != null)
				Pack.Pack.Add(Pack.Pack.Count == 0 ? 0 : 1);
			CurrentGameProgress.Progress.Add(Pack);
		}
		// Overwrites any saved progress with this default.
		File.WriteAllText(ProgressPath, JsonUtility.ToJson(CurrentGameProgress));
	}

	public static void LoadProgress()
	{
		// Replaces the whole progress object with the file's contents.
		CurrentGameProgress = JsonUtility.FromJson<GameProgress>(File.ReadAllText(ProgressPath));
	}

	public static void ApplyLocalizationAllText()
	{
		// Each LocText that is found re-reads its line from the shared table.
		foreach (LocText Text in Object.FindObjectsOfType<LocText>())
			Text.RefreshText();
	}

	/// <summary>
	/// Reads "PackN/LevelM" into LoadedLevel before the first yield, so the level scene finds it in
	/// its Awake. The next load of the menu is then a return.
	/// </summary>
	public static IEnumerator LoadLevel(string LevelName)
	{
		// A name such as "Pack0/Level3" reads the asset "Levels/Pack0/Level3".
		LoadedLevel = JsonUtility.FromJson<LevelData>(Resources.Load<TextAsset>("Levels/" + LevelName).text);
		MainScenePreload = true;
		// The single yield lets a coroutine caller resume on the next frame with LoadedLevel
		// already set.
		yield return null;
	}
}
