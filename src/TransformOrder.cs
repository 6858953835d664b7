using UnityEngine;

/// <summary>
/// The slot of a block in its routine; the realign passes visit the blocks in this order.
/// </summary>
public class TransformOrder : MonoBehaviour
{
	public int OrderIndex;
}
