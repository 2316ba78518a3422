/*
 * Moves an enemy on each physics step according to movementPattern. Pattern 0 spins in place and 1
 * drifts left; 2–6 steer toward viewport points, 7–10 follow curved vertical paths, and 11–14
 * chase the Player-tagged object or hold a position tied to it. Some patterns set xPosition and
 * yPosition, which FixedUpdate applies at the end with Translate; others write transform.position
 * directly. Other code can halve motion for a while, freeze Translate with ShutDown, or push the
 * rigidbody. Whenever the freeze is over and the rigidbody has velocity, that velocity is zeroed
 * and the camera clamp is turned off.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyMovement : MonoBehaviour
{
	/// <summary>
	/// Values without a case, such as the 20 set by ChainedShipController, leave the offsets from
	/// the last step unchanged.
	/// </summary>
	public int movementPattern;
	/// <summary>
	/// speed.y is rewritten each step by patterns 7–10.
	/// </summary>
	public Vector2 speed = new Vector2(10, 10);

	/// <summary>
	/// Pattern 10 splits the viewport width into segments of 1/(2*frequency); frequency 5 gives
	/// 0.1.
	/// </summary>
	public float frequency = 5;
	public float amplitude = 0.5f;

	public bool isForbidenLeaveCamera;
	
	/// <summary>
	/// Per-step offsets passed to Translate; patterns that do not set them keep the previous step's
	/// values.
	/// </summary>
	float xPosition;
	float yPosition;

	int rotateDirection;
	float rotateSpeed;

	GameObject target;
	Vector3 targetFirstPosition;
	/// <summary>
	/// Once a chaser has passed its target, x holds its leftward coasting speed and y its vertical
	/// offset from the target.
	/// </summary>
	Vector3 previousTargetPosition;

	Vector2 initPosition;
	/// <summary>
	/// Per-step change to speed.y; zero means it has not been computed yet.
	/// </summary>
	float deltaYspeed;
	float segment;
	float borderSegment;

	float dist;
	float rightBorder;
	
	Vector3 hangingPoint;

	/// <summary>
	/// limitMovementTimer halves the offsets while it runs; timer blocks Translate and target moves
	/// until it runs out.
	/// </summary>
	float limitMovementTimer;

	float timer;
	
	public void Start()
	{
		// Random spin direction and a speed of 5 to 30 degrees per second.
		if (movementPattern == 0)
			rotateDirection = UnityEngine.Random.Range(-1f, 1f) < 0 ? -1 : 1;
		if (movementPattern == 0)
			rotateSpeed = UnityEngine.Random.Range(5f, 30f);
		if (movementPattern == 11)
			targetFirstPosition = GameObject.FindGameObjectWithTag("Player").transform.position;

		initPosition = transform.position;
	}

	public void FixedUpdate()
	{
		switch (movementPattern)
		{
			case 0:
				xPosition = 0;
				yPosition = 0;
				transform.Rotate(0, 0, Time.deltaTime * rotateSpeed * rotateDirection);
				break;
			case 1:
				xPosition = -speed.x * Time.deltaTime;
				yPosition = 0;
				break;
			case 2:
				MoveTowardsYPoint (0, 1.0f);
				break;
			case 3:
				MoveTowardsYPoint (0, 0f);
				break;
			case 4: 
				MoveTowardsYPoint (0, 0.5f);
				break;
			case 5:
				MoveTowardsTwoPoints (0.5f, 1.0f, 0, 0.5f);
				break;
			case 6:
				MoveTowardsTwoPoints (0.5f, 0f, 0, 0.5f);
				break;
			case 7:
				SmoothPositionChange (0.55f, 0.30f, 0.05f);
				break;
			case 8:
				SmoothPositionChange (0.75f, 0.50f, 0.25f);
				break;
			case 9:
				SmoothPositionChange (0.95f, 0.70f, 0.45f);
				break;
			case 10:
				CosMovement (frequency, amplitude);
				break;
			case 11:
				GetCameraBorder();
				if(timer <= 0)
					MoveToTarget(targetFirstPosition);
				if (isForbidenLeaveCamera == true)
					IsForbidenLeaveCamera();
				break;
			case 12:
				GetCameraBorder();
				GetTarget("Player");
				if(target != null)
				{
					if(timer <= 0)
						MoveToTarget(target.transform.position);
				}
				else
					movementPattern = 1;
					
				if (isForbidenLeaveCamera == true)
					IsForbidenLeaveCamera();
				break;
			case 13:
				GetCameraBorder();
				// Slides toward 80% of the view width while keeping its own height.
				hangingPoint = new Vector3(rightBorder, transform.position.y, transform.position.z);
				if(timer <= 0)
					transform.position = Vector3.MoveTowards(transform.position, hangingPoint, speed.x*Time.deltaTime);
				if (isForbidenLeaveCamera == true)
					IsForbidenLeaveCamera();
				break;
			case 14:
				GetCameraBorder();
				GetTarget("Player");
				if(target != null)
				{
					// Same x, but follows the player's height at speed.y.
					hangingPoint = new Vector3(rightBorder, target.transform.position.y, transform.position.z);
					if(timer <= 0)
						transform.position = Vector3.MoveTowards(transform.position, hangingPoint, speed.y*Time.deltaTime);
				}
				else
					movementPattern = 1;
				if (isForbidenLeaveCamera == true)
					IsForbidenLeaveCamera();
				break;
		}
		
		// Example: an offset of 0.2 becomes 0.1 while the limit runs.
		if(limitMovementTimer > 0)
		{
			xPosition *= 0.5f;
			yPosition *= 0.5f;
			limitMovementTimer -= Time.deltaTime;
		}
		// Only Translate waits on the timer; patterns 0 and 2–6 change the transform without
		// checking it.
		if(timer <= 0)
		{
			transform.Translate(xPosition, yPosition, 0);
			if(rigidbody2D.velocity != new Vector2(0,0))
				ResetVelosity();
		}
		else
			timer -= Time.deltaTime;
	}

	void MoveToTarget(Vector3 currentTarget)
	{
		// While more than one unit right of the target, the enemy closes in at 0.75 speed plus a
		// 0.25 leftward drift, and records its offset with a starting coast speed of 0.25 speed.x.
		if(transform.position.x > currentTarget.x + 1 || currentTarget == null)
		{
			transform.position = Vector3.MoveTowards(transform.position, currentTarget, 0.75f*speed.x * Time.deltaTime);
			xPosition = 0.25f*-speed.x * Time.deltaTime;
			previousTargetPosition = transform.position - currentTarget;
			previousTargetPosition.x = 0.25f*speed.x;
		}
		else
		{
			// After passing, the enemy coasts left, speeding up until it reaches speed.x. The size
			// of its vertical offset grows by deltaTime each step, so the enemy keeps curving away
			// from the target's height.
			xPosition = -Mathf.Abs(previousTargetPosition.x * Time.deltaTime);
			if (previousTargetPosition.x < speed.x)
				previousTargetPosition.x = previousTargetPosition.x + speed.x * Time.deltaTime;
			if (previousTargetPosition.y < 0)
			{
				yPosition = Mathf.Abs(previousTargetPosition.y * Time.deltaTime);
				previousTargetPosition.y = previousTargetPosition.y - Time.deltaTime;
			}
			else
			{
				yPosition = -Mathf.Abs(previousTargetPosition.y * Time.deltaTime);
				previousTargetPosition.y = previousTargetPosition.y + Time.deltaTime;
			}
		}
	}

	void GetCameraBorder()
	{
		dist = (transform.position - Camera.main.transform.position).z;
		// rightBorder is 80% of the view width.
		rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.8f, 0, dist)).x;
	}

	void IsForbidenLeaveCamera()
	{
		float distance = (transform.position - Camera.main.transform.position).z;
		// Keeps y between 3% and 97% of the view height.
		float bottom = Camera.main.ViewportToWorldPoint (new Vector3(0.03f, 0.03f, distance)).y;
		float top = Camera.main.ViewportToWorldPoint (new Vector3(0.03f, 0.97f, distance)).y;
		transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, bottom, top), transform.position.z); 
	}

	void GetTarget(string tag)
	{
		// The lookup runs only while target is null, for example after the player object is
		// destroyed.
		if (target == null)
			target = GameObject.FindGameObjectWithTag(tag);
	}

	public void StartMovementLimit(float time)
	{
		limitMovementTimer = time;
	}

	public void Push(Vector2 direction)
	{
		rigidbody2D.AddForce(direction, ForceMode2D.Force);
	}

	public void ShutDown(float time)
	{
		timer = time;
	}
	
	public void ResetVelosity()
	{
		rigidbody2D.velocity = new Vector2(0,0);
		isForbidenLeaveCamera = false;
	}

	public void MoveTowardsYPoint(float pointX, float pointY)
	{
		float distance = (transform.position - Camera.main.transform.position).z;
		Vector3 point = Camera.main.ViewportToWorldPoint (new Vector3(pointX, pointY, distance));
		point.z = transform.position.z;
		// Heads to the point until it is at or left of it. It then aims one unit left and 0.6
		// farther in the vertical direction it started from, so it keeps going past the point.
		if (transform.position.x > point.x)
			transform.position = Vector3.MoveTowards(transform.position, point, speed.x * Time.deltaTime);
		else 
		{
			if (initPosition.y > point.y)
				point += new Vector3(-1.0f, -0.6f, 0);
			else
				point += new Vector3(-1.0f, 0.6f, 0);
			transform.position = Vector3.MoveTowards(transform.position, point, speed.x * Time.deltaTime);
		}
	}

	public void MoveTowardsTwoPoints (float pointXFirst, float pointYFirst, float pointXSecond, float pointYSecond)
	{
		float distance = (transform.position - Camera.main.transform.position).z;
		Vector3 point = Camera.main.ViewportToWorldPoint (new Vector3(pointXFirst, pointYFirst, distance));
		// Uses the first point until it has been passed in x, then the second.
		if (transform.position.x > point.x)
			MoveTowardsYPoint (pointXFirst, pointYFirst);
		else
			MoveTowardsYPoint (pointXSecond, pointYSecond);
	}
	
	public void SmoothPositionChange(float xStart, float xMiddle, float xEnd)
	{
		float distance = (transform.position - Camera.main.transform.position).z;
		Vector3 pointXStart = Camera.main.ViewportToWorldPoint (new Vector3(xStart, 1.0f, distance));
		Vector3 pointXMiddle = Camera.main.ViewportToWorldPoint (new Vector3(xMiddle, 0.5f, distance));
		Vector3 pointXEnd = Camera.main.ViewportToWorldPoint (new Vector3(xEnd, 0, distance));
		
		// Computed once; afterwards speed.y is only stepped by deltaYspeed.
		if (deltaYspeed == 0)
			GetDeltaYSpeed (xStart, xMiddle, xEnd, -1.0f);

		// speed.y grows between start and middle, shrinks between middle and end, and is zero past
		// the end; yPosition is -speed.y, so a positive speed.y moves the object down.
		if (transform.position.x <= pointXStart.x && transform.position.x >= pointXMiddle.x)
			speed.y += deltaYspeed;
		if (transform.position.x <= pointXMiddle.x && transform.position.x >= pointXEnd.x)
			speed.y -= deltaYspeed;
		if (transform.position.x < pointXEnd.x)
			speed.y = 0;
		
		xPosition = -speed.x * Time.deltaTime;
		yPosition = -speed.y * Time.deltaTime;
	}
	
	public void GetDeltaYSpeed(float xStart, float xMiddle, float xEnd, float yAmlitude)
	{
		speed.y = 0;
		float distance = (transform.position - Camera.main.transform.position).z;
		Vector3 pointXStart = Camera.main.ViewportToWorldPoint (new Vector3(xStart, 1.0f, distance));
		Vector3 pointXMiddle = Camera.main.ViewportToWorldPoint (new Vector3(xMiddle, 0.5f, distance));
		Vector3 pointXEnd = Camera.main.ViewportToWorldPoint (new Vector3(xEnd, 0, distance));

		float ySign = 1;
		float height;
		float time;
		if (yAmlitude == -1.0f) 
		{
			// The -1 case sets the height from the view edges and the start height, and flips
			// ySign when the start is below mid-view. Other values scale by amplitude and keep
			// deltaYspeed's current sign.
			height = Mathf.Abs (pointXStart.y + Mathf.Abs (pointXEnd.y) - 2 * Mathf.Abs ((initPosition.y - pointXEnd.y)));
			if (initPosition.y < pointXMiddle.y)
				ySign = -1;
		} 
		else 
		{
			height = (pointXStart.y + Mathf.Abs (pointXEnd.y)) * amplitude;
			if (deltaYspeed < 0)
				ySign = -1;
		}

		float playerSpeed;
		if(GameObject.FindGameObjectWithTag("Player"))
			playerSpeed = GameObject.FindGameObjectWithTag("Player").GetComponent<Scrolling>().speed.x;
		else playerSpeed = 0;
		// Time to cross the span at the enemy's speed plus the player's scroll speed.
		time = (pointXStart.x - pointXEnd.x) / (speed.x + playerSpeed);
		float deltaYspeedLocal = height / time;
		// Accelerating for t/2 and then braking for t/2 covers a·t²/4, so a = 4h/t², converted to
		// a per-step change. Example: h 4 and t 2 give 4, or 0.08 per step at deltaTime 0.02.
		deltaYspeed = 4 * deltaYspeedLocal / time * Time.deltaTime * ySign;
	}
	
	public void CosMovement(float frequency, float amplitude)
	{
		float distance = (transform.position - Camera.main.transform.position).z;
		Vector3 pointXBorderOne = Camera.main.ViewportToWorldPoint (new Vector3(borderSegment, 0.5f, distance));

		if (deltaYspeed == 0)
			CosPhaseInit ();

		// Crossing the left border moves to the next segment and reverses the vertical direction.
		if (pointXBorderOne.x >= transform.position.x)
			CosPhaseDetection ();

		SmoothPositionChange (borderSegment + segment, (borderSegment + segment + borderSegment) / 2, borderSegment);
	}
	
	public void CosPhaseDetection()
	{
		borderSegment -= segment;
		GetDeltaYSpeed (borderSegment + segment, (borderSegment + segment + borderSegment) / 2, borderSegment, 0);
		// GetDeltaYSpeed kept the old sign, so negating it alternates the direction on each
		// segment.
		deltaYspeed *= -1;
	}

	public void CosPhaseInit()
	{
		// Example: frequency 5 gives segment 0.1, so the first segment runs from 1.0 to 0.9 of the
		// view width.
		segment = (1.0f) / (2 * frequency);
		borderSegment = 1.0f - segment;
		GetDeltaYSpeed (1.0f, (2.0f - segment) / 2, 1.0f - segment, 0);
	}	
}
