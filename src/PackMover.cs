/*
 * Lets the player drag the row of packs horizontally and settles it afterwards. A press is
 * accepted only on this object's collider on layer 11. While panning, each frame's horizontal drag
 * becomes a target x for PackContent, and MoveSlider eases toward it. On release,
 * SetMovingToTarget pulls an overshoot back into the MinX..MaxX range. IsMove tells PackSelect
 * that the row is being dragged, so taps on packs are not taken as clicks.
 */
using UnityEngine;

public class PackMover : MonoBehaviour 
{
	/// <summary>
	/// Resting range of the row's local x. Drags may overshoot by XOffset, so the row can reach
	/// anywhere from -1000 to -70.
	/// </summary>
	private float MinX = -800;
	private float MaxX = -270;
	private float XOffset = 200; 
	private bool _Panning;
	
	private Vector3 StartMovePoint;
	private Vector3 EndMovePoint;
	
	private bool MovingToTarget;
	
	private float MovingVectorDistance;
	private Vector2 NewSliderPosition;	
	
	public RectTransform PackContent;
	public MainScreenInterface InterfaceController;
	
	public bool IsMove;
	
	void Start()
	{    
		// The collider is sized to the rect, so a press anywhere on the strip can start a drag.
		GetComponent<BoxCollider2D>().size = new Vector2(GetComponent<RectTransform>().rect.width,GetComponent<RectTransform>().rect.height);
		NewSliderPosition = PackContent.localPosition;
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0) && !_Panning && !InterfaceController.IsPaused)
		{
			Vector3 cp = InterfaceController.InterfaceCamera.ScreenToWorldPoint(Input.mousePosition);
			StartMovePoint = new Vector2 (cp.x, 0f);
			int layerMask = 1<<11;//(<<default) оставляет только 11 слой, который не задействован движочком
			Collider2D hit = Physics2D.OverlapPoint (StartMovePoint, layerMask);
			
			if (hit) 
				if (hit.gameObject == gameObject) 
			{
				_Panning = true;
				MovingToTarget = false;
			}
		}
		if (_Panning)
		{
			Vector3 p = InterfaceController.InterfaceCamera.ScreenToWorldPoint (Input.mousePosition);
			EndMovePoint = new Vector2 (p.x, 0f);
			MovingVectorDistance = Vector3.Distance (EndMovePoint, StartMovePoint);
			if (MovingVectorDistance >= 0.1f)
			{
				float XMove = 0f;
				if (StartMovePoint.x > EndMovePoint.x)
				{
					// The step is the drag length times a factor of drag length times 90, capped at
					// 200; for example a 1-unit drag moves the row 90 units.
					XMove = PackContent.localPosition.x - MovingVectorDistance * (Mathf.Clamp ((MovingVectorDistance * 90f), 0f, 200f));
				} 
				else
				{
					XMove = PackContent.localPosition.x + MovingVectorDistance * (Mathf.Clamp ((MovingVectorDistance * 90f), 0f, 200f));
				}
				NewSliderPosition = new Vector2 (XMove, 0f);
				MoveSlider (PackContent.localPosition);
				// The start is reset to the current pointer, so the next frame measures only new
				// movement.
				Vector3 pp = InterfaceController.InterfaceCamera.ScreenToWorldPoint (Input.mousePosition);
				StartMovePoint = new Vector2 (pp.x, 0f);
				IsMove = true;
			}
			else
			{
				IsMove = false;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			SetMovingToTarget();
		}
		if (!_Panning)
		{
			SetMovingToTarget();
		}
		if (MovingToTarget)
			MoveSlider(PackContent.localPosition);
	}
	
	private void SetMovingToTarget()
	{
		_Panning = false;
		// The target is pulled back to MinX or MaxX only at or beyond the overshoot limits (x ≤
		// -1000 or x ≥ -70). Positions in between are kept, and easing continues only if the last
		// drag step was longer than 0.1.
		if ((NewSliderPosition.x <= MinX - XOffset) || (PackContent.localPosition.x <= MinX - XOffset))
		{
			NewSliderPosition.x = MinX;
			MovingToTarget = true;
		}
		else if ((NewSliderPosition.x >= MaxX + XOffset) || (PackContent.localPosition.x >= MaxX + XOffset))
		{
			NewSliderPosition.x = MaxX;
			MovingToTarget = true;
		}
		else 
		if (MovingVectorDistance > 0.1f)
			MovingToTarget = true;
	}
	
	private void MoveSlider (Vector2 OldSliderPosition)
	{
		if (NewSliderPosition.x <= MinX - XOffset)
			NewSliderPosition.x = MinX - XOffset;
		if (NewSliderPosition.x >= MaxX + XOffset)
			NewSliderPosition.x = MaxX + XOffset;
		float dist = Vector2.Distance (OldSliderPosition,NewSliderPosition);
		// The step is 6 times the remaining distance per second, so motion slows near the target.
		// Example: 100 units away at 1/60 s, the row moves 10 units.
		PackContent.localPosition = Vector2.MoveTowards (OldSliderPosition,NewSliderPosition, Time.smoothDeltaTime * 6 * dist);
		if (Vector3.Distance (PackContent.localPosition,NewSliderPosition) < 0.001f)
		{
			IsMove = false;
			MovingToTarget = false;
		}
	}
}
