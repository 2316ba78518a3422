/*
 * Keeps an enemy dormant until its renderer is visible to the main camera, then enables its health
 * and, unless it waits to be hit, its movement, shooters and engine particles. A hit-waiting enemy
 * clears activateOnHit once damaged, so its next visible Update activates it fully. Active enemies
 * fire whenever the firing-limit timer has run out and attacks are allowed, and are destroyed once
 * off camera. A bifurcating enemy killed at zero health spawns two replacement ships.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class EnemyScript : MonoBehaviour
{
	private EnemyMovement enemyMovement;
	private Shooting[] shots;
	private Health health;
	private bool isActive;
	private float limitFiringTimer;
	private bool attackAlowed = true;
	public bool activateOnHit;
	/// <summary>
	/// Collected only when activateOnHit is set, so later uses check for null.
	/// </summary>
	private ParticleRenderer[] engines;
	
	//Bifurcatiune
	public bool isBifurcation = false;
	public GameObject newShips;
	
	public virtual void Awake()
	{
		enemyMovement = (EnemyMovement)GetComponent(typeof(EnemyMovement));
		shots = GetComponentsInChildren<Shooting>();
		health = (Health)GetComponent(typeof(Health));
		if (activateOnHit)
		{
			engines = gameObject.GetComponentsInChildren<ParticleRenderer>();
		}
	}
	
	public virtual void Start()
	{
		isActive = false;
		enemyMovement.enabled = false;
		health.enabled = false;
		foreach (Shooting shot in shots)
		{
			shot.enabled = false;
		}
		if (activateOnHit && engines.Count() > 0)
		{
			foreach (ParticleRenderer engine in engines)
			{
				engine.enabled = false;
			}
		}
	}
	
	public virtual void Update()
	{
		if (!isActive)
		{
			if (transform.renderer.IsVisibleFrom(Camera.main))
			{
				IsActive();
			}
		}
		else if (isActive)
		{
			foreach (Shooting shot in shots)
			{
				if (shot != null && limitFiringTimer <= 0 && attackAlowed)
				{
					shot.Attack(true);
				}
			}
		}
		// StartFiringLimit sets this delay; shooters fire only after it counts down to zero.
		if (limitFiringTimer >= 0)
		{
			limitFiringTimer -= Time.deltaTime;
		}
		if (activateOnHit && health.health < health.GetMaxHealth())
		{
			activateOnHit = false;
		}
		// Reads as (activateOnHit && health.enabled) || isActive, so a hit-waiting enemy already
		// seen is also removed off screen.
		if (activateOnHit && health.enabled || isActive)
		{
			if (!transform.renderer.IsVisibleFrom(Camera.main))
			{
				Destroy(gameObject);
			}
		}
	}
	
	public virtual void IsActive()
	{
		health.enabled = true;
		if (!activateOnHit)
		{
			isActive = true;
			enemyMovement.enabled = true;
			foreach (Shooting shot in shots)
			{
				shot.enabled = true;
			}
			if (engines != null && engines.Count() > 0)
			{
				foreach (ParticleRenderer engine in engines)
				{
					engine.enabled = true;
				}
			}
		}
	}
	
	public virtual void StartFiringLimit(float time)
	{
		limitFiringTimer = time;
	}
	
	public virtual void AllowAttack(bool allow)
	{
		attackAlowed = allow;
	}
	
	public virtual void OnDestroy()
	{
		if (isBifurcation && health.health <= 0)
		{
			Bifurcate();
		}
	}
	
	public virtual void Bifurcate()
	{
		float y = renderer.bounds.extents.y;
		// Spawns sit half the parent's height above and below its centre, each pushed diagonally
		// away in its own vertical direction.
		Vector3[] offsets = new Vector3[]{new Vector3(0, y, 0), new Vector3(0, -1 * y, 0)};
		Vector2[] pushes = new Vector2[]{new Vector2(75, 75), new Vector2(75, -75)};
		for (int i = 0; i < 2; i++)
		{
			GameObject newShip = Instantiate(newShips, transform.position + offsets[i], Quaternion.identity) as GameObject;
			EnemyMovement em = newShip.GetComponent(typeof(EnemyMovement)) as EnemyMovement;
			em.isForbidenLeaveCamera = true;
			// Each spawn is held for 1.75 s and kept from leaving the camera.
			em.ShutDown(1.75f);
			em.Push(pushes[i]);
		}
	}
}
