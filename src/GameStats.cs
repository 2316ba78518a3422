/*
 * Serializable Unity component whose virtual Start and Update hooks do nothing unless overridden.
 */
using UnityEngine;

[System.Serializable]
public class GameStats : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
