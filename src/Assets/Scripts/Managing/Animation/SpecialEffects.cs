/*
 * Spawns named particle prefabs for hits, pickups, explosions and teleports. ApplyEffect finds the
 * prefab by field name, creates it and destroys it once its particles have lived out. When a
 * target is given, the newest effect is placed on the centre of the target's renderer, and Update
 * keeps pulling it there at a speed that rises each frame.
 */
using UnityEngine;

public class SpecialEffects : MonoBehaviour {
	//Special effects for bonuses and destroyname
	public GameObject enemyExplosion1;
	public GameObject enemyExplosion2;
	public GameObject enemyExplosion3;
	public GameObject enemyExplosion4;
	public GameObject enemyExplosion5;
	public GameObject enemyExplosion6;
	public GameObject enemyExplosion10;
	public GameObject playerExplosion;
	public GameObject hit;
	public GameObject takingWeapon;
	public GameObject takingLevel;
	public GameObject takingRepair;
	public GameObject takingFreeze;
	public GameObject takingSlomo;
	public GameObject teleportIn;
	public GameObject teleportOut;
	GameObject targetObject;
	GameObject newEffect;
	ParticleSystem newEffectParticleSystem;
	float speed = 4;
	
	//Optimal screen properties
	public virtual void Awake () {
		Options.ApplyOptions();
		Time.timeScale = 1.0f;
	}
	
	public virtual void Update () {
		if (targetObject!=null && newEffect!=null) {
			newEffect.transform.position  = Vector3.MoveTowards(newEffect.transform.position,targetObject.renderer.bounds.center,speed*Time.deltaTime);
			newEffectParticleSystem.transform.position  = Vector3.MoveTowards(newEffectParticleSystem.transform.position,targetObject.renderer.bounds.center,speed*Time.deltaTime);
			speed += Time.deltaTime;
		}
	}
	
	//Start effect
	public virtual void ApplyEffect (string effect, Vector3 position, GameObject target) {
		// The effect string must exactly match the name of a public field, e.g. "takingRepair",
		// because the prefab is read by reflection.
		GameObject effectObject = this.GetType().GetField(effect).GetValue(this) as GameObject;
		targetObject = target;
		// Reset so each new effect starts chasing at 4 units per second. Update adds
		// Time.deltaTime each frame, so after 2 s it moves at 6.
		speed = 4;
		StartEffect(effectObject,position);
	}
	
	void StartEffect (GameObject effect, Vector3 position) {
		newEffect = (Instantiate(effect,position,effect.transform.rotation) as GameObject);
		newEffectParticleSystem = newEffect.GetComponentInChildren<ParticleSystem>();
		StartEffectPosition();
		// The lifetime comes from the first ParticleSystem found in the prefab or its children.
		Destroy(newEffect,newEffectParticleSystem.startLifetime);
	}

	public virtual void StartEffectPosition () {
		if (targetObject!=null && newEffect!=null) {
			newEffect.transform.position = targetObject.renderer.bounds.center;
			newEffectParticleSystem.transform.position = targetObject.renderer.bounds.center;
		}
	}
}
