/*
 * Moves this object each frame to follow a target, found by the Player tag when none is set.
 */
using UnityEngine;

[System.Serializable]
public class MoveWithObject : MonoBehaviour {

public GameObject target;

public void Awake () {
if (target == null)target = GameObject.FindGameObjectWithTag("Player");
}

	public void Update () {//set position as the player
	// Shifted right by half this renderer's width.
	Vector3 position = new Vector3(target.transform.position.x + renderer.bounds.size.x / 2 , target.transform.position.y , target.transform.position.z);
	transform.position = position;
	}
}
