/*
 * Main menu: starts the ads service, counts visits to offer the rating dialogue, and opens an exit
 * dialogue on Escape.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MainMenuScript : MonoBehaviour 
{
	GameObject rateDialogue;
	GameObject exitDialogue;

	// Use this for initialization
	void Start () 
	{
    Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID",false);

		// The counter reads 1 when absent and is raised on every Start, so the first visit stores
		// 2 and the rating prompt appears on the 2nd, 5th and 8th visits until the player rates.
		int showDialogCount = PlayerPrefs.GetInt("ShowRateDialog",1);
		
		int alreadyRateFlag = PlayerPrefs.GetInt("AlreadyRated");

		showDialogCount++;

		PlayerPrefs.SetInt("ShowRateDialog",showDialogCount);
		
		// GameObject.Find only finds active objects, so both dialogues are looked up before being
		// hidden.
		rateDialogue = GameObject.Find("RateUsDialogue");

		rateDialogue.SetActive(false);
		
		exitDialogue = GameObject.Find("ExitDialogue");

		exitDialogue.SetActive(false);

		if(alreadyRateFlag == 0 && showDialogCount % 3 == 0)
		{
			ShowRateDialogue();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (Input.GetKeyDown (KeyCode.Escape))
	    {
	    	  showExitDialogue();
	    }
	}

	public void PlayButtonClicked()
	{
		Application.LoadLevel("Bus Selection");
	}

	/// <summary>
	/// Marks the player as rated so the automatic prompt in Start stops, then shows the same
	/// dialogue.
	/// </summary>
	public void RateButtonClicked()
	{
		PlayerPrefs.SetInt("AlreadyRated",1);
		ShowRateDialogue();
	}

	public void MoreButtonClicked()
	{
		Application.OpenURL("market://search?q=pub:Sample Makers Co");
	}

	void showExitDialogue()
	{
		if (Advertisement.IsReady ()) 
	    {
	        
	        Advertisement.Show ();
	    }

		exitDialogue.SetActive(true);
	}

	void HideExitDialogue()
	{
		exitDialogue.SetActive(false);
	}

	void ShowRateDialogue() 
	{
		rateDialogue.SetActive(true);
	}

	void HideRateDialogue()
	{
		rateDialogue.SetActive(false);
	}

	public void likeItClicked() 
	{
		rateDialogue.SetActive(false);
		Application.OpenURL("market://details?id=com.samplemakers.flying.car.extreme.gt.stunts");

	}

	public void LaterButtonClicked() 
	{
		rateDialogue.SetActive(false);

	}

	public void yesButtonCliekd()
	{
		Application.Quit();
	}

	public void noButtonClicked()
	{
		exitDialogue.SetActive(false);
	}
}
