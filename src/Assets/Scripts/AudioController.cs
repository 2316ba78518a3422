/*
 * Gives each assigned AudioClip field its own AudioSource on this GameObject, stored in the field
 * named after the clip plus "Source". Callers then play an effect by passing the clip field's
 * name, which is resolved by reflection and played only while Options.sound is on.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;

public class AudioController : MonoBehaviour
{
    // all clips to be assigned
	public AudioClip repairSound;
	public AudioClip sheildSound;
    public AudioClip powerUpSound;
    public AudioClip slowMoSound;
	public AudioClip newWeaponSound;
	public AudioClip hitSound;
	public AudioClip rocketHitSound;
    public AudioClip bombLaunchSound;
    public AudioClip destroySound;
    public AudioClip helperSound;

    // all clips to be loaded
    [HideInInspector]
	public AudioSource repairSoundSource;
	[HideInInspector]
	public AudioSource sheildSoundSource;
    [HideInInspector]
    public AudioSource powerUpSoundSource;
    [HideInInspector]
    public AudioSource slowMoSoundSource;
	[HideInInspector]
	public AudioSource newWeaponSoundSource;
	[HideInInspector]
	public AudioSource hitSoundSource;
	[HideInInspector]
    public AudioSource rocketHitSoundSource;
    [HideInInspector]
    public AudioSource bombLaunchSoundSource;
    [HideInInspector]
    public AudioSource destroySoundSource;
    [HideInInspector]
    public AudioSource helperSoundSource;


    void Awake ()
	{
		FieldInfo f;
		// Unassigned clip fields are skipped, so their Source field stays null and playing that
		// name does nothing.
		foreach(FieldInfo field in GetType().GetFields().ToList())
			if ((field.GetValue(this) as UnityEngine.Object) && field.GetValue(this).GetType() == typeof(AudioClip))
			{
				// Every clip field needs a public AudioSource field named exactly like it plus
				// "Source"; without one, f is null and SetValue throws.
				f = GetType().GetField(field.Name + "Source");
				f.SetValue(this, AddAudio(field.GetValue(this) as AudioClip, false, false, 1.0f, 300));
			}
	}

    public AudioSource AddAudio(AudioClip clip, bool loop, bool playAwake, float vol, float minDistance)
    {
        AudioSource newAudio = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        newAudio.clip = clip;
        newAudio.loop = loop;
        newAudio.playOnAwake = playAwake;
        newAudio.volume = vol;
        newAudio.minDistance = minDistance;

        return newAudio;
    }

    public void PlayEffect(string name)
    {
        // For example, "hitSound" resolves to hitSoundSource; a name with no matching field makes
        // GetField return null, and GetValue then throws.
        AudioSource temp = GetType().GetField(name + "Source").GetValue(this) as AudioSource;

        if (temp && Options.sound)
            temp.Play();
    }

    public void PlayEffectOnPosition(string name)
    {
        AudioSource temp = GetType().GetField(name + "Source").GetValue(this) as AudioSource;

        if (temp && Options.sound)
            AudioSource.PlayClipAtPoint(temp.clip, Camera.main.transform.position);
    }
}
