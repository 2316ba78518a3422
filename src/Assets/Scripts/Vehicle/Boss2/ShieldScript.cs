/*
 * Shows a timed shield on a vehicle part. Shield turns the renderer on and starts a countdown, and
 * Update lowers it each frame and hides the renderer at zero. If the part's Health parent is
 * tagged "Player", the animator switches to state 1 during the last 2.9 seconds. When an
 * AttackField touches the part, the parent PlayerScript object is knocked back along negative x.
 */
using UnityEngine;

public class ShieldScript : MonoBehaviour {
	private Animator animator;
	private float shieldTime;
	private SpriteRenderer render;
	private string master;

	public virtual void Awake () {
		animator = GetComponent<Animator>();
		render = GetComponentInChildren<SpriteRenderer>();
		master = gameObject.GetComponentInParent(typeof(Health)).tag;
	}

	public virtual void Update () {
		if (shieldTime > 0) {
			shieldTime -= Time.deltaTime;
		}
		if (shieldTime > 0 && shieldTime <= 2.9f) {
			if (master == "Player") {
				animator.SetInteger("State",1);
			}
		}
		if (shieldTime <= 0 && renderer.enabled) {
			StartShield(false);
		}	
	}

	public virtual void Shield (float shieldLength) {
		shieldTime = shieldLength;
		StartShield(true);
		if (animator) {
			animator.SetInteger("State",0);
		}
	}

	public virtual void StartShield (bool isEnabled) {
		renderer.enabled = isEnabled;
	}

	//push the parent vehicle back when an attack field touches this part
	public virtual void OnTriggerEnter2D (Collider2D otherCollider) {
		var attackField = otherCollider.gameObject.GetComponent(typeof(AttackField));
		if (attackField != null) {
			var parentVehicle = gameObject.GetComponentInParent(typeof(PlayerScript)).gameObject;
			var force = new Vector2(-1,0);
			parentVehicle.rigidbody2D.AddForce(force,ForceMode2D.Impulse);
		}
	}

	public virtual void StartShieldEnd () {
		if (animator) {
			animator.SetInteger("State",1);
		}
		//for player
		if (gameObject.tag == "Player") {
			// Leaves 2.9 s so the countdown plays through the end animation before the renderer is
			// hidden.
			shieldTime = 2.9f;
		}
//for boss
		else {
			shieldTime = 0f;
		}

	}
}
