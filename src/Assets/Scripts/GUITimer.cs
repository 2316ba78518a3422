/*
 * Shows child GUITextures for a set time: StartShow enables a texture and its Animator and sets a
 * countdown, and Update counts each timer down and hides the texture and its Animator once the
 * timer reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class GUITimer : MonoBehaviour {

	private List<GUITexture> guiObjects;
	private List<float> guiObjectsTimers = new List<float>();
	public void Start () {
	// Sorting by name makes the objectNumber passed to StartShow an index in name order.
	guiObjects = GetComponentsInChildren<GUITexture>().OrderBy(a => a.name).ToList();
	guiObjectsTimers.AddRange(new float[guiObjects.Count]);// create list of floats that will store value for every guiItem
	}
	
	public void Update () {
	foreach (GUITexture guiObject in guiObjects)
	{
	if (guiObjectsTimers[guiObjects.IndexOf(guiObject)] >0) guiObjectsTimers[guiObjects.IndexOf(guiObject)] -= Time.deltaTime;
	if (guiObjectsTimers[guiObjects.IndexOf(guiObject)] <= 0 && guiObject.enabled)
	{
	guiObject.gameObject.GetComponent<Animator>().enabled = false;
	guiObject.enabled = false;
	}
	}
	}
		

	public void StartShow(int objectNumber, float time)
	{
	guiObjectsTimers[objectNumber] = time;
	guiObjects[objectNumber].gameObject.GetComponent<Animator>().enabled = true;
	guiObjects[objectNumber].enabled = true;
	}
}
