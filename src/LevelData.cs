using System.Collections.Generic;

/// <summary>
/// One level, read from Resources/Levels/PackN/LevelM: the size of each routine of each robot (0
/// when the robot has none; IF_A, IF_B and FOR count their head slot), the FOR loop's count, the
/// action IDs of the command palette and the tutorial steps, the IDs that main must hold in turn.
/// </summary>
[System.Serializable]
public class LevelData
{
	public int BlueCoddy_Main;
	public int BlueCoddy_Proc1;
	public int BlueCoddy_Proc2;
	public int BlueCoddy_Proc3;
	public int BlueCoddy_IF_A;
	public int BlueCoddy_IF_B;
	public int BlueCoddy_FOR;
	public int BlueCoddy_FOR_Count;
	public int RedCoddy_Main;
	public int RedCoddy_Proc1;
	public int RedCoddy_Proc2;
	public int RedCoddy_Proc3;
	public int RedCoddy_IF_A;
	public int RedCoddy_IF_B;
	public int RedCoddy_FOR;
	public int RedCoddy_FOR_Count;
	public int GreenCoddy_Main;
	public int GreenCoddy_Proc1;
	public int GreenCoddy_Proc2;
	public int GreenCoddy_Proc3;
	public int GreenCoddy_IF_A;
	public int GreenCoddy_IF_B;
	public int GreenCoddy_FOR;
	public int GreenCoddy_FOR_Count;
	public List<int> Actions = new List<int>();
	public List<int> TutorialSteps = new List<int>();
}
