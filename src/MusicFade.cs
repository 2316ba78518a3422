/*
 * Crossfades the main camera's music to another clip once a player touches this trigger. The
 * trigger sets a flag. After that, each frame lowers the camera AudioSource's volume to zero,
 * swaps in the new clip and plays it, then raises the volume back toward the level captured at
 * Start.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicFade : MonoBehaviour
{
    public float fadeTime = 3f;
    public AudioClip newMelody;
    private BoxCollider2D currentCollider;
    private bool startFade;
    private AudioSource cameraSound;
    private float currentVolumeLevel;
    public virtual void Start()
    {
        this.currentCollider = ((BoxCollider2D) this.GetComponent(typeof(BoxCollider2D)));
        this.cameraSound = ((AudioSource) Camera.main.GetComponent(typeof(AudioSource)));
        // Captured once as the level to fade down from and back up to; the fade rate both ways is
        // this level divided by fadeTime.
        this.currentVolumeLevel = this.cameraSound.volume;
    }

    public virtual void Update()
    {
        if (this.startFade)
            {
                if (this.cameraSound.volume > 0 && this.cameraSound.clip != this.newMelody)
                    {
                        // Example: with a start level of 0.6 and fadeTime 3, volume drops by 0.2
                        // per second and reaches zero in about three seconds.
                        this.cameraSound.volume -= this.currentVolumeLevel / this.fadeTime * Time.deltaTime;
                    }
                else if (this.cameraSound.volume <= 0 && this.cameraSound.clip != this.newMelody)
                {
                    this.cameraSound.clip = this.newMelody;
                    this.cameraSound.Play();
                }
                else if (this.cameraSound.volume <= this.currentVolumeLevel && this.cameraSound.clip == this.newMelody)
                {
                    this.cameraSound.volume += this.currentVolumeLevel / this.fadeTime * Time.deltaTime;
                }
            }
    }

    public virtual void OnTriggerEnter2D(Collider2D otherCollider)
    {
        PlayerScript player = ((PlayerScript) otherCollider.gameObject.GetComponent(typeof(PlayerScript)));
        if (player)
            {
                this.startFade = true;
            }
    }
}
