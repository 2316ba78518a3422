/*
 * On enable, shows the star count of the chapter named by the last character of the parent's name,
 * or hides itself when no preference exists under that name.
 */
using UnityEngine;

[System.Serializable]
public class StarChapter : MonoBehaviour {
public void OnEnable()
{
StarNumberCount();
}

public void StarNumberCount()
{
string parentName = transform.parent.gameObject.name;
int chapter = int.Parse(parentName.Substring(parentName.Length - 1));
if (!PlayerPrefs.HasKey(transform.parent.gameObject.name) && PlayerPrefs.GetInt(transform.parent.gameObject.name) == 0) gameObject.SetActive(false);
else
{
int stars = Options.NumberOfStarsInZone(chapter.ToString());
// Shown as two digits over 30, e.g. 7 becomes 07/30.
string stringNumberOfStars = new string('0', Mathf.Max(0, 2-stars.ToString().Length))+stars.ToString()+ "/30";
GetComponentInChildren<GUIText> ().text = stringNumberOfStars;
}
}
}
