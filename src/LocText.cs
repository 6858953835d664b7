using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A localised text: its TextMesh shows the line for LangGroup and LangID from
/// Resources/Localization, where each line reads "Group/ID=Text" and "\n" breaks a line.
/// </summary>
public class LocText : MonoBehaviour
{
	public string LangGroup;
	public string LangID;
	private static Dictionary<string, string> Texts;

	public void RefreshText()
	{
		if (Texts == null)
		{
			Texts = new Dictionary<string, string>();
			foreach (string Line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
			{
				int Separator = Line.IndexOf('=');
				if (Separator > 0)
					Texts[Line.Substring(0, Separator)] = Line.Substring(Separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}

		string Text;
		if (Texts.TryGetValue(LangGroup + "/" + LangID, out Text))
			GetComponent<TextMesh>().text = Text;
	}
}
