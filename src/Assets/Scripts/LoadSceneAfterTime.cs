/*
 * Loads sceneName after timer seconds, or at once when Fire1 is pressed.
 */
using UnityEngine;

[System.Serializable]
public class LoadSceneAfterTime : MonoBehaviour {
public float timer = 10;
public string sceneName;

public void Start () {
	Invoke("Load", timer);
	}

	public void Load()
	{
	Application.LoadLevel(sceneName);
	}
	
public void Update()
{
if (Input.GetButtonDown("Fire1")) Application.LoadLevel(sceneName);
}
}
