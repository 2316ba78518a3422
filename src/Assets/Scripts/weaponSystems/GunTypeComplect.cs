using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class GunTypeComplect : MonoBehaviour {

private List<Shooting> shots;
private PlayerScript firing;

public bool isMultiBarrel;

public void Awake () {
shots = GetComponentsInChildren<Shooting>().OrderBy(a => a.name).ToList();
if (shots.Count() > 1) isMultiBarrel = true;
else isMultiBarrel = false;
}

public void Fire(bool isEnemy, int gunType) {
		bool enabled = true;
		foreach (Shooting shot in shots)
		{
		if (shot != null && shot.enabled == enabled) shot.Attack(isEnemy);
		}

	}
	
public void GunLevel (int level) {
int[] enabledGuns = new int[0];
if (level == 0)
{
int[] enabled = new int[] {0};
enabledGuns = enabled;
}
else if (level == 1)
{
int[] enabled2 = new int[] {2};
enabledGuns = enabled2;
}
else if (level == 2) {
int[] enabled3 = new int[] {0,1};
enabledGuns = enabled3;
}
else if (level == 3)
{
int[] enabled4 = new int[] {2,3,4};
enabledGuns = enabled4;
}
else if (level == 4)
{
int[] enabled5 = new int[] {0,1,3,4};
enabledGuns = enabled5;
}

foreach (Shooting shot in shots)
		{
		shot.enabled = false;
		}

foreach (int enabled in enabledGuns)
			{
		if (shots.Count > enabled)
		if (shots[enabled] != null) shots[enabled].enabled = true;
			}
	}
	
public void LevelPass(int level)
{
	foreach (Shooting shot in shots)
	{
	shot.LevelPass(level);
	}
}
}
