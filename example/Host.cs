// The host's part, in place of the engine's scene and prefab files: it registers the prefabs under the
// paths that ResourcesCache loads, builds the menu (scene 0) and the level (scene 1) with every field
// the scripts read, and feeds typed input to the engine stand-in, one command a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public static void Start(string dataPath)
	{
		Engine.Reset();
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
		RegisterPrefabs();
		Engine.RegisterScene(0, BuildMenu);
		Engine.RegisterScene(1, BuildLevel);
		Engine.LoadScene(0);
	}

	// press, drag, release and tap X Y; key Escape; wait SECONDS; load N; show.
	public static void Run(TextReader input)
	{
		// Each line is one command whose first word picks the action. Up to two following numbers
		// are parsed as X and Y, and further words are ignored.
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// Missing or unreadable numbers stay 0, since TryParse writes 0 on failure. The
			// invariant culture makes "1.5" parse the same under any system locale. For example,
			// "tap 3.5 2" gives the point (3.5, 2, 0), and a bare "tap" gives (0, 0, 0).
			float[] numbers = new float[2];
			for (int i = 1; i < words.Length && i <= 2; i++)
				float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]);
			Vector3 point = new Vector3(numbers[0], numbers[1], 0f);
			switch (words[0])
			{
			// A press is one step with the button going down at the point. A drag is a step at the
			// point with no button change.
			case "press": Engine.Step(point, press: true); break;
			case "drag": Engine.Step(point); break;
			case "release": Engine.Step(point, release: true); break;
			// A tap is two separate steps, down and then up at the same point, so scripts see the
			// press and the release in different frames.
			case "tap":
				Engine.Step(point, press: true);
				Engine.Step(point, release: true);
				break;
			// Any argument is ignored, because "key" always sends Escape.
			case "key": Engine.Step(key: KeyCode.Escape); break;
			case "wait":
				// The steps are counted at 60 per second, with at least one. "wait 0.5" runs 30
				// steps, "wait 2" runs 120, and "wait" alone or "wait 0" still runs 1.
				for (int i = 0; i < Math.Max(1, (int)Math.Round(numbers[0] * 60)); i++)
					Engine.Step();
				break;
			case "load":
				// The scene number is truncated by the cast, so "load 1.9" loads scene 1. One
				// engine step follows the request.
				SceneManager.LoadSceneAsync((int)numbers[0]);
				Engine.Step();
				break;
			case "show":
				// The description is written after one step, so it shows the state that step
				// leaves.
				Engine.Step();
				Engine.Out.Write(Engine.Describe());
				break;
			default: Engine.Out.WriteLine("unknown command: " + line); break;
			}
		}
	}

	/// <summary>
	/// Builds an object with the given components, parented without keeping world position, so
	/// position is local to the parent. Any SpriteRenderer gets the sprite that Resources holds
	/// under the object's own name.
	/// </summary>
	private static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null)
			sprite.sprite = Resources.Load<Sprite>(name);
		return go;
	}

	private static void RegisterPrefabs()
	{
		// The two arrays are parallel: entry i of commands is the prefab path and entry i of types
		// is its ActionType. Both hold 14 entries and must keep the same order.
		string[] commands = { "MoveForward_Button", "TurnLeft_Button", "TurnRight_Button", "Sleep_Button", "Jump_Button", "PickUp_Button",
			"Use_Button", "CreateBlock_Button", "Algorithm_Main", "Algorithm_Proc1", "Algorithm_Proc2", "Algorithm_Proc3", "Algorithm_IF", "Algorithm_For" };
		ActionButton.ActionTypes[] types = { ActionButton.ActionTypes.MoveForward, ActionButton.ActionTypes.TurnLeft, ActionButton.ActionTypes.TurnRight,
			ActionButton.ActionTypes.Sleep, ActionButton.ActionTypes.Jump, ActionButton.ActionTypes.PickUp, ActionButton.ActionTypes.Use,
			ActionButton.ActionTypes.CreateBlock, ActionButton.ActionTypes.Algorithm_Main, ActionButton.ActionTypes.Algorithm_Proc1,
			ActionButton.ActionTypes.Algorithm_Proc2, ActionButton.ActionTypes.Algorithm_Proc3, ActionButton.ActionTypes.Algorithm_IF,
			ActionButton.ActionTypes.Algorithm_For };
		for (int i = 0; i < commands.Length; i++)
		{
			// Every command button gets the same component set and a 1.5 by 1.5 collider. Only its
			// ActionType differs.
			GameObject button = Make(commands[i], null, Vector3.zero, typeof(SpriteRenderer), typeof(ActionButton), typeof(BoxCollider2D),
				typeof(Animator), typeof(TransformOrder));
			button.GetComponent<ActionButton>().ActionType = types[i];
			button.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			// Animator events are attached by clip name, time and method name. These strings must
			// match the clip and method names the button's scripts use.
			button.GetComponent<Animator>().AddEvent("Deleted", 0.25f, "DeleteObject");
			button.GetComponent<Animator>().AddEvent("Clicked", 0.2f, "ClickedRelease");
			Engine.RegisterPrefab(commands[i], button);
		}
		Engine.RegisterPrefab("InsertHighLight", Make("InsertHighLight", null, Vector3.zero, typeof(SpriteRenderer), typeof(Animation), typeof(TransformOrder)));
		Engine.RegisterPrefab("ExecutingObject", Make("ExecutingObject", null, Vector3.zero, typeof(SpriteRenderer), typeof(Animation), typeof(TransformOrder)));
		Engine.RegisterPrefab("CicleFor", Make("CicleFor", null, Vector3.zero, typeof(SpriteRenderer), typeof(CicleFor), typeof(TransformOrder)));
		// The two IF heads share one layout and differ only in name and path.
		foreach (string head in new[] { "Start_If_A", "Start_If_B" })
		{
			GameObject start = Make(head, null, Vector3.zero, typeof(SpriteRenderer), typeof(StartIfButton), typeof(BoxCollider2D), typeof(TransformOrder));
			start.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			Engine.RegisterPrefab(head, start);
		}
		// The routine picker stands above the routine grid of its window.
		Engine.RegisterPrefab("FunctionsPanel", Make("FunctionsPanel", null, new Vector3(0f, 2f, 0f), typeof(RectTransform)));
		Engine.RegisterPrefab("AlgorithmLayoutPanel", Make("AlgorithmLayoutPanel", null, Vector3.zero, typeof(RectTransform)));
		Engine.RegisterPrefab("SelectionAlgorithm", Make("SelectionAlgorithm", null, Vector3.zero, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("AlgorithmBackground", Make("AlgorithmBackground", null, Vector3.zero, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("TutorialsHands/TutorialHand", Make("TutorialHand", null, new Vector3(0f, 0.6f, -1f), typeof(SpriteRenderer)));

		// The level grid: a panel in world units, its cells six to a row from its left edge.
		GameObject levelPanel = Make("SelectionLevelPanel", null, new Vector3(-1900f, -100f, -100f));
		levelPanel.transform.localScale = new Vector3(100f, 100f, 100f);
		Engine.RegisterPrefab("SelectionLevelPanel", levelPanel);
		GameObject cell = Make("LevelCellObject", null, Vector3.zero, typeof(SpriteRenderer), typeof(SelectionLevelCell), typeof(Animator), typeof(BoxCollider2D));
		cell.GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 1.6f);
		// The content sprite and the text are children of the cell, so each copy of the cell
		// prefab carries its own pair.
		cell.GetComponent<SelectionLevelCell>().LevelCellContent = Make("LevelCellContent", cell.transform, Vector3.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		cell.GetComponent<SelectionLevelCell>().LevelCellText = Make("LevelCellText", cell.transform, Vector3.zero, typeof(TextMesh)).GetComponent<TextMesh>();
		Engine.RegisterPrefab("LevelCellObject", cell);
		Engine.RegisterPrefab("PackStartsCompleted", Make("PackStartsCompleted", null, Vector3.zero, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("Panels/RatePanel", Make("RatePanel", null, Vector3.zero, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("Panels/FaceBookPanel", Make("FaceBookPanel", null, Vector3.zero, typeof(SpriteRenderer)));
		Engine.RegisterPrefab("TutorialsHands/ChangeLanguageHere", Make("ChangeLanguageHere", null, new Vector3(600f, 300f, -10f), typeof(SpriteRenderer)));
	}

	/// <summary>
	/// A scale of 0.01 makes one canvas unit a hundredth of a world unit. A child at local x 800
	/// therefore lies 8 world units from the canvas position.
	/// </summary>
	private static Transform Canvas(Vector3 position)
	{
		GameObject canvas = Make("Canvas", null, position, typeof(RectTransform));
		canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		return canvas.transform;
	}

	// Scaled to world units inside the canvas.
	private static GameObject WorldUnits(GameObject go)
	{
		// A scale of 100 inside a 0.01 canvas gives the object's children a net scale of 1, so
		// their positions and collider sizes read in world units.
		go.transform.localScale = new Vector3(100f, 100f, 100f);
		return go;
	}

	/// <summary>
	/// The menu. The canvas spans the screen from (0, 0) to (17.8, 10); canvas units are 0.01 world
	/// units. The title (MovingScene1) slides out to the left, the pack row (MovingScene2) in from the
	/// right.
	/// </summary>
	public static void BuildMenu()
	{
		Camera camera = Make("Main Camera", null, new Vector3(0f, 0f, -10f), typeof(Camera)).GetComponent<Camera>();
		// The centre of the 17.8 by 10 screen. With the camera at x 0, this places the screen's
		// lower left at the world origin.
		Transform canvas = Canvas(new Vector3(8.9f, 5f, 0f));
		MainScreenInterface menu = Make("MainScreenInterface", null, Vector3.zero, typeof(AudioSource), typeof(MainScreenInterface)).GetComponent<MainScreenInterface>();
		menu.InterfaceCamera = camera;

		// The title is at the canvas centre and scaled to world units. The HintButton at (-7, -4)
		// therefore sits at world (1.9, 1).
		RectTransform title = (RectTransform)WorldUnits(Make("MovingScene1", canvas, Vector3.zero, typeof(RectTransform))).transform;
		menu.MovingScene1 = title;
		menu.HintButton = Make("HintButton", title, new Vector3(-7f, -4f, -1f), typeof(SpriteRenderer));
		menu.OptionsButton = Make("OptionsButton", title, new Vector3(-5f, -4f, -1f), typeof(SpriteRenderer));
		menu.GooglePlusButton = Make("GooglePlusButton", title, new Vector3(5f, -4f, -1f), typeof(SpriteRenderer), typeof(GPSButton));
		menu.ExitButton = Make("ExitButton", title, new Vector3(7f, -4f, -1f), typeof(SpriteRenderer));
		menu.PlayButton = Make("PlayButton", title, new Vector3(0f, -1f, -1f), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(InterfaceButton));
		menu.PlayButton.GetComponent<BoxCollider2D>().size = new Vector2(3f, 1.5f);
		menu.PlayButton.GetComponent<InterfaceButton>().InterfaceController = menu;
		// All five start hidden. The intro's last event, EnableAllButtons, follows them.
		foreach (GameObject button in new[] { menu.HintButton, menu.OptionsButton, menu.GooglePlusButton, menu.ExitButton, menu.PlayButton })
			button.SetActive(false);

		// The intro, in the order of its clips: the splash ends, the panels close, the light comes
		// on, the main text drops, the buttons appear.
		menu.AnimSplashLogo = Make("AnimSplashLogo", canvas, new Vector3(0f, 0f, -300f), typeof(SpriteRenderer), typeof(Animator), typeof(MainSceneAnimationEvents));
		menu.AnimSplashLogo.GetComponent<Animator>().AddEvent("", 2f, "SplashLogoAnimCompleted");
		menu.TopAnimPanel = Make("TopAnimPanel", canvas, new Vector3(0f, 250f, -200f), typeof(SpriteRenderer), typeof(Animator), typeof(MainSceneAnimationEvents));
		menu.TopAnimPanel.GetComponent<Animator>().AddEvent("ClosePanel", 0.5f, "EnableLightSound");
		menu.TopAnimPanel.GetComponent<Animator>().AddEvent("ClosePanel", 1f, "DropdownMainText");
		menu.BottomAnimPanel = Make("BottomAnimPanel", canvas, new Vector3(0f, -250f, -200f), typeof(SpriteRenderer), typeof(Animator));
		menu.AnimMainText = Make("AnimMainText", title, new Vector3(0f, 2.5f, -1f), typeof(SpriteRenderer), typeof(Animator), typeof(MainSceneAnimationEvents));
		menu.AnimMainText.GetComponent<Animator>().AddEvent("DropDownText", 1f, "EnableAllButtons");
		// Only these three carry MainSceneAnimationEvents; BottomAnimPanel has none. An object
		// added here needs that component, or GetComponent yields null.
		foreach (GameObject intro in new[] { menu.AnimSplashLogo, menu.TopAnimPanel, menu.AnimMainText })
			intro.GetComponent<MainSceneAnimationEvents>().AnimationController = menu;

		// At canvas (-800, 450) the Back button sits at world (0.9, 9.5), the top left of the
		// screen. Its collider size of 1.2 by 0.8 is in world units.
		GameObject back = WorldUnits(Make("BackButton", canvas, new Vector3(-800f, 450f, -10f), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(InterfaceButton)));
		back.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
		back.GetComponent<InterfaceButton>().InterfaceController = menu;
		menu.PackMainText = Make("PackMainText", canvas, new Vector3(0f, 420f, -10f), typeof(TextMesh), typeof(LocText));
		menu.PackMainText.SetActive(false);
		menu.FreeVersionPlayButton = WorldUnits(Make("FreeVersionPlayButton", canvas, new Vector3(700f, -420f, -10f), typeof(SpriteRenderer)));
		AnimateTiledTexture light = WorldUnits(Make("Light", canvas, new Vector3(0f, 300f, 10f), typeof(MeshRenderer), typeof(AnimateTiledTexture))).GetComponent<AnimateTiledTexture>();
		light.rowCount = 2;
		light.totalCells = 8;

		// The pack row: its collider (layer 11) catches swipes; the packs stand in front of it.
		GameObject packScene = Make("MovingScene2", canvas, new Vector3(2032f, 0f, 0f), typeof(RectTransform), typeof(BoxCollider2D), typeof(PackMover));
		// Layer 11 marks the row's own collider as the swipe surface.
		packScene.layer = 11;
		RectTransform packRect = (RectTransform)packScene.transform;
		// Left at canvas scale, the row spans 1780 by 1000 canvas units, the full 17.8 by 10
		// screen. At x 2032 it begins 20.32 world units right of the canvas centre, off screen.
		packRect.sizeDelta = new Vector2(1780f, 1000f);
		menu.MovingScene2 = packRect;
		// Scaled to world units, so the packs below are spaced 3.2 world units apart.
		RectTransform content = (RectTransform)WorldUnits(Make("PackContent", packRect, new Vector3(0f, 1f, 330f), typeof(RectTransform))).transform;
		menu.PackContent = content;
		PackMover mover = packScene.GetComponent<PackMover>();
		mover.PackContent = content;
		mover.InterfaceController = menu;
		// Six entries: i from 0 to 4 are Pack0 to Pack4 with PackIndex equal to i. i = 5 is
		// GetFull with PackIndex -1, no label and a GetFullVersion component.
		for (int i = 0; i <= 5; i++)
		{
			GameObject pack = Make(i < 5 ? "Pack" + i : "GetFull", content, new Vector3(3.2f * i, 0f, -5f), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PackSelect));
			pack.tag = "MainScreenPack";
			pack.GetComponent<BoxCollider2D>().size = new Vector2(3f, 4f);
			PackSelect select = pack.GetComponent<PackSelect>();
			select.InterfaceController = menu;
			select.MoverParent = mover;
			select.PackIndex = i < 5 ? i : -1;
			if (i < 5)
			{
				select.PackLabel = Make("PackLabel", pack.transform, new Vector3(0f, -1.5f, -0.1f), typeof(TextMesh), typeof(LocText), typeof(MultilineText));
				select.PackLabel.GetComponent<LocText>().LangGroup = "Packs";
				// The label's key is the pack name, so Pack2 looks up "Packs/Pack2" in the
				// localisation table.
				select.PackLabel.GetComponent<LocText>().LangID = pack.name;
			}
			else
				pack.AddComponent<GetFullVersion>().InterfaceController = menu;
		}
	}

	/// <summary>
	/// The level: GameFlow with its camera and command palette, and one robot of each colour with its
	/// control window, hidden at x 600 of a canvas at the origin.
	/// </summary>
	public static void BuildLevel()
	{
		// GameFlow walks ControlWindows and each window's CoddyControl to size the routines. The
		// array must be filled and every robot linked.
		GameFlow flow = Make("GameFlow", null, Vector3.zero, typeof(AudioSource), typeof(GameFlow)).GetComponent<GameFlow>();
		flow.InterfaceCamera = Make("Main Camera", null, new Vector3(0f, 0f, -10f), typeof(Camera)).GetComponent<Camera>();
		flow.ActionPanel = Make("ActionPanel", null, new Vector3(-9f, -9f, 0f));
		Transform canvas = Canvas(Vector3.zero);
		// The order Blue, Red, Green sets the window order in ControlWindows. GameFlow opens the
		// first window whose robot has a main routine.
		Coddy.CoddyTypes[] colours = { Coddy.CoddyTypes.Blue, Coddy.CoddyTypes.Red, Coddy.CoddyTypes.Green };
		flow.ControlWindows = new ControlWindow[colours.Length];
		for (int i = 0; i < colours.Length; i++)
		{
			// Robots stand 4 world units apart at x -4, 0 and 4, y 6.
			Coddy robot = Make(colours[i] + "Coddy", null, new Vector3(-4f + 4f * i, 6f, 0f), typeof(SpriteRenderer), typeof(Coddy)).GetComponent<Coddy>();
			robot.CoddyType = colours[i];
			// The collider covers the routine grid, four cells wide and four rows down.
			GameObject window = WorldUnits(Make(colours[i] + "Window", canvas, new Vector3(600f, 0f, 0f), typeof(RectTransform), typeof(BoxCollider2D), typeof(ControlWindow)));
			window.GetComponent<BoxCollider2D>().offset = new Vector2(2.54f, -3.35f);
			window.GetComponent<BoxCollider2D>().size = new Vector2(6.3f, 6.5f);
			window.GetComponent<ControlWindow>().CoddyControl = robot;
			flow.ControlWindows[i] = window.GetComponent<ControlWindow>();
		}
	}
}
