/*
 * Drives a linked pair of enemy ships found among this object's children. Start sorts the ships by
 * height and saves each one's movement pattern. It then sets the pattern to 20, which has no case
 * in EnemyMovement's switch, so this controller moves the ships itself; it also hides the chain
 * sprite and collider. Once the pair reaches the camera's right edge, Update checks each frame for
 * destroyed ships, shows the chain when the ships come close enough, then moves the pair and fits
 * the chain between them. When one ship remains, its saved pattern is restored and the chain is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ChainedShipController : MonoBehaviour
{
	/// <summary>
	/// Base rate per second: MoveShips scales x by 0.8, 1 or 1.4 for leftward motion and uses y as
	/// the vertical rate.
	/// </summary>
	public Vector2 stableSpeed = new Vector2(5,5);

	/// <summary>
	/// Ordered by world y in Start, so ships[0] starts lowest; a destroyed ship reads as null until
	/// ShipsStateCheck removes it.
	/// </summary>
	private List<Health> ships;
	
	private PolygonCollider2D chain;
	private Transform chainSprite;
	
	/// <summary>
	/// Chain enable thresholds: one ship's rendered width in x, and half the view height in world
	/// units in y.
	/// </summary>
	private float awakeDistanceX;
	private float awakeDistanceY;
	
	/// <summary>
	/// Original pattern per ship, put back on the survivor when the pair breaks.
	/// </summary>
	private Dictionary<Health, int> defaultMovement = new Dictionary<Health, int>();
	
	/// <summary>
	/// isAlive turns false once fewer than two ships remain, isEnabled turns true when the chain is
	/// first shown, and isActive turns true when the pair reaches the view.
	/// </summary>
	private bool isAlive = true;
	private bool isEnabled;
	private bool isActive;
	
	/// <summary>
	/// Holds the ship with the greater x, or ships[1] on a tie.
	/// </summary>
	private GameObject leftShip;
	
	public void Start ()
	{
		// At least two Health children are needed, because indices 0 and 1 are read below.
		ships = gameObject.GetComponentsInChildren<Health>().OrderBy(a => a.gameObject.transform.position.y).ToList();
		foreach(Health ship in ships)
		{
			defaultMovement[ship] = ship.gameObject.GetComponent<EnemyMovement>().movementPattern;
			ship.gameObject.GetComponent<EnemyMovement>().movementPattern = 20;
			ship.gameObject.GetComponent<EnemyScript>().AllowAttack(true);
		}
		
		if(ships[0].transform.position.x <= ships[1].transform.position.x)
			leftShip = ships[1].gameObject;
		if(ships[0].transform.position.x > ships[1].transform.position.x)
			leftShip = ships[0].gameObject;

		chain = gameObject.GetComponentInChildren<PolygonCollider2D>();
		chain.gameObject.SetActive(false);
		Transform[] objects = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform obj in objects)
			if(obj.gameObject.name == "ChainSprite")
				chainSprite = obj;
		chainSprite.gameObject.SetActive(false);

		float distance = (transform.position - Camera.main.transform.position).z;
		// Example: a view 10 world units tall gives awakeDistanceY 5.
		awakeDistanceY = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y - Camera.main.ViewportToWorldPoint(new Vector3(0, 0.5f, distance)).y;
		awakeDistanceX = ships[0].renderer.bounds.size.x;
	}
	
	public void Update ()
	{
		float distance = (transform.position - Camera.main.transform.position).z;
		float right = Camera.main.ViewportToWorldPoint (new Vector3(1, 0, distance)).x;
		if(isActive == false)
			if(leftShip.renderer.bounds.min.x <= right)
				isActive = true;
		if(isActive)
		{
			ShipsStateCheck();
			
			// Runs only until the chain is enabled, which happens at most once.
			if(isEnabled == false && isAlive == true)
				ChainEnableCheck();

			if(isAlive == true)
			{
				MoveShips();
		
				if (isEnabled)
					UpdateChainPosition();
				if (isEnabled)
					UpdateChainColliderPosition();
			}
		}
	}

	public void UpdateChainColliderPosition()
	{
		// The collider is a four-point shape spanning both ships, half a ship's width wide (a
		// quarter width each side of each ship's local position).
		float movTolerance = 0.5f*ships[0].renderer.bounds.extents.x;
		Vector2[] points = {
			new Vector2(ships[0].transform.localPosition.x - movTolerance, ships[0].transform.localPosition.y),
			new Vector2(ships[0].transform.localPosition.x + movTolerance, ships[0].transform.localPosition.y),
			new Vector2(ships[1].transform.localPosition.x + movTolerance, ships[1].transform.localPosition.y),
			new Vector2(ships[1].transform.localPosition.x - movTolerance, ships[1].transform.localPosition.y)
		};
		chain.points = points;
	}

	public void UpdateChainPosition()
	{
			chainSprite.localPosition = new Vector2((ships[0].transform.localPosition.x + ships[1].transform.localPosition.x)/2, (ships[0].transform.localPosition.y + ships[1].transform.localPosition.y)/2);
			Vector2 size = new Vector2(chainSprite.renderer.bounds.size.x, chainSprite.renderer.bounds.size.y);
			float distance = Vector2.Distance (ships[0].renderer.bounds.center, ships[1].renderer.bounds.center);
			// Scales relative to the current rendered height, so the sprite ends up as tall as the
			// gap between the ship centres; for example, height 2 and gap 6 triples the scale.
			chainSprite.localScale *= (distance / size.y);

			Vector3 targetDelta = (Vector2)chainSprite.localPosition - (Vector2)ships[0].transform.localPosition;
			// Vector3.Angle is unsigned (0 to 180), so only this magnitude is written into the
			// sprite's z rotation.
			float rotationAngle = Vector3.Angle(targetDelta, transform.up);
			Quaternion rotation = chainSprite.rotation;
			Vector3 angles = rotation.eulerAngles;
			angles.z = rotationAngle;
			rotation.eulerAngles = angles;
			chainSprite.rotation = rotation;
	}

	public void MoveShips()
	{
		Vector2 moveFirst = new Vector2 (0, 0);
		Vector2 moveSecond = new Vector2 (0, 0);

		// The left ship moves left at 1.4x and the right ship at 0.8x, so their horizontal gap
		// widens; with equal x both move at 1x.
		if (ships[0].transform.localPosition.x < ships[1].transform.localPosition.x)
		{
			moveFirst.x = -1.4f*stableSpeed.x*Time.deltaTime;
			moveSecond.x = -0.8f*stableSpeed.x*Time.deltaTime;
		}
		else if (ships[0].transform.localPosition.x > ships[1].transform.localPosition.x)
		{
			moveFirst.x = -0.8f*stableSpeed.x*Time.deltaTime;
			moveSecond.x = -1.4f*stableSpeed.x*Time.deltaTime;
		}
		else if (ships[0].transform.localPosition.x == ships[1].transform.localPosition.x)
		{
			moveFirst.x = -1*stableSpeed.x*Time.deltaTime;
			moveSecond.x = -1*stableSpeed.x*Time.deltaTime;
		}
						
		// Within awakeDistanceY, ships[0] rises and ships[1] falls, so they pass each other and
		// separate until the gap exceeds awakeDistanceY. The else branch then reverses them, and
		// its condition holds whenever it is reached, because awakeDistanceY - distance is
		// negative there.
		float distance = Mathf.Abs (ships [0].transform.position.y - ships [1].transform.position.y);
		if (distance <= awakeDistanceY)
		{					
			moveFirst.y = stableSpeed.y*Time.deltaTime;
			moveSecond.y = -1*stableSpeed.y*Time.deltaTime;
		}
		else if (awakeDistanceY - distance <= awakeDistanceY*0.05f)
		{
			moveFirst.y = -1*stableSpeed.y*Time.deltaTime;
			moveSecond.y = stableSpeed.y*Time.deltaTime;				
		}
		
		ships[0].transform.Translate(moveFirst);
		ships[1].transform.Translate(moveSecond);
	}
	
	public void ShipsStateCheck()
	{
		// Iterates a copy so entries can be removed from ships; destroyed Unity objects compare
		// equal to null.
		List<Health> tempList = new List<Health>(ships);
		foreach(Health ship in tempList)
		{
			if(ship == null)
				ships.Remove(ship);
		}
		
		// The isAlive test makes the survivor handling run once: the ship gets its own pattern
		// back and may attack again.
		if(ships.Count() == 1 && isAlive == true)
		{
			isAlive = false;
			ships[0].gameObject.GetComponent<EnemyMovement>().movementPattern = defaultMovement[ships[0]];
			ships[0].gameObject.GetComponent<EnemyScript>().AllowAttack(true);
			Destroy(chainSprite.gameObject);
			Destroy(chain.gameObject);
		}
		else if(ships.Count() == 0)
		{
			// With no ships left, the whole controller object is removed.
			isAlive = false;
			Destroy(gameObject);
		}
	}
	
	public void ChainEnableCheck()
	{
		float distanceY = Mathf.Abs (ships [1].transform.position.y - ships [0].transform.position.y);
		float distanceX = Mathf.Abs (ships [0].transform.position.x - ships [1].transform.position.x);
		// Enables the chain when the ships are within one ship width in x and half a view in y;
		// while chained, neither ship attacks.
		if (distanceX <= awakeDistanceX && distanceY <= awakeDistanceY)
		{
			isEnabled = true;
			ships[0].gameObject.GetComponent<EnemyScript>().AllowAttack(false);
			ships[1].gameObject.GetComponent<EnemyScript>().AllowAttack(false);
			chainSprite.gameObject.SetActive(true);
			chain.gameObject.SetActive(true);
		}
	}
}	
