/*
 * Shows one cell of the level grid, filled in by MainScreenInterface.LoadPackLevels.
 * SetAllPictures shows the level number and a lock, star or skip sprite according to LevelState. A
 * press on a cell that is not locked selects the level and starts loading it.
 */
using UnityEngine;

public class SelectionLevelCell : MonoBehaviour 
{
	public int LevelNumber;
	public int LevelIndex;
	public SpriteRenderer LevelCellContent;
	public TextMesh LevelCellText;
	public int LevelState; // 0 - Uncompleted // 1 - Lock // 2 - Complete // 3 - Skipped
	public MainScreenInterface InterfaceParent;
	
	public void SetAllPictures()
	{
		LevelCellText.text = LevelNumber.ToString();
		switch (LevelState)
		{
		// Only open cells (state 0) turn on the ApplySelect animator flag. A state outside 0..3
		// changes nothing but the number text.
		case 0:
			LevelCellContent.gameObject.SetActive(false);
			LevelCellText.gameObject.SetActive(true);
			GetComponent<Animator>().SetBool("ApplySelect", true);
			break;
		case 1:
			LevelCellContent.gameObject.SetActive(true);
			LevelCellContent.sprite = ResourcesCache.SelectionLevelLock;
			LevelCellText.gameObject.SetActive(false);
			GetComponent<Animator>().SetBool("ApplySelect", false);
			break;
		case 2:
			LevelCellContent.gameObject.SetActive(true);
			LevelCellContent.sprite = ResourcesCache.SelectionLevelStar;
			// The star is shrunk, moved toward a corner and tilted, while the number stays shown.
			LevelCellContent.transform.localScale = new Vector3(0.4674239f,0.4674239f,0.4674239f);
			LevelCellContent.transform.localPosition = new Vector3(0.562f,-0.552f,-0.04099981f);
			LevelCellContent.transform.localRotation = Quaternion.Euler(0f,0f,20.24342f);
			GetComponent<Animator>().SetBool("ApplySelect", false);
			LevelCellText.gameObject.SetActive(true);
			break;
		case 3:
			LevelCellContent.gameObject.SetActive(true);
			LevelCellContent.sprite = ResourcesCache.SelectionLevelSkip;
			GetComponent<Animator>().SetBool("ApplySelect", false);
			LevelCellText.gameObject.SetActive(false);
			break;
		}
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0) && (LevelState != 1) && !InterfaceParent.IsPaused)
		{
			Vector3 p = InterfaceParent.InterfaceCamera.ScreenToWorldPoint ( Input.mousePosition );
			Vector2 p2d = new Vector2 (p.x, p.y);
			Collider2D hit = Physics2D.OverlapPoint (p2d);
			if (hit)
			if (hit.gameObject == gameObject)
			{
				// Acts on the press rather than the release, so no drag check is made. The index
				// must be set before StartLoadNextScene builds the level path from it.
				ResourcesCache.SelectionLevelIndex = LevelIndex;
				InterfaceParent.StartLoadNextScene();
				if (ResourcesCache.SoundOn)
					InterfaceParent.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.Click);
			}
		}
	}
}
