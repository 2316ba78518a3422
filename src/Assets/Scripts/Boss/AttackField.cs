using UnityEngine;

/// <summary>
/// Attachs to a object and damages all collided object with health script.
/// Requires this script being attached to a gameobject with a collider and 
/// set by default to not be a trigger (Both of these methods also work).
/// </summary>
public class AttackField : MonoBehaviour
{
	public int damage;
	public float attackRate;
	public bool forceIsEnemy;

	// Object is not made valid before other object so the check is done in start.
	void Start()
	{
		//If forced Is Enemy we dont need to get the health since we already know these objects are not enemy
		if (!forceIsEnemy)
			isEnemy = gameObject.GetComponentInParent<Health>().isEnemy;
		
		// A forced field always counts as enemy, so it only damages Health objects whose isEnemy
		// is false.
		if (forceIsEnemy) isEnemy = true;
	}

	void Update()
	{
        if (atackCooldown > 0)
			atackCooldown -= Time.deltaTime;
	}

	void OnTriggerStay2D(Collider2D otherCollider)
	{
		Health otherHealth = otherCollider.gameObject.GetComponent<Health>();
       
        // Is the object damagable
        if (atackCooldown <= 0 && otherHealth != null && otherHealth.isEnemy != isEnemy)
        {
            otherHealth.Damage(damage);
			// The cooldown is shared by every collider touching this field, so at most one target
			// takes damage per attackRate seconds.
			atackCooldown = attackRate;
          
        }
	}

	private float atackCooldown;
	private bool isEnemy;
}
