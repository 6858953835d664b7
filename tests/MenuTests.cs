/*
 * These tests play the menu scene through Game: intro, pack row, level grid and the return from a
 * level. They check what the host printed and the state of named objects. Saved progress and
 * PlayerPrefs are set in the prepare hook, before the host starts. Palette and Picker list a
 * level's command and picker buttons for LevelTests too.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	private static MainScreenInterface Menu { get { return Game.Get<MainScreenInterface>("MainScreenInterface"); } }

	/// <summary>
	/// Picks the one line that "show" printed for the object at path. Single throws if there is
	/// none or more than one.
	/// </summary>
	private static string Shown(string printed, string path)
	{
		return printed.Split('\n').Single(line => line.StartsWith(path + " "));
	}

	[Fact]
	public void FirstEntryWritesTheDefaultProgressAndLocalisesInTheFirstFrame()
	{
		Game game = new Game();

		// A fresh folder gets default progress written during start-up.
		Assert.True(File.Exists(Path.Combine(game.DataPath, "Prog.bytes")));
		ResourcesCache.LoadProgress();
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 1, 1 }, ResourcesCache.CurrentGameProgress.Progress[0].Pack);
		Assert.Equal(new[] { 0, 1 }, ResourcesCache.CurrentGameProgress.Progress[4].Pack);
		// The label is localised only once the first frame runs.
		Assert.Equal("", Game.Get<TextMesh>("PackLabel").text);
		game.Run("wait 0");
		Assert.Equal("First\nSteps", Game.Get<TextMesh>("PackLabel").text);
	}

	[Fact]
	public void ASavedProgressIsReadAndDropProgressResetsIt()
	{
		// The prepare hook writes the progress file before Host.Start reads it.
		new Game(prepare: () => Game.SaveProgress(new[] { 2, 2, 0 }, new[] { 0 }, new[] { 0 }, new[] { 0 }, new[] { 0 }));
		Assert.Equal(new[] { 2, 2, 0 }, ResourcesCache.CurrentGameProgress.Progress[0].Pack);

		// Loading scene 0 with DropProgress set rewrites the default progress over the saved one.
		Engine.RegisterScene(0, () => { Host.BuildMenu(); Menu.DropProgress = true; });
		Engine.LoadScene(0);
		ResourcesCache.LoadProgress();
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 1, 1 }, ResourcesCache.CurrentGameProgress.Progress[0].Pack);
	}

	[Fact]
	public void SavedSettingsRemoveTheFreeVersionButtonAndSilenceTheGame()
	{
		// Both keys are set before start-up, so the first menu already has no sound and no
		// free-version button.
		Game game = new Game(prepare: () => { PlayerPrefs.SetInt("ShowWasPlay", 0); PlayerPrefs.SetInt("SoundOn", 0); });

		Assert.DoesNotContain("sound:", game.Run(Game.Intro, Game.Play, "wait 0.5", Game.Pack(0)));
		Assert.True(AudioListener.pause);
		Assert.Null(GameObject.Find("FreeVersionPlayButton"));
	}

	[Fact]
	public void TheIntroPlaysInOrderAndShowsTheLanguageHintOnce()
	{
		Game game = new Game();

		// The three sounds come between 1.9 s and 4.2 s, the length of Game.Intro.
		Assert.Equal("", game.Run("wait 1.9"));
		string printed = game.Run("wait 2.3");
		Assert.Equal(new[] { "sound: MainScreenPanels", "sound: MainScreenLight", "sound: CreateLevel" }, printed.Trim().Split('\n'));
		foreach (string button in new[] { "HintButton", "OptionsButton", "GooglePlusButton", "ExitButton", "PlayButton" })
			Assert.NotNull(GameObject.Find(button));
		Assert.Equal(Color.gray, Game.Get<SpriteRenderer>("GooglePlusButton").color);
		Assert.NotNull(GameObject.Find("ChangeLanguageHint"));

		// A second start on the same folder does not show the hint again.
		new Game(game.DataPath).Run(Game.Intro);
		Assert.Null(GameObject.Find("ChangeLanguageHint"));
	}

	[Fact]
	public void PlaySlidesToThePackRowWhereACompletedPackGetsItsBadgeOnce()
	{
		Game game = new Game(prepare: () => Game.SaveProgress(new[] { 2, 2 }, new[] { 2, 0 }, new[] { 2, 3 }, new[] { 0 }, new[] { 0 }));
		// A press outside Play that is released on it does not leave the opening scene.
		game.Run(Game.Intro, "press 2 8", "release 8.9 4", "wait 0.1");
		Assert.Equal(MainScreenInterface.InterfaceStates.OpenScene, Menu.InterfaceState);
		game.Run(Game.Play, "wait 0.1");
		Assert.Equal(MainScreenInterface.InterfaceStates.OpenPack, Menu.InterfaceState);

		string printed = game.Run("wait 0.3");
		Assert.Equal(new Vector2(-2100f, 0f), Menu.MovingScene1.anchoredPosition);
		Assert.Equal(new Vector2(0f, 0f), Menu.MovingScene2.anchoredPosition);
		// Only pack 0 earns the achievement and the completed badge from this saved progress.
		Assert.Contains("achievement: ACHIEVEMENT_PACK0_ID 100", printed);
		Assert.DoesNotContain("PACK1", printed);
		Assert.DoesNotContain("PACK2", printed);
		Assert.NotNull(GameObject.Find("Pack0").transform.FindChild("PackStartsCompleted(Clone)"));
		Assert.Null(GameObject.Find("Pack2").transform.FindChild("PackStartsCompleted(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowWasPlay", 1));

		Assert.DoesNotContain("achievement", game.Run(Game.Back, "wait 0.5", Game.Play, "wait 0.5"));
		// Opening the row again neither repeats the achievement nor adds a second badge.
		Assert.Single(GameObject.Find("Pack0").transform.Cast<Transform>(), t => t.name == "PackStartsCompleted(Clone)");
	}

	[Fact]
	public void ASwipeMovesThePackRowEasesItBackInsideAndOpensNoPack()
	{
		Game game = new Game();
		game.Run(Game.Intro, Game.Play, "wait 0.5");
		Transform content = Menu.PackContent;
		Assert.Equal(-270f, content.localPosition.x, 1);

		// A short swipe moves the row from -270 to -360.
		game.Run("press 1 5", "release 0 5", "wait 3");
		Assert.Equal(-360f, content.localPosition.x, 1);

		game.Run("press 12 5", "drag 7 5", "drag 2 5");
		Assert.True(content.localPosition.x < -450f);
		// A drag past the end eases back to -800, and the release opens no pack.
		game.Run("release 2 5", "wait 3");
		Assert.Equal(-800f, content.localPosition.x, 1);
		Assert.Null(GameObject.Find("PackMainText"));

		game.Run("press 9 5", "drag 10 5", "release 10 5", "wait 3");
		Assert.InRange(content.localPosition.x, -799f, -271f);

		// A long right swipe returns the row to its start at -270.
		game.Run("press 2 5", "drag 8 5", "drag 14 5", "release 14 5", "wait 3");
		Assert.Equal(-270f, content.localPosition.x, 1);
		Assert.Null(GameObject.Find("PackMainText"));
	}

	[Fact]
	public void OpeningAPackShowsItsTitleAndFillsTheGridByState()
	{
		Game game = new Game(prepare: () => Game.SaveProgress(new[] { 0, 1, 2, 3, 0, 1, 1, 1 }, new[] { 0 }, new[] { 0 }, new[] { 0 }, new[] { 0 }));
		game.Run(Game.Intro, Game.Play, "wait 0.5", Game.Pack(0), "wait 0.05");
		// Back is refused while the grid is still filling.
		Assert.False(Menu.CanBack);

		game.Run("wait 0.5");
		Assert.True(Menu.CanBack);
		Assert.Equal("First\nSteps", Game.Get<TextMesh>("PackMainText").text);
		Assert.Equal(-8f, GameObject.Find("Pack4").transform.localPosition.y, 3);
		SelectionLevelCell[] cells = Object.FindObjectsOfType<SelectionLevelCell>();
		Assert.Equal(8, cells.Length);
		// Six cells per row, each row 1.8 lower, which matches Game.Cell.
		Assert.Equal(cells[0].transform.position.x, cells[6].transform.position.x);
		Assert.Equal(cells[0].transform.position.y - 1.8f, cells[6].transform.position.y, 3);
		Assert.Equal(cells[5].transform.position.y, cells[0].transform.position.y);

		// Progress 0, 1, 2 and 3 show as open and selected, locked, star and skip.
		Assert.Equal("1", cells[0].LevelCellText.text);
		Assert.True(cells[0].LevelCellText.gameObject.activeSelf);
		Assert.False(cells[0].LevelCellContent.gameObject.activeSelf);
		Assert.True(cells[0].GetComponent<Animator>().GetBool("ApplySelect"));
		Assert.Equal("SelectionLevelLock", cells[1].LevelCellContent.sprite.name);
		Assert.False(cells[1].LevelCellText.gameObject.activeSelf);
		Assert.Equal("SelectionLevelStar", cells[2].LevelCellContent.sprite.name);
		Assert.True(cells[2].LevelCellText.gameObject.activeSelf);
		Assert.Equal("SelectionLevelSkip", cells[3].LevelCellContent.sprite.name);
		Assert.False(cells[3].LevelCellText.gameObject.activeSelf);
	}

	[Fact]
	public void APressOnAnOpenCellStartsItsLevelAndALockedCellDoesNothing()
	{
		Game game = new Game();
		game.Run(Game.Intro, Game.Play, "wait 0.5", Game.Pack(0), "wait 0.5");
		// Cell 1 is locked in default progress, so the tap prints nothing.
		Assert.Equal("", game.Run(Game.Cell(1), "wait 0.1"));

		Assert.Contains("scene: 1", game.Run(Game.Cell(0), "wait 0.5"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(new[] { 1, 2, 3 }, Palette().Select(b => b.ActionID));
		Assert.Equal(new[] { "Main_Blue" }, Picker("Blue"));

		new Game().StartLevel(2, 0);
		// The pack-2 level offers more commands and all five picker layouts.
		Assert.Equal(new[] { 1, 2, 3, 5, 9, 10, 12, 13 }, Palette().Select(b => b.ActionID));
		Assert.Equal(new[] { "Main_Blue", "Proc1_Blue", "Proc2_Blue", "If_Blue", "For_Blue" }, Picker("Blue"));
	}

	public static ActionButton[] Palette()
	{
		// Returns the ActionPanel children in their transform order, which Tap indices follow.
		return GameObject.Find("ActionPanel").transform.Cast<Transform>().Select(t => t.GetComponent<ActionButton>()).ToArray();
	}

	public static string[] Picker(string colour)
	{
		// Only children that carry an ActionButton count, so the selection marker is left out.
		return Game.Get<Transform>(colour + "_AlgorithmPanel").Cast<Transform>()
			.Where(t => t.GetComponent<ActionButton>() != null).Select(t => t.name).ToArray();
	}

	[Fact]
	public void BackClosesTheGridThenThePackRowButNotWhileTheGridFills()
	{
		Game game = new Game();
		// Back pressed at once is ignored, and the grid stays open.
		game.Run(Game.Intro, Game.Play, "wait 0.5", Game.Pack(0), Game.Back, "wait 0.5");
		Assert.NotNull(GameObject.Find("SelectionLevelPanel(Clone)"));
		Assert.Equal(MainScreenInterface.InterfaceStates.OnePackOpenned, Menu.InterfaceState);
		Assert.Equal(new Vector2(0f, 0f), Menu.MovingScene2.anchoredPosition);

		// A second Back closes the grid and lowers Pack4 from -8 to 0.
		game.Run(Game.Back, "wait 0.5");
		Assert.Null(GameObject.Find("SelectionLevelPanel(Clone)"));
		Assert.Equal(0f, GameObject.Find("Pack4").transform.localPosition.y, 3);
		Assert.Equal(MainScreenInterface.InterfaceStates.OpenPack_Completed, Menu.InterfaceState);

		// Escape also goes back, sliding the second scene out to 2032.
		game.Run("key Escape", "wait 0.5");
		Assert.Equal(MainScreenInterface.InterfaceStates.OpenScene, Menu.InterfaceState);
		Assert.Equal(new Vector2(0f, 0f), Menu.MovingScene1.anchoredPosition);
		Assert.Equal(new Vector2(2032f, 0f), Menu.MovingScene2.anchoredPosition);
	}

	[Fact]
	public void ReturningFromALevelReopensThePackAndAddsThePanelsOnTheirTurns()
	{
		Game game = new Game();
		game.StartLevel(1, 0);

		string printed = game.Run("load 0", "wait 0.5");
		Assert.Contains("scene: 0", printed);
		// Returning skips the intro and reopens pack 1's grid with its three cells.
		Assert.DoesNotContain("MainScreenPanels", printed);
		Assert.False(Menu.AnimSplashLogo.activeSelf);
		Assert.NotNull(GameObject.Find("PlayButton"));
		Assert.Equal(3, Object.FindObjectsOfType<SelectionLevelCell>().Length);
		// Each later turn leaves for a level and returns. The rate panel shows on turn 2, the
		// Facebook panel on turn 5.
		for (int turn = 1; turn <= 6; turn++)
		{
			if (turn > 1)
				game.Run("load 1", "load 0");
			Assert.Equal(turn == 2, GameObject.Find("RatePanel(Clone)") != null);
			Assert.Equal(turn == 5, GameObject.Find("FaceBookPanel(Clone)") != null);
		}
		Assert.Equal(5, PlayerPrefs.GetInt("AddedPanelsTicket", 0));
	}

	[Fact]
	public void GetFullOpensTheStoreOnlyForAPressAndReleaseOnIt()
	{
		Game game = new Game();
		game.Run(Game.Intro, Game.Play, "wait 0.5");

		Assert.Contains("open url: https://play.google.com/store/apps/details?id=", game.Run("tap 22.2 5"));
		// The store opens only when press and release are both on the button.
		Assert.DoesNotContain("open url", game.Run("press 15 8", "release 22.2 5"));
	}

	[Fact]
	public void TheTiledTextureStepsThroughItsCellsAndStopsAtTheLastUnlessLooped()
	{
		Game game = new Game();
		AnimateTiledTexture light = Game.Get<AnimateTiledTexture>("Light");

		Assert.Contains("offset=(0.5, 0.5, 0)", Shown(game.Run("wait 0.2", "show"), "Canvas/Light"));
		Assert.Contains("offset=(0.75, 0, 0)", Shown(game.Run("wait 1", "show"), "Canvas/Light"));
		// ResetFrames starts again from the first cell.
		light.ResetFrames();
		Assert.Contains("offset=(0, 0.5, 0)", Shown(game.Run("show"), "Canvas/Light"));

		// With Loop set, the animation wraps instead of stopping on its last cell.
		light.Loop = true;
		Assert.Contains("offset=(0.5, 0.5, 0)", Shown(game.Run("wait 1", "show"), "Canvas/Light"));
	}
}
