using UnityEngine;

public partial class LevelProgressDetection : MonoBehaviour 
{
	public virtual void OnEnable () 
	{
		LevelDetection();
	}
}
