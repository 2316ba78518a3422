using UnityEngine;

public partial class LevelProgressDetection : MonoBehaviour 
{
	// a zone whose first level is open is opened, and an open zone gets its first level and story video opened;
	// then the button that holds this script opens or locks by its own key
	public virtual void LevelDetection ()
	{
		// Zones 1 to 4. Keys join the zone and a digit, for example "Level_10" and "Video_11" for
		// zone 1.
		for (int zone = 1; zone <= 4; zone++)
		{
			if (PlayerPrefs.HasKey("Level_" + zone + "0"))
				PlayerPrefs.SetInt("Zone_" + zone, 1);
			if (PlayerPrefs.HasKey("Zone_" + zone))
			{
				PlayerPrefs.SetInt("Level_" + zone + "0", 1);
				PlayerPrefs.SetInt("Video_" + zone + "1", 1);
			}
		}
		// The button is active only if a pref key equals its object name.
		GetComponent<ControllerGUIButton>().SetActive(PlayerPrefs.HasKey(gameObject.name));
	}
}
