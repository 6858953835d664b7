/*
 * Makes this object a tap target. A press that starts on its 2D collider arms WasClick, and a
 * release still over the same collider opens an external page through Application.OpenURL. Presses
 * are ignored while the interface is paused.
 */
using UnityEngine;

public class GetFullVersion : MonoBehaviour
{
	public MainScreenInterface InterfaceController;
	private bool WasClick;
	
	void Start()
	{

	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown (0) && !InterfaceController.IsPaused) {
			Vector3 p = InterfaceController.InterfaceCamera.ScreenToWorldPoint (Input.mousePosition);
			Vector2 p2d = new Vector2 (p.x, p.y);
			Collider2D hit = Physics2D.OverlapPoint (p2d);
			// A press anywhere else clears a flag armed by an earlier press, so only a press and
			// release both on this object count.
			if (hit && hit.gameObject == gameObject)
			{
				WasClick = true;
			} else
			if (WasClick)
			{
				WasClick = false;
			}
		}
		if (Input.GetMouseButtonUp(0) && WasClick)
		{
			Vector3 p = InterfaceController.InterfaceCamera.ScreenToWorldPoint ( Input.mousePosition );
			Vector2 p2d = new Vector2 (p.x, p.y);
			Collider2D hit = Physics2D.OverlapPoint (p2d);
			if (hit)
			if (hit.gameObject == gameObject)
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.FendeVex.Coddy");
			}
		}
	}
}
