using UnityEngine;

[System.Serializable]
public partial class PauseButton : MonoBehaviour {
	public GameObject gui;
	public GameObject guipause;
	private bool isPaused = false;
	private bool currentState = false;
	private bool isGameActive = true;
	
	public void Update()
	{
		if (Input.GetKeyDown ("escape")) ButtonClick();// Get the escape key for  pause the game.
		if (currentState != isPaused) Pause(isPaused);
	}
	
	public void ButtonClick() {// Toggle the time
	
	if (isPaused == false)
		{
			Time.timeScale  = 0; // Pause game time
			isPaused = true;
			}
	
	else if (isPaused == true)
	{
		Time.timeScale = 1; // Resume
		isPaused = false;
		}
	}
	
	public void OnApplicationFocus (bool focusStatus) 
	{
		if (focusStatus == true && isPaused == false)ButtonClick();
	}	
}
