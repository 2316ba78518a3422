/*
 * Drives option buttons on a GUITexture and ControllerGUIButton, choosing behaviour by the
 * GameObject's name. "Graphics" cycles through three level textures, while "Music" and "Sound"
 * toggle between the starting texture pair and the newImage pair. Start matches the shown texture
 * to the current Options values. Each coroutine waits 0.1 s, changes the option, swaps textures
 * and saves, and ResetProgress also clears stored preferences and redisplays the MenuButtons set.
 */
using UnityEngine;
using System.Collections;

public class OptionButtons : MonoBehaviour 
{
	public Texture newImageNormal, newImageOver;
	private Texture basicImageNormal;
	private Texture basicImageOver;

	//Graphics
	public Texture graphicsHigh;
	public Texture graphicsHighActive;
	public Texture graphicsMed;
	public Texture graphicsMedActive;
	public Texture graphicsLow;
	public Texture graphicsLowActive;
	/// <summary>
	/// Index 0 is low, 1 is medium and 2 is high, and Options.graphics is used directly as the
	/// index.
	/// </summary>
	private Texture[] graphicsLevels;
	private Texture[] graphicsLevelsActive;

	// Use this for initialization
	public virtual void Awake () 
	{
		// Built in Awake so the arrays exist before Start indexes them.
		graphicsLevels = new Texture[] {graphicsLow, graphicsMed, graphicsHigh};
		graphicsLevelsActive  = new Texture[] {graphicsLowActive, graphicsMedActive, graphicsHighActive};
	}

	public virtual void Start () 
	{
		// The starting pair is remembered so ChangeGuiTexture can swap back to it.
		basicImageNormal = ((GUITexture)GetComponent(typeof(GUITexture))).texture;
		basicImageOver = GetComponent<ControllerGUIButton>().imageOver;

		var buttonType = transform.name;
		if (buttonType == "Graphics")
		{
			GetComponent<ControllerGUIButton>().SetImageNormal( graphicsLevels[Options.graphics], graphicsLevelsActive[Options.graphics] );
			((GUITexture)GetComponent(typeof(GUITexture))).texture = graphicsLevels[Options.graphics];
		}
		else if (buttonType == "Music")
		{
			// When the option is false, the button starts on the newImage pair instead of its
			// starting pair.
			if(!Options.music)
			{
				((GUITexture)GetComponent(typeof(GUITexture))).texture = newImageNormal;
				GetComponent<ControllerGUIButton>().SetImageNormal(newImageNormal, newImageOver);
			}
		}
		else if (buttonType == "Sound")
		{
			if(!Options.sound)
			{
				((GUITexture)GetComponent(typeof(GUITexture))).texture = newImageNormal;
				GetComponent<ControllerGUIButton>().SetImageNormal(newImageNormal, newImageOver);
			}
		}

		Options.SaveOptions();
	}

	public virtual IEnumerator Music()
	{
		yield return new WaitForSeconds (0.1f);
		Options.MusicOn(!Options.music);
		ChangeGuiTexture();
		Options.SaveOptions();
	}
	
	public virtual IEnumerator Sound()
	{
		yield return new WaitForSeconds (0.1f);
		Options.SoundOn(!Options.sound);
		ChangeGuiTexture();
		Options.SaveOptions();
	}
	
	public virtual IEnumerator GraphicsLevel()
	{
		yield return new WaitForSeconds (0.1f);
		var currentGraphicsLevel = Options.graphics;
		// Wraps with % 3, so high (2) goes back to low (0).
		Options.GraphicsLevel((currentGraphicsLevel + 1) % 3);
		GetComponent<ControllerGUIButton>().SetImageNormal( graphicsLevels[Options.graphics], graphicsLevelsActive[Options.graphics] );
		((GUITexture)GetComponent(typeof(GUITexture))).texture = graphicsLevels[Options.graphics];

		Options.SaveOptions();
	}
	
	//Reset Progress
	public virtual IEnumerator ResetProgress()
	{
		yield return new WaitForSeconds (0.1f);
        // The two keys are set after DeleteAll so they remain stored after the wipe.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Video_11", 1);
        PlayerPrefs.SetInt("Zone_1", 1);
        Options.SaveOptions();

        MenuButtons menuButtonsScript = GetComponent<MenuButtons>();
        StartCoroutine(menuButtonsScript.DisplayGuiSet());
	}
	
	private void ChangeGuiTexture() 
	{
		// Which pair is showing is read from the current texture, and the button switches to the
		// other pair.
		if (((GUITexture)GetComponent(typeof(GUITexture))).texture == basicImageNormal)
		{
			((GUITexture)GetComponent(typeof(GUITexture))).texture = newImageNormal;
			GetComponent<ControllerGUIButton>().SetImageNormal(newImageNormal, newImageOver);
		} else {
			((GUITexture)GetComponent(typeof(GUITexture))).texture = basicImageNormal;
			GetComponent<ControllerGUIButton>().SetImageNormal(basicImageNormal, basicImageOver);
		}
	}
}
