/*
 * Turns touches inside a screen-ratio rectangle into a circular virtual joystick drawn with two
 * child GUITextures: the first one found is the thumb area and the second is the thumb finger.
 * Each Update while isActive is set, TouchControlForJoystick claims the first touch that lands in
 * the area and follows it by finger id. It passes that touch's offset position to showThumbFinger,
 * which writes the public outputAngleRad, outputXY and outputForce. Reset zeroes those outputs,
 * eases the finger back to the centre and fades the hidden textures out. Start converts the ratios
 * to pixels and must run before any touch is handled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JoystickCircle : MonoBehaviour {
	
	/// <summary>
	/// Holds every GUITexture found under this object; only the first two entries are used.
	/// </summary>
	private Component [] thumbComponents;

	private GUITexture guiThumbArea;
	private GUITexture guiThumbFinger;
	
	private Transform transformThumbArea;
	private Transform transformThumbFinger;

	public bool isActive = true;
	public bool isDynamicLocation = true;
	
	/// <summary>
	/// Fractions of screen width and height that are subtracted from each touch position before it
	/// drives the stick.
	/// </summary>
	public Vector2 touchOffsetRatio = new Vector2(0f, 0f);
	private Vector2 touchOffset;

	/// <summary>
	/// Fractions of the screen where a touch can grab the stick; the default is the left half, so
	/// on a 1280x720 screen it becomes Rect(0, 0, 640, 720).
	/// </summary>
	public Rect areaAvailableRatio = new Rect(0f, 0f, 0.5f, 1f); 
	private Rect areaAvailable;

	public bool isThumbAreaAlwaysVisible = false;
	public bool isThumbFingerAlwaysVisible = false;
	public float timeFadeInThumbArea = 0.4f;
	public float timeFadeOutThumbArea = 0.4f;
	public float timeFadeInThumbFinger = 0.4f;
	public float timeFadeOutThumbFinger = 0.4f;

	public float timeReturnBackOrigin = 0.2f;
	/// <summary>
	/// Fraction of screen width used as the stick radius; zero or less falls back to the area
	/// texture's scale in Start.
	/// </summary>
	public float radiusThumbAreaRatio;
	private float radiusThumbArea;
	
	/// <summary>
	/// Pixel centre of the thumb area, which is the origin for every angle and distance in
	/// showThumbFinger.
	/// </summary>
	private Vector2 positionInitialThumbArea;

	/// <summary>
	/// Turned off on every Reset and turned back on whenever this stick is moved.
	/// </summary>
	public JoystickCircle otherJoystickToControl;

	public OutputForceType forceOutputType = OutputForceType.Linear;
	public float outputAngleRad;
	public Vector2 outputXY = Vector2.zero;
	public float outputForce;


	/// <summary>
	/// -1 means no finger owns the stick; otherwise it holds the owning touch's fingerId.
	/// </summary>
	private int lastFingerId = -1;
	/// <summary>
	/// Set after each Reset so idle frames do not restart the fade and return coroutines every
	/// frame.
	/// </summary>
	private bool isResetPreviously = true;

	private float alphaInitialThumbArea;
	private float alphaInitialThumbFinger;

	private Touch touch;
	private Vector2 touchPositionFinger;

	
	private bool isHitOnRect;
	
	private bool hasTouchOnButton;
	
	
	// Use this for initialization
	public virtual void Start() {
		
		thumbComponents = GetComponentsInChildren(typeof(GUITexture));
		guiThumbArea = thumbComponents[0] as GUITexture;
		guiThumbFinger = thumbComponents[1] as GUITexture;
		
		// Alphas are captured before they may be zeroed below, so fade-ins can restore the
		// designed opacity.
		alphaInitialThumbArea = guiThumbArea.color.a;
		alphaInitialThumbFinger = guiThumbFinger.color.a;

		transformThumbArea = guiThumbArea.transform;
		transformThumbFinger = guiThumbFinger.transform;
		
		areaAvailable.x = areaAvailableRatio.x * Screen.width;
		areaAvailable.y = areaAvailableRatio.y * Screen.height;
		areaAvailable.width = areaAvailableRatio.width * Screen.width;
		areaAvailable.height = areaAvailableRatio.height * Screen.height;

		touchOffset = new Vector2(touchOffsetRatio.x * Screen.width, touchOffsetRatio.y * Screen.height);

		radiusThumbArea = radiusThumbAreaRatio * Screen.width;
		if (radiusThumbArea <= 0) {
			// For example, a localScale.x of 0.2 on a 1000-pixel-wide screen gives a radius of 100
			// pixels.
			radiusThumbArea = transformThumbArea.localScale.x * Screen.width / 2;
		}

		// The transform position is read as normalised screen coordinates and scaled to pixels.
		positionInitialThumbArea = new Vector2(transformThumbArea.position.x * Screen.width, transformThumbArea.position.y * Screen.height);



		if (! isThumbAreaAlwaysVisible) {
			var color = guiThumbArea.color;
			color.a = 0;
			guiThumbArea.color = color;
		}
		if (! isThumbFingerAlwaysVisible) {
			var color = guiThumbFinger.color;
			color.a = 0;
			guiThumbFinger.color = color;
		}
		Reset();
	}
	
	public virtual void Disable() {
		gameObject.SetActive(false);
	}
	
	public virtual void Reset() {
		// Reset: clears outputs and ownership and starts the return and fade-out coroutines, so
		// the stick looks idle and reads zero.
		if (otherJoystickToControl != null) otherJoystickToControl.isActive = false;
		StartCoroutine(ReturnBackThumbFingerToOrigin(timeReturnBackOrigin));
		outputForce = 0;
		outputAngleRad = 0;
		outputXY = Vector2.zero;
		lastFingerId = -1;

		if (! isThumbAreaAlwaysVisible) StartCoroutine( FadeOutCoroutine(guiThumbArea, timeFadeOutThumbArea, 0) );
		if (! isThumbFingerAlwaysVisible) StartCoroutine( FadeOutCoroutine(guiThumbFinger, timeFadeOutThumbFinger, 0) );
	}
	
	/// <summary>
	/// Interpolates the finger's pixelInset linearly from its current value to zero, one step per
	/// frame; for example, an inset x of 40 with a 0.2 s return is about 20 after 0.1 s.
	/// </summary>
	public virtual IEnumerator ReturnBackThumbFingerToOrigin(float timeToReturnBack) {

		var initialPositionX = guiThumbFinger.pixelInset.x;
		var initialPositionY = guiThumbFinger.pixelInset.y;
		var time = 0f;
		while (time <= timeToReturnBack) {
			time += Time.deltaTime;
			// Clamped because the final frame's time usually overshoots the duration.
			var timePercent = Mathf.Clamp( (time/timeToReturnBack), 0, 1);
			var positionX = initialPositionX + ( (-initialPositionX) * timePercent);
			var insetX = guiThumbFinger.pixelInset;
			insetX.x = positionX;
			guiThumbFinger.pixelInset = insetX;
			var positionY = initialPositionY + ( (-initialPositionY) * timePercent);
			var insetY = guiThumbFinger.pixelInset;
			insetY.y = positionY;
			guiThumbFinger.pixelInset = insetY;
			yield return null;
		}
	}
	
	
	/// <summary>
	/// Moves both textures to a touch point by turning pixels into normalised coordinates, e.g.
	/// (320, 180) on 1280x720 becomes (0.25, 0.25), then makes that point the new origin.
	/// </summary>
	public virtual void showThumbArea(Vector2 centerPositionThumbArea) {

		var posiX = centerPositionThumbArea.x/ Screen.width;
		var posiY = centerPositionThumbArea.y / Screen.height;

		var areaPositionX = transformThumbArea.position;
		areaPositionX.x = posiX;
		transformThumbArea.position = areaPositionX;
		var areaPositionY = transformThumbArea.position;
		areaPositionY.y = posiY;
		transformThumbArea.position = areaPositionY;
		
		var fingerPositionX = transformThumbFinger.position;
		fingerPositionX.x = posiX;
		transformThumbFinger.position = fingerPositionX;
		var fingerPositionY = transformThumbFinger.position;
		fingerPositionY.y = posiY;
		transformThumbFinger.position = fingerPositionY;

		positionInitialThumbArea = centerPositionThumbArea;
	}
	

	public virtual void showThumbFinger(Vector2 touchPositionFinger) {
		var distanceTouchToCenter = Vector2.Distance(touchPositionFinger, positionInitialThumbArea);

		// Atan2 takes x first, so the angle is measured clockwise from straight up: a touch
		// directly right gives π/2 and outputXY (1, 0), and a touch directly up gives 0 and (0,
		// 1).
		outputAngleRad = Mathf.Atan2(touchPositionFinger.x - positionInitialThumbArea.x, touchPositionFinger.y - positionInitialThumbArea.y);
		outputXY = new Vector2(Mathf.Sin(outputAngleRad), Mathf.Cos(outputAngleRad));

		
		// Inside the radius, force follows the chosen curve and is 0 at the centre and 1 at the
		// rim; at d = 50 and r = 100, Linear gives 0.5, Cubic gives 0.25 and Exponential gives
		// about 0.38.
		if (distanceTouchToCenter <= radiusThumbArea) {
			if (forceOutputType == OutputForceType.Linear) {
				outputForce = distanceTouchToCenter / radiusThumbArea;
			} else if (forceOutputType == OutputForceType.Cubic) {
				outputForce = (distanceTouchToCenter * distanceTouchToCenter) / (radiusThumbArea * radiusThumbArea);
			} else if (forceOutputType == OutputForceType.Exponential) {
				outputForce = (Mathf.Exp(distanceTouchToCenter / radiusThumbArea) - 1) / (Mathf.Exp(1) - 1);
			} else print ("Error - Unknown output force Type " + forceOutputType);

			var insetX = guiThumbFinger.pixelInset;
			// The inset is the finger's pixel offset from the area centre, so the finger sits
			// under the touch.
			insetX.x = touchPositionFinger.x - positionInitialThumbArea.x;
			guiThumbFinger.pixelInset = insetX;
			var insetY = guiThumbFinger.pixelInset;
			insetY.y = touchPositionFinger.y - positionInitialThumbArea.y;
			guiThumbFinger.pixelInset = insetY;

		} else {
			// Outside the radius, force saturates and the finger is pinned to the rim along the
			// same angle.
			outputForce = 1;
			
			var insetX = guiThumbFinger.pixelInset;
			insetX.x = radiusThumbArea * Mathf.Sin(outputAngleRad);
			guiThumbFinger.pixelInset = insetX;
			var insetY = guiThumbFinger.pixelInset;
			insetY.y = radiusThumbArea * Mathf.Cos(outputAngleRad);
			guiThumbFinger.pixelInset = insetY;
		}
		
		if (otherJoystickToControl && !otherJoystickToControl.isActive) otherJoystickToControl.isActive = true;
	}
	
	/// <summary>
	/// Moves alpha linearly from its current value toward the target, stepping every 0.01 s; the
	/// assignment after the loop sets the exact target that the last step overshoots.
	/// </summary>
	public virtual IEnumerator FadeInCoroutine(GUITexture guiTextureForFadeIn, float timeFadeIn, float alphaAfterFadeIn) {
		var alphaInitial = guiTextureForFadeIn.color.a;
		var time = 0f;
		while (time <= timeFadeIn) {
			time += Time.deltaTime;
			var timePercent = time/timeFadeIn;
			var alphaNow = alphaInitial + ( (alphaAfterFadeIn - alphaInitial) * timePercent);
			var colorNow = guiTextureForFadeIn.color;
			colorNow.a = alphaNow;
			guiTextureForFadeIn.color = colorNow;
			yield return new WaitForSeconds(0.01f);
		}
		var colorAfter = guiTextureForFadeIn.color;
		colorAfter.a = alphaAfterFadeIn;
		guiTextureForFadeIn.color = colorAfter;
	}

	/// <summary>
	/// Same interpolation as the fade-in, but it steps once per frame.
	/// </summary>
	public virtual IEnumerator FadeOutCoroutine(GUITexture guiTextureForFadeOut, float timeFadeOut, float alphaAfterFadeOut) {
		var alphaInitial = guiTextureForFadeOut.color.a;
		var time = 0f;
		while (time <= timeFadeOut) {
			time += Time.deltaTime;
			var timePercent = time/timeFadeOut;
			var alphaNow = alphaInitial - ( (alphaInitial - alphaAfterFadeOut) * timePercent);
			var colorNow = guiTextureForFadeOut.color;
			colorNow.a = alphaNow;
			guiTextureForFadeOut.color = colorNow;
			yield return null;
		}
		var colorAfter = guiTextureForFadeOut.color;
		colorAfter.a = alphaAfterFadeOut;
		guiTextureForFadeOut.color = colorAfter;
	
	}
	

	
	// Update is called once per frame
	public virtual void Update() {
		
		// When the stick is deactivated, it resets only once, guarded by isResetPreviously.
		if(isActive)
			TouchControlForJoystick();
		else if(! isResetPreviously) {
			Reset();
			isResetPreviously = true;
		}
	}
	
	
	/// <summary>
	/// Walks every touch in the frame: a free stick is claimed by the first touch in the area, and
	/// the owning touch either updates the finger or releases the stick when it leaves the area.
	/// </summary>
	public virtual void TouchControlForJoystick() {

		var nbTaps = Input.touchCount;
		if (nbTaps > 0) {
			isResetPreviously = false;
			hasTouchOnButton = false;
			
			for (var u = 0; u < nbTaps; u++) {
				
				touch = Input.GetTouch(u);
				// The hit test below uses the raw position, while the stick is driven by the
				// offset position.
				touchPositionFinger = touch.position - touchOffset;
				
				isHitOnRect = areaAvailable.Contains(touch.position);
				if (isHitOnRect && lastFingerId == -1) {
					hasTouchOnButton = true;
					lastFingerId = touch.fingerId;
					
					if (! isThumbAreaAlwaysVisible) StartCoroutine( FadeInCoroutine(guiThumbArea, timeFadeInThumbArea, alphaInitialThumbArea) );
					if (! isThumbFingerAlwaysVisible) StartCoroutine( FadeInCoroutine(guiThumbFinger, timeFadeInThumbFinger, alphaInitialThumbFinger) );
					
					// With a dynamic location the area is recentred under the new touch; otherwise
					// the fixed area stays and the finger jumps at once.
					if (isDynamicLocation)
						showThumbArea(touchPositionFinger);
					else
						showThumbFinger(touchPositionFinger);
					
				} else if (isHitOnRect && lastFingerId == touch.fingerId) {
					hasTouchOnButton = true;
					showThumbFinger(touchPositionFinger);
				} else if (lastFingerId == touch.fingerId) {
					Reset();
					isResetPreviously = true;
				}
			}
			
			// If no touch this frame claimed or held the stick, for example because the owner
			// lifted while other fingers stayed down, the stick is released.
			if (! hasTouchOnButton) {
				Reset();
				isResetPreviously = true;
			}
			
		} else if(! isResetPreviously) {
			Reset();
			isResetPreviously = true;
		}
	}
	

}
