/*
 * Drives one command block in a visual programming interface. Palette buttons, layout buttons,
 * blocks placed in a routine and the block being dragged all use this component, and ActionState
 * tells them apart. Update hit-tests presses and starts a hold timer. LateUpdate turns a long hold
 * into a drag by spawning or detaching a block, which it stores in the shared
 * GameFlow.SelectedMethod. CheckButtonUp then resolves the release as a tap, a layout switch, a
 * deletion or a drop, through the active ControlWindow. The insertion highlight is a single object
 * held in GameFlow, created or destroyed by whichever instance is dragging or releasing.
 */
using UnityEngine;

public class ActionButton : MonoBehaviour {

	public enum ActionTypes {MoveForward,TurnLeft,TurnRight,Sleep,Jump,PickUp,Use,CreateBlock,Algorithm_Main,Algorithm_Proc1,Algorithm_Proc2,Algorithm_Proc3,Algorithm_IF,Algorithm_For,Null}
	/// <summary>
	/// Created slides the block into its row and then becomes Normal. ReCreated falls and is
	/// destroyed. ToAlgorithm marks the block following the pointer. InAlgorithm blocks sit in the
	/// routine, and InAlghoritmRealign ones are easing toward NewPosition. WindowSelection marks
	/// buttons that switch the algorithm layout.
	/// </summary>
	public enum ActionStates{Created,ReCreated,Normal,InAlgorithm,ToAlgorithm,InAlghoritmRealign,WindowSelection}
	
	public ActionTypes ActionType;
	public ActionStates ActionState = ActionStates.Normal;
	public int ActionID;
	/// <summary>
	/// Starts at -1; compared against SelectedAlgorithmList.Count-1 to tell whether this is the
	/// last block of the list.
	/// </summary>
	public int IndexInAlgorithm = -1;

	public ControlWindow SenderWindow;
	public GameFlow MainFlow;
	public Vector3 OldPosition;
	/// <summary>
	/// Target that InAlghoritmRealign blocks ease toward in Update.
	/// </summary>
	public Vector3 NewPosition;

	/// <summary>
	/// ClickTime is the Time.time of the press. ClickState is 0 when idle, 1 after a press on this
	/// button, and 2 once the hold has lasted TimeToCreateMethodDuplicate. Since the tap branches
	/// of CheckButtonUp need 1, a release that follows a long hold is not also treated as a tap.
	/// </summary>
	float ClickTime;
	bool ClickTimerEnable = false;
	int ClickState;

	// Use this for initialization
	void Start () {
		// Looked up by object name, so the scene needs an object called "GameFlow" with that
		// component; every other method dereferences MainFlow.
		MainFlow = GameObject.Find("GameFlow").GetComponent<GameFlow>();
	}
	
