/*
 * Objective panel whose OK button starts the level, restores the time that PauseMenuScript froze,
 * and hides the panel.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour {

	AudioSource sound;
	// Use this for initialization
	void Start () 
	{
	    sound = GameObject.Find("MainmenuSOund").GetComponent<AudioSource>();	
	}
	
	public void ShowObjectiveDialog()
	{
		
		this.gameObject.SetActive(true);
	}

	public void HideObjectiveDialog()
	{
		this.gameObject.SetActive(false);
	}

	public void OkButtonClicked()
	{
		GamePlayScript.isGameStarted = true;
		Time.timeScale = 1;
		HideObjectiveDialog();
	}

}
