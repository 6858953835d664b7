/*
 * Runs the main menu. On Awake it loads resources and saved progress; on a return visit
 * (MainScenePreload) it skips the intro, shows the buttons and goes straight into the selected
 * pack. Update slides two panels between the pack list and a level grid according to
 * InterfaceState: OpenPack slides in and then checks pack completion, and ClosePack slides back to
 * OpenScene. OpenPack hides the pack buttons and builds the level grid in a coroutine that ends in
 * OnePackOpenned and re-enables CanBack, while ClosePack destroys that grid. StartLoadNextScene
 * starts loading the chosen level and the gameplay scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class MainScreenInterface : MonoBehaviour
{
	public GameObject TopAnimPanel;
	public GameObject BottomAnimPanel;
	public GameObject AnimSplashLogo;
	public GameObject AnimMainText;
	public GameObject HintButton;
	public GameObject OptionsButton;
	public GameObject GooglePlusButton;
	public GameObject ExitButton;
	public GameObject PlayButton;
	public InterfaceStates InterfaceState;
	/// <summary>
	/// Update only acts on OpenPack and ClosePack; the other values are resting states.
	/// </summary>
	public enum InterfaceStates
	{
		OpenScene,
		OpenPack,
		OpenPack_Completed,
		OnePackOpenned,
		ClosePack
	};
	public Camera InterfaceCamera;
	public RectTransform MovingScene1;
	public RectTransform MovingScene2;
	public Transform PackContent;
	private GameObject LevelPanel;
	/// <summary>
	/// While true, taps on packs, level cells and the full-version object in these scripts are
	/// ignored, and so is Escape.
	/// </summary>
	public bool IsPaused;
	public GameObject CoddyMainText;
	public bool CanBack = true;
	public string PackTextLangGroup;
	public string PackTextLangID;
	public GameObject PackMainText;
	/// <summary>
	/// Makes LateUpdate apply localization once, after every object's Awake and Start have run.
	/// </summary>
	private bool FirstTextUpdate = true;
	public GameObject FreeVersionPlayButton;
	public bool DropProgress;

	private void Awake()
	{
		FirstTextUpdate = true;
		ResourcesCache.CacheResources ();

		// Pausing the listener mutes all scene audio when sound is off.
		AudioListener.pause = !ResourcesCache.SoundOn;
		// PackSelect writes 0 here once the first pack is completed, so the free-version play
		// button is destroyed for good. The field is nulled so the later null checks skip it.
		if (PlayerPrefs.GetInt ("ShowWasPlay", 1) == 0)
		{
			Destroy(FreeVersionPlayButton);
			FreeVersionPlayButton = null;
		}
		// First entry into the scene: the save file is loaded if it exists, otherwise default
		// progress is used. DropProgress makes SetDefaultProgress run before the load.
		if (!ResourcesCache.MainScenePreload)
		{
			string Path = Application.persistentDataPath + "/Prog.bytes";
			if (File.Exists(Path))
			{
				if (DropProgress)
					ResourcesCache.SetDefaultProgress();
				ResourcesCache.LoadProgress();
				PackMainText.SetActive(false);
			}
			else
				ResourcesCache.SetDefaultProgress();
		} else
		{
			// Returning from a level: the intro is skipped by showing the buttons directly and
			// putting the animators into their Preload state.
			HintButton.SetActive(true);
			OptionsButton.SetActive(true);
			GooglePlusButton.SetActive(true);
			ExitButton.SetActive(true);
			PlayButton.SetActive(true);
			AnimMainText.GetComponent<Animator>().SetBool("Preload", true);
			TopAnimPanel.GetComponent<Animator>().SetBool("Preload", true);
			BottomAnimPanel.GetComponent<Animator>().SetBool("Preload", true);
			AnimSplashLogo.SetActive(false);

			// Counts returns to the menu. The counter stops being saved once it would reach 6, so
			// the rate panel appears on the 2nd return and the other panel on the 5th, each only
			// once. Example: a stored 1 becomes 2, is saved and spawns the rate panel; a stored 5
			// becomes 6, fails the check and is never written.
			int RemainPanelsToAdd = PlayerPrefs.GetInt("AddedPanelsTicket", 0);
			RemainPanelsToAdd += 1;
			if (RemainPanelsToAdd < 6)
			{
				PlayerPrefs.SetInt("AddedPanelsTicket", RemainPanelsToAdd);
				if (RemainPanelsToAdd == 2)
				{
					GameObject obj = Instantiate(Resources.Load("Panels/RatePanel", typeof(GameObject))) as GameObject;
					obj.transform.SetParent(GameObject.Find("Canvas").transform,false);
				}
				if (RemainPanelsToAdd == 5)
				{
					GameObject obj = Instantiate(Resources.Load("Panels/FaceBookPanel", typeof(GameObject))) as GameObject;
					obj.transform.SetParent(GameObject.Find("Canvas").transform,false);
				}
			}
			// Places the panels at their open positions at once, drops the pack buttons out of
			// sight, and then rebuilds the level grid through OpenPack.
			InterfaceState = InterfaceStates.OnePackOpenned;
			MovingScene1.anchoredPosition = new Vector2 (-2100,0);
			MovingScene2.anchoredPosition = new Vector2 (0,0);
			foreach(Transform t in PackContent) 
			{
				if(t.GetComponent<PackSelect>() != null)
				{
					t.GetComponent<PackSelect>().PackIsHiden();
				}
			}
			OpenPack();
		}

	}

	/// <summary>
	/// Only objects tagged MainScreenPack with a PackIndex other than -1 are checked, because
	/// CheckPackCompleted indexes saved progress with that value.
	/// </summary>
	public void CheckPacksComplition()
	{
		GameObject[] Packs = GameObject.FindGameObjectsWithTag("MainScreenPack");
		foreach (GameObject Pack in Packs)
			if (Pack.GetComponent<PackSelect>().PackIndex != -1)
				Pack.GetComponent<PackSelect>().CheckPackCompleted();
	}
	
	void LateUpdate()
	{
		if (FirstTextUpdate)
		{
			ResourcesCache.ApplyLocalizationAllText();
			FirstTextUpdate = false;
		}
	}

	/// <summary>
	/// Sets OpenPack and waits one fixed-update step, repeating while the state read after the wait
	/// is not OpenPack.
	/// </summary>
	public IEnumerator StartOpenPack()
	{
		while (InterfaceState != InterfaceStates.OpenPack)
		{
			InterfaceState = InterfaceStates.OpenPack;
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void ShowLanguageChange()
	{   
		if (PlayerPrefs.GetInt("ChangingLanguageHint", 1) == 1)
		{

			GameObject obj = Instantiate(Resources.Load("TutorialsHands/ChangeLanguageHere", typeof(GameObject))) as GameObject;
			obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
			obj.name = "ChangeLanguageHint";
			PlayerPrefs.SetInt("ChangingLanguageHint", 0);
		}
	}
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		if (!IsPaused)
		{
			// Escape on build scene 0 is forwarded to the handler of the object named BackButton,
			// which must exist and carry InterfaceButton.
			if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevel == 0)
			{
				GameObject GoBack = GameObject.Find("BackButton");
				GoBack.GetComponent<InterfaceButton>().BackButtonClick();
			}
		}
		switch (InterfaceState)
		{
		// Both panels move 140 units per frame. Completion is tested by scene 2 being exactly at
		// the origin, which MoveTowards reaches once it is within one step. Example: from x 2032
		// this takes 15 frames (14 steps of 140, then 72).
		case InterfaceStates.OpenPack:
			MovingScene1.anchoredPosition = Vector2.MoveTowards(MovingScene1.anchoredPosition, new Vector2(-2591f, 0f), 140f);
			MovingScene2.anchoredPosition = Vector2.MoveTowards(MovingScene2.anchoredPosition, new Vector2(0f, 0f), 140f);
			if (Vector2.Distance(MovingScene2.anchoredPosition,new Vector2(0f,0f)) <= 0f)
			{
				InterfaceState = InterfaceStates.OpenPack_Completed;
                CheckPacksComplition();
			}
			break;
		// The pack row's local position is reset on every closing frame, and the state returns to
		// OpenScene once scene 1 is back at the origin.
		case InterfaceStates.ClosePack:
			MovingScene1.anchoredPosition = Vector2.MoveTowards(MovingScene1.anchoredPosition, new Vector2(0f, 0f), 140f);
			MovingScene2.anchoredPosition = Vector2.MoveTowards(MovingScene2.anchoredPosition, new Vector2(2032, 0f), 140f);
			PackContent.transform.localPosition = new Vector3(0f,1f,330f);
			if (Vector2.Distance(MovingScene1.anchoredPosition,new Vector2(0f,0f)) <= 0f)
				InterfaceState = InterfaceStates.OpenScene;
			break;
		}
	}

	/// <summary>
	/// Gives each PackSelect child the new state 0.02 s apart, so the buttons start sliding one
	/// after another; PackSelect.Update performs the move.
	/// </summary>
	private IEnumerator MovingPacks(PackSelect.ButtonStates HidingType)
	{
		foreach(Transform K in PackContent)
		{
			if (K.GetComponent<PackSelect>() != null)
			{
				K.GetComponent<PackSelect>().ButtonState = HidingType;
				yield return new WaitForSeconds(0.02f);
			}
		}
	}
	/// <summary>
	/// Builds one cell per entry in the selected pack's progress list, six per row, spawning a cell
	/// every 0.02 s. Example: the 8th cell (i = 7) gets IPos 2 and JPos 2, so x = 14.36 + 1.82 =
	/// 16.18 and y = 2.88 - 1.8 = 1.08.
	/// </summary>
	private IEnumerator LoadPackLevels()
	{
		LevelPanel =  Instantiate(ResourcesCache.SelectionLevelPanel) as GameObject;
		LevelPanel.transform.SetParent(MovingScene2.transform, false);

		int IPos = 1;
		int JPos = 1;
		int LevelNumber = 1;
		
		for(int i = 0; i < (ResourcesCache.CurrentGameProgress.Progress[ResourcesCache.SelectionPackIndex].Pack.Count); i++)
		{
			GameObject SelectionLevel = Instantiate(ResourcesCache.LevelCellObject, new Vector3(14.36f + 1.82f * (IPos-1), 2.88f - 1.8f * (JPos-1), -0.18f), Quaternion.identity) as GameObject;
			IPos++;
			if (IPos > 6)
			{
				IPos = 1;
				JPos++;
			}
			SelectionLevel.transform.SetParent(LevelPanel.transform, false);
			SelectionLevel.GetComponent<SelectionLevelCell>().LevelNumber = LevelNumber;
			SelectionLevel.GetComponent<SelectionLevelCell>().LevelIndex = i;
			SelectionLevel.GetComponent<SelectionLevelCell>().LevelState = ResourcesCache.CurrentGameProgress.Progress[ResourcesCache.SelectionPackIndex].Pack[i];
			SelectionLevel.GetComponent<SelectionLevelCell>().SetAllPictures();
			SelectionLevel.GetComponent<SelectionLevelCell>().InterfaceParent = this;
			LevelNumber++;
			yield return new WaitForSeconds(0.02f);
		}
		// Back navigation is allowed again only after the last cell is placed.
		InterfaceState = InterfaceStates.OnePackOpenned;
		CanBack = true;
	}
	
	/// <summary>
	/// Copies the pack's localization keys into the title text before refreshing and showing it. It
	/// then disables the scene-2 collider and starts both hiding the pack buttons and building the
	/// grid. CanBack stays false until the build ends.
	/// </summary>
	public void OpenPack()
	{
		GameObject RecomText = GameObject.Find ("RecomendationText");


		if (RecomText != null)
			RecomText.SetActive (false);

		CanBack = false;
		PackMainText.GetComponent<LocText> ().LangGroup = PackTextLangGroup;
		PackMainText.GetComponent<LocText> ().LangID = PackTextLangID;

		PackMainText.GetComponent<LocText> ().RefreshText ();
		PackMainText.SetActive (true);
		MovingScene2.GetComponent<BoxCollider2D>().enabled = false;
		StartCoroutine(MovingPacks(PackSelect.ButtonStates.HideButton));
		
		StartCoroutine(LoadPackLevels());
		if (FreeVersionPlayButton != null)
		{
			FreeVersionPlayButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets OpenPack_Completed rather than ClosePack, so Update does not slide the panels here. The
	/// buttons start to unhide and the level grid is destroyed at once.
	/// </summary>
	public void ClosePack()
	{
		MovingScene2.GetComponent<BoxCollider2D>().enabled = true;
		StartCoroutine(MovingPacks(PackSelect.ButtonStates.UnHideButton));
		InterfaceState = 	InterfaceStates.OpenPack_Completed;
		PackMainText.SetActive (false);
		Destroy(LevelPanel);
		if (FreeVersionPlayButton != null)
		{
			FreeVersionPlayButton.SetActive(true);
		}
	}
	
	public void StartLoadNextScene()
	{
		// The level path is built from the selected indices, for example pack 2 and level 5 give
		// Pack2/Level5. Build scene 1 is then loaded asynchronously.
		StartCoroutine(ResourcesCache.LoadLevel("Pack" + ResourcesCache.SelectionPackIndex.ToString() + "/" + "Level" + ResourcesCache.SelectionLevelIndex.ToString()));
		SceneManager.LoadSceneAsync(1);
	}
}
