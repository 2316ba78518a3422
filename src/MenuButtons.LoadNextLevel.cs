using UnityEngine;

public partial class MenuButtons : MonoBehaviour 
{
	// the next scene of the build order
	public virtual void LoadNextLevel()
	{
		// Restored first, because a pause can leave the time scale at 0 into the next scene.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
