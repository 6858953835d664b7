/*
 * Runs one pack button. A tap that starts and ends on it while the row is not being dragged stores
 * its index and opens the pack on MainScreenInterface, passing its label's localization keys for
 * the title. ButtonState slides the button down to y -8 or back up to y 0, and
 * MainScreenInterface.MovingPacks sets that state for each button in turn. CheckPackCompleted adds
 * a star badge and reports an achievement once no level in the pack is unfinished, locked or
 * skipped. The object named GetFull plays the click sound but opens nothing.
 */
using UnityEngine;

public class PackSelect : MonoBehaviour
{
	public MainScreenInterface InterfaceController;
	public enum ButtonStates
	{
		Normal,
		HideButton,
		UnHideButton
	};
	public ButtonStates ButtonState;
	
	public int PackIndex;
	public PackMover MoverParent;
	public GameObject PackLabel;
	public bool WasClick;
	private GameObject AllStars;
	// Use this for initialization
	void Start()
	{
		if(gameObject.name != "GetFull")
			PackLabel.GetComponent<MultilineText>().AlignText();
	}

	public void CheckPackCompleted()
	{
		// A pack counts as complete when its progress list has no 0, 1 or 3, and an empty list
		// also passes. AllStars being null keeps the badge from being added twice.
		if (!ResourcesCache.CurrentGameProgress.Progress [PackIndex].Pack.Contains (3) &&
			!ResourcesCache.CurrentGameProgress.Progress [PackIndex].Pack.Contains (1) &&
			!ResourcesCache.CurrentGameProgress.Progress [PackIndex].Pack.Contains (0) &&
			AllStars == null)
		{
			AllStars = Instantiate (ResourcesCache.PackStartsCompleted, new Vector3 (-0.007792375f, 1.021f, -0.236033f), Quaternion.identity) as GameObject;
			AllStars.transform.SetParent (transform, false);
			// Completing the first pack writes ShowWasPlay 0, which makes
			// MainScreenInterface.Awake remove the free-version play button.
			if (gameObject.name == "Pack0")
				PlayerPrefs.SetInt("ShowWasPlay", 0);
			switch (gameObject.name) 
			{
			case "Pack0":
				// The result passed to the callback is ignored.
				Social.ReportProgress ("ACHIEVEMENT_PACK0_ID", 100f, delegate (bool success) {}); 
				break;
			case "Pack1":
				Social.ReportProgress ("ACHIEVEMENT_PACK1_ID", 100f, delegate (bool success) {});
				break;
			case "Pack2":
				Social.ReportProgress ("ACHIEVEMENT_PACK2_ID", 100f, delegate (bool success) {});
				break;
			case "Pack3":
				Social.ReportProgress ("ACHIEVEMENT_PACK3_ID", 100f, delegate (bool success) {});
				break;
			case "Pack4":
				Social.ReportProgress ("ACHIEVEMENT_PACK4_ID", 100f, delegate (bool success) {});
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Any drag of the row cancels a pending tap.
		if (MoverParent.IsMove)
		{
			WasClick = false;
		}
		if (Input.GetMouseButtonDown (0) && !InterfaceController.IsPaused) 
		{
			Vector3 p = InterfaceController.InterfaceCamera.ScreenToWorldPoint ( Input.mousePosition );
			Vector2 p2d = new Vector2 (p.x, p.y);
			Collider2D hit = Physics2D.OverlapPoint (p2d);
			if (hit && hit.gameObject == gameObject)
			{
				WasClick = true;
			} else
			if (WasClick)
			{
				WasClick = false;
			}
		}
		// WasClick is cleared only when the release lands on this object. A release elsewhere
		// leaves it set until the next press or drag.
		if (Input.GetMouseButtonUp(0))
			if (WasClick)
		{
				Vector3 p = InterfaceController.InterfaceCamera.ScreenToWorldPoint ( Input.mousePosition );
				Vector2 p2d = new Vector2 (p.x, p.y);
				Collider2D hit = Physics2D.OverlapPoint (p2d);
				if (hit)
					if (hit.gameObject == gameObject)
			{
					if (!MoverParent.IsMove)
				{
							ResourcesCache.SelectionPackIndex = PackIndex;
							if (ResourcesCache.SoundOn)
								InterfaceController.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.Click);
							if(gameObject.name != "GetFull")
							{
								InterfaceController.PackTextLangGroup = PackLabel.GetComponent<LocText>().LangGroup;
								InterfaceController.PackTextLangID = PackLabel.GetComponent<LocText>().LangID;
								InterfaceController.OpenPack();
							}
				}
				WasClick = false;
			}
		}
		// Moves at 40 units per second toward y -8 and then returns to Normal; for example, from y
		// 0 this takes 0.2 s.
		if (ButtonState == ButtonStates.HideButton)
		{
			Vector3 OldVector = transform.localPosition;
			Vector3 NewVector = new Vector3(OldVector.x, -8, OldVector.z);
			transform.localPosition = Vector3.MoveTowards(OldVector, NewVector, Time.deltaTime * 40f);
			if (Vector3.Distance(transform.localPosition, NewVector) <= 0.001f)
			ButtonState = ButtonStates.Normal;
		}
		if (ButtonState == ButtonStates.UnHideButton)
		{
			Vector3 OldVector = transform.localPosition;
			Vector3 NewVector = new Vector3(OldVector.x, 0, OldVector.z);
			transform.localPosition = Vector3.MoveTowards(OldVector, NewVector, Time.deltaTime * 40f);
			if (Vector3.Distance(transform.localPosition, NewVector) <= 0.001f)
				ButtonState = ButtonStates.Normal;
		}
		
	}
	
	/// <summary>
	/// Jumps straight to the hidden y of -8, for when the menu opens a pack directly without the
	/// slide.
	/// </summary>
	public void PackIsHiden()
	{
		Vector3 OldVector = transform.localPosition;
		Vector3 NewVector = new Vector3(OldVector.x, -8, OldVector.z);
		transform.localPosition = NewVector;
	}
}
