using UnityEngine;

public partial class PauseButton : MonoBehaviour {
	public void Pause(bool paused) {// show the pause screen and hide the game's GUI, or the reverse
		currentState = paused;
		guipause.SetActive(paused);
		gui.SetActive(!paused);
	}
}
