/*
 * Drives an on-screen touch button drawn by this object's GUITexture: OnGUI polls touches while
 * the button is active, lets one finger claim the button, and on that press swaps to the hover
 * image, sends the message named in functionOnTouchDown to this object and plays its AudioSource
 * if sound is enabled. Any way the claiming finger leaves, lifts or disappears restores the normal
 * image through Reset. SetActive swaps in the inactive image, and reactivating from it starts a
 * blink cycle that Update advances.
 */
using UnityEngine;

[System.Serializable]
public class ControllerGUIButton : MonoBehaviour
{
	private MonoBehaviour scriptControllerGUI;
	private Texture imageNormal;
	
	public string functionOnTouchDown;
	public Texture imageOver;
	public bool isOverImage;
	public Texture inactiveImage;
	public Texture blinkImage;
	
	/// <summary>
	/// The fingerId that owns the button; -1 means no finger does, and only then can a new press
	/// claim it.
	/// </summary>
	private int lastFingerId = -1;
	private GUITexture guiTextureCurrent;
	private Touch touch;
	private Vector2 touchPositionFinger;
	private bool isHitOnGui;
	public bool hasTouchOnGui;
	/// <summary>
	/// Stops Reset from rerunning every frame once the button is already back to normal.
	/// </summary>
	private bool isResetPreviously = true;
	
	private bool isActive = true;
	private float blinkTime;
	private float blink;
	
	private AudioSource audioEffect;
	
	public virtual void Awake()
	{
		guiTextureCurrent = guiTexture;
		imageNormal = guiTexture.texture;
		audioEffect = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public virtual void Update()
	{
		if (blinkTime > 0)
		{
			blinkTime -= Time.deltaTime;
			Blink();
		}
		if (blink > 0)
		{
			blink -= Time.deltaTime;
		}
	}
	
	public virtual void OnGUI()
	{
		if (isActive)
		{
			TouchControl();
		}
	}
	
	public virtual void Reset()
	{
		lastFingerId = -1;
		if (imageNormal)
		{
			guiTexture.texture = imageNormal;
			isOverImage = false;
		}
	}
	
	public virtual void TouchControl()
	{
		int iTouchCount = Input.touchCount;
		if (iTouchCount > 0)
		{
			// Cleared on each frame with touches, so a frame where no finger holds the button
			// triggers one Reset after the loop.
			isResetPreviously = false;
			hasTouchOnGui = false;
			for (int i = 0; i < iTouchCount; i++)
			{
				touch = Input.GetTouch(i);
				touchPositionFinger = touch.position;
				isHitOnGui = guiTexture.HitTest(touchPositionFinger);
				//TouchPhase.Began
				if (isHitOnGui && touch.phase == TouchPhase.Began && lastFingerId == -1)
				{
					lastFingerId = touch.fingerId;
					hasTouchOnGui = true;
					if (imageOver)
					{
						guiTexture.texture = imageOver;
						isOverImage = true;
					}
					// Sound plays only when a message is sent, so a button without a function name
					// stays silent.
					if (functionOnTouchDown != string.Empty)
					{
						gameObject.SendMessage(functionOnTouchDown);
						if(audioEffect && Options.sound)
							audioEffect.Play();
					}
				}
				else if (isHitOnGui && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && lastFingerId == touch.fingerId)
				{
					hasTouchOnGui = true;
				}
				else if (!isHitOnGui && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && lastFingerId == touch.fingerId)
				{
					Reset();
					isResetPreviously = true;
				}
				//TouchPhase.Ended + TouchPhase.Canceled
				else if (isHitOnGui && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && lastFingerId == touch.fingerId)
				{
					Reset();
					isResetPreviously = true;
				}
				else if (!isHitOnGui && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && lastFingerId == touch.fingerId)
				{
					Reset();
					isResetPreviously = true;
				}
			}
			// Also covers the owning finger vanishing from the touch list without an Ended phase.
			if (!hasTouchOnGui && !isResetPreviously)
			{
				Reset();
				isResetPreviously = true;
			}
		}
		else if (!isResetPreviously)
		{
			Reset();
			isResetPreviously = true;
		}
	}
	
	public virtual void SetActive(bool bol)
	{
		isActive = bol;
		if (isActive)
		{
			// The texture still equals inactiveImage only if this button was deactivated, so only
			// a real reactivation blinks.
			if (guiTexture.texture == inactiveImage)
			{
				blinkTime = 6.5f;
			}
			Reset();
		}
		else
		{
			guiTexture.texture = inactiveImage;
		}
	}
	
	public virtual void Blink()
	{
		// blink is a 2 s cooldown between swaps, so a 6.5 s blinkTime gives about four swaps,
		// ending on the normal image.
		if (isActive && blinkTime > 0 && blink <= 0)
		{
			if (guiTexture.texture == imageNormal)
			{
				guiTexture.texture = blinkImage;
			}
			else if (guiTexture.texture == blinkImage)
			{
				guiTexture.texture = imageNormal;
			}
			blink = 2.0f;
		}
	}
	
	/// <summary>
	/// Only stores the textures; the displayed image changes at the next Reset.
	/// </summary>
	public virtual void SetImageNormal(Texture newImageNormal, Texture newImageOver)
	{
		imageNormal = newImageNormal;
		imageOver = newImageOver;
	}
	
	public virtual bool GetState()
	{
		return isActive;
	}
}
