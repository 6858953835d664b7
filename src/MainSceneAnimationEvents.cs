/*
 * Public methods for animation events in the main screen's intro. Each step drives animator bools
 * or button visibility on the shared MainScreenInterface, and plays its matching sound only when
 * ResourcesCache.SoundOn is set. The last step, EnableAllButtons, reveals the menu and may show
 * the one-time language hint.
 */
using UnityEngine;

public class MainSceneAnimationEvents : MonoBehaviour
{
	public MainScreenInterface AnimationController;
	
	public void SplashLogoAnimCompleted()
	{
		AnimationController.TopAnimPanel.GetComponent<Animator>().SetBool("ClosePanel", true);
		AnimationController.BottomAnimPanel.GetComponent<Animator>().SetBool("ClosePanel", true);
		if (ResourcesCache.SoundOn)
			AnimationController.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.MainScreenPanels);
	}
	
	public void EnableLightSound()
	{
		if (ResourcesCache.SoundOn)
			AnimationController.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.MainScreenLight);
	}
	
	public void DropdownMainText()
	{
		AnimationController.AnimMainText.GetComponent<Animator>().SetBool("DropDownText", true);
		
		if (ResourcesCache.SoundOn)
			AnimationController.GetComponent<AudioSource>().PlayOneShot(ResourcesCache.CreateLevel);
	}
	
	public void EnableAllButtons()
	{
		AnimationController.OptionsButton.SetActive(true);
		AnimationController.GooglePlusButton.SetActive(true);
		AnimationController.GooglePlusButton.GetComponent<GPSButton>().CheckConnected();
		AnimationController.ExitButton.SetActive(true);
		AnimationController.PlayButton.SetActive(true);
		AnimationController.HintButton.SetActive(true);
		// ShowLanguageChange spawns its hint only while the ChangingLanguageHint preference is
		// still 1, and then writes 0, so the hint appears only the first time.
		AnimationController.ShowLanguageChange();
	}
}
