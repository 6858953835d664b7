using UnityEngine;

/// <summary>
/// Sets a TextMesh up for text of several lines, each line centred.
/// </summary>
public class MultilineText : MonoBehaviour
{
	public void AlignText()
	{
		GetComponent<TextMesh>().alignment = TextAlignment.Center;
	}
}
