using UnityEngine;

/// <summary>
/// The loop counter in the first slot of the FOR routine: it shows the number sprite of SetCicle.
/// </summary>
public class CicleFor : MonoBehaviour
{
	public int SetCicle;

	public void SetSpriteNumber()
	{
		GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Numbers/" + SetCicle.ToString());
	}
}
