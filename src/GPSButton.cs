using UnityEngine;

/// <summary>
/// The sign-in button of the menu: greyed out while the player is not signed in.
/// </summary>
public class GPSButton : MonoBehaviour
{
	public void CheckConnected()
	{
		GetComponent<SpriteRenderer>().color = Social.localUser.authenticated ? Color.white : Color.gray;
	}
}
