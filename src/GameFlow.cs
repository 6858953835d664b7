using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts the level scene from the level that ResourcesCache.LoadLevel read: sizes each robot's
/// routines, fills the command palette and opens the window of the first robot with a main routine.
/// Holds the state that the command buttons and the control windows share.
/// </summary>
public class GameFlow : MonoBehaviour
{
	public bool IsPaused;
	public bool LevelIsRestarting;
	public Camera InterfaceCamera;
	public bool InterfaceButtonClick;
	public GameObject SelectedMethod;
	public ControlWindow ActiveControlWindow;
	public GameObject InsertToAlgorithmHighLight;
	public float TimeToCreateMethodDuplicate = 0.5f;
	public GameObject ActionPanel;
	public GameObject Start_IF_A;
	public GameObject Start_IF_B;
	public Vector3 IfAddPosition;
	public float Y_IF_Layout;
	public LevelData CurrentLevel;
	public ControlWindow[] ControlWindows;
	private GameObject TutorialHand;

	private const float ActionButtonSpacing = 1.6f;

	/// <summary>
	/// Runs before any window's Start, which builds its routine picker from CurrentLevel.
	/// </summary>
	void Awake()
	{
		CurrentLevel = ResourcesCache.LoadedLevel;

		foreach (ControlWindow Window in ControlWindows)
		{
			Coddy Robot = Window.CoddyControl;
			int[] Sizes = RoutineSizes(Robot.CoddyType);
			Robot.MainAlgorithm = EmptyRoutine(Sizes[0], -1);
			Robot.Proc1Algorithm = EmptyRoutine(Sizes[1], -1);
			Robot.Proc2Algorithm = EmptyRoutine(Sizes[2], -1);
			Robot.Proc3Algorithm = EmptyRoutine(Sizes[3], -1);
			// The loop's head is its count, 91 to 95; the IF heads are 101 and 102.
			Robot.ForAlgorithm = EmptyRoutine(Sizes[4], 90 + Sizes[7]);
			Robot.IF_A_Algorithm = EmptyRoutine(Sizes[5], 101);
			Robot.IF_B_Algorithm = EmptyRoutine(Sizes[6], 102);

			if (ActiveControlWindow == null && Sizes[0] > 0)
			{
				ActiveControlWindow = Window;
				Window.WindowState = ControlWindow.WindowStates.IsOpenning;
			}
		}

		CreateActionButtons();
	}

	/// <summary>
	/// Main, Proc1, Proc2, Proc3, FOR, IF A, IF B and the FOR count of the robot of that colour.
	/// </summary>
	private int[] RoutineSizes(Coddy.CoddyTypes CoddyType)
	{
		switch (CoddyType)
		{
		case Coddy.CoddyTypes.Red:
			return new int[] {CurrentLevel.RedCoddy_Main, CurrentLevel.RedCoddy_Proc1, CurrentLevel.RedCoddy_Proc2, CurrentLevel.RedCoddy_Proc3,
				CurrentLevel.RedCoddy_FOR, CurrentLevel.RedCoddy_IF_A, CurrentLevel.RedCoddy_IF_B, CurrentLevel.RedCoddy_FOR_Count};
		case Coddy.CoddyTypes.Green:
			return new int[] {CurrentLevel.GreenCoddy_Main, CurrentLevel.GreenCoddy_Proc1, CurrentLevel.GreenCoddy_Proc2, CurrentLevel.GreenCoddy_Proc3,
				CurrentLevel.GreenCoddy_FOR, CurrentLevel.GreenCoddy_IF_A, CurrentLevel.GreenCoddy_IF_B, CurrentLevel.GreenCoddy_FOR_Count};
		default:
			return new int[] {CurrentLevel.BlueCoddy_Main, CurrentLevel.BlueCoddy_Proc1, CurrentLevel.BlueCoddy_Proc2, CurrentLevel.BlueCoddy_Proc3,
				CurrentLevel.BlueCoddy_FOR, CurrentLevel.BlueCoddy_IF_A, CurrentLevel.BlueCoddy_IF_B, CurrentLevel.BlueCoddy_FOR_Count};
		}
	}

	/// <summary>
	/// Size empty slots (-1), the first holding Head.
	/// </summary>
	private List<int> EmptyRoutine(int Size, int Head)
	{
		List<int> Routine = new List<int>();
		for (int i = 0; i < Size; i++)
			Routine.Add(-1);
		if (Size > 0)
			Routine[0] = Head;
		return Routine;
	}

	/// <summary>
	/// One button a command of the level, left to right in ActionPanel; each slides up in its
	/// Created state before it takes clicks.
	/// </summary>
	private void CreateActionButtons()
	{
		// Indexed by action ID, as ControlWindow.GetActualActionID numbers the types.
		GameObject[] Buttons = {null, ResourcesCache.MoveForward_Button, ResourcesCache.TurnLeft_Button, ResourcesCache.TurnRight_Button,
			ResourcesCache.Sleep_Button, ResourcesCache.Jump_Button, ResourcesCache.PickUp_Button, ResourcesCache.Use_Button,
			ResourcesCache.CreateBlock_Button, ResourcesCache.Algorithm_Proc1, ResourcesCache.Algorithm_Proc2, ResourcesCache.Algorithm_Proc3,
			ResourcesCache.Algorithm_For, ResourcesCache.Algorithm_IF};

		for (int i = 0; i < CurrentLevel.Actions.Count; i++)
		{
			GameObject Button = Instantiate(Buttons[CurrentLevel.Actions[i]]) as GameObject;
			Button.transform.SetParent(ActionPanel.transform, false);
			Button.transform.localPosition = new Vector3(ActionButtonSpacing * i, -1f, 0f);
			Button.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.Created;
			Button.GetComponent<ActionButton>().ActionID = CurrentLevel.Actions[i];
		}
	}

	/// <summary>
	/// On a level with tutorial steps, the hand stands over the palette button of the first step that
	/// the active main routine does not hold in its place yet; it goes once all are held.
	/// </summary>
	public void CheckTutorialHands()
	{
		List<int> Steps = CurrentLevel.TutorialSteps;
		List<int> Main = ActiveControlWindow.CoddyControl.MainAlgorithm;
		int Step = 0;
		while (Step < Steps.Count && Step < Main.Count && Main[Step] == Steps[Step])
			Step++;

		Transform Target = null;
		if (Step < Steps.Count)
		{
			foreach (Transform Button in ActionPanel.transform)
			{
				if (Target == null && Button.GetComponent<ActionButton>().ActionID == Steps[Step])
					Target = Button;
			}
		}

		if (Target == null)
		{
			if (TutorialHand != null)
				Destroy(TutorialHand);
			TutorialHand = null;
			return;
		}
		if (TutorialHand == null)
			TutorialHand = Instantiate(Resources.Load("TutorialsHands/TutorialHand", typeof(GameObject))) as GameObject;
		TutorialHand.transform.SetParent(Target, false);
	}
}
