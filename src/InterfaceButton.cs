using UnityEngine;

/// <summary>
/// The menu's Play and Back buttons. As in GetFullVersion, a click is a press and a release both on
/// this object's collider.
/// </summary>
public class InterfaceButton : MonoBehaviour
{
	public MainScreenInterface InterfaceController;
	private bool WasClick;

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && !InterfaceController.IsPaused)
		{
			WasClick = IsUnderPointer();
		}
		if (Input.GetMouseButtonUp(0) && WasClick)
		{
			WasClick = false;
			if (IsUnderPointer())
			{
				if (ResourcesCache.SoundOn)
					InterfaceController.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.Click);
				if (gameObject.name == "PlayButton")
					InterfaceController.StartCoroutine(InterfaceController.StartOpenPack());
				else
					BackButtonClick();
			}
		}
	}

	private bool IsUnderPointer()
	{
		Vector3 p = InterfaceController.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
		Collider2D hit = Physics2D.OverlapPoint(new Vector2(p.x, p.y));
		return hit && hit.gameObject == gameObject;
	}

	/// <summary>
	/// One step back: an open level grid closes to the pack row, and the pack row goes back to the
	/// title. Refused while the grid is still filling.
	/// </summary>
	public void BackButtonClick()
	{
		if (!InterfaceController.CanBack)
			return;
		if (InterfaceController.InterfaceState == MainScreenInterface.InterfaceStates.OnePackOpenned)
			InterfaceController.ClosePack();
		else if (InterfaceController.InterfaceState == MainScreenInterface.InterfaceStates.OpenPack_Completed)
			InterfaceController.InterfaceState = MainScreenInterface.InterfaceStates.ClosePack;
	}
}
