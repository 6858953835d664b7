using UnityEngine;

/// <summary>
/// Marks the head of an IF branch: a command dropped on it is added to that branch.
/// </summary>
public class StartIfButton : MonoBehaviour
{
}
