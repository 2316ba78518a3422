using UnityEngine;
using System.Collections;

public partial class MenuButtons : MonoBehaviour 
{
	public GameObject pauseHendler;

	public string levelToLoad;

	private float i;
	private GameObject tutorialGUI;
	private GameObject gui;

	public virtual void Update()
	{
		if((tutorialGUI) && (Input.GetKeyDown("escape")))
    		StartCoroutine(Proceed());

		if(Input.GetKeyDown("t"))
			LoadNextLevel();
	}

	public virtual void LevelRestart()
	{
		Application.LoadLevel(Application.loadedLevelName);
		Time.timeScale = 1;
	}

	public virtual IEnumerator Continue()
	{
		if(pauseHendler != null)
		{
			Time.timeScale = 1;
			yield return new WaitForSeconds (0.1f);
			pauseHendler.SendMessage("ButtonClick");
		}
	}

    public virtual void ToMainMenu()
	{
		Application.LoadLevel("MainMenu");
		Time.timeScale = 1;
	}

	public virtual void LoadLevel()
	{
		if(levelToLoad != null)
		{
			Time.timeScale = 1;
			Application.LoadLevel(levelToLoad);
		}
	}

	public virtual IEnumerator Proceed()
	{
 		yield return new WaitForSeconds (0f);
  		//render the next, non-tutorial GUI
  		//and hide the tutorial
 		gui.SetActive(true);
 		tutorialGUI.SetActive(false);
	}

	public virtual void SetTutorialVars(GameObject tutorial, GameObject fullGUI)
	{
		tutorialGUI = tutorial; gui = fullGUI;
	}

    public virtual IEnumerator DisplayGuiSet ()
   	{
        yield return new WaitForSeconds (0.1f);
        GameObject curentGUI = gameObject;

        while (curentGUI.name != "GUIMainMenu")
            curentGUI = curentGUI.transform.parent.gameObject;

        curentGUI.GetComponentsInChildren<Transform>()[1].gameObject.SetActive(false);
        pauseHendler.SetActive(true);
    }

	public virtual IEnumerator ShareFBMain()
	{
		yield return new WaitForSeconds(0.1f);

		string caption = "They are came for easy target! Not on my watch!";
		string description = "Hurricane shooter! 101% awesome experience! Hundreds of other praise shouts!";
		SocialShare.ShareFacebook(caption, description);
	}
	
	public virtual IEnumerator ShareTwitterMain()
	{
		yield return new WaitForSeconds(0.1f);

		string text = "Space Shift" + "\n" + "They are came for easy target! Not on my watch!" + "\n" + "101% awesome experience!";		
		string relatedAcc = "@SpaceShift";
		SocialShare.ShareTwitter(text, relatedAcc);
	}

	public virtual void ShareFBScore()
	{
		var score = gameObject.GetComponentInParent<EndGame>().gameScore.GetScore();
		var level = (int.Parse(Application.loadedLevelName.Substring(Application.loadedLevelName.Length - 1)) + 1).ToString();
		var zone = Application.loadedLevelName.Substring(Application.loadedLevelName.Length - 2)[0];
		
		var caption = "Who is your daddy?!";
		var description = "I've just finished Level " + level + " of Zone " + zone + " with score " + score + ". Dare to challenge me?!";
		SocialShare.ShareFacebook(caption, description);
	}
	
	public virtual void ShareTwitterScore()
	{
		var score = gameObject.GetComponentInParent<EndGame>().gameScore.GetScore();
		var level = (int.Parse(Application.loadedLevelName.Substring(Application.loadedLevelName.Length - 1)) + 1).ToString();
		var zone = Application.loadedLevelName.Substring(Application.loadedLevelName.Length - 2)[0];
		
		var caption = "I've just finished Level " + level + " of Zone " + zone + " with score " + score + ". Dare to challenge me?!";
		var description = "Who is your daddy?!" + "\n" + caption;
		var mention = "@SpaceShift";
		SocialShare.ShareTwitter(description, mention);
	}
	
	// call function to Slide Forward and Backward
	public virtual void SlideForwardStub()
	{
		SendMessageUpwards("SlideForward");
	}
	
	public virtual void SlideBackwardStub()
	{
		SendMessageUpwards("SlideBackward");
	}
}
