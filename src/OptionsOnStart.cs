/*
 * On wake, loads saved options, or writes the defaults when none exist, and then applies them. It
 * unlocks the first video and zone once, and lets the escape key trigger the child menu button
 * named Return with a click sound.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionsOnStart : MonoBehaviour
{
    private AudioSource audioEffect;
    public virtual void Awake()
    {
        // The Music key stands in for all saved options; when it is absent, the current static
        // defaults are written instead of loaded.
        if (PlayerPrefs.HasKey("Music"))
        {
            Options.LoadOptions();
        }
        else
        {
            Options.SaveOptions();
        }
        Options.ApplyOptions();
        if (!PlayerPrefs.HasKey("Video_11"))
        {
            PlayerPrefs.SetInt("Video_11", 1);
            PlayerPrefs.SetInt("Zone_1", 1);
        }
        this.audioEffect = ((AudioSource) this.GetComponent(typeof(AudioSource)));
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            this.Return();
            if (this.audioEffect && !this.audioEffect.isPlaying && Options.sound)
            {
                this.audioEffect.Play();
            }
        }
    }

    public virtual void OnDestroy()
    {
        Options.SaveOptions();
    }

    public virtual void Return()
    {
        MenuButtons[] guiElements = this.GetComponentsInChildren<MenuButtons>();
        foreach (MenuButtons element in guiElements)
        {
            if (element.gameObject.name == "Return")
            {
                this.StartCoroutine(element.DisplayGuiSet());
            }
        }
    }
}
