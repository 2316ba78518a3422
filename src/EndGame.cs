using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EndGame : MonoBehaviour
{
	private GameObject player;
	private GameObject lastEnemy;
	
	public GameObject gameOverGui;	//GameObject Heirarchy containing all the end game elements for winning and losing
	public GameObject gameWinGui;	//Used for easy activation and deactivation and popup rendering
	public GameObject ingameGui;
	
	public Score gameScore;					//Current Score handler
	private List<GUIText> scoreCounters;		//List of texts to be updated with the difference in total score
	private int currentScore = 0;
	
	private AudioSource soundSource;			//The sound you hear when the score number is ticking on and off with each point
	
	private bool gameEnd = false;
	private bool gameEnding = false;
	
	public virtual void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		List<GameObject> list = enemies.OrderBy(d=>d.transform.position.x).ToList<GameObject>();
		// Winning is tied to the enemy with the largest x. This needs at least one object tagged
		// Enemy, or indexing the empty list throws.
		lastEnemy = list[list.Count() - 1];
		soundSource = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public virtual void Update()
	{
		if (!gameEnd)
		{
			// The player is checked first, so losing both at once counts as a loss. gameEnding
			// stops the coroutine being started again during its 3 second wait.
			if (player == null && !gameEnding)
			{
				StartCoroutine(GameEnd(false));
			}
			else if (lastEnemy == null && !gameEnding)
			{
				StartCoroutine(GameEnd(true));		
			}
		}else{
			// The music fades by 0.001 per frame, so the fade speed depends on frame rate.
			Camera.main.GetComponent<AudioSource>().volume	-=	0.001f;
		}
		if (scoreCounters != null && scoreCounters.Count > 0)	
		{
			foreach (GUIText scoreCounter in scoreCounters)
			{
				//To extend the time the numbers stay until all are in ('count = 50' for checking)
				if (currentScore + 50 < gameScore.GetScore())
				{
					// Every text in the list advances the shared currentScore, so N texts step the
					// count N times per frame. One step from 0 towards 1000 adds 50 + 20 + 1 = 71.
					currentScore	+=	50;
				}
				//To make the count faster than usual if necessary
				if (currentScore + 20 < gameScore.GetScore())
				{
					currentScore	+=	20;
				}
				if (currentScore + 1 <= gameScore.GetScore())
				{
					currentScore++;
				}
				// For example, 42 is shown as "00042".
				scoreCounter.text = currentScore.ToString().PadLeft(5, '0');
			}
			//If it's in the middle of counting the number of points and original score hasn't been reached yet, play the sound
			if (soundSource && !soundSource.isPlaying && currentScore < gameScore.GetScore() && Options.sound)	//Options Mechanism
			{
				soundSource.Play();
			}
		}
	}
	
	//Game has ended and it updates all that needs to be updated just before ending
	public virtual IEnumerator GameEnd(bool isWin)
	{
		gameEnding = true;
		// Screens appear after 3 seconds, counting runs 1.5 seconds before the fade starts, and
		// the menu loads 1 second later.
		yield return new WaitForSeconds(3);
		ingameGui.SetActive(false);
		if (isWin)
		{
			gameWinGui.SetActive(true);
			StarActivation();
		}
		else
		{
			gameWinGui.SetActive(false);
		}
		gameOverGui.SetActive(true);
		// Filling this list is what starts the counting in Update.
		scoreCounters = gameOverGui.GetComponentsInChildren<GUIText>().ToList();
		yield return new WaitForSeconds(1.5f);
		gameEnd	=	true;
		yield return new WaitForSeconds(1);
		if (isWin)
		{
			SaveProgress();
		}
		Application.LoadLevel("MainMenu");
	}
	
	//Star activation order from the prefab
	public virtual void StarActivation()
	{
		List<Animator> animatorList = gameObject.GetComponentsInChildren<Animator>().OrderBy(d=>d.name).ToList<Animator>();
		// Animators are sorted by name, so at least three are needed. At 800 of 1000 (0.8) only
		// the third star is hidden.
		if (gameScore.GetScore() * 1f / gameScore.GetTotalScore() * 1f <= 0.7f && animatorList[1])
		{
			animatorList[1].gameObject.SetActive(false);
		}
		if (gameScore.GetScore() * 1f / gameScore.GetTotalScore() * 1f <= 0.85f && animatorList[2])
		{
			animatorList[2].gameObject.SetActive(false);
		}
	}
	
	//Stats saving
	public virtual void SaveProgress()
	{
		string levelName = Application.loadedLevelName;
		// The last two characters must parse as an integer. For example, "14" unlocks "Level_15".
		string levelDone = levelName.Substring(levelName.Length - 2);
		int number = int.Parse(levelDone) + 1;
		string nextLevelString = "Level_" + number.ToString();
		int starNumbers;
		if (gameScore.GetScore() * 1f / gameScore.GetTotalScore() * 1f >= 0.85f)
		{
			starNumbers = 3;
		}
		else if (gameScore.GetScore() * 1f / gameScore.GetTotalScore() * 1f >= 0.7f)
		{
			starNumbers = 2;
		}
		else
		{
			starNumbers = 1;
		}
		if ((int.Parse(levelName.Substring(levelName.Length - 1)) == 8))
		{
			// A level ending in 8 also sets a video key. For example, 18 gives number 19 and the
			// key "Video_12".
			PlayerPrefs.SetInt("Video_" + number.ToString()[0] + "2", 1);
		}
		PlayerPrefs.SetInt(nextLevelString, 1);
		string nameLevel = Application.loadedLevelName;
		// Score and stars are only overwritten by a better result.
		if (!PlayerPrefs.HasKey("Score" + nameLevel) || PlayerPrefs.GetInt("Score" + nameLevel) < gameScore.GetScore())
		{
			PlayerPrefs.SetInt("Score" + nameLevel, gameScore.GetScore());
		}
		if (!PlayerPrefs.HasKey("Stars" + nameLevel) || PlayerPrefs.GetInt("Stars" + nameLevel) < starNumbers)
		{
			PlayerPrefs.SetInt("Stars" + nameLevel, starNumbers);
		}
		PlayerPrefs.Save();
	}
}
