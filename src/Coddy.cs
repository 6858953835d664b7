using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A robot of the level. Its routines are lists of action IDs, -1 for an empty slot, sized by
/// GameFlow from the level; ControlWindow shows and edits them.
/// </summary>
public class Coddy : MonoBehaviour
{
	public enum CoddyTypes
	{
		Blue,
		Red,
		Green
	};
	public CoddyTypes CoddyType;
	public List<int> MainAlgorithm = new List<int>();
	public List<int> Proc1Algorithm = new List<int>();
	public List<int> Proc2Algorithm = new List<int>();
	public List<int> Proc3Algorithm = new List<int>();
	public List<int> ForAlgorithm = new List<int>();
	public List<int> IF_A_Algorithm = new List<int>();
	public List<int> IF_B_Algorithm = new List<int>();
}
