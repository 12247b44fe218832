/*
 * Pause panel and control chooser. It owns the shared isGamePaused flag that GamePlayScript checks
 * before ticking the timer, freezes time on pause, and restores time on resume, restart or
 * leaving. The option handlers store a control mode in PlayerPrefs, 1 for buttons, 2 for steering
 * and 3 for joystick, and show only that mode's widgets and check mark.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class PauseMenuScript : MonoBehaviour {
	
	int busNo;
	public static bool isGamePaused;
	GameObject buttonschecked;
	GameObject steeringchecked;
	GameObject joyStickchecked;


	GameObject Steering;
	GameObject LeftButton;
	GameObject RightButton;
	GameObject joyStick;

	void Awake()
	{
		// GameObject.Find skips inactive objects, so all widgets are looked up in Awake, while
		// they can still be found, and kept for the option handlers.
		steeringchecked = GameObject.Find("steerCheck");
		buttonschecked = GameObject.Find("buttonCheck");
		joyStickchecked = GameObject.Find("joyStickCheck");

		Steering = GameObject.Find("STEER");
		LeftButton = GameObject.Find("Left");
		RightButton = GameObject.Find("Right");
		joyStick = GameObject.Find("Custom D-Pad-like Joystick");
	}
	
	void Start () 
	{
		// The level starts frozen; the objective dialogue's OK button sets time back to 1.
		Time.timeScale = 0;
		busNo = PlayerPrefs.GetInt("SelectedBus",1);
		isGamePaused = false;
	}

	public void ShowPauseDailog() 
	{
		
        this.gameObject.SetActive(true);
		Time.timeScale = 0;
	}

	public void HidePauseDialog()
	{
		this.gameObject.SetActive(false);
		Time.timeScale = 1;
	}

	public void PauseButtonClicked()
	{
		isGamePaused = true;
		ShowPauseDailog();
		Time.timeScale = 0;
		print(Time.timeScale);

		if (Advertisement.IsReady ()) 
		{

			Advertisement.Show ();
		}

	}

	public void ResumeButtonClicked()
	{
		Time.timeScale = 1;
		isGamePaused = false;
		HidePauseDialog();
	}

	public void RestartButtonClicked()
	{
		// The flag is static and would survive the scene reload, so it is cleared before the
		// reload.
		isGamePaused = false;
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void HomeButtonClicked()
	{
		isGamePaused = false;
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}

	public void ButtonsOptionClicked()
	{
		PlayerPrefs.SetInt("Controls",1);
		buttonschecked.SetActive(true);
		steeringchecked.SetActive(false);
		joyStickchecked.SetActive(false);
		LeftButton.SetActive(true);
		RightButton.SetActive(true);
		joyStick.SetActive(false);
		Steering.SetActive(false);
	}
	public void SteeringOptionClicked()
	{
		PlayerPrefs.SetInt("Controls",2);
		buttonschecked.SetActive(false);
		steeringchecked.SetActive(true);
		joyStickchecked.SetActive(false);
		LeftButton.SetActive(false);
		RightButton.SetActive(false);
		joyStick.SetActive(false);
		Steering.SetActive(true);

	}
	public void joystickOptionClicked()
	{PlayerPrefs.SetInt("Controls",3);
		buttonschecked.SetActive(false);
		steeringchecked.SetActive(false);
		joyStickchecked.SetActive(true);
		Steering.SetActive(false);
		LeftButton.SetActive(false);
		RightButton.SetActive(false);
		joyStick.SetActive(true);
	}
}
