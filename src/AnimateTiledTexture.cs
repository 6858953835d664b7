/*
 * Plays a sprite-sheet animation by moving the material's main texture offset across a grid of
 * colCount by rowCount cells, at fps frames per second, starting from cell (colNumber, rowNumber).
 * Without Loop it holds the last of totalCells frames and stops updating until ResetFrames
 * restarts the clock.
 */
using UnityEngine;

public class AnimateTiledTexture : MonoBehaviour {

	public int colCount =  4;
	public int rowCount =  4;

	public bool Loop = false;
	
	public int rowNumber = 0; 
	public int colNumber = 0; 
	public int totalCells = 4;
	public int fps = 10;
	
	private Vector2 offset;
	private bool EndOfFrame;
	private float StartTime;
	
	void Start()
	{
		StartTime = Time.time;
	}

	// Update is called once per frame
	void Update () 
	{
		if (EndOfFrame == false)
		{
			SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
		}
	}

	void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// Frame counts from when the animation began or was last reset.
		int index = (int)((Time.time - StartTime) * fps);

		if (index >= totalCells-1)
		{
			if (Loop == false)
			{
				index = totalCells-1;
				EndOfFrame = true;
			}
		}
		
		index = index % totalCells;
		
		Vector2 size = new Vector2(1f / colCount, 1f / rowCount);
		
		// Frames run left to right, then down from the top. With a 4x4 grid, index 5 gives col 1
		// and row 1, so u = 0.25 and v = 1 - 0.25 - 0.25 = 0.5.
		int col = index % colCount;
		
		int row = index / colCount; 
		
		float u = (col + colNumber) * size.x;
		
		float v = 1.0f - size.y - (row + rowNumber) * size.y;
		
		Vector2 offset = new Vector2(u, v);
		
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
		
	}

	public void ResetFrames()
	{
		EndOfFrame = false;
		StartTime = Time.time;
	}

}