	// Update is called once per frame
	void Update () {

		// The entry slide runs before the pause check, so it still finishes while the game is
		// paused. It moves at 20 units per second toward y = 0.88, keeping x and z.
		if (ActionState == ActionStates.Created)
		{
			Vector3 Pos = transform.localPosition;
			Vector3 NewPos = new Vector3(Pos.x, 0.88f, Pos.z);
			transform.localPosition = Vector3.MoveTowards(Pos, NewPos, Time.smoothDeltaTime*20);
			
			if (Vector3.Distance(transform.localPosition, NewPos) <= 0.0001f)
			{
				ActionState = ActionStates.Normal;
			}
		}

		// Everything below, including press detection and release handling, is skipped while
		// paused.
		if (MainFlow.IsPaused)
		return;

		if (MainFlow.LevelIsRestarting == false)
		{		
			// Release handling runs before the highlight update, so a drop is decided with the
			// highlight as it stood before this frame's update.
			CheckButtonUp();
			
			MovingSelectedMethodWithHighLight();
			
			if (ActionState == ActionStates.InAlghoritmRealign)
			{
				// Speed is the remaining distance times 15 per second, so the block decelerates as
				// it nears NewPosition: 1 unit away it moves about 15*dt, and 0.1 away ten times
				// slower. The 0.001 threshold ends the easing, since a step proportional to
				// distance only approaches the target.
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, NewPosition, Time.deltaTime*Vector3.Distance(transform.localPosition, NewPosition)*15);
				if (Vector3.Distance(transform.localPosition, NewPosition) <= 0.001f)
				{
					ActionState = ActionStates.InAlgorithm;
				}
			}
			
			
			if (Input.GetMouseButtonDown(0))
			{
				Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
				
				// Layer 11 is excluded from every pointer hit test in this class except the
				// highlight test, which uses layer 9 alone.
				int layerMask = 1 << 11;
				layerMask = ~layerMask;
				
				Collider2D targetObject = Physics2D.OverlapPoint(clickPosition, layerMask);
				// The press only counts when the single collider returned at the pointer belongs
				// to this button.
				if(targetObject && targetObject.gameObject == gameObject)
				{
					if (ResourcesCache.SoundOn == true) {MainFlow.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.Click);}
					// Stays set until any mouse-up clears it in LateUpdate, regardless of what was
					// hit.
					MainFlow.InterfaceButtonClick = true;
					
					ClickTimerEnable = true;
					ClickTime = Time.time;
					ClickState = 1;
				}
			}
		}
	}

	void LateUpdate()
	{
		//This is the part of method that player add to algorithm
		//when one of the same method in algorithm already created
		if(ActionState == ActionStates.ReCreated)
		{
			Vector3 pos = transform.localPosition;
			pos.y -= 0.2f;
			transform.localPosition = pos;
			
			// Falls 0.2 local units per frame, so the speed depends on frame rate; from y = 0.88
			// it takes 35 frames to pass -6 and be destroyed.
			if (pos.y <= -6)
			{
				Destroy(gameObject);
			}
		}

		if (ClickTimerEnable == true)
		{
			// Fires once, when the button has been held for TimeToCreateMethodDuplicate seconds;
			// the timer is disabled so it cannot fire again on this press.
			if (Time.time - ClickTime >= MainFlow.TimeToCreateMethodDuplicate)
			{
				ClickState = 2;
				ClickTime = 0;
				ClickTimerEnable = false;

				// Palette and layout buttons spawn a dragged copy, while a block already in the
				// routine is itself picked up.
				if (ActionState == ActionStates.Normal || ActionState == ActionStates.WindowSelection) 
				{
					SelectMethod();
				}
				
				if (ActionState == ActionStates.InAlgorithm)
				{
					CatchMethodInActionWindows();						
				}
			}
		}


		if (Input.GetMouseButtonUp(0))
		{
			MainFlow.InterfaceButtonClick = false;
		}
	}

	/// <summary>
	/// Called by every active instance each frame. Each one pins the shared SelectedMethod to the
	/// pointer at z = 1.5, but only the instance in ToAlgorithm, the dragged block, manages the
	/// insertion highlight.
	/// </summary>
	void MovingSelectedMethodWithHighLight()
	{

		if (MainFlow.SelectedMethod != null)
		{
			Vector3 worldObjPosition = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			worldObjPosition.z = 1.5f;
			MainFlow.SelectedMethod.transform.localPosition = worldObjPosition;
		}
		
		if (ActionState == ActionStates.ToAlgorithm)
		{
			if (MainFlow.SelectedMethod != null)
			{
				Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
				
				// Only layer 9 is tested here, the layer CatchMethodInActionWindows requires of
				// blocks inside the routine.
				int layerMask = 1 << 9;
				
				Collider2D targetCollider = Physics2D.OverlapPoint(clickPosition, layerMask);
				
				//Insert In Algorithm
				if (targetCollider && targetCollider.gameObject.GetComponent<ActionButton>() != null && (targetCollider.gameObject.GetComponent<ActionButton>()).ActionState == ActionStates.InAlgorithm)
				{
					GameObject targetObject = targetCollider.gameObject;
					
					// Hovering a block whose name contains If_A_ or If_B_ retargets
					// SelectedAlgorithmList to that branch, so the last-block check below measures
					// against the branch's own list; otherwise the earlier selection is kept.
					if (targetCollider.gameObject.name.Contains("If_A_"))
					{
						MainFlow.ActiveControlWindow.SelectedAlgorithmList = MainFlow.ActiveControlWindow.CoddyControl.IF_A_Algorithm;
					}
					if (targetCollider.gameObject.name.Contains("If_B_"))
					{
						MainFlow.ActiveControlWindow.SelectedAlgorithmList = MainFlow.ActiveControlWindow.CoddyControl.IF_B_Algorithm;
					}
					
					// Pointer right of the target's center offers an insert after it, at +0.77 x,
					// unless the target is the last block, which removes the highlight instead.
					// Left of center always offers an insert before it, at -0.77 x.
					if (screenPoint.x >= targetObject.transform.position.x) //create highlight position
					{
						if (targetCollider.gameObject.GetComponent<ActionButton>().IndexInAlgorithm < MainFlow.ActiveControlWindow.SelectedAlgorithmList.Count-1) //Is not last block in algorithm!
						{
							CreateHighLight(targetObject.transform.localPosition, targetObject.transform.parent);
							
							Vector3 pos = targetObject.transform.localPosition;
							pos.x += 0.77f;
							pos.z = -2.5f;
							MainFlow.InsertToAlgorithmHighLight.transform.localPosition = pos;
							MainFlow.InsertToAlgorithmHighLight.GetComponent<Animation>().Play();
							
						}else
						{
							if (MainFlow.InsertToAlgorithmHighLight != null) {Destroy(MainFlow.InsertToAlgorithmHighLight);}
						}
					}else
					{
						CreateHighLight(targetObject.transform.localPosition, targetObject.transform.parent);
						Vector3 pos = targetObject.transform.localPosition;
						pos.x -= 0.77f;
						pos.z = -2.5f;
						MainFlow.InsertToAlgorithmHighLight.transform.localPosition = pos;
						MainFlow.InsertToAlgorithmHighLight.GetComponent<Animation>().Play();
					}
				}else
				{
					if (MainFlow.InsertToAlgorithmHighLight != null) {Destroy(MainFlow.InsertToAlgorithmHighLight);}
				}

			}
		}
	}

	/// <summary>
	/// Stops a pending hold from firing and sends the block into the falling-and-destroy path of
	/// LateUpdate.
	/// </summary>
	public void StartRecreate()
	{
		ClickTimerEnable = false;
		ActionState = ActionStates.ReCreated;
	}

	/// <summary>
	/// Creates the shared highlight only when none exists; later calls leave it and its parent
	/// unchanged, and the callers just move it.
	/// </summary>
	void CreateHighLight(Vector3 HighLightPosition, Transform HighLightParent)
	{
		if (MainFlow.InsertToAlgorithmHighLight == null)
		{
			MainFlow.InsertToAlgorithmHighLight = Instantiate(ResourcesCache.InsertHighLight) as GameObject;
			MainFlow.InsertToAlgorithmHighLight.transform.SetParent(HighLightParent, false);
			MainFlow.InsertToAlgorithmHighLight.transform.localPosition = HighLightPosition;
		}
	}

	/// <summary>
	/// Re-tests, after the hold time, that the pointer is still over this button, so sliding off
	/// during the hold spawns nothing.
	/// </summary>
	void SelectMethod()
	{
		if (ActionState == ActionStates.Normal || ActionState == ActionStates.WindowSelection)
		{
			Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
			
			int layerMask = 1 << 11;
			layerMask = ~layerMask;
			
			Collider2D targetObject = Physics2D.OverlapPoint(clickPosition, layerMask);
			if(targetObject && targetObject.gameObject == gameObject)
			{
				CreateToAlgoMethod ();

			}
		}
	} 

	//Create new instance of method and mark it for movement to algorithm
	void CreateToAlgoMethod()
	{
		Vector3 pos = Vector3.zero;
		pos.z = -1.5f;
		
		// Algorithm_Main and Null have no case here, so for them SelectedMethod keeps whatever
		// value it already had.
		switch (ActionType)
		{
		case ActionTypes.MoveForward:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.MoveForward_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.TurnLeft:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.TurnLeft_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.TurnRight:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.TurnRight_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Sleep:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Sleep_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Jump:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Jump_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.PickUp:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.PickUp_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Use:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Use_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.CreateBlock:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.CreateBlock_Button, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Algorithm_Proc1:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Algorithm_Proc1, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Algorithm_Proc2:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Algorithm_Proc2, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Algorithm_Proc3:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Algorithm_Proc3, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Algorithm_For:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Algorithm_For, pos, Quaternion.identity) as GameObject;
			break;
		case ActionTypes.Algorithm_IF:
			MainFlow.SelectedMethod = Instantiate(ResourcesCache.Algorithm_IF, pos, Quaternion.identity) as GameObject;
			break;
		}
		
		if (MainFlow.SelectedMethod != null)
		{
			MainFlow.SelectedMethod.name = "ToAlgo";
			// Parenting with worldPositionStays false makes pos a local offset inside ActionPanel.
			// The detach at the end keeps the resulting world position, so the copy starts at the
			// panel origin with z -1.5 in panel space.
			MainFlow.SelectedMethod.transform.SetParent(MainFlow.ActionPanel.transform, false);
			MainFlow.SelectedMethod.transform.localPosition = pos;
			(MainFlow.SelectedMethod.GetComponent<ActionButton>()).ActionState = ActionStates.ToAlgorithm;
			// With its collider off, the dragged block never hides the target under the pointer
			// from the hit tests in CheckButtonUp and MovingSelectedMethodWithHighLight.
			MainFlow.SelectedMethod.GetComponent<BoxCollider2D>().enabled = false;
			MainFlow.SelectedMethod.GetComponent<Animator>().SetBool("CreateDuplicate",true);
			
			MainFlow.SelectedMethod.transform.SetParent(null, true);
		}
	}

	/// <summary>
	/// Picks up this placed block itself rather than a copy. RealignsAlghoritms gets its index,
	/// position and name before it is detached. It is then marked ToAlgorithm, renamed "ToAlgo" and
	/// made SelectedMethod, so the drop logic in CheckButtonUp treats it like a fresh copy.
	/// </summary>
	void CatchMethodInActionWindows()
	{

		Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
		Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
		
		int layerMask = 1 << 11;
		layerMask = ~layerMask;
		
		Collider2D targetObject = Physics2D.OverlapPoint(clickPosition, layerMask);
		// The layer 9 test limits pickup to blocks inside the routine.
		if(targetObject && targetObject.gameObject == gameObject && targetObject.gameObject.layer == 9)
		{
			MainFlow.ActiveControlWindow.RealignsAlghoritms(IndexInAlgorithm, transform.localPosition, gameObject.name);

			transform.SetParent(null, true);
			
			GetComponent<Animator>().SetBool("CreateDuplicate",true);
			GetComponent<Animator>().SetBool("CreateInActionWindow",false);
			
			ActionState = ActionStates.ToAlgorithm;
			
			Vector3 pos = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.z = 5.0f;
			MainFlow.SelectedMethod = gameObject;
			MainFlow.SelectedMethod.name = "ToAlgo";
			
			MainFlow.SelectedMethod.transform.localPosition = pos;
			MainFlow.SelectedMethod.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	/// <summary>
	/// Only the algorithm types switch layout. Each moves the SelectionAlgorithm marker to this
	/// button's position, offset by (0.004, -0.048851) at z -0.11, before ChangeAlgorithmLayout;
	/// any other type does nothing.
	/// </summary>
	public void LayoutRecreate(ActionTypes SelectedAction)
	{

		switch(SelectedAction)
		{
		case ActionTypes.Algorithm_Main:
			SenderWindow.SelectedActionLayout = ActionTypes.Algorithm_Main;
			SenderWindow.SelectionAlgorithm.transform.localPosition = new Vector3(transform.localPosition.x + 0.004f, transform.localPosition.y - 0.048851f, -0.11f);
			SenderWindow.ChangeAlgorithmLayout();
			break;

		case ActionTypes.Algorithm_Proc1:
			SenderWindow.SelectedActionLayout = ActionTypes.Algorithm_Proc1;
			SenderWindow.SelectionAlgorithm.transform.localPosition = new Vector3(transform.localPosition.x + 0.004f, transform.localPosition.y - 0.048851f, -0.11f);
			SenderWindow.ChangeAlgorithmLayout();
			break;

		case ActionTypes.Algorithm_Proc2:
			SenderWindow.SelectedActionLayout = ActionTypes.Algorithm_Proc2;
			SenderWindow.SelectionAlgorithm.transform.localPosition = new Vector3(transform.localPosition.x + 0.004f, transform.localPosition.y - 0.048851f, -0.11f);
			SenderWindow.ChangeAlgorithmLayout();
			break;

		case ActionTypes.Algorithm_Proc3:
			SenderWindow.SelectedActionLayout = ActionTypes.Algorithm_Proc3;
			SenderWindow.SelectionAlgorithm.transform.localPosition = new Vector3(transform.localPosition.x + 0.004f, transform.localPosition.y - 0.048851f, -0.11f);
			SenderWindow.ChangeAlgorithmLayout();
			break;

		case ActionTypes.Algorithm_IF:
			SenderWindow.SelectedActionLayout = ActionTypes.Algorithm_IF;
			SenderWindow.SelectionAlgorithm.transform.localPosition = new Vector3(transform.localPosition.x + 0.004f, transform.localPosition.y - 0.048851f, -0.11f);
			SenderWindow.ChangeAlgorithmLayout();			
			break;

		case ActionTypes.Algorithm_For:
			SenderWindow.SelectedActionLayout = ActionTypes.Algorithm_For;
			SenderWindow.SelectionAlgorithm.transform.localPosition = new Vector3(transform.localPosition.x + 0.004f, transform.localPosition.y - 0.048851f, -0.11f);
			SenderWindow.ChangeAlgorithmLayout();
			break;
		}
	}

	//this is the big part of moving, destroying and recreating methods
	//all link with touch up, all work here
	void CheckButtonUp()
	{
		// Set by a branch that handled the release; most later branches test it and stand down.
		bool RequestExit = false;

		if (Input.GetMouseButtonUp(0) && ActionState == ActionStates.WindowSelection && RequestExit == false )
		{
			//select method
			Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
			
			int layerMask = 1 << 11;
			layerMask = ~layerMask;
			
			Collider2D targetObject = Physics2D.OverlapPoint(clickPosition, layerMask);
			if(targetObject && targetObject.gameObject == gameObject)
			{
				if (GetComponent<Animator>().GetBool("Clicked") == false)
				{
					GetComponent<Animator>().SetBool("Clicked", true);
				}

				LayoutRecreate(ActionType);

				// Releasing over a picker button while dragging a block of a different type adds
				// it to the routine and destroys the dragged copy.
				if (MainFlow.SelectedMethod != null && MainFlow.SelectedMethod.GetComponent<ActionButton>().ActionType != ActionType)
				{
					MainFlow.ActiveControlWindow.AddMethodToAlgorithm(screenPoint);
					
					Destroy(MainFlow.SelectedMethod);
					
				}
				
				RequestExit = true;
				
			}
		}

		// A short tap on a placed block deletes it: the hold has not fired, so ClickState is still
		// 1. The window realigns the remaining blocks and the Deleted animator flag plays the
		// removal.
		if (Input.GetMouseButtonUp(0) && ActionState == ActionStates.InAlgorithm && ClickState == 1 && RequestExit == false)
		{
			
			Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
			
			int layerMask = 1 << 11;
			layerMask = ~layerMask;
			
			Collider2D targetObject = Physics2D.OverlapPoint(clickPosition, layerMask);
			
			if(targetObject && targetObject.gameObject.GetComponent<ActionButton>() != null && 
			   (targetObject.gameObject.GetComponent<ActionButton>()).ActionState == ActionStates.InAlgorithm && 
			   targetObject.gameObject == gameObject) //This is the part where we delete method
			{
				MainFlow.ActiveControlWindow.RealignsAlghoritms(IndexInAlgorithm, transform.localPosition, gameObject.name); //Realign methods in algorithm
				GetComponent<Animator>().SetBool("Deleted",true);
				RequestExit = true;
				ResetClickTimer();
			}
			
		}

		// A short tap on a palette button appends a copy, at Vector3.zero in ordinary layouts or
		// at IfAddPosition in the IF layout. The copy only serves AddMethodToAlgorithm and is
		// destroyed right after.
		if (Input.GetMouseButtonUp(0) && ActionState == ActionStates.Normal && RequestExit == false && ClickState == 1) //This is the part where we add new method to ActionWindow
		{

			Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
			
			int layerMask = 1 << 11;
			layerMask = ~layerMask;
			
			Collider2D targetObject = Physics2D.OverlapPoint(clickPosition, layerMask);
			
			if(targetObject && targetObject.gameObject.GetComponent<ActionButton>() != null && 
			   (targetObject.gameObject.GetComponent<ActionButton>()).ActionState == ActionStates.Normal && 
			   targetObject.gameObject == gameObject) 
			{
				GetComponent<Animator>().SetBool("Clicked", true); 

				if (MainFlow.ActiveControlWindow.SelectedActionLayout != ActionButton.ActionTypes.Algorithm_IF)
				{
					CreateToAlgoMethod();
					MainFlow.ActiveControlWindow.AddMethodToAlgorithm(Vector3.zero);
				}else
				{
					CreateToAlgoMethod();

					// In the IF layout, taps keep targeting branch A's start button until the IF_A
					// list holds no -1 entry; from then on IfAddPosition moves to branch B's start
					// button.
					if (MainFlow.Start_IF_A != null && MainFlow.IfAddPosition == MainFlow.Start_IF_A.transform.position
					    && MainFlow.ActiveControlWindow.CoddyControl.IF_A_Algorithm.Contains(-1) == false && MainFlow.Start_IF_B != null)
					{
						MainFlow.IfAddPosition = MainFlow.Start_IF_B.transform.position;
					}
					MainFlow.ActiveControlWindow.AddMethodToAlgorithm(MainFlow.IfAddPosition);
				}

				if (MainFlow.SelectedMethod != null) {Destroy(MainFlow.SelectedMethod);}

				RequestExit = true;
				
			}
			
			
		}

		//This is part of method, when player add method to ActionWindow by TouchUp
		//due to moving it from parent location to ActionWindow coordinates!
		if (Input.GetMouseButtonUp(0) && MainFlow.SelectedMethod != null && ActionState == ActionStates.ToAlgorithm && RequestExit == false)
		{
			// The state is reset before the hit tests, so even an unmatched drop takes this block
			// out of ToAlgorithm and the highlight code stops tracking it.
			ActionState = ActionStates.Normal;
			
			Vector3 screenPoint = MainFlow.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 clickPosition = new Vector2(screenPoint.x, screenPoint.y);
			
			int layerMask = 1 << 11;
			layerMask = ~layerMask;
			
			Collider2D targetObject = Physics2D.OverlapPoint(clickPosition, layerMask);
			
			//Add method in Algorithm
			if(targetObject && targetObject.gameObject == MainFlow.ActiveControlWindow.gameObject && RequestExit == false)
			{
				MainFlow.ActiveControlWindow.AddMethodToAlgorithm(screenPoint);
				
				if (MainFlow.SelectedMethod != null) {MainFlow.SelectedMethod.GetComponent<Animator>().SetBool("Deleted",true);}
				
				RequestExit = true;
			}

			//For IF_Start_A/B Buttons
			if (targetObject && targetObject.gameObject.GetComponent<StartIfButton>() != null)
			{
				MainFlow.IfAddPosition = targetObject.transform.position;
				
				MainFlow.ActiveControlWindow.AddMethodToAlgorithm(targetObject.transform.position);
				
				if (MainFlow.SelectedMethod != null) {MainFlow.SelectedMethod.GetComponent<Animator>().SetBool("Deleted",true);}
				
				RequestExit = true;
				
			}
			
			//this method need to insert method from left to right and from right to left;
			//However not full algorithm, but only inside IF_A,IF_B or Proc Algorithms
			//And keep the block highlight when we add method!
			if(targetObject && targetObject.gameObject.GetComponent<ActionButton>() != null && targetObject.gameObject != gameObject && RequestExit == false) //Insert method to algorithm
			{
				GameObject TargetObject = targetObject.gameObject;
				
				if (TargetObject.GetComponent<ActionButton>().ActionState == ActionButton.ActionStates.InAlgorithm)
				{
					
					// Inserting needs the highlight, so only a drop made while one was showing
					// inserts: right of center passes false, left passes true. Without a highlight
					// the release falls through and the block is discarded below.
					if (MainFlow.InsertToAlgorithmHighLight != null)
					{
						if (screenPoint.x > TargetObject.transform.position.x)
						{
							
							int IndexInAlg = TargetObject.GetComponent<ActionButton>().IndexInAlgorithm;
							MainFlow.ActiveControlWindow.InsertMethod(IndexInAlg, screenPoint, false);
							
							RequestExit = true;
						}else //Insert to left
						{
							int IndexInAlg = TargetObject.GetComponent<ActionButton>().IndexInAlgorithm;
							MainFlow.ActiveControlWindow.InsertMethod(IndexInAlg, screenPoint, true);
							
							RequestExit = true;
						}
					}
				}
				if (MainFlow.InsertToAlgorithmHighLight != null) {Destroy(MainFlow.InsertToAlgorithmHighLight);}
				
				if (MainFlow.SelectedMethod != null) {MainFlow.SelectedMethod.GetComponent<Animator>().SetBool("Deleted",true);}
				
			} 
			
			
			
			//Catch Create One Method InAlgorithm by TouchUp again!
			if (targetObject && targetObject.gameObject.GetComponent<ActionButton>() != null 
			    && targetObject.gameObject.GetComponent<ActionButton>().ActionType == ActionType 
			    && RequestExit == false && targetObject.gameObject.GetComponent<ActionButton>().ActionState == ActionStates.Normal) //similar button exist in algorithm!
			{

				if (MainFlow.ActiveControlWindow.SelectedActionLayout != ActionButton.ActionTypes.Algorithm_IF)
				{
					MainFlow.ActiveControlWindow.AddMethodToAlgorithm(Vector3.zero);
				}else
				{
					MainFlow.ActiveControlWindow.AddMethodToAlgorithm(MainFlow.IfAddPosition);
				}
				RequestExit = true;
				
			}   
			
			
			// Any drop that no branch handled plays the Deleted animation on the dragged block.
			if (RequestExit == false)
			{
				MainFlow.SelectedMethod.GetComponent<Animator>().SetBool("Deleted",true);
			}

			ResetClickTimer();
		}
		
		// Any release cancels a hold that has not fired yet, so a tap never turns into a drag
		// afterwards.
		if (Input.GetMouseButtonUp(0) && ClickTimerEnable)
		{
			ResetClickTimer();
		}

		// Every release clears the insertion highlight, whichever instance handles it.
		if (Input.GetMouseButtonUp(0) && MainFlow.InsertToAlgorithmHighLight != null)
		{
			Destroy(MainFlow.InsertToAlgorithmHighLight);
		}
	}

	void ResetClickTimer()
	{
		ClickTimerEnable = false;
		ClickTime = 0;
		ClickState = 0;
	}

	public void ClickedRelease()
	{
		GetComponent<Animator>().SetBool("Clicked", false);
	}

	public void DeleteObject()
	{
		// Also clears the shared highlight so it does not outlive the block being removed.
		if (MainFlow.InsertToAlgorithmHighLight != null) {Destroy(MainFlow.InsertToAlgorithmHighLight);}
		Destroy(gameObject);
	}
}
