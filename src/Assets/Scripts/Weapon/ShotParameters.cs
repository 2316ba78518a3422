using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// behaviourType selects motion: 1 homes, 2 bursts into a cluster, 3 spawns one submunition, 5
/// weaves, and any other value flies straight.
/// </summary>
public class ShotParameters : MonoBehaviour {
	
	public int behaviourType;
	public int damage = 1;
	public bool isEnemyShot;
	public Vector2 speed = new Vector2(10,10);
	public Vector2 direction = new Vector2(1,0);
	int currentLevel;
	//Autoaiming
	GameObject activeTarget;
	Quaternion lookRotation;
	public Transform misslePrefab; 
	//destroyer dist = camera border
	float destroyDist;
	//wings
	float frequency;
	float amplitude;
	float index;
	public float reduceCapabiliteisSec;


	public virtual void Start() {
		if (behaviourType == 2) {	
			destroyDist = GetNearCameraBorder();
		} else if (behaviourType == 3) {
			//z axis
			var diff = transform.position - Camera.main.transform.position;
			if (!isEnemyShot) {
				// The shot bursts 55% of the way from spawn to the right screen edge: spawn x 0
				// and edge x 10 give 5.5.
				destroyDist = transform.position.x+ (Camera.main.ViewportToWorldPoint(new Vector3(1,0,diff.z)).x - transform.position.x)*0.55f;
				
			} else {
				// Enemy shots burst at the player's x at spawn time, so a Player-tagged object
				// must exist.
				destroyDist = GameObject.FindGameObjectWithTag("Player").transform.position.x;
			}
			//Wings
		} else if (behaviourType == 5) {
			// Random values keep shots out of step; 13 to 15 rad/s gives a period of about 0.42 to
			// 0.48 s.
			frequency = Random.Range(13f,15f);
			amplitude = Random.Range(4.5f,5.5f);
		}
	}

	public virtual void Update () {
		//movement 
		//homing
		if (behaviourType == 1) {
			Movement();
			if (activeTarget == null) {
				TargetCapture();
				
			} else {
				lookRotation = Quaternion.LookRotation(activeTarget.transform.position - transform.position, Vector3.up);
				lookRotation.x = 0f;
				lookRotation.y = 0;
				
				// A target to the left turns the aim by 180 degrees.
				if(! (activeTarget.transform.position.x >= transform.position.x)) {
					var eulerAngles = lookRotation.eulerAngles.z - 180;
					var pos = lookRotation.eulerAngles;
					//Backward shooting
					pos.z = eulerAngles;
					lookRotation.eulerAngles = pos;
				}
				transform.rotation = Quaternion.Slerp(transform.rotation,lookRotation,Time.deltaTime * 10);
			}
		} else if (behaviourType == 2) {
			Movement();
			//if passed destroydist, destroy shot
			if (transform.position.x >= destroyDist) {
				Destroy(gameObject);
			}
		} else if (behaviourType == 3) {
			Movement();
			if (transform.position.x >= destroyDist && !isEnemyShot) {
				Destroy(gameObject);
			} else if (Mathf.Abs(transform.position.x - destroyDist) <=2.5f && isEnemyShot) {
				// Enemy shots burst within 2.5 units of that x on either side.
				Destroy(gameObject);
			}
			//just move
		} else {
			Movement();
		}
		//If not visible - DELETE
		if (!RendererHelpers.IsVisibleFrom(transform.renderer,Camera.main)) {
			Destroy(gameObject);
		}
	}

	// Autoaim. Get an active target if there is no target
	public virtual void TargetCapture () {
		//Create two lists for all enemies on a scene and for those who are visible
		List<GameObject> allEnemies = new List<GameObject>();
		List<GameObject> foundEnemies = new List<GameObject>();
		allEnemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
		//Enemies visible to the main camera are added from the first list to the second
		foreach (GameObject enemy in allEnemies) {
			if(RendererHelpers.IsVisibleFrom(enemy.transform.renderer,Camera.main) && enemy != null) {
				foundEnemies.Add(enemy);
			}
		}
		//adding
		if (foundEnemies.Count > 0) {
			activeTarget = foundEnemies[Mathf.RoundToInt(Random.Range(0, foundEnemies.Count))];
		}
	}

	//Shots movement
	public virtual void Movement () {
		Vector3 diff;
		//for wingsbutterfly
		if (behaviourType == 5) {
			index += Time.deltaTime;
			// Wing shots always move toward negative local x, whatever direction holds.
			var xf = -speed.x*Time.deltaTime;
			var yf = amplitude*Mathf.Cos(frequency*index)*Time.deltaTime;
			diff = new Vector3(xf,yf,0);
		} else {
			diff = new Vector3(speed.x*direction.x,speed.y*direction.y,0);
			//time correction
			diff *= Time.deltaTime;
		}
		// Translate works in local space, so the shot's rotation steers it.
		transform.Translate(diff);
	}

	public virtual void OnDestroy () {
		//No submunition for types zero and one
		if (behaviourType == 0) {	
		} else if (behaviourType == 1) {
			//Cluster missiles - type two, spread in a circle
		} else if (behaviourType == 2) {
			// The step is 360/(6*level) degrees with ±15% jitter: level 1 gives about 6 shots,
			// level 2 about 12. This is integer division, so currentLevel must be at least 1.
			for (var fi = 0f; fi < 360; fi += (Random.Range(0.85f,1.15f))*(360/(6*currentLevel))) {
				var newShot = Instantiate(misslePrefab) as Transform;
				newShot.position = transform.position;
				//get shotparameters
				var projectile = newShot.gameObject.GetComponent<ShotParameters>();
				if (projectile != null) {
					projectile.transform.Rotate(0,0,fi);
					projectile.speed.x *= Random.Range(0.85f,1.15f);
					projectile.speed.y *= Random.Range(0.85f,1.15f);
					projectile.LevelPass(currentLevel);
				}
			}
			//A single submunition if behaviourType = 3
		} else if (behaviourType == 3) {
			var newShot = Instantiate(misslePrefab) as Transform;
			newShot.position = transform.position;
		}
	}

	public virtual void LevelPass (int level) {
		currentLevel = level;
	}

	//get a border position
	public virtual float GetNearCameraBorder () {
		//x dist
		var xPoint = Random.Range(0.8f,0.95f);
		//z dist
		var diffz = transform.position - Camera.main.transform.position;
		// Only the x of this point is used, at a random 80% to 95% of viewport width, so clusters
		// burst at varied points.
		return Camera.main.ViewportToWorldPoint(new Vector3(xPoint,0,diffz.z)).x;
	}
}
