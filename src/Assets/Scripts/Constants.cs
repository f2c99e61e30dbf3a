using UnityEngine;

public class Constants
{
	// set by Profile.LoadAll when the user is new: the first start plays the tutorial stage
	public static bool isTutorial = false;
	// how the last stage ended (HeroController): won or lost
	public static bool IsMissionComplete = false;
}
