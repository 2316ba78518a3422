using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shooting : MonoBehaviour {
	
	public Transform misslePrefab;
	public float shootingRate = 0.25f;
	private float shootCoolDown;
	public bool isBurst;
	public bool isRails;
	public int burstLength = 10;
	public float burstRate = 0.1f;
	int currentLevel = 1;
	public bool isRocket;
	List<ShotParameters> bullets = new List<ShotParameters>();
	public bool isAutoAim;
	GameObject target;
	AudioSource audioEffect;

	public virtual void Start()
	{
		shootCoolDown = 0f;
		if (isAutoAim)
		{
			GetTarget();
		}
		audioEffect = GetComponent<AudioSource>();
	}
	
	public virtual void Update()
	{
		
		if (shootCoolDown > 0) {
			// The cooldown can end slightly below zero.
			shootCoolDown -= Time.deltaTime;
		}
		
		//Autoaim
		if (isAutoAim) {
			AutoAim();
		}
	}
	
	//Create a new projectile if there is time interval
	public virtual void Attack(bool isEnemy)
	{
		if (CanAttack(shootCoolDown))
		{
			if (isBurst)
			{
				if (isRocket) {
					StartCoroutine(Burst(currentLevel,false));
					// A rocket burst fires one shot per level, and the cooldown covers the whole
					// burst: rate 0.25, level 3 and burstRate 0.1 give 0.55 s.
					shootCoolDown = shootingRate+currentLevel*burstRate;	
				}
				else {
					StartCoroutine(Burst(burstLength,isRails));
					// With the defaults the cooldown is 0.25 + 10 * 0.1 = 1.25 s.
					shootCoolDown = shootingRate+burstLength*burstRate;
				}
			}
			else if (!isBurst)
			{
				// The list holds only the shots of the current shot or burst.
				bullets.Clear();
				SingleShot();
				shootCoolDown = shootingRate;
			}
		}
	}
	
	//Is there any interval before shooting?
	public virtual bool CanAttack(float coolDown)
	{
		// Zero or less means ready.
		return coolDown <= 0;
	}
	
	public virtual void SingleShot()
	{
		//Create a object and get componenets
		var shotTransform = Instantiate(misslePrefab) as Transform;
		var shotParameter = shotTransform.gameObject.GetComponent<ShotParameters>();
		
		//Assigning a starting point to an object
		shotTransform.position = transform.position;
		if(shotParameter != null)
		{
			shotParameter.LevelPass(currentLevel);
			bullets.Add(shotParameter);
			//and it's rotation
			shotParameter.transform.rotation =transform.rotation;
			shotParameter.LevelPass(currentLevel);
		}
		//audio effect
		if(audioEffect && !isRails)
		{
			// A clip that is still playing is not restarted, so rapid shots do not cut it off.
			if(!audioEffect.isPlaying && Options.sound)
			{
				audioEffect.Play();
			}
		}
	}
	
	//To create at regular intervals
	public virtual IEnumerator Burst(int n,bool isRail)
	{
		
		bullets = new List<ShotParameters>();
		for(int times = 0;times < n;++times)
		{
			SingleShot();
			yield return new WaitForSeconds(burstRate);
			// After each wait, every shot of this burst so far moves to the shooter's current y,
			// so the rail follows the shooter vertically.
			if(isRail)
			{
				RailBehaviour();
			}
		}
	}
	
	//get a current level
	public virtual void LevelPass(int level)
	{
		currentLevel = level;
	}
	
	//Rail scaling 
	public virtual void RailBehaviour()
	{
		foreach(ShotParameters bullet in bullets)
		{
			if(bullet !=null)
			{
				var pos = (bullet.transform.position);
				pos.y = transform.position.y;
				bullet.transform.position = pos;
			}
		}
		if(audioEffect)
		{
			if(!audioEffect.isPlaying && Options.sound)
			{
				audioEffect.Play();
			}
		}
	}
	
	//rotate towards the target
	public virtual void AutoAim()
	{
		if (target != null) {
			var targetTag = target.gameObject.tag;
			var lookRotation = Quaternion.LookRotation(target.transform.position - transform.position, Vector3.up);
			// Only the z part is kept so the aim stays in the screen plane.
			lookRotation.x = 0f;
			lookRotation.y = 0;
			if(targetTag == "Player"){
				// A player to the right of the shooter turns the aim by 180 degrees.
				if(! (target.transform.position.x <= transform.position.x)) {
					var eulerAngles = lookRotation.eulerAngles.z - 180;
					var pos = lookRotation.eulerAngles;
					//shooting backwards
					pos.z = eulerAngles;
					lookRotation.eulerAngles = pos;
				}
			}
			if (targetTag == "Enemy") {
				if(! (target.transform.position.x >= transform.position.x)) {
					var eulerAngles = lookRotation.eulerAngles.z - 180;
					var pos = lookRotation.eulerAngles;
					//shooting backwards
					pos.z = eulerAngles;
					lookRotation.eulerAngles = pos;
				}
			}
			// The weapon turns a share of the remaining angle each frame instead of snapping.
			transform.rotation = Quaternion.Slerp(transform.rotation,lookRotation,Time.deltaTime * 10);
		} else {
			transform.rotation = Quaternion.identity;
		}
		// Unity's null check also catches a destroyed target, so a new one is sought.
		if (target == null) GetTarget();
	}

	//Get target for auto-aiming
	public virtual void GetTarget()
	{
		//get a factore to find an enemy
		var isEnemy = gameObject.GetComponentInParent<Health>().isEnemy;
		// This needs a Health component on this object or a parent.
		if (isEnemy) {
			target = GameObject.FindGameObjectWithTag("Player");
		} else if (!isEnemy) {
			//Get all enemies on scene and put them into a list
			List<GameObject> allEnemies = new List<GameObject>();
			List<GameObject> foundEnemies = new List<GameObject>();
			allEnemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
			//Go through each object in list and if it is visible and not NULL, then add to second list
			foreach (GameObject enemy in allEnemies) {
				if(RendererHelpers.IsVisibleFrom(enemy.transform.renderer,Camera.main) && enemy != null) {
					foundEnemies.Add(enemy);
				}
			}
			//if we have at least one object, set target as one of the list objects (random!)
			if (foundEnemies.Count > 0) {
				// The int overload of Random.Range excludes the max, so the index is 0 to Count-1.
				// With no visible enemy the target stays null and is sought again next frame.
				target = foundEnemies[Mathf.RoundToInt(Random.Range(0, foundEnemies.Count))];
			}
		}
	}
	
	public virtual void UpdateShotCoolDown(float seconds)
	{
		shootCoolDown = seconds;
	}
	
	public virtual float GetShotCoolDown()
	{
		return shootCoolDown;
	}
}
