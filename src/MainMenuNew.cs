using UnityEngine;

public class MainMenuNew : MonoBehaviour
{
	// True until the main menu's sound setting turns it off.
	public static bool IsSound = true;
}
