/*
 * Shows or hides a level button's star icons whenever it is enabled, using PlayerPrefs values
 * keyed by the parent object's name.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class StarLevel : MonoBehaviour {
	
	public void OnEnable()
	{
		StarNumberCount();
	}
	
	public void StarNumberCount()
	{
	// With no saved key for the parent's name, every object under the parent except the parent
	// itself is deactivated.
	if (!PlayerPrefs.HasKey(transform.parent.gameObject.name) && PlayerPrefs.GetInt(transform.parent.gameObject.name) == 0) {
	GameObject parent = transform.parent.gameObject;
	List<Transform> componentsAll = parent.GetComponentsInChildren<Transform>().ToList();
		componentsAll.Remove(parent.transform);
		foreach (Transform component in componentsAll) {
		component.gameObject.SetActive(false);
		}
		}
		
	else
	{
	// Children, including this object, are sorted by name, and the entry at index 3 is dropped.
	// Each remaining entry beyond the saved star count is hidden, so a count of 2 leaves the first
	// two active.
	List<Transform> components = GetComponentsInChildren<Transform> ().OrderBy(a => a.name).ToList();
	components.RemoveAt(3);
	int numberOfStarsInLevel = PlayerPrefs.GetInt("Stars" + transform.parent.gameObject.name);
		foreach (Transform star in components) {
			if(numberOfStarsInLevel <= 0)
			{
			star.gameObject.SetActive(false);
			}
			numberOfStarsInLevel--;
		}
	}

	}
}
