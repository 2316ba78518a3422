/*
 * Fires and levels all of a ship's barrels as one group. Awake sorts the child Shooting components
 * by name, so list indices stay fixed for GunLevel's per-level tables.
 */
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

/// <summary>
/// gunType is not read; every enabled barrel attacks.
/// </summary>
public void Fire(bool isEnemy, int gunType) {
		foreach (Shooting shot in shots)
		{
		if (shot != null && shot.enabled) shot.Attack(isEnemy);
		}

	}
	
/// <summary>
/// Disables every barrel, then enables the indices listed for the level. Levels outside 0–4 leave
/// all barrels disabled, and indices past the end of the list are skipped: level 3 with three
/// barrels enables only index 2.
/// </summary>
public void GunLevel (int level) {
int[] enabledGuns = new int[0];
if (level == 0)
{
enabledGuns = new int[] {0};
}
else if (level == 1)
{
enabledGuns = new int[] {2};
}
else if (level == 2) {
enabledGuns = new int[] {0,1};
}
else if (level == 3)
{
enabledGuns = new int[] {2,3,4};
}
else if (level == 4)
{
enabledGuns = new int[] {0,1,3,4};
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
