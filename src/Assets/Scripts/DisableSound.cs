/*
 * Disables every AudioSource on this object at Awake when Options.sound is false.
 */
using UnityEngine;

[System.Serializable]
public class DisableSound : MonoBehaviour {
	private AudioSource[] sounds;

	public void Awake () {
sounds = GetComponents<AudioSource>();
	if (Options.sound == false && sounds != null)
	{
	foreach (AudioSource sound in sounds){
	sound.enabled = false;
	}
	}
	}
	
}
