/*
 * Builds and animates a sliding window that shows and edits the integer action lists held by a
 * Coddy, where -1 marks an empty slot. Start names the window after the Coddy type and fills a
 * functions panel with selector buttons for the lists the current level enables. FixedUpdate
 * slides the window by anchoredPosition and, when it becomes Active with SetMainDefault set, opens
 * the Main list. ChangeAlgorithmLayout rebuilds a four-column grid for SelectedActionLayout,
 * turning each stored code into a block through CreateMethodInWindow; the IF layout draws its A
 * list above its B list. The add, insert and realign methods keep block names, IndexInAlgorithm,
 * TransformOrder and list values in step, and error tinting and the highlight marker find blocks
 * by those names. SelectedAlgorithmList, AlghoritmMethods and IF_B_J are shared state, so a layout
 * must be built before blocks are added, inserted or realigned.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ControlWindow : MonoBehaviour 
{
	/// <summary>
	/// Entries that pair a layout with a block name. HighLightReposition moves the executing marker
	/// onto the block named by the first entry whose layout matches SelectedActionLayout. When no
	/// entry matches, it removes the marker.
	/// </summary>
	public List<CurrentHighLightListType> CurrentHighLightList = new List<CurrentHighLightListType>();

	/// <summary>
	/// Coddy whose lists this window shows and edits. Start reads its CoddyType, so it must be
	/// assigned before Start runs.
	/// </summary>
	public Coddy CoddyControl;
	public ActionButton.ActionTypes SelectedActionLayout; // Janela enum espelhado do tipo de Coddy

	private RectTransform Window; // Window reference;
	private GameObject CurrentHighLight;
	/// <summary>
	/// Drives FixedUpdate. IsOpenning and IsHiding slide the window and then settle on Active or
	/// Hidden. IsRestarting slides the window out and then destroys it.
	/// </summary>
	public WindowStates WindowState = WindowStates.Hidden;
	/// <summary>
	/// GameFlow found by name in Start. It supplies the level counts and the selected method, and
	/// it receives the IF markers, the A/B boundary and the tutorial refresh calls.
	/// </summary>
	private GameFlow MainFlow;

	public GameObject SelectionAlgorithm; // Set Algorithm main indicator
	/// <summary>
	/// While this is true, the first FixedUpdate that finds the window Active selects the Main
	/// layout and builds it. It then clears the flag, so that build happens only until something
	/// sets the flag again.
	/// </summary>
	public bool SetMainDefault = true;
	/// <summary>
	/// Set by RecreateIFLayout to the row where B starts, and used as the first row when adding to
	/// or inserting into B. It stays 0 until an IF layout has been built.
	/// </summary>
	private int IF_B_J; // Refreferenca de Y do if B;

	/// <summary>
	/// With the two fields below, it records the block to tint red. ErrorInLayout picks the layout
	/// and ErrorInAlgo the list index, with -1 meaning none. Inside the IF layout, ErrorInIfB picks
	/// the B list instead of A.
	/// </summary>
	public bool ErrorInIfB;
	public int ErrorInAlgo = -1;
	public ActionButton.ActionTypes ErrorInLayout = ActionButton.ActionTypes.Null;

	private GameObject CurrentAlgorithmLayout; // Layout atual em exibição na janela
	private GameObject AlghoritmMethods; // Game objecto contendo com os métodos
	/// <summary>
	/// List the grid is drawn from and written to. ChangeAlgorithmLayout points it at one of
	/// CoddyControl's lists, and the IF paths repoint it at IF_A_Algorithm or IF_B_Algorithm as
	/// they run, so its target is whatever the last call set.
	/// </summary>
	public List<int> SelectedAlgorithmList;

	#region POSITIONS VARIABLES
	/// <summary>
	/// Grid origin and spacing for cells, four per row. Index k sits at column k % 4 and row k / 4,
	/// so index 5 lands at x = 0.231 + 1.539 = 1.77 and y = -0.894 - 1.635 = -2.529.
	/// </summary>
	private const float StartCreationX = 0.231f;
	private const float OffsetCreationX = 1.539f;
	private const float StartCreationY = -0.894f;
	private const float OffsetCreationY = 1.635f;
	#endregion



	/// <summary>
	/// Phases of the window's slide. FixedUpdate acts on IsOpenning, IsHiding, IsRestarting and
	/// Active, and does nothing while Hidden.
	/// </summary>
	public enum WindowStates
	{
		Hidden,
		IsOpenning,
		Active,
		IsHiding,
		IsRestarting,
	}

	/// <summary>
	/// Destroys the marker and drops the reference. Destroy only takes effect at the end of the
	/// frame, so clearing the field is what lets HighLightReposition create a fresh marker in the
	/// same frame instead of keeping the one being destroyed.
	/// </summary>
	public void ClearHighLight()
	{
		Destroy(CurrentHighLight);
		CurrentHighLight = null;
	}

	/// <summary>
	/// Works like ClearHighLight, but only when ClearIn is the layout now shown. A request for
	/// another layout leaves the marker alone.
	/// </summary>
	public void ClearHighLight(ActionButton.ActionTypes ClearIn)
	{
		if(ClearIn == SelectedActionLayout)
		{
			Destroy(CurrentHighLight);
		 	CurrentHighLight = null;
		}
	}

	/// <summary>
	/// Keeps one marker in step with CurrentHighLightList for the shown layout. If no entry
	/// matches, the marker is removed. Otherwise it is created under AlghoritmMethods if absent,
	/// then moved onto the direct child whose name equals HighLightAlgo. If no child has that name,
	/// a new marker stays on AlghoritmMethods itself, which must already exist.
	/// </summary>
	public void HighLightReposition()
	{
		CurrentHighLightListType ItemFind = CurrentHighLightList.Find(x => x.HighLightLayout == SelectedActionLayout);
	
		if(ItemFind == null)
		{
			if(CurrentHighLight != null)
			{
				Destroy(CurrentHighLight);
			 	CurrentHighLight = null;
			}

			return;
		}
		else if(CurrentHighLight == null)
		{
			CurrentHighLight = Instantiate(ResourcesCache.ExecutingObject) as GameObject;
			CurrentHighLight.transform.SetParent(AlghoritmMethods.transform, false);
		}
		
		// The parent-name check skips the search when the marker already sits on the wanted block.
		// The loop looks only at direct children and stops at the first match.
		if(CurrentHighLight.transform.parent.name != ItemFind.HighLightAlgo)
		{
			foreach(Transform loopTransform in AlghoritmMethods.transform)
			{
				if(loopTransform.name == ItemFind.HighLightAlgo)
				{
					RealignExecuting(loopTransform.gameObject);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Restarts the marker's Animation and reparents the marker onto Method at its local origin.
	/// Nothing happens for a null Method or when the marker is already its child.
	/// </summary>
	private void RealignExecuting(GameObject Method)
	{
		if(Method != null)
		{
			if(CurrentHighLight.transform.parent != Method.transform)
			{
				CurrentHighLight.GetComponent<Animation>().Stop();
				CurrentHighLight.GetComponent<Animation>().Play();
				CurrentHighLight.transform.SetParent(Method.transform, false);
				CurrentHighLight.transform.localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Caches the window's RectTransform and looks up the GameFlow object. It renames the window
	/// after the Coddy type, for example Blue_ControlWindow, then builds the selector buttons,
	/// which read level data through MainFlow.
	/// </summary>
	void Start() 
	{
		Window = this.GetComponent<RectTransform>();
		MainFlow = GameObject.Find("GameFlow").GetComponent<GameFlow>();

		this.name = CoddyControl.CoddyType.ToString() + "_ControlWindow";
		Create_FunctionsButtons();
	}
	
	/// <summary>
	/// Switches to the Main list and rebuilds the grid at once, without waiting for FixedUpdate.
	/// </summary>
	public void SetMainToDefault()
	{
		SelectedActionLayout = ActionButton.ActionTypes.Algorithm_Main;
		ChangeAlgorithmLayout();
	}

	/// <summary>
	/// Builds one functions panel under this window for the Coddy's type and fills it left to right
	/// with selector buttons. Main, Proc1, Proc2 and Proc3 appear when their level count is above
	/// 0, IF and FOR when it is above 1. Each button gets this window as sender and the
	/// WindowSelection state. A type other than Blue, Red or Green builds nothing.
	/// </summary>
	private void Create_FunctionsButtons()
	{
		switch (CoddyControl.CoddyType)
		{
		case Coddy.CoddyTypes.Blue:
			// Monta a Janela de funcionalidades.
			GameObject FunctionsPanelBlue = Instantiate(ResourcesCache.FunctionsPanel, ResourcesCache.FunctionsPanel.transform.position, ResourcesCache.FunctionsPanel.transform.rotation) as GameObject;
			FunctionsPanelBlue.GetComponent<RectTransform>().SetParent(this.transform, false);
			FunctionsPanelBlue.name = "Blue_AlgorithmPanel";
			FunctionsPanelBlue.GetComponent<RectTransform>().localScale = Vector3.one;

			// Preenche Janela de Funcionalidades.
			int BlueIndex = 0;
			// BlueIndex counts the buttons placed so far. The n-th button goes to x = 0.7 + 1.539
			// * (n - 1), so Main, Proc1 and IF sit at 0.7, 2.239 and 3.778.
			if(MainFlow.CurrentLevel.BlueCoddy_Main > 0)
			{
				BlueIndex++;
				GameObject AlgorithmMainBlue = Instantiate(ResourcesCache.Algorithm_Main) as GameObject;
				AlgorithmMainBlue.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmMainBlue.transform.SetParent(FunctionsPanelBlue.transform, false);
				AlgorithmMainBlue.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmMainBlue.name = "Main_Blue";
				AlgorithmMainBlue.transform.localPosition = new Vector3(0.7f, -0.93f, 0);

				//Settando o indicador do Algoritmo Main.
				Vector3 selectionAlgorithmPosition = new Vector3(AlgorithmMainBlue.transform.localPosition.x + 0.004f, AlgorithmMainBlue.transform.localPosition.y - 0.048851f, -0.11f);
				// The Main indicator is made only when Main is enabled; otherwise
				// SelectionAlgorithm keeps its earlier value. SetParent with false turns the
				// instantiation position into a local offset under the panel.
				SelectionAlgorithm = Instantiate(ResourcesCache.SelectionAlgorithm, selectionAlgorithmPosition, Quaternion.identity) as GameObject;
				SelectionAlgorithm.transform.SetParent(FunctionsPanelBlue.transform, false);
			}
			if(MainFlow.CurrentLevel.BlueCoddy_Proc1 > 0)
			{
				BlueIndex++;
				GameObject AlgorithmProc1Blue = Instantiate(ResourcesCache.Algorithm_Proc1) as GameObject;
				AlgorithmProc1Blue.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc1Blue.transform.SetParent(FunctionsPanelBlue.transform, false);
				AlgorithmProc1Blue.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc1Blue.name = "Proc1_Blue";
				AlgorithmProc1Blue.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (BlueIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.BlueCoddy_Proc2 > 0)
			{
				BlueIndex++;
				GameObject AlgorithmProc2Blue = Instantiate(ResourcesCache.Algorithm_Proc2) as GameObject;
				AlgorithmProc2Blue.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc2Blue.transform.SetParent(FunctionsPanelBlue.transform, false);
				AlgorithmProc2Blue.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc2Blue.name = "Proc2_Blue";
				AlgorithmProc2Blue.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (BlueIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.BlueCoddy_Proc3 > 0)
			{
				BlueIndex++;
				GameObject AlgorithmProc3Blue = Instantiate(ResourcesCache.Algorithm_Proc3) as GameObject;
				AlgorithmProc3Blue.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc3Blue.transform.SetParent(FunctionsPanelBlue.transform, false);
				AlgorithmProc3Blue.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc3Blue.name = "Proc3_Blue";
				AlgorithmProc3Blue.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (BlueIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.BlueCoddy_IF_A > 1)
			{
				BlueIndex++;
				GameObject AlgorithmIfBlue = Instantiate(ResourcesCache.Algorithm_IF) as GameObject;
				AlgorithmIfBlue.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmIfBlue.transform.SetParent(FunctionsPanelBlue.transform, false);
				AlgorithmIfBlue.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmIfBlue.name = "If_Blue";
				AlgorithmIfBlue.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (BlueIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.BlueCoddy_FOR > 1)
			{
				BlueIndex++;
				GameObject AlgorithmForBlue = Instantiate(ResourcesCache.Algorithm_For) as GameObject;
				AlgorithmForBlue.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmForBlue.transform.SetParent(FunctionsPanelBlue.transform, false);
				AlgorithmForBlue.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmForBlue.name = "For_Blue";
				AlgorithmForBlue.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (BlueIndex - 1)), -0.93f, 0);
			}

			// Movimeta a posição do Layout.
			int offSetXValue = BlueIndex - 4;
			// Up to four buttons leave the panel where it is. Each extra button shifts it left by
			// 1.513, so six buttons give an offset of 2 and move anchoredPosition.x by -3.026.
			Vector3 newPosition = FunctionsPanelBlue.GetComponent<RectTransform>().anchoredPosition;
			if(offSetXValue <= 0)
				offSetXValue = 0;
			newPosition.x = newPosition.x - (1.513f * offSetXValue);
			FunctionsPanelBlue.GetComponent<RectTransform>().anchoredPosition = newPosition;
			break;

		// The Red and Green branches repeat the Blue steps, using their own counts from
		// CurrentLevel and their own object names.
		case Coddy.CoddyTypes.Red:
			// Monta a Janela de funcionalidades.
			GameObject FunctionsPanelRed = Instantiate(ResourcesCache.FunctionsPanel, ResourcesCache.FunctionsPanel.transform.position, ResourcesCache.FunctionsPanel.transform.rotation) as GameObject;
			FunctionsPanelRed.GetComponent<RectTransform>().SetParent(this.transform, false);
			FunctionsPanelRed.name = "Red_AlgorithmPanel";
			FunctionsPanelRed.GetComponent<RectTransform>().localScale = Vector3.one;
			
			int RedIndex = 0;
			if(MainFlow.CurrentLevel.RedCoddy_Main > 0)
			{
				RedIndex++;
				GameObject AlgorithmMainRed = Instantiate(ResourcesCache.Algorithm_Main) as GameObject;
				AlgorithmMainRed.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmMainRed.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmMainRed.transform.SetParent(FunctionsPanelRed.transform, false);
				AlgorithmMainRed.name = "Main_Red";
				AlgorithmMainRed.transform.localPosition = new Vector3(0.7f, -0.93f, 0);
				
				//Settando o indicador do Algoritmo Main.
				Vector3 selectionAlgorithmPosition = new Vector3(AlgorithmMainRed.transform.localPosition.x + 0.004f, AlgorithmMainRed.transform.localPosition.y - 0.048851f, -0.11f);
				SelectionAlgorithm = Instantiate(ResourcesCache.SelectionAlgorithm, selectionAlgorithmPosition, Quaternion.identity) as GameObject;
				SelectionAlgorithm.transform.SetParent(FunctionsPanelRed.transform, false);
			}
			if(MainFlow.CurrentLevel.RedCoddy_Proc1 > 0)
			{
				RedIndex++;
				GameObject AlgorithmProc1Red = Instantiate(ResourcesCache.Algorithm_Proc1) as GameObject;
				AlgorithmProc1Red.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc1Red.transform.SetParent(FunctionsPanelRed.transform, false);
				AlgorithmProc1Red.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc1Red.name = "Proc1_Red";
				AlgorithmProc1Red.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (RedIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.RedCoddy_Proc2 > 0)
			{
				RedIndex++;
				GameObject AlgorithmProc2Red = Instantiate(ResourcesCache.Algorithm_Proc2) as GameObject;
				AlgorithmProc2Red.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc2Red.transform.SetParent(FunctionsPanelRed.transform, false);
				AlgorithmProc2Red.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc2Red.name = "Proc2_Red";
				AlgorithmProc2Red.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (RedIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.RedCoddy_Proc3 > 0)
			{
				RedIndex++;
				GameObject AlgorithmProc3Red = Instantiate(ResourcesCache.Algorithm_Proc3) as GameObject;
				AlgorithmProc3Red.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc3Red.transform.SetParent(FunctionsPanelRed.transform, false);
				AlgorithmProc3Red.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc3Red.name = "Proc3_Red";
				AlgorithmProc3Red.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (RedIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.RedCoddy_IF_A > 1)
			{
				RedIndex++;
				GameObject AlgorithmIfRed =  Instantiate(ResourcesCache.Algorithm_IF) as GameObject;
				AlgorithmIfRed.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmIfRed.transform.SetParent(FunctionsPanelRed.transform, false);
				AlgorithmIfRed.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmIfRed.name = "If_Red";
				AlgorithmIfRed.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (RedIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.RedCoddy_FOR > 1)
			{
				RedIndex++;
				GameObject AlgorithmForRed = Instantiate(ResourcesCache.Algorithm_For) as GameObject;
				AlgorithmForRed.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmForRed.transform.SetParent(FunctionsPanelRed.transform, false);
				AlgorithmForRed.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmForRed.name = "For_Red";
				AlgorithmForRed.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (RedIndex - 1)), -0.93f, 0);
			}

			// Movimeta a posição do Layout.
			int RedoffSetXValue = RedIndex - 4;
			Vector3 RednewPosition = FunctionsPanelRed.GetComponent<RectTransform>().anchoredPosition;
			if(RedoffSetXValue <= 0)
				RedoffSetXValue = 0;
			RednewPosition.x = RednewPosition.x - (1.513f * RedoffSetXValue);
			FunctionsPanelRed.GetComponent<RectTransform>().anchoredPosition = RednewPosition;
			break;

		case Coddy.CoddyTypes.Green:
			// Monta a Janela de funcionalidades.
			GameObject FunctionsPanelGreen = Instantiate(ResourcesCache.FunctionsPanel, ResourcesCache.FunctionsPanel.transform.position, ResourcesCache.FunctionsPanel.transform.rotation) as GameObject;
			FunctionsPanelGreen.GetComponent<RectTransform>().SetParent(this.transform, false);
			FunctionsPanelGreen.name = "Green_AlgorithmPanel";
			FunctionsPanelGreen.GetComponent<RectTransform>().localScale = Vector3.one;

			// Preenche Janela de Funcionalidades.
			int GreenCoddyIndex = 0;
			if(MainFlow.CurrentLevel.GreenCoddy_Main > 0)
			{
				GreenCoddyIndex++;
				GameObject AlgorithmMainGreen = Instantiate(ResourcesCache.Algorithm_Main) as GameObject;
				AlgorithmMainGreen.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmMainGreen.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmMainGreen.transform.SetParent(FunctionsPanelGreen.transform, false);
				AlgorithmMainGreen.name = "Main_Green";
				AlgorithmMainGreen.transform.localPosition = new Vector3(0.7f, -0.93f, 0);

				//Settando o indicador do Algoritmo Main.
				Vector3 selectionAlgorithmPosition = new Vector3(AlgorithmMainGreen.transform.localPosition.x + 0.004f, AlgorithmMainGreen.transform.localPosition.y - 0.048851f, -0.11f);
				SelectionAlgorithm = Instantiate(ResourcesCache.SelectionAlgorithm, selectionAlgorithmPosition, Quaternion.identity) as GameObject;
				SelectionAlgorithm.transform.SetParent(FunctionsPanelGreen.transform, false);
			}
			if(MainFlow.CurrentLevel.GreenCoddy_Proc1 > 0)
			{
				GreenCoddyIndex++;
				// The final spot comes from the localPosition assignment below, which puts the
				// button on the same row as the others regardless of the position passed to
				// Instantiate.
				GameObject AlgorithmProc1Green = Instantiate(ResourcesCache.Algorithm_Proc1, new Vector3(this.transform.localPosition.x - 1.38f + (1.38f * (GreenCoddyIndex - 1)), 4.482851f, this.transform.localPosition.z - 1), Quaternion.identity) as GameObject;
				AlgorithmProc1Green.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc1Green.transform.SetParent(FunctionsPanelGreen.transform, false);
				AlgorithmProc1Green.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc1Green.name = "Proc1_Green";
				AlgorithmProc1Green.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (GreenCoddyIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.GreenCoddy_Proc2 > 0)
			{
				GreenCoddyIndex++;
				GameObject AlgorithmProc2Green = Instantiate(ResourcesCache.Algorithm_Proc2, new Vector3(this.transform.localPosition.x - 1.38f + (1.38f * (GreenCoddyIndex - 1)), 4.482851f, this.transform.localPosition.z - 1), Quaternion.identity) as GameObject;
				AlgorithmProc2Green.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc2Green.transform.SetParent(FunctionsPanelGreen.transform, false);
				AlgorithmProc2Green.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc2Green.name = "Proc2_Green";
				AlgorithmProc2Green.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (GreenCoddyIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.GreenCoddy_Proc3 > 0)
			{
				GreenCoddyIndex++;
				GameObject AlgorithmProc3Green = Instantiate(ResourcesCache.Algorithm_Proc3, new Vector3(this.transform.localPosition.x - 1.38f + (1.38f * (GreenCoddyIndex - 1)), 4.482851f, this.transform.localPosition.z - 1), Quaternion.identity) as GameObject;
				AlgorithmProc3Green.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmProc3Green.transform.SetParent(FunctionsPanelGreen.transform, false);
				AlgorithmProc3Green.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmProc3Green.name = "Proc3_Green";
				AlgorithmProc3Green.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (GreenCoddyIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.GreenCoddy_IF_A > 1)
			{
				GreenCoddyIndex++;
				GameObject AlgorithmIfGreen = Instantiate(ResourcesCache.Algorithm_IF, new Vector3(this.transform.localPosition.x - 1.38f + (1.38f * (GreenCoddyIndex - 1)), 4.482851f, this.transform.localPosition.z - 1), Quaternion.identity) as GameObject;
				AlgorithmIfGreen.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmIfGreen.transform.SetParent(FunctionsPanelGreen.transform, false);
				AlgorithmIfGreen.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmIfGreen.name = "If_Green";
				AlgorithmIfGreen.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (GreenCoddyIndex - 1)), -0.93f, 0);
			}
			if(MainFlow.CurrentLevel.GreenCoddy_FOR > 1)
			{
				GreenCoddyIndex++;
				GameObject AlgorithmForGreen = Instantiate(ResourcesCache.Algorithm_For, new Vector3(this.transform.localPosition.x - 1.38f + (1.38f * (GreenCoddyIndex - 1)), 4.482851f, this.transform.localPosition.z - 1), Quaternion.identity) as GameObject;
				AlgorithmForGreen.GetComponent<ActionButton>().SenderWindow = this;
				AlgorithmForGreen.transform.SetParent(FunctionsPanelGreen.transform, false);
				AlgorithmForGreen.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.WindowSelection;
				AlgorithmForGreen.name = "For_Green";
				AlgorithmForGreen.transform.localPosition = new Vector3(0.7f + (OffsetCreationX * (GreenCoddyIndex - 1)), -0.93f, 0);
			}

			// Movimeta a posição do Layout.
			int GreenCoddyoffSetX = GreenCoddyIndex - 4;
			Vector3 GreenCoddynewPosition = FunctionsPanelGreen.GetComponent<RectTransform>().anchoredPosition;
			if(GreenCoddyoffSetX <= 0)
				GreenCoddyoffSetX = 0;
			GreenCoddynewPosition.x = GreenCoddynewPosition.x - (1.513f * GreenCoddyoffSetX);
			FunctionsPanelGreen.GetComponent<RectTransform>().anchoredPosition = GreenCoddynewPosition;
			break;
		}
	}

	/// <summary>
	/// Moves the window 75 units of anchoredPosition.x per physics step and clamps at the end.
	/// Opening from 600 reaches -390 after 14 steps: 990 / 75 = 13.2, and the last step is clamped.
	/// </summary>
	void FixedUpdate()
	{
		if(WindowState == WindowStates.IsOpenning)
		{
			Vector2 newPosition = Window.anchoredPosition;
			newPosition.x -= 75;
			if(newPosition.x <= -390)
			{
				newPosition.x = -390;
				WindowState = WindowStates.Active;
			}
			Window.anchoredPosition = newPosition;
		}

		if(WindowState == WindowStates.IsHiding)
		{
			Vector2 newPosition = Window.anchoredPosition;
			newPosition.x += 75;
			if(newPosition.x >= 600)
			{
				newPosition.x = 600;
				WindowState = WindowStates.Hidden;
			}
			Window.anchoredPosition = newPosition;
		}

		// Slides out like hiding, but destroys the whole window object on arrival instead of
		// switching to Hidden.
		if(WindowState == WindowStates.IsRestarting)
		{
			Vector2 newPosition = Window.anchoredPosition;
			newPosition.x += 75;
			if(newPosition.x >= 600)
			{
				newPosition.x = 600;
				Destroy(this.gameObject);
			}
			Window.anchoredPosition = newPosition;
		}
		// This check runs after the slides, so the step on which opening reaches Active also
		// builds the Main layout when SetMainDefault is set.
		if(WindowState == WindowStates.Active) // Set Default Algorithm Main To Main!
		{
			if(SetMainDefault) // Set Default Algorithm Main To Main!
			{
				SelectedActionLayout = ActionButton.ActionTypes.Algorithm_Main;
				ChangeAlgorithmLayout();
				SetMainDefault = false;
			}
		}

	}

	/// <summary>
	/// Rebuilds the grid for SelectedActionLayout and reattaches the marker. The marker is cleared
	/// first because the rebuild destroys the panel it hangs under. Each list case points
	/// SelectedAlgorithmList at the matching Coddy list and calls RecreateLayout, while IF has its
	/// own builder.
	/// </summary>
	public void ChangeAlgorithmLayout() // Altera o laytou da janela de algoritmos.
	{
		ClearHighLight();

		switch (SelectedActionLayout)
		{
		case ActionButton.ActionTypes.Algorithm_Main: 
			SelectedAlgorithmList = CoddyControl.MainAlgorithm;
			RecreateLayout();
			break;
		case ActionButton.ActionTypes.Algorithm_Proc1:
			SelectedAlgorithmList = CoddyControl.Proc1Algorithm;
			RecreateLayout();
			break;
		case ActionButton.ActionTypes.Algorithm_Proc2: 
			SelectedAlgorithmList = CoddyControl.Proc2Algorithm;
			RecreateLayout();
			break ;
		case ActionButton.ActionTypes.Algorithm_Proc3: 
			SelectedAlgorithmList = CoddyControl.Proc3Algorithm;
			RecreateLayout();
			break ;						
		case ActionButton.ActionTypes.Algorithm_For: 
			SelectedAlgorithmList = CoddyControl.ForAlgorithm;
			RecreateLayout();
			break ;
		
		// The IF builder draws both IF lists itself, so SelectedAlgorithmList is not repointed
		// here.
		case ActionButton.ActionTypes.Algorithm_IF:
			RecreateIFLayout();
			break ;
		}

		// Runs after the rebuild, so a missing marker is created under the new AlghoritmMethods.
		HighLightReposition();
	}

	/// <summary>
	/// Draws the IF layout: a fresh panel named after the Coddy type, an AlghoritmMethods panel
	/// inside it, background cells for IF_A_Algorithm with IF_B_Algorithm below, then blocks named
	/// Algo_If_A_n or Algo_If_B_n for every non-empty slot. It also publishes the A/B boundary to
	/// MainFlow.Y_IF_Layout and stores B's start row in IF_B_J.
	/// </summary>
	public void RecreateIFLayout()
	{
		GameObject AlgorithmBackground = ResourcesCache.AlgorithmBackground;
		
		// Destroi os blocos atuais.
		var findLayout = GameObject.Find(CoddyControl.CoddyType.ToString() + "_CurrentAlgorithmLayout");
		// GameObject.Find searches the whole scene by name, so the per-type name keeps one Coddy's
		// window from removing another's grid. Destroy is deferred, so the old and new panels
		// coexist until the frame ends.
		if(findLayout != null)
			Destroy(findLayout);
		
		// Monta o local para a blocagem dos mátodos.
		CurrentAlgorithmLayout = Instantiate(ResourcesCache.AlgorithmLayoutPanel, ResourcesCache.AlgorithmLayoutPanel.transform.position, ResourcesCache.AlgorithmLayoutPanel.transform.rotation) as GameObject;
		CurrentAlgorithmLayout.name = CoddyControl.CoddyType.ToString() + "_CurrentAlgorithmLayout";
		CurrentAlgorithmLayout.GetComponent<RectTransform>().SetParent(this.transform, false);
		CurrentAlgorithmLayout.GetComponent<RectTransform>().localScale = Vector3.one;

		// Monta o local os Blocos de Algoritmos (If)
		AlghoritmMethods = Instantiate(ResourcesCache.AlgorithmLayoutPanel, ResourcesCache.AlgorithmLayoutPanel.transform.position, ResourcesCache.AlgorithmLayoutPanel.transform.rotation) as GameObject;
		AlghoritmMethods.name = "AlghoritmMethods";
		AlghoritmMethods.GetComponent<RectTransform>().SetParent(CurrentAlgorithmLayout.transform, false);
		AlghoritmMethods.GetComponent<RectTransform>().localScale = Vector3.one;
		AlghoritmMethods.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

		// Preenche o Layout com base do Algorithm A e B
		float TempAMaxY = 0;
		int xIndex = 1;
		int yIndex = 1;
		foreach (int loopInt in CoddyControl.IF_A_Algorithm)
		{
			// Em primeiro é criada toda a estrutura do guarda (Background).
			GameObject Algorithm = Instantiate(AlgorithmBackground, new Vector3(StartCreationX + (OffsetCreationX * (xIndex - 1)), StartCreationY  - (OffsetCreationY * (yIndex - 1)), -0.18f), Quaternion.identity) as GameObject;
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex++;
			}
			
			Algorithm.transform.SetParent(CurrentAlgorithmLayout.transform, false);
			// Keeps the world y of the last A background. Minus 0.6, it becomes the boundary below
			// which a drop goes to B; with an empty A list it stays 0, giving -0.6.
			TempAMaxY = Algorithm.transform.position.y;
		}

		MainFlow.Y_IF_Layout = TempAMaxY - 0.6f;
		xIndex = 1; 
		// B starts one row below A's current row, capped at row 3, and moves back a row when A has
		// exactly four entries. Four entries end the loop on row 2, so B gets 3 - 1 = 2. Three
		// entries leave row 1, so B gets 2. Eight entries reach row 3, the +1 gives 4, and the cap
		// brings it back to 3.
		yIndex = yIndex + 1;
		if(yIndex >= 4)
			yIndex = 3; 

		if(CoddyControl.IF_A_Algorithm.Count == 4)
			yIndex = yIndex-1;

		// Saved so AddMethodToAlgorithm_IF and InsertMethodIF can place B blocks from this row
		// without rebuilding.
		IF_B_J = yIndex;

		foreach (int loopInt in CoddyControl.IF_B_Algorithm)
		{
			GameObject Algorithm = Instantiate(AlgorithmBackground, new Vector3(StartCreationX + (OffsetCreationX * (xIndex - 1)), StartCreationY  - (OffsetCreationY * (yIndex - 1)), -0.18f), Quaternion.identity) as GameObject;
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex++;
			}
			Algorithm.transform.SetParent(CurrentAlgorithmLayout.transform, false);
		}

		// Cria os blocos e preenchem o layout com os blocos necesários
		xIndex = 1; 
		yIndex = 1;
		// The block pass repeats the background pass's row arithmetic, so each block lands on its
		// background cell. ArrayIndex is the list index and becomes the block's name suffix and
		// IndexInAlgorithm.
		int ArrayIndex =0;
		foreach (int loopInt in CoddyControl.IF_A_Algorithm)
		{
			if(loopInt != -1)
			{
				CreateMethodInWindow(xIndex, yIndex, loopInt, ArrayIndex, "If_A_");
			}
			ArrayIndex ++;
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex++;
			}
		}

		xIndex = 1;
		yIndex = yIndex + 1;
		if(yIndex >= 4)
			yIndex = 3; 
		if(CoddyControl.IF_A_Algorithm.Count == 4)
			yIndex = yIndex-1;

		ArrayIndex =0;
		foreach (int loopInt in CoddyControl.IF_B_Algorithm)
		{
			if(loopInt != -1)
			{
				CreateMethodInWindow(xIndex, yIndex, loopInt, ArrayIndex, "If_B_");
			}
			ArrayIndex ++;
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex++;
			}
		}
	}

	/// <summary>
	/// Draws a plain list layout from SelectedAlgorithmList in two passes: a background for every
	/// slot, then a block named Algo_n for every slot not holding -1. SelectedAlgorithmList must
	/// already point at the list to show. At the end it asks MainFlow to refresh its tutorial
	/// hands.
	/// </summary>
	public void RecreateLayout()
	{
		// Cria um Geme object do layout para método Algorithm
		GameObject AlgorithmBackground = ResourcesCache.AlgorithmBackground;

		// Destroi os blocos atuais.
		var findLayout = GameObject.Find(CoddyControl.CoddyType.ToString() + "_CurrentAlgorithmLayout");
		if(findLayout != null)
			Destroy(findLayout);

		// Monta o local para a blocagem dos mátodos.
		CurrentAlgorithmLayout = Instantiate(ResourcesCache.AlgorithmLayoutPanel, ResourcesCache.AlgorithmLayoutPanel.transform.position, ResourcesCache.AlgorithmLayoutPanel.transform.rotation) as GameObject;
		CurrentAlgorithmLayout.name = CoddyControl.CoddyType.ToString() + "_CurrentAlgorithmLayout";
		CurrentAlgorithmLayout.GetComponent<RectTransform>().SetParent(this.transform, false);
		CurrentAlgorithmLayout.GetComponent<RectTransform>().localScale = Vector3.one;

		// Monta o local os Blocos de Algoritmos
		AlghoritmMethods = Instantiate(ResourcesCache.AlgorithmLayoutPanel, ResourcesCache.AlgorithmLayoutPanel.transform.position, ResourcesCache.AlgorithmLayoutPanel.transform.rotation) as GameObject;
		AlghoritmMethods.name = "AlghoritmMethods";
		AlghoritmMethods.GetComponent<RectTransform>().SetParent(CurrentAlgorithmLayout.transform, false);
		AlghoritmMethods.GetComponent<RectTransform>().localScale = Vector3.one;
		AlghoritmMethods.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

		// Preenche o Layout de acordo o layout.
		int xIndex = 1;
		int yIndex = 1;
		// Backgrounds are created at grid coordinates and reparented with worldPositionStays
		// false, so those coordinates become local positions inside the panel. Empty slots get a
		// background too.
		foreach (int loopInt in SelectedAlgorithmList)
		{
			// Em primeiro é criada toda a estrutura do guarda (Background).
			GameObject Algorithm = Instantiate(AlgorithmBackground, new Vector3(StartCreationX + (OffsetCreationX * (xIndex - 1)), StartCreationY  - (OffsetCreationY * (yIndex - 1)), -0.18f), Quaternion.identity) as GameObject;
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex++;
			}
			
			Algorithm.transform.SetParent(CurrentAlgorithmLayout.transform, false);
		}

		// Cria os blocos e preenchem o layout com os blocos necesários
		xIndex = 1;
		yIndex = 1;
		int ArrayIndex =0;
		foreach (int loopInt in SelectedAlgorithmList)
		{
			if(loopInt != -1)
			{
				CreateMethodInWindow(xIndex, yIndex, loopInt, ArrayIndex, string.Empty);
			}
			ArrayIndex ++;
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex++;
			}
		}

		MainFlow.CheckTutorialHands();
	}

	/// <summary>
	/// Instantiates the prefab for one list code at 1-based column i and row j and parents it under
	/// AlghoritmMethods. Codes 1 to 13 match GetActualActionID. Codes 91 to 95 make a loop marker
	/// whose count is the last digit, and 101 and 102 make the IF start markers. CreationMethod
	/// must be one of these codes, since CellObject is used right after the switch.
	/// </summary>
	private void CreateMethodInWindow(int i , int j , int CreationMethod, int index, string CreatedName)
	{
		GameObject CellObject = null;

		switch (CreationMethod)
		{
		case 1: // MoveForward
			CellObject = Instantiate(ResourcesCache.MoveForward_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;
		case 2: // TurnLeft
			CellObject = Instantiate(ResourcesCache.TurnLeft_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;
		case 3: // TurnRight
			CellObject = Instantiate(ResourcesCache.TurnRight_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;
		case 4: // Sleep
			CellObject = Instantiate(ResourcesCache.Sleep_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;		
		case 5: // Jump
			CellObject = Instantiate(ResourcesCache.Jump_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;		
		case 6: // PickUp
			CellObject = Instantiate(ResourcesCache.PickUp_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;		
		case 7: // Use
			CellObject = Instantiate(ResourcesCache.Use_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;		
		case 8: // CreateBlock
			CellObject = Instantiate(ResourcesCache.CreateBlock_Button, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;
		case 9: // Proc1
			CellObject = Instantiate(ResourcesCache.Algorithm_Proc1, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;
		case 10: // Proc2
			CellObject = Instantiate(ResourcesCache.Algorithm_Proc2, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;		
		case 11: // Proc3
			CellObject = Instantiate(ResourcesCache.Algorithm_Proc3, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;		
		case 12: // Algorithm_For
			CellObject = Instantiate(ResourcesCache.Algorithm_For, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;
		case 13: // Algorithm_IF
			CellObject = Instantiate(ResourcesCache.Algorithm_IF, new Vector3(StartCreationX + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.31f)), Quaternion.identity) as GameObject;
			break;	
		// Loop and IF start markers use their own x origin and z depth, while their rows follow
		// the same spacing as blocks.
		case 91: // Platform_FOR 1
			CellObject = Instantiate(ResourcesCache.CicleFor, new Vector3(0.3530525f + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.47f)), Quaternion.identity) as GameObject;
			CellObject.GetComponent<CicleFor>().SetCicle = 1;
			CellObject.GetComponent<CicleFor>().SetSpriteNumber();
			break;	
		case 92: // Platform_FOR 2
			CellObject = Instantiate(ResourcesCache.CicleFor, new Vector3(0.3530525f + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.47f)), Quaternion.identity) as GameObject;
			CellObject.GetComponent<CicleFor>().SetCicle = 2;
			CellObject.GetComponent<CicleFor>().SetSpriteNumber();
			break;	
		case 93: // Platform_FOR 3
			CellObject = Instantiate(ResourcesCache.CicleFor, new Vector3(0.3530525f + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.47f)), Quaternion.identity) as GameObject;
			CellObject.GetComponent<CicleFor>().SetCicle = 3;
			CellObject.GetComponent<CicleFor>().SetSpriteNumber();
			break;	
		case 94: // Platform_FOR 4
			CellObject = Instantiate(ResourcesCache.CicleFor, new Vector3(0.3530525f + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.47f)), Quaternion.identity) as GameObject;
			CellObject.GetComponent<CicleFor>().SetCicle = 4;
			CellObject.GetComponent<CicleFor>().SetSpriteNumber();
			break;	
		case 95: // Platform_FOR 5
			CellObject = Instantiate(ResourcesCache.CicleFor, new Vector3(0.3530525f + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.47f)), Quaternion.identity) as GameObject;
			CellObject.GetComponent<CicleFor>().SetCicle = 5;
			CellObject.GetComponent<CicleFor>().SetSpriteNumber();
			break;	
		case 101: // Start_If_A
			CellObject = Instantiate(ResourcesCache.Start_If_A, new Vector3(0.3530525f + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.47f)), Quaternion.identity) as GameObject;
			CellObject.name = "Start-A";
			// MainFlow keeps the latest start markers, so each rebuild replaces them with the new
			// instances.
			MainFlow.Start_IF_A = CellObject;
			break;	
		case 102: // Start_If_B
			CellObject = Instantiate(ResourcesCache.Start_If_B, new Vector3(0.3530525f + (OffsetCreationX * (i - 1)), StartCreationY  - (OffsetCreationY * (j - 1)), (-0.47f)), Quaternion.identity) as GameObject;
			CellObject.name = "Start-B";
			MainFlow.Start_IF_B = CellObject;
			break;		
		}

		CellObject.transform.SetParent(AlghoritmMethods.transform, false);
		
		// Read after SetParent, so IfAddPosition gets the A start marker's world position under
		// its new parent.
		if (CellObject.name == "Start-A")
		{
			MainFlow.IfAddPosition = CellObject.transform.position;
		}

		// Objects with an ActionButton get the in-list setup: state, index, draw order, entry
		// animation flag, layer, collider size, and the Algo_ name that later lookups rely on.
		// Other objects keep the name set above.
		if(CellObject.GetComponent<ActionButton>() != null)
		{
			CellObject.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.InAlgorithm;
			CellObject.GetComponent<ActionButton>().IndexInAlgorithm = index;
			CellObject.GetComponent<TransformOrder>().OrderIndex = index;
			CellObject.GetComponent<Animator>().SetBool("CreateInActionWindow", true);	
			CellObject.name = "Algo_" + CreatedName + index.ToString();
			CellObject.layer = 9;
			CellObject.GetComponent<BoxCollider2D>().size = new Vector2(1.52f, 1.45f);
		}

		// Re-checked after every block, so a recorded error is tinted as soon as its block exists.
		CheckErrorInLayout();
	}
	
	/// <summary>
	/// Tints the error block red when the shown layout is the error layout, finding it by the Algo_
	/// naming scheme. Index 3 is Algo_3 in a plain list, or Algo_If_B_3 in the IF layout when
	/// ErrorInIfB is set. A block that does not exist yet is skipped.
	/// </summary>
	public void CheckErrorInLayout()
	{
		if(SelectedActionLayout == ErrorInLayout)
		{
			if(ErrorInAlgo != -1)
			{
				Transform findPosition = null;
				if(ErrorInLayout == ActionButton.ActionTypes.Algorithm_IF)
				{
					if(ErrorInIfB)
						findPosition = AlghoritmMethods.transform.FindChild("Algo_If_B_" + ErrorInAlgo.ToString());
					if(!ErrorInIfB)
						findPosition = AlghoritmMethods.transform.FindChild("Algo_If_A_" + ErrorInAlgo.ToString());
				}
				else
					findPosition = AlghoritmMethods.transform.FindChild("Algo_" + ErrorInAlgo.ToString());

				if(findPosition != null)
				{
					findPosition.gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 176); // Red
				}
			}
		}

	}

	/// <summary>
	/// Restores the recorded block to white when its layout is shown. It then clears the error
	/// record whether or not that layout was shown.
	/// </summary>
	public void ResetErrorColor()
	{
		if(SelectedActionLayout == ErrorInLayout)
		{
			if(ErrorInAlgo != -1)
			{
				Transform findPosition = null;
				if(ErrorInLayout == ActionButton.ActionTypes.Algorithm_IF)
				{
					if(ErrorInIfB)
						findPosition = AlghoritmMethods.transform.FindChild("Algo_If_B_" + ErrorInAlgo.ToString());
					if(!ErrorInIfB)
						findPosition = AlghoritmMethods.transform.FindChild("Algo_If_A_" + ErrorInAlgo.ToString());
				}
				else
					findPosition = AlghoritmMethods.transform.FindChild("Algo_" + ErrorInAlgo.ToString());

				if(findPosition != null)
				{
					findPosition.gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255); // Reset Alpha Red
				}
			}
		}

		ErrorInAlgo = -1;
		ErrorInLayout = ActionButton.ActionTypes.Null;
	}

	/// <summary>
	/// Counts the entries before the first -1 and returns that count as the index. A list with no
	/// -1, including an empty one, yields -1. For [1, 3, -1, -1] it returns 2.
	/// </summary>
	private int GetFirtsEmptyIndex() // Pega a primera posição null da coleção de algoritmo.
	{
		int EmptyPositionReturn = 0;
		bool HaveEmpty = false;
		foreach (int loopInt in SelectedAlgorithmList)
		{
			if(loopInt == -1)
				HaveEmpty = true;
			if(!HaveEmpty)
				EmptyPositionReturn ++;
		}

		if(!HaveEmpty)
			EmptyPositionReturn = -1;

		return EmptyPositionReturn;
	}

	/// <summary>
	/// Runs the same search on IF_A_Algorithm for false or IF_B_Algorithm for true. As a side
	/// effect, it points SelectedAlgorithmList at that list.
	/// </summary>
	private int GetFirstEmptyIndex_ByIF(bool AorB_If) // Pega a primera posição null da coleção de algoritmo.
	{
		if(!AorB_If) SelectedAlgorithmList = CoddyControl.IF_A_Algorithm;
		else SelectedAlgorithmList = CoddyControl.IF_B_Algorithm;
		
		int EmptyPositionReturn = 0;
		bool HaveEmpty = false;
		foreach (int loopInt in SelectedAlgorithmList)
		{
			if(loopInt == -1)
				HaveEmpty = true;
			if(!HaveEmpty)
				EmptyPositionReturn ++;
		}
		
		if(!HaveEmpty)
			EmptyPositionReturn = -1;
		
		return EmptyPositionReturn;
	}

	/// <summary>
	/// Maps an action type to the code CreateMethodInWindow understands. Any type not listed,
	/// including Algorithm_Main, gives -1.
	/// </summary>
	private int GetActualActionID(ActionButton.ActionTypes ByActionType)
	{
		int value = -1;

		switch (ByActionType)
		{
		case ActionButton.ActionTypes.MoveForward: value = 1; break;
		case ActionButton.ActionTypes.TurnLeft: value = 2; break;
		case ActionButton.ActionTypes.TurnRight: value = 3; break;
		case ActionButton.ActionTypes.Sleep: value = 4; break;
		case ActionButton.ActionTypes.Jump: value = 5; break;
		case ActionButton.ActionTypes.PickUp: value = 6; break;
		case ActionButton.ActionTypes.Use: value = 7; break;
		case ActionButton.ActionTypes.CreateBlock: value = 8; break;
		case ActionButton.ActionTypes.Algorithm_Proc1: value = 9; break;
		case ActionButton.ActionTypes.Algorithm_Proc2: value = 10; break;
		case ActionButton.ActionTypes.Algorithm_Proc3: value = 11; break;
		case ActionButton.ActionTypes.Algorithm_For: value = 12; break;
		case ActionButton.ActionTypes.Algorithm_IF: value = 13; break;
		}

		return value;
	}

	/// <summary>
	/// Appends MainFlow.SelectedMethod to the shown list. The old error tint is cleared first, and
	/// the IF layout uses the drop position to choose A or B. The sound and tutorial refresh run
	/// even when the list had no free slot.
	/// </summary>
	public void AddMethodToAlgorithm(Vector3 AddMethodPosition)
	{
		ResetErrorColor();

		if(SelectedActionLayout != ActionButton.ActionTypes.Algorithm_IF)
		{
			AddMethodToAlgorithm_Base();
		}
		else
		{
			AddMethodToAlgorithm_IF(AddMethodPosition);
		} 
		if(ResourcesCache.SoundOn)
			MainFlow.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.AddMethod);


		MainFlow.CheckTutorialHands();
	}

	/// <summary>
	/// Fills the first empty slot. The loop walks the grid from (1,1) once per index, so slot 6
	/// ends at column 3, row 2. The block is created there, and then its code is written into the
	/// list.
	/// </summary>
	private void AddMethodToAlgorithm_Base()
	{
		int firstEmptyIndex = GetFirtsEmptyIndex();
		if(firstEmptyIndex != -1) // Returna -1 se o algoritmo tem valores. 
		{
			int xIndex = 1;
			int yIndex = 1;
			for (int i = 1; i <= firstEmptyIndex; i++)
			{
				xIndex++;
				if(xIndex > 4)
				{
					xIndex = 1;
					yIndex ++;
				}
			}

			int ActualActionID = GetActualActionID(MainFlow.SelectedMethod.GetComponent<ActionButton>().ActionType);
			CreateMethodInWindow(xIndex, yIndex, ActualActionID, firstEmptyIndex, string.Empty);
			
			SelectedAlgorithmList[firstEmptyIndex] = ActualActionID;
		}
	}

	/// <summary>
	/// Appends to IF A by default, or to B when B has slots and the drop is below
	/// MainFlow.Y_IF_Layout. B rows start at IF_B_J, so B slot 5 with IF_B_J 2 lands at column 2,
	/// row 3. The code is written through SelectedAlgorithmList and also straight into the chosen
	/// Coddy IF list.
	/// </summary>
	private void AddMethodToAlgorithm_IF(Vector3 AddMethodPosition)
	{
		int firstEmptyIndex = 0;
		bool InB = false;
		//1 - Try get Algorithm A  
		firstEmptyIndex = GetFirstEmptyIndex_ByIF(false);
		SelectedAlgorithmList = CoddyControl.IF_A_Algorithm;

		//2 - Try get Algorithm B
		if(CoddyControl.IF_B_Algorithm.Count != 0 && AddMethodPosition.y < MainFlow.Y_IF_Layout)
		{
			// IfAddPosition moves to the B start marker's localPosition only when that marker
			// exists.
			InB = true;
			firstEmptyIndex = GetFirstEmptyIndex_ByIF(true);
			SelectedAlgorithmList = CoddyControl.IF_B_Algorithm;
			if(MainFlow.Start_IF_B != null) 
				MainFlow.IfAddPosition = MainFlow.Start_IF_B.transform.localPosition;
		}

		// firstEmptyIndex is -1 when the chosen list is full; then nothing is created or written.
		if(firstEmptyIndex != -1) // Returna -1 se o algoritmo tem valores. 
		{
			int xIndex = 1;
			int yIndex = 1;
			if(InB) yIndex = IF_B_J;

			for (int i = 1; i <= firstEmptyIndex; i++)
			{
				xIndex++;
				if(xIndex > 4)
				{
					xIndex = 1;
					yIndex ++;
				}
			}
			
			int ActualActionID = GetActualActionID(MainFlow.SelectedMethod.GetComponent<ActionButton>().ActionType);
			if(!InB)
			{
				CreateMethodInWindow(xIndex, yIndex, ActualActionID, firstEmptyIndex, "If_A_");
			}
			else
			{
				CreateMethodInWindow(xIndex, yIndex, ActualActionID, firstEmptyIndex, "If_B_");
			}

			SelectedAlgorithmList[firstEmptyIndex] = ActualActionID;

			if(!InB) CoddyControl.IF_A_Algorithm[firstEmptyIndex] = ActualActionID;
			else  CoddyControl.IF_B_Algorithm[firstEmptyIndex] = ActualActionID;
		} 
	}

	/// <summary>
	/// Inserts the selected method right after AfterIndex, or before it when DoPrevious is set.
	/// AfterIndex 2 inserts at index 3, or at index 2 with DoPrevious. AfterIndex 0 with DoPrevious
	/// gives -1, which inserts at index 0.
	/// </summary>
	public void InsertMethod(int AfterIndex, Vector3 AddMethodPosition, bool DoPrevious)
	{
		int RealAfterIndex = AfterIndex;
		if(DoPrevious)
			RealAfterIndex --;

		ResetErrorColor();

		if(SelectedActionLayout != ActionButton.ActionTypes.Algorithm_IF)
		{
			InsertMethodBase(RealAfterIndex);
		}
		else
		{
			InsertMethodIF(RealAfterIndex, AddMethodPosition);
		}
	}

	/// <summary>
	/// Inserts at AfterIndex + 1 in a plain list. Block names shift first, then the new block is
	/// created, then list values move right and the last value falls off. For Count 8 and
	/// AfterIndex 2, Algo_3..Algo_7 become Algo_4..Algo_8, the new block is Algo_3, and the block
	/// pushed to index 8 is destroyed.
	/// </summary>
	private void InsertMethodBase(int AfterIndex)
	{
		// Pega o ID do elemento selecionado.
		int ActualActionID = GetActualActionID(MainFlow.SelectedMethod.GetComponent<ActionButton>().ActionType);

		// Que tem método que deseja inserir.
		for (int i = SelectedAlgorithmList.Count - 1; i >= AfterIndex + 1; i--)
		{
			// Runs from the end downward, so each rename to i + 1 happens after the block holding
			// i + 1 has already moved on. Going upward would give two blocks the same name, and
			// the next FindChild could return the wrong one.
			Transform Brother = AlghoritmMethods.transform.FindChild("Algo_" + i.ToString());

			if(Brother != null)
			{
				if(Brother.GetComponent<ActionButton>() != null)
				{
					int ActualIndexNumber = Brother.GetComponent<ActionButton>().IndexInAlgorithm;
					ActualIndexNumber ++;
					Brother.name = "Algo_" + ActualIndexNumber.ToString();
					Brother.GetComponent<ActionButton>().IndexInAlgorithm = ActualIndexNumber;
					Brother.GetComponent<TransformOrder>().OrderIndex = ActualIndexNumber;
				}
			}
		}

		int xIndex = 1;
		int yIndex = 1;
		for (int i = 1; i <= AfterIndex + 1; i++)
		{
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex ++;
			}
		}
		// Created only after the renames, so its Algo_ name is not shared with the block that used
		// to hold this index.
		CreateMethodInWindow(xIndex, yIndex, ActualActionID, AfterIndex + 1, string.Empty);

		// Que tem método que deseja inserir.
		for (int i = SelectedAlgorithmList.Count - 1; i >= AfterIndex + 1; i--)
		{
			// The i != 0 guard keeps index -1 out of reach when inserting at slot 0.
			if(i != 0)
				SelectedAlgorithmList[i] = SelectedAlgorithmList[i-1];
		}

		SelectedAlgorithmList[AfterIndex + 1] = ActualActionID;

		// Realoja todos os blocos atuais.
		foreach(Transform loopT in AlghoritmMethods.transform)
		{
			// Each action block's target cell is recomputed from its index. Blocks off target get
			// NewPosition and the realign state rather than being moved here. A block pushed to
			// index Count is destroyed, since the list has no slot for it.
			if(loopT.GetComponent<ActionButton>() != null)
			{								
				int EmptyxIndex = 1;
				int EmptyyIndex = 1;
				for (int i = 1; i <= loopT.GetComponent<ActionButton>().IndexInAlgorithm; i++)
				{
					EmptyxIndex++;
					if(EmptyxIndex > 4)
					{
						EmptyxIndex = 1;
						EmptyyIndex++;
					}
				}
				Vector3 newPosition = new Vector3(StartCreationX + (OffsetCreationX * (EmptyxIndex - 1)), StartCreationY  - (OffsetCreationY * (EmptyyIndex - 1)), (-0.31f));

				// Realinha se necessário.
				if(loopT.transform.localPosition != newPosition)
				{
					loopT.GetComponent<ActionButton>().NewPosition = newPosition;
					loopT.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.InAlghoritmRealign;
				}

				// Destroi se o index dele anterior for na Última posição válida.
				if(loopT.GetComponent<ActionButton>().IndexInAlgorithm == SelectedAlgorithmList.Count)
					Destroy(loopT.gameObject);
			}
		}
	}

	/// <summary>
	/// IF version of the insert, limited to the A or B blocks chosen by the drop position. The new
	/// block first gets a temporary Algo_If_x_Created_k name, so the descending renames of its
	/// siblings cannot collide with it. Afterwards it takes its final name from IndexInAlgorithm,
	/// which CreateMethodInWindow set to AfterIndex + 1. B rows start at IF_B_J.
	/// </summary>
	private void InsertMethodIF(int AfterIndex, Vector3 AddMethodPosition)
	{
		bool InB = false;
		string NameID = "If_A_";
		SelectedAlgorithmList = CoddyControl.IF_A_Algorithm;
		MainFlow.IfAddPosition = MainFlow.Start_IF_A.transform.localPosition;

		if(CoddyControl.IF_B_Algorithm.Count != 0 && AddMethodPosition.y < MainFlow.Y_IF_Layout)
		{
			InB = true;
			NameID = "If_B_";
			SelectedAlgorithmList = CoddyControl.IF_B_Algorithm;
			MainFlow.IfAddPosition = MainFlow.Start_IF_B.transform.localPosition;
		}

		// Pega o ID do elemento selecionado e faz uma cópia em determinadas posições
		int ActualActionID = GetActualActionID(MainFlow.SelectedMethod.GetComponent<ActionButton>().ActionType);
		
		int xIndex = 1;
		int yIndex = 1;

		if(InB) yIndex = IF_B_J;

		for (int i = 1; i <= AfterIndex + 1; i++)
		{
			xIndex++;
			if(xIndex > 4)
			{
				xIndex = 1;
				yIndex ++;
			}
		}
		// The Created_ tag keeps the new block out of the exact-name lookups below, since
		// Algo_If_A_Created_3 never equals Algo_If_A_3.
		CreateMethodInWindow(xIndex, yIndex, ActualActionID, AfterIndex + 1, NameID + "Created_");
		
		// Insere a nova posição na coleção.
		for (int i = SelectedAlgorithmList.Count - 1; i >= AfterIndex + 1; i--)
		{
			if(i != 0)
				SelectedAlgorithmList[i] = SelectedAlgorithmList[i-1];
		}
		// As in the plain insert, values move right from the end and the list's last value is
		// dropped.
		SelectedAlgorithmList[AfterIndex + 1] = ActualActionID;

		// Realoja todos os blocos atuais.
		for (int i = SelectedAlgorithmList.Count - 1; i >= AfterIndex + 1; i--)
		{
			// Renames run from the end, so no two blocks of this list share a name during the
			// loop.
			Transform Brother = AlghoritmMethods.transform.FindChild("Algo_" + NameID + i.ToString());
			
			if(Brother != null)
			{
				if(Brother.GetComponent<ActionButton>() != null)
				{
					int ActualIndexNumber = Brother.GetComponent<ActionButton>().IndexInAlgorithm;
					ActualIndexNumber ++;
					Brother.GetComponent<ActionButton>().IndexInAlgorithm = ActualIndexNumber;
					Brother.GetComponent<TransformOrder>().OrderIndex = ActualIndexNumber;
					Brother.name = "Algo_" + NameID + ActualIndexNumber.ToString();
				}
			}
		}

		Transform NewMethod = AlghoritmMethods.transform.FindChild("Algo_" + NameID + "Created_" + (AfterIndex + 1).ToString());
		NewMethod.gameObject.name = "Algo_" + NameID + NewMethod.GetComponent<ActionButton>().IndexInAlgorithm.ToString();

		foreach(Transform loopT in AlghoritmMethods.transform)
		{
			// The name filter leaves the other IF list's blocks where they are; only blocks of
			// this list are realigned or destroyed.
			if(loopT.GetComponent<ActionButton>() != null && loopT.gameObject.name.Contains(NameID))
			{								
				int EmptyxIndex = 1;
				int EmptyyIndex = 1;
				// B blocks count rows from IF_B_J, matching where RecreateIFLayout drew them.
				if(InB) EmptyyIndex = IF_B_J;

				for (int i = 1; i <= loopT.GetComponent<ActionButton>().IndexInAlgorithm; i++)
				{
					EmptyxIndex++;
					if(EmptyxIndex > 4)
					{
						EmptyxIndex = 1;
						EmptyyIndex++;
					}
				}
				Vector3 newPosition = new Vector3(StartCreationX + (OffsetCreationX * (EmptyxIndex - 1)), StartCreationY  - (OffsetCreationY * (EmptyyIndex - 1)), (-0.31f));
				
				// Realinha se necessário.
				if(loopT.transform.localPosition != newPosition)
				{
					loopT.GetComponent<ActionButton>().NewPosition = newPosition;
					loopT.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.InAlghoritmRealign;
				}
				
				// Destroi se o index dele anterior for na Última posição válida.
				if(loopT.GetComponent<ActionButton>().IndexInAlgorithm == SelectedAlgorithmList.Count)
					Destroy(loopT.gameObject);
			}
		}
	}

	/// <summary>
	/// Called after the block at RealignBeginIndex has been removed. StartRealign is where the
	/// first following block should move to. In the IF layout, SenderName decides whether A or B is
	/// compacted.
	/// </summary>
	public void RealignsAlghoritms(int RealignBeginIndex, Vector3 StartRealign, string SenderName) // Realinha o restante dos algoritmos após o método ser deletado.
	{
		ResetErrorColor();

		if(SelectedActionLayout != ActionButton.ActionTypes.Algorithm_IF)
		{
			RealignBase(RealignBeginIndex, StartRealign); 
		}
		else
		{
			RealignIF(RealignBeginIndex, StartRealign, SenderName);
		}

		MainFlow.CheckTutorialHands();
	}

	/// <summary>
	/// Closes the gap in two steps. Blocks are walked in OrderIndex order, and each one after the
	/// gap takes the index and position its predecessor held, passed along a chain. Then list
	/// values move left and -1 fills the last slot. Deleting index 1 from [1, 2, 3, 4] gives [1, 3,
	/// 4, -1]: block 2 moves to StartRealign as index 1, and block 3 takes block 2's old position
	/// as index 2.
	/// </summary>
	private void RealignBase(int RealignBeginIndex, Vector3 StartRealign)
	{
		Vector3 BrotherPosition = StartRealign;
		int BrotherIndex = RealignBeginIndex;
		
		SelectedAlgorithmList[RealignBeginIndex] = -1; // Atualiza o valor da coleção com a ultima posição; 							
		// Sorting by OrderIndex makes the chain run in index order. The sort reads TransformOrder
		// from every child of AlghoritmMethods.
		foreach(Transform loopT in AlghoritmMethods.transform.Cast<Transform>().OrderBy(t => t.GetComponent<TransformOrder>().OrderIndex))
		{
			if(loopT.GetComponent<ActionButton>() != null && loopT.GetComponent<ActionButton>().IndexInAlgorithm > RealignBeginIndex)
			{
				int ActualIndexNumber = loopT.GetComponent<ActionButton>().IndexInAlgorithm;
			
				loopT.GetComponent<ActionButton>().NewPosition = BrotherPosition;
				loopT.GetComponent<ActionButton>().IndexInAlgorithm = BrotherIndex;
				loopT.GetComponent<TransformOrder>().OrderIndex = BrotherIndex;
				// BrotherIndex and BrotherPosition now hold this block's old index and current
				// position, which the next block will take.
				BrotherIndex = ActualIndexNumber;
				BrotherPosition = loopT.transform.localPosition;
				loopT.name = "Algo_" + loopT.GetComponent<ActionButton>().IndexInAlgorithm;
				loopT.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.InAlghoritmRealign;
			}
		}
		
		//--------------- Realinha os valores da Coleção
		for (int CollectionIndex = RealignBeginIndex; CollectionIndex < SelectedAlgorithmList.Count; CollectionIndex ++)
		{
			int NextIndex = CollectionIndex + 1;
			if(NextIndex == SelectedAlgorithmList.Count)
			{
				SelectedAlgorithmList[CollectionIndex] = -1;
			}
			else
			{
				SelectedAlgorithmList[CollectionIndex] = SelectedAlgorithmList[NextIndex];
			}
		}
	}

	/// <summary>
	/// IF version of the compaction. A is the default, and B is chosen only when B has slots and
	/// SenderName contains If_B_. Only blocks whose names contain the chosen prefix take part, and
	/// the list shift runs on the chosen list. IfAddPosition gets the chosen start marker's world
	/// position when that marker exists.
	/// </summary>
	private void RealignIF(int RealignBeginIndex, Vector3 StartRealign, string SenderName)
	{
		bool InB = false;
		string NameID = "If_A_";

		SelectedAlgorithmList = CoddyControl.IF_A_Algorithm;

		if(MainFlow.Start_IF_A != null) 
			MainFlow.IfAddPosition = MainFlow.Start_IF_A.transform.position;

		if(CoddyControl.IF_B_Algorithm.Count != 0 && SenderName.Contains("If_B_"))
		{
			InB = true;
			NameID = "If_B_";
			SelectedAlgorithmList = CoddyControl.IF_B_Algorithm;
			if(MainFlow.Start_IF_B != null) 
				MainFlow.IfAddPosition = MainFlow.Start_IF_B.transform.position;
		}
		
		Vector3 BrotherPosition = StartRealign;
		int BrotherIndex = RealignBeginIndex;
		
		SelectedAlgorithmList[RealignBeginIndex] = -1; // Atualiza o valor da coleção com a ultima posição; 							
		foreach(Transform loopT in AlghoritmMethods.transform.Cast<Transform>().OrderBy(t => t.GetComponent<TransformOrder>().OrderIndex))
		{
			if(loopT.GetComponent<ActionButton>() != null && loopT.name.Contains(NameID) && loopT.GetComponent<ActionButton>().IndexInAlgorithm > RealignBeginIndex)
			{
				int ActualIndexNumber = loopT.GetComponent<ActionButton>().IndexInAlgorithm;
				
				loopT.GetComponent<ActionButton>().NewPosition = BrotherPosition;
				loopT.GetComponent<ActionButton>().IndexInAlgorithm = BrotherIndex;
				loopT.GetComponent<TransformOrder>().OrderIndex = BrotherIndex;
				BrotherIndex = ActualIndexNumber;
				BrotherPosition = loopT.transform.localPosition;
				loopT.name = "Algo_" + NameID + loopT.GetComponent<ActionButton>().IndexInAlgorithm;
				loopT.GetComponent<ActionButton>().ActionState = ActionButton.ActionStates.InAlghoritmRealign;
			}
		}
		
		//--------------- Realinha os valores da Coleção
		for (int CollectionIndex = RealignBeginIndex; CollectionIndex < SelectedAlgorithmList.Count; CollectionIndex ++)
		{
			int NextIndex = CollectionIndex + 1;
			if(NextIndex == SelectedAlgorithmList.Count)
			{
				SelectedAlgorithmList[CollectionIndex] = -1;
			}
			else
			{
				SelectedAlgorithmList[CollectionIndex] = SelectedAlgorithmList[NextIndex];
			}
		}
	}


	/// <summary>
	/// Holder for one highlight entry: the layout it belongs to and the exact block name the marker
	/// should sit on.
	/// </summary>
	public class CurrentHighLightListType
	{
		private ActionButton.ActionTypes _HighLightLayout;
		private string _HighLightAlgo;

		public CurrentHighLightListType(ActionButton.ActionTypes HighLightLayout_In, string HighLightAlgo_in)
		{
			_HighLightLayout = HighLightLayout_In;
			_HighLightAlgo = HighLightAlgo_in;
		}
		
		public ActionButton.ActionTypes HighLightLayout {
			get {
				return this._HighLightLayout;
			}
			set {
				_HighLightLayout = value;
			}
		}

		public string HighLightAlgo {
			get {
				return this._HighLightAlgo;
			}
			set {
				_HighLightAlgo = value;
			}
		}
	}

}
