/*
 * These tests drive one level scene at a time through Game, which starts the example host and
 * plays typed commands. They press and drag on computed screen points, then check the scene
 * through the static properties and helpers of this class. Those helpers find objects by name on
 * each call, so after a test builds a second Game they see the newly loaded scene. Routine
 * contents are read from Coddy lists, in which -1 marks an empty slot. Layout positions are
 * compared against SlotPosition, the local-space twin of Slot.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Each access looks the window up again, so a Game started later in the same test is seen
	/// without refreshing anything.
	/// </summary>
	private static ControlWindow Window { get { return Game.Get<ControlWindow>("Blue_ControlWindow"); } }
	private static Coddy Blue { get { return Game.Get<Coddy>("BlueCoddy"); } }

	// The places of the level scene, as the example builds it.
	private static string Palette(string command, int index) { return Game.At(command, -9 + 1.6 * index, -8.12); }
	/// <summary>
	/// Four slots per row, rows 1.635 apart: index 5 gives x = -3.669 + 1.539 = -2.13 and y =
	/// -0.894 - 1.635 = -2.529, the point tapped in IfEditingKeepsEachBranchToItself.
	/// </summary>
	private static string Slot(string command, int index) { return Game.At(command, -3.669 + 1.539 * (index % 4), -0.894 - 1.635 * (index / 4)); }
	/// <summary>
	/// The tests show the picker order Main, Proc1, Proc2, If, For, so Picker(3) at x = -0.096
	/// switches to the If layout.
	/// </summary>
	private static string Picker(int index) { return Game.At("tap", -4.713 + 1.539 * index, 1.07); }

	/// <summary>
	/// The 0.3 s wait lets the new block settle before the next command.
	/// </summary>
	private static string Tap(int paletteIndex) { return Palette("tap", paletteIndex) + "\nwait 0.3"; }

	private static string[] Drag(int paletteIndex, double x, double y)
	{
		// Press, hold 0.6 s to lift the block, drag to the target, release there, then wait 0.5 s
		// for the drop to finish.
		return new[] { Palette("press", paletteIndex), "wait 0.6", Game.At("drag", x, y), Game.At("drag", x, y), Game.At("release", x, y), "wait 0.5" };
	}

	/// <summary>
	/// Slot and this method share row and column steps but differ in x, because one yields tap
	/// coordinates and the other the local position a block takes inside the layout.
	/// </summary>
	private static Vector3 SlotPosition(int index) { return new Vector3(0.231f + 1.539f * (index % 4), -0.894f - 1.635f * (index / 4), -0.31f); }

	private static Transform Block(string name) { return GameObject.Find(name).transform; }

	private static void AssertList(int[] expected, System.Collections.Generic.List<int> actual)
	{
		// Pads expected with -1 up to the list's length: {1, 2} against eight entries becomes {1,
		// 2, -1, -1, -1, -1, -1, -1}. Enumerable.Repeat throws when actual is shorter than
		// expected.
		Assert.Equal(expected.Concat(Enumerable.Repeat(-1, actual.Count - expected.Length)), actual);
	}

	[Fact]
	public void TheWindowSlidesInWithThePickerOfTheLevelAndDrawsMain()
	{
		Game game = new Game();
		game.OpenLevel(2, 0);
		// OpenLevel returns mid-slide, so x lies strictly between the open -390 and the hidden
		// 600.
		Assert.Equal(ControlWindow.WindowStates.IsOpenning, Window.WindowState);
		Assert.InRange(Window.GetComponent<RectTransform>().anchoredPosition.x, -389f, 599f);

		game.Run("wait 0.5");
		Assert.Equal(ControlWindow.WindowStates.Active, Window.WindowState);
		Assert.Equal(-390f, Window.GetComponent<RectTransform>().anchoredPosition.x);
		Transform picker = Window.transform.FindChild("Blue_AlgorithmPanel");
		Assert.Equal(-1.513f, picker.GetComponent<RectTransform>().anchoredPosition.x, 3);
		Assert.Equal(1.539f * 4, picker.FindChild("For_Blue").localPosition.x - picker.FindChild("Main_Blue").localPosition.x, 3);
		// The selection marker starts on Main, 0.004 to its right.
		Assert.Equal(picker.FindChild("Main_Blue").localPosition.x + 0.004f, picker.FindChild("SelectionAlgorithm(Clone)").localPosition.x, 3);
		Transform[] cells = Window.transform.FindChild("Blue_CurrentAlgorithmLayout").Cast<Transform>().Where(t => t.name == "AlgorithmBackground(Clone)").ToArray();
		Assert.Equal(8, cells.Length);
		// Cell 7 is at row 1, column 3: (0.231 + 4.617, -0.894 - 1.635) = (4.848, -2.529).
		Assert.Equal(SlotPosition(7).x, cells[7].localPosition.x, 3);
		Assert.Equal(SlotPosition(7).y, cells[7].localPosition.y, 3);
		AssertList(new int[0], Blue.MainAlgorithm);
		// An empty main routine still holds eight entries, all -1.
		Assert.Equal(8, Blue.MainAlgorithm.Count);

		new Game().StartLevel(0, 0);
		// The pack-0 level places its picker panel at 0, not at -1.513.
		Assert.Equal(0f, Game.Get<RectTransform>("Blue_AlgorithmPanel").anchoredPosition.x);
	}

	[Fact]
	public void TheCommandButtonsSlideIntoThePaletteBeforeTheyTakeClicks()
	{
		Game game = new Game();
		game.OpenLevel(2, 0);
		ActionButton[] palette = MenuTests.Palette();
		Assert.All(palette, b => Assert.Equal(ActionButton.ActionStates.Created, b.ActionState));
		// Right after OpenLevel the buttons are still rising towards their final 0.88.
		Assert.All(palette, b => Assert.True(b.transform.localPosition.y < 0.88f));

		game.Run("wait 0.5");
		Assert.All(palette, b => Assert.Equal(ActionButton.ActionStates.Normal, b.ActionState));
		Assert.All(palette, b => Assert.Equal(0.88f, b.transform.localPosition.y, 4));
		Assert.Equal(new[] { 1.6f, 0.88f }, new[] { palette[1].transform.localPosition.x, palette[1].transform.localPosition.y });
	}

	[Fact]
	public void ATapAddsTheCommandToTheFirstEmptySlotUntilTheRoutineIsFull()
	{
		Game game = new Game();
		game.OpenLevel(2, 0);
		// This tap lands 0.05 s in, while the window is opening. The button is already Normal, but
		// no block appears.
		game.Run("wait 0.05", Palette("tap", 0));
		Assert.Equal(ActionButton.ActionStates.Normal, MenuTests.Palette()[0].ActionState);
		Assert.Equal(ControlWindow.WindowStates.IsOpenning, Window.WindowState);
		Assert.Null(GameObject.Find("Algo_0"));
		game.Run("wait 0.5");

		string printed = game.Run(Tap(0), Tap(1));
		// Palette buttons 0 and 1 store their ActionIDs 1 and 2.
		AssertList(new[] { 1, 2 }, Blue.MainAlgorithm);
		Assert.Equal(SlotPosition(0), Block("Algo_0").localPosition);
		Assert.Equal(SlotPosition(1), Block("Algo_1").localPosition);
		Assert.Equal(ActionButton.ActionTypes.TurnLeft, Block("Algo_1").GetComponent<ActionButton>().ActionType);
		Assert.Contains("sound: AddMethod", printed);

		game = new Game();
		game.StartLevel(0, 0);
		// The pack-0 routine has four slots, so the fifth tap is dropped, and the exact Equal
		// proves the list has no fifth entry.
		game.Run(Tap(0), Tap(0), Tap(0), Tap(0), Tap(1));
		Assert.Equal(new[] { 1, 1, 1, 1 }, Blue.MainAlgorithm);
		Assert.Null(GameObject.Find("Algo_4"));
	}

	[Fact]
	public void ADraggedCommandIsAppendedDiscardedOrInsertedWhereItIsDropped()
	{
		Game game = new Game();
		game.StartLevel(2, 0);
		game.Run(Tap(0), Tap(1), Tap(2));

		game.Run(Palette("press", 0), "wait 0.6", "drag -2 -4");
		// The lifted copy is named ToAlgo and follows the pointer at z 1.5.
		Assert.Equal(new Vector3(-2f, -4f, 1.5f), Block("ToAlgo").position);
		game.Run("release -2 -4", "wait 0.5");
		// A drop at (-2, -4) lies below both slot rows and appends the block.
		AssertList(new[] { 1, 2, 3, 1 }, Blue.MainAlgorithm);

		// Dropping far outside the layout discards the block and its ToAlgo.
		game.Run(Drag(3, 8, 8));
		AssertList(new[] { 1, 2, 3, 1 }, Blue.MainAlgorithm);
		Assert.Null(GameObject.Find("ToAlgo"));

		// Hovering between slots 1 and 2 shows an insert highlight, and the release inserts the
		// block there.
		game.Run(Palette("press", 1), "wait 0.6", Slot("drag", 1), "drag -1.8 -0.894");
		Assert.NotNull(GameObject.Find("InsertHighLight(Clone)"));
		game.Run("release -1.8 -0.894", "wait 1");
		AssertList(new[] { 1, 2, 2, 3, 1 }, Blue.MainAlgorithm);

		// x = -4 is left of slot 0 at -3.669, so the block goes to the front.
		game.Run(Drag(2, -4, -0.894));
		game.Run("wait 1");
		AssertList(new[] { 3, 1, 2, 2, 3, 1 }, Blue.MainAlgorithm);
		Assert.Equal(8, Blue.MainAlgorithm.Count);
		for (int i = 0; i < 6; i++)
		{
			// After the insert every block is renamed to its new index and slid to that slot.
			Assert.Equal(i, Block("Algo_" + i).GetComponent<ActionButton>().IndexInAlgorithm);
			Assert.Equal(SlotPosition(i).x, Block("Algo_" + i).localPosition.x, 2);
		}
		Assert.Equal(ActionButton.ActionTypes.TurnRight, Block("Algo_0").GetComponent<ActionButton>().ActionType);
	}

	[Fact]
	public void ATappedBlockGoesAndTheLaterBlocksMoveBack()
	{
		Game game = new Game();
		game.StartLevel(2, 0);
		game.Run(Tap(0), Tap(1), Tap(2));

		// Removing slot 0 shifts the later blocks back by one and renames them; the freed last
		// name no longer exists.
		game.Run(Slot("tap", 0), "wait 1");
		AssertList(new[] { 2, 3 }, Blue.MainAlgorithm);
		Assert.Equal(ActionButton.ActionTypes.TurnLeft, Block("Algo_0").GetComponent<ActionButton>().ActionType);
		Assert.Equal(SlotPosition(1).x, Block("Algo_1").localPosition.x, 2);
		Assert.Null(GameObject.Find("Algo_2"));
	}

	[Fact]
	public void ALongPressLiftsABlockOutOfTheRoutineToBeDroppedAgain()
	{
		Game game = new Game();
		game.StartLevel(2, 0);
		game.Run(Tap(0), Tap(1));

		// Lifting takes the block out of the list at once, before it is dropped.
		game.Run(Slot("press", 0), "wait 0.6", "drag -2 -4", "wait 0.5");
		AssertList(new[] { 2 }, Blue.MainAlgorithm);
		Assert.Equal(ActionButton.ActionTypes.MoveForward, Block("ToAlgo").GetComponent<ActionButton>().ActionType);
		Assert.Equal(ActionButton.ActionTypes.TurnLeft, Block("Algo_0").GetComponent<ActionButton>().ActionType);

		game.Run("release -2 -4", "wait 0.5");
		AssertList(new[] { 2, 1 }, Blue.MainAlgorithm);
		Assert.Null(GameObject.Find("ToAlgo"));
	}

	[Fact]
	public void ThePickerSwitchesToProcedureLoopAndIfLayouts()
	{
		Game game = new Game();
		game.StartLevel(2, 0);

		game.Run(Picker(1), "wait 0.3", Tap(0));
		Assert.Equal(ActionButton.ActionTypes.Algorithm_Proc1, Window.SelectedActionLayout);
		Assert.Equal(Game.Get<Transform>("Proc1_Blue").localPosition.x + 0.004f, Window.SelectionAlgorithm.transform.localPosition.x, 3);
		AssertList(new[] { 1 }, Blue.Proc1Algorithm);
		AssertList(new int[0], Blue.MainAlgorithm);

		// The For list keeps its first entry, here 93, so the tapped command lands at index 1 and
		// is drawn at SlotPosition(1). The loop badge shows sprite "3".
		game.Run(Picker(4), "wait 0.3", Tap(1));
		Assert.Equal("3", Game.Get<SpriteRenderer>("CicleFor(Clone)").sprite.name);
		Assert.Equal(new[] { 93, 2, -1, -1 }, Blue.ForAlgorithm);
		Assert.Equal(SlotPosition(1), Block("Algo_1").localPosition);

		game.Run(Picker(3), "wait 0.3");
		// The If layout puts branch A on row 0 and branch B on row 1.
		Assert.Equal(SlotPosition(0).y, Block("Start-A").localPosition.y, 3);
		Assert.Equal(SlotPosition(4).y, Block("Start-B").localPosition.y, 3);
		Assert.Equal(8, Window.transform.FindChild("Blue_CurrentAlgorithmLayout").Cast<Transform>().Count(t => t.name == "AlgorithmBackground(Clone)"));
	}

	[Fact]
	public void IfEditingKeepsEachBranchToItself()
	{
		Game game = new Game();
		game.StartLevel(2, 0);
		// Three taps fill branch A behind its fixed first entry 101, and the next tap spills into
		// branch B.
		game.Run(Picker(3), "wait 0.3", Tap(0), Tap(1), Tap(2));
		Assert.Equal(new[] { 101, 1, 2, 3 }, Blue.IF_A_Algorithm);
		game.Run(Tap(0));
		Assert.Equal(new[] { 102, 1, -1, -1 }, Blue.IF_B_Algorithm);
		Assert.Equal(SlotPosition(5), Block("Algo_If_B_1").localPosition);

		// A drop on row 1 near slot 4 appends to branch B, not to A.
		game.Run(Palette("press", 1), "wait 0.6", "drag -3.547 -2.529", "release -3.547 -2.529", "wait 0.5");
		Assert.Equal(new[] { 102, 1, 2, -1 }, Blue.IF_B_Algorithm);

		// (-2.13, -2.529) is Slot(5), the first block of branch B, so only B shrinks.
		game.Run(Game.At("tap", -2.13, -2.529), "wait 1");
		Assert.Equal(new[] { 102, 2, -1, -1 }, Blue.IF_B_Algorithm);
		Assert.Equal(new[] { 101, 1, 2, 3 }, Blue.IF_A_Algorithm);
		Vector3 blockB = Block("Algo_If_B_1").localPosition;
		Assert.Equal(SlotPosition(5).x, blockB.x, 2);

		// Inserting at A's index 1 pushes A's last command out of the full branch, while B and its
		// block stay put.
		game.Run(Drag(2, -2.5, -0.894));
		game.Run("wait 1");
		Assert.Equal(new[] { 101, 3, 1, 2 }, Blue.IF_A_Algorithm);
		Assert.Equal(SlotPosition(3).x, Block("Algo_If_A_3").localPosition.x, 2);
		Assert.Equal(new[] { 102, 2, -1, -1 }, Blue.IF_B_Algorithm);
		Assert.Equal(blockB, Block("Algo_If_B_1").localPosition);
	}

	[Fact]
	public void TheRunnerMarksAnErrorAndMovesTheExecutingHighlight()
	{
		Game game = new Game();
		game.StartLevel(2, 0);
		game.Run(Tap(0), Tap(1));
		Color red = new Color32(255, 0, 0, 176);

		Window.ErrorInLayout = ActionButton.ActionTypes.Algorithm_Main;
		Window.ErrorInAlgo = 1;
		// CheckErrorInLayout colours the block named by ErrorInLayout and ErrorInAlgo red.
		Window.CheckErrorInLayout();
		Assert.Equal(red, Game.Get<SpriteRenderer>("Algo_1").color);
		// The mark survives a redraw of the layout.
		Window.ChangeAlgorithmLayout();
		game.Run("wait 0");
		Assert.Equal(red, Game.Get<SpriteRenderer>("Algo_1").color);
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Algo_0").color);
		Window.ResetErrorColor();
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Algo_1").color);
		// ResetErrorColor also clears the error index to -1.
		Assert.Equal(-1, Window.ErrorInAlgo);

		Window.CurrentHighLightList.Add(new ControlWindow.CurrentHighLightListType(ActionButton.ActionTypes.Algorithm_Main, "Algo_1"));
		// HighLightReposition parents the executing marker under the block named in
		// CurrentHighLightList.
		Window.HighLightReposition();
		Assert.Equal("Algo_1", Game.Get<Transform>("ExecutingObject(Clone)").parent.name);
		Window.CurrentHighLightList.Clear();
		Window.HighLightReposition();
		// The marker is gone only after a frame has run.
		game.Run("wait 0");
		Assert.Null(GameObject.Find("ExecutingObject(Clone)"));

		game.Run(Picker(3), "wait 0.3", Tap(0), Tap(0), Tap(0), Tap(0));
		Window.ErrorInLayout = ActionButton.ActionTypes.Algorithm_IF;
		// ErrorInIfB picks branch B, so only Algo_If_B_1 turns red.
		Window.ErrorInIfB = true;
		Window.ErrorInAlgo = 1;
		Window.CheckErrorInLayout();
		Assert.Equal(red, Game.Get<SpriteRenderer>("Algo_If_B_1").color);
		Assert.Equal(Color.white, Game.Get<SpriteRenderer>("Algo_If_A_1").color);
	}

	[Fact]
	public void TheRunnerHidesRestartsAndPausesTheWindowAndItsButtons()
	{
		Game game = new Game();
		game.StartLevel(2, 0);
		GameFlow flow = Game.Get<GameFlow>("GameFlow");

		// Taps while paused or while the level restarts add nothing.
		flow.IsPaused = true;
		game.Run(Tap(0));
		flow.IsPaused = false;
		flow.LevelIsRestarting = true;
		game.Run(Tap(0));
		flow.LevelIsRestarting = false;
		AssertList(new int[0], Blue.MainAlgorithm);

		ActionButton jump = MenuTests.Palette()[3];
		jump.StartRecreate();
		game.Run("wait 0.3");
		Assert.True(jump.transform.localPosition.y < 0f);
		game.Run("wait 0.5");
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(jump == null);

		Window.WindowState = ControlWindow.WindowStates.IsHiding;
		game.Run("wait 0.5");
		Assert.Equal(ControlWindow.WindowStates.Hidden, Window.WindowState);
		// IsHiding slides the window out to x 600 and ends Hidden.
		Assert.Equal(600f, Window.GetComponent<RectTransform>().anchoredPosition.x);

		Window.WindowState = ControlWindow.WindowStates.IsRestarting;
		game.Run("wait 0.5");
		Assert.Null(GameObject.Find("Blue_ControlWindow"));
	}

	[Fact]
	public void TheTutorialHandPointsAtEachStepInTurnAndGoesWhenAllArePlaced()
	{
		Game game = new Game();
		game.StartLevel(0, 0);
		// Reads the ActionID of the palette button that the hand is parented to.
		Func<int> HandOver = () => Game.Get<Transform>("TutorialHand(Clone)").parent.GetComponent<ActionButton>().ActionID;

		Assert.Equal(1, HandOver());
		// A wrong command leaves the hand on 1. Removing it and placing 1 moves the hand to 2.
		game.Run(Tap(2));
		Assert.Equal(1, HandOver());
		game.Run(Slot("tap", 0), "wait 1", Tap(0));
		Assert.Equal(2, HandOver());
		game.Run(Tap(1), Tap(0));
		game.Run("wait 0");
		Assert.Null(GameObject.Find("TutorialHand(Clone)"));

		// Removing a placed block brings the hand back.
		game.Run(Slot("tap", 2), "wait 1");
		Assert.Equal(1, HandOver());

		game = new Game();
		game.StartLevel(1, 0);
		// The pack-1 level uses the red window and shows no hand.
		Assert.Equal(ControlWindow.WindowStates.Active, Game.Get<ControlWindow>("Red_ControlWindow").WindowState);
		Assert.Null(GameObject.Find("TutorialHand(Clone)"));
	}
}
