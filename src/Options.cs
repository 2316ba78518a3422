/*
 * Holds the game's settings and an interstitial counter as static fields shared across scenes, and
 * stores them in PlayerPrefs. Settings are loaded or saved as a group, and ApplyOptions pushes
 * them to the camera's music source and to the quality level.
 */
using System;
using UnityEngine;

[Serializable]
public class Options : MonoBehaviour
{
    [NonSerialized]
    public static int interstatialIndx = 0;
    [NonSerialized]
    public static bool music = true;
    [NonSerialized]
    public static bool sound = true;
    [NonSerialized]
    public static int graphics = 1;
    public static void MusicOn(bool bol)
    {
        music = bol;
        ((AudioSource) Camera.main.GetComponent(typeof(AudioSource))).mute = !bol;
    }

    public static void SoundOn(bool bol)
    {
        sound = bol;
    }

    public static void GraphicsLevel(int level)
    {
        graphics = level;
        QualitySettings.SetQualityLevel(level, false);
    }

    public static void SaveOptions()
    {
        PlayerPrefs.SetInt("Graphics", graphics);
        // Booleans are stored as their ToString text so that LoadOptions can read them back with
        // bool.Parse.
        PlayerPrefs.SetString("Music", music.ToString());
        PlayerPrefs.SetString("Sound", sound.ToString());
        PlayerPrefs.SetInt("Interstatial", interstatialIndx);
        PlayerPrefs.Save();
    }

    public static void LoadOptions()
    {
        music = bool.Parse(PlayerPrefs.GetString("Music"));
        sound = bool.Parse(PlayerPrefs.GetString("Sound"));
        graphics = PlayerPrefs.GetInt("Graphics");
        interstatialIndx = PlayerPrefs.GetInt("Interstatial");
    }

    public static void ApplyOptions()
    {
        MusicOn(music);
        SoundOn(sound);
        GraphicsLevel(graphics);
    }

    public static int NumberOfStarsInZone(string zone)
    {
        int accum = 0;
        // Sums the star counts for indices 0 to 9 of a zone, adding a StarsLevel_ value only when
        // the matching Level_ key exists; for example, zone "1" checks Level_10 through Level_19.
        for (int i = 0; i < 10; i++)
        {
            string starsKey = "StarsLevel_" + zone + i.ToString();
            if (PlayerPrefs.HasKey("Level_" + zone + i.ToString()))
            {
                accum += PlayerPrefs.GetInt(starsKey);
            }
        }
        return accum;
    }

    public static bool InterstatialShow()
    {
        return interstatialIndx == 1;
    }

    public static void InterstatialUpdate()
    {
        // Alternates between 0 and 1 and saves at once, so InterstatialShow returns true after
        // every second call.
        interstatialIndx = (interstatialIndx + 1) % 2;
        PlayerPrefs.SetInt("Interstatial", interstatialIndx);
        PlayerPrefs.Save();
    }
}
