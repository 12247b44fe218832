/*
 * Runs one level. It counts the timer down while the game is started and not paused, ends the
 * level as failed when time runs out or as complete once every ring is collected, and swaps the
 * vehicle between car driving and plane flight. Static flags such as isGameStarted, isLeft,
 * isRight and isControlPressed are shared with other scripts: ObjectiveDialogScript sets
 * isGameStarted, MoveCarScript reads isControlPressed, and the button handlers here set the
 * steering flags that Update turns into car yaw. Both endings hide the buttons, play a sound,
 * queue an interstitial ad at 0.5 s and the result dialogue at 2.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class GamePlayScript : MonoBehaviour {
   
   /// <summary>
   /// Raised by HealthHnadler on each player pickup; Start does not reset it, so as a static it
   /// carries over between scene loads.
   /// </summary>
   public static int healthCount;
   SmoothLookAt[] arr;
   private GameObject targetParent;

   public Text timetext;
   public float totalTime;
   /// <summary>
   /// Starts at totalTime in Start and is counted down by Update, then shown as minutes and
   /// seconds.
   /// </summary>
   private float currentTime;

   /// <summary>
   /// Set true by the objective dialogue's OK button; until then the timer, the fail check and the
   /// completion check do not run.
   /// </summary>
   public static bool isGameStarted;
   public static bool isLeft;
   public static bool isRight;
   public static bool isControlPressed;
   public static bool planeStatus;

   /// <summary>
   /// Set by both ShowGameOver and ShowGameComplete so that neither ending fires again on later
   /// frames.
   /// </summary>
   bool  isGameComplete;

   public GameObject[] GameButtons;
   SmoothLookAt smooth;
   float car_speed;
   GameObject Car;

   /// <summary>
   /// True while the car, not the plane, is driven: Start and SwitchToCar set it, SwitchToPlane
   /// clears it, and Update uses it to show the plane button.
   /// </summary>
   bool activePlane;
   /// <summary>
   /// Set true in Start and not changed here, so SwitchToPlane shows the accelerometer dialogue and
   /// disables MoveCarScript on every switch.
   /// </summary>
   bool accelStatus;

   public GameObject carControls;
   public GameObject PlaneControls;
   public GameObject GameCompleteDialogue;
   public GameObject GameFailDialogue;
   public GameObject ObjectiveDialogue;
   public GameObject PauseDialogue;
   public GameObject AccelerometerDialogue;
   MoveCarScript carMoveObj;
   GameObject wings;
   Rigidbody car_RigidBody;
   public GameObject PlaneButton;

   /// <summary>
   /// Zero-based index into com.
   /// </summary>
   int currentBus;

   /// <summary>
   /// One object per selectable bus; the one at currentBus is spun while the level finishes.
   /// </summary>
   public GameObject[] com;
   GameObject backLights;

  /// <summary>
  /// True from Start until ShowGameComplete clears it, so it stays true for a timed-out level.
  /// </summary>
  public static bool isfail;

   /// <summary>
   /// Each press or release sets the shared steering flags; Update rotates the car while isLeft or
   /// isRight is set, and MoveCarScript reads isControlPressed.
   /// </summary>
   public void LeftButtonDown()
   {
      isControlPressed = true;
      isLeft = true;

   }
   
   public void LeftButtonUp()
   {
      isControlPressed = false;
      isLeft = false;
   }
   
   public void RightButtonDown()
   {
      isControlPressed = true;
      isRight = true;

   }

   public void RightButtonUp()
   {
      isControlPressed = false;
      isRight = false;
   }
   
  

   void Awake()
   {
	   // Awake runs before any Start, so the loaded environment prefab is in the scene before the
	   // level's scripts initialise.
	   Instantiate(Resources.Load("car flying env",typeof(GameObject)));
   }

   // Use this for initialization
   void Start () 
   {
    isfail = true;

      currentBus = PlayerPrefs.GetInt ("SelectedBus");

      // The stored selection is one-based, so SelectedBus 1 picks com[0].
      currentBus = currentBus-1;

      count = 0;

      GameConstant.counter = 0;
      currentTime = totalTime;
      isControlPressed = false;
      isGameComplete = false;
      isGameStarted = false;
      activePlane = true;
      planeStatus = false;
      accelStatus = true;
      isRight = false;
      isLeft = false;
   }
   public static int count = 0;

   /// <summary>
   /// Called 1.5 s of game time after FinishLevel first runs; it records the win and hides the
   /// vehicle.
   /// </summary>
   void ShowCompleteFun()
   {
      ShowGameComplete();
      isGameStarted = false;
      FindObjectOfType<EVP.VehicleManager>().HideVehicleOnGameComplete();
   }
   /// <summary>
   /// Runs once per frame from Update between the last ring and ShowCompleteFun: it hides the car's
   /// first child, drops the plane speed boost, and hides the controls.
   /// </summary>
   void FinishLevel()
   {
      Car.transform.GetChild(0).gameObject.SetActive(false);

      SlowDownCar();
        
      PlaneButton.SetActive(false);

      HideGameButtons();

      // Invoke uses scaled time, so at half speed the 1.5 s delay below takes about 3 real
      // seconds.
      Time.timeScale = 0.5f;

      // FinishLevel runs every frame until ShowCompleteFun, so it is queued only once.
      if (!IsInvoking("ShowCompleteFun"))
         Invoke("ShowCompleteFun",1.5f);
   }

   public void BrakeButtonPress()
   {
   	 
   	 // The lookup is stored in backLights so BrakeButtonUp can reuse it; a release before any
   	 // press has nothing stored.
   	 backLights = GameObject.Find("BackLights");
   	 
   	  backLights.transform.GetChild(0).gameObject.SetActive(true);

   	  backLights.transform.GetChild(1).gameObject.SetActive(true);
   }

   public void BrakeButtonUp()
   {
   	 
   	  backLights.transform.GetChild(0).gameObject.SetActive(false);

   	  backLights.transform.GetChild(1).gameObject.SetActive(false);
   }
   // Update is called once per frame
   void Update () 
   {
      // Example: with 65.4 s left the text reads "1 : 05". Once currentTime reaches zero the timer
      // stops and the branch below ends the level as failed.
      if (isGameStarted && currentTime > 0 && !PauseMenuScript.isGamePaused) 
      {
         currentTime -= Time.deltaTime;
         timetext.text = ToMinuteSeconds(currentTime);
      }
      else if(isGameStarted && !isGameComplete && currentTime <= 0 && !PauseMenuScript.isGamePaused)
      {
         ShowGameOver();
      }
      
      // Stays true on every frame until ShowCompleteFun sets isGameComplete, so the bus keeps
      // spinning at 160 degrees per second and FinishLevel keeps running meanwhile.
      if (isGameStarted && !isGameComplete && RingsControlScript.totalRings == RingsControlScript.ringsCount) 
      {
         print("Game Complete");
         print("Cached Rigs "+ RingsControlScript.ringsCount);
    
         com[currentBus].transform.localEulerAngles 
      =new Vector3(com[currentBus].transform.localEulerAngles.x, com[currentBus].transform.localEulerAngles.y + 160 * Time.deltaTime,com[currentBus].transform.localEulerAngles.z);

         FinishLevel();
      }
         
      // The plane button (GameButtons[0]) is shown only at 20 or more, only while the car, not
      // the plane, is active, and not once the level has ended.
      car_speed = PlayerPrefs.GetFloat("BusSpeed");
      // The speed is read from PlayerPrefs each frame under BusSpeed; this script only reads it.
      if (car_speed >= 20.0f && activePlane && !isGameComplete) 
      {
         GameButtons[0].SetActive(true);
      }
      else
      {
         GameButtons[0].SetActive(false);
      }

      // While held, left lowers the car's yaw and right raises it by 30 degrees per second of game
      // time; both held cancel out.
      if(isLeft)
      {
         print("here : "+ Car.tag);
         Car.transform.localEulerAngles 
            = new Vector3(Car.transform.localEulerAngles.x, Car.transform.localEulerAngles.y - (Time.deltaTime * 30f), Car.transform.localEulerAngles.z);
      }
      
      
      if(isRight)
      {
         Car.transform.localEulerAngles 
            = new Vector3(Car.transform.localEulerAngles.x, Car.transform.localEulerAngles.y + (Time.deltaTime * 30f), Car.transform.localEulerAngles.z);
      }

   }

   /// <summary>
   /// The cast truncates the fraction and seconds get a leading zero: 125.7 gives 125, so m is 2, s
   /// is 5 and the result is "2 : 05".
   /// </summary>
   string ToMinuteSeconds(float time)
   {
      int m = (int)time / 60;
      int s = (int)time % 60;
      if (s < 10) {
         return m + " : 0" + s;
      }
      else
      {
         return m + " : " + s;
      }
   }

   /// <summary>
   /// Fail path: hides the vehicle and buttons at once, then shows the ad and after it the fail
   /// dialogue.
   /// </summary>
   public void ShowGameOver()
   {
      GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
      FindObjectOfType<EVP.VehicleManager>().HideVehicleOnGameComplete();
      isGameComplete = true;
      HideGameButtons();
      Invoke("showad",0.5f);
      Invoke("gamefail",2.5f);
   }

   /// <summary>
   /// A new level is unlocked only when the level just won is the highest one unlocked: with
   /// totalLevels 3, winning level 3 stores 4, while winning level 2 changes nothing. Every win
   /// also adds 1000 cash.
   /// </summary>
   public void ShowGameComplete() 
   {
    isfail=false;
    

    int totalLevels = PlayerPrefs.GetInt("totalLevels",1);
    int currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
    
    if(currentLevel == totalLevels)
    {
        totalLevels++;
        PlayerPrefs.SetInt("totalLevels",totalLevels);
    }
    isGameComplete = true;
    GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
    HideGameButtons();
    AddCash(1000);
    Invoke("showad",0.5f);
    Invoke("gamecomp",2.5f);
    
   }

   void showad()
   {
   	FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
   }

   void gamecomp()
   {
   	GameCompleteDialogue.SetActive(true);
   }

   void gamefail()
   {
   	GameFailDialogue.SetActive(true);
   }
   /// <summary>
   /// Read-modify-write on the saved total; an absent key reads as 0, so a first win stores 1000.
   /// </summary>
   void AddCash(int cashWin)
   {
      int cash = PlayerPrefs.GetInt("UserCash");
      cash += cashWin;
      PlayerPrefs.SetInt("UserCash",cash);
   }
   public void HideGameButtons()
   {
      foreach (GameObject button in GameButtons) 
      {
         button.SetActive(false);
      }
   }

   public void ShowGameButtons()
   {
      foreach (GameObject button in GameButtons) 
      {
         button.SetActive(true);
      }
   }

   /// <summary>
   /// A time scale of 0 freezes the timer, physics and any pending Invoke calls until something
   /// restores it.
   /// </summary>
   public void pauseButtonClicked()
   {
      Time.timeScale = 0;

      if (Advertisement.IsReady()) 
      {
         
         Advertisement.Show ();
      }

      PauseDialogue.SetActive(true);
   }

   public void NitroButtonDown()
   {
      FindObjectOfType<VehicleNitro>().NitroButtonClickedDown1();
   }

   public void NitroButtonUp()
   {
      FindObjectOfType<VehicleNitro>().NitroButtonClickedUp1();
   }
   /// <summary>
   /// Re-enables the tilt flight that SwitchToPlane turned off and takes the current tilt as level.
   /// </summary>
   public void AccelerometerSetting() 
   {
      FindObjectOfType<MoveCarScript>().enabled = true;
      FindObjectOfType<MoveCarScript>().SetAccelerometer();
   }

   /// <summary>
   /// Starts MoveCarScript's acceleration and the nitro effect together; SlowDownCar stops both.
   /// </summary>
   public void speedUpCar()
   {
      FindObjectOfType<MoveCarScript>().SpeedUpCar();
      NitroButtonDown();
   }

   public void SlowDownCar()
   {
      FindObjectOfType<MoveCarScript>().SpeedDownCar();
      NitroButtonUp();
   }

   /// <summary>
   /// Hands the car from physics driving to MoveCarScript: the rigidbody becomes kinematic and the
   /// vehicle controller and standard input are turned off, so only transform moves apply. The car
   /// is lifted one unit and its two wing children shown. Car and wings are found here, so the
   /// steering handlers and SwitchToCar rely on this running first.
   /// </summary>
   public void SwitchToPlane()
   {      
      if(accelStatus)
      {
         AccelerometerDialogue.SetActive(true);
         FindObjectOfType<MoveCarScript>().enabled = false;
      }
      GameButtons[1].SetActive(true);
      GameButtons[0].SetActive(false);
      carControls.SetActive(false);
      PlaneControls.SetActive(true);
      activePlane = false;
      planeStatus = true;
      Car = GameObject.Find("CAR");
      
      wings = GameObject.Find("Wings");
      Carbutton = GameObject.Find("CarBtn");
      Car.GetComponent<Rigidbody>().isKinematic = true;
      Car.GetComponent<EVP.VehicleController>().enabled = false;
      Car.transform.position 
         = new Vector3(Car.transform.position.x, Car.transform.position.y+1f, Car.transform.position.z);
      GameObject.Find("VehicleManager").GetComponent<EVP.VehicleStandardInput>().enabled = false;
      wings.transform.GetChild(0).gameObject.SetActive(true);
      wings.transform.GetChild(1).gameObject.SetActive(true);
   }
  /// <summary>
  /// Found in SwitchToPlane; nothing shown here reads it.
  /// </summary>
  public static GameObject Carbutton;

   /// <summary>
   /// Reverses SwitchToPlane, turning physics and vehicle input back on, and uses the Car and wings
   /// that it found.
   /// </summary>
   public void SwitchToCar()
   {
      GameButtons[0].SetActive(true);
      GameButtons[1].SetActive(false);
      carControls.SetActive(true);
      PlaneControls.SetActive(false);
      activePlane = true;
      planeStatus = false;
      Car.GetComponent<MoveCarScript>().enabled = false;
      Car.GetComponent<Rigidbody>().isKinematic = false;
      Car.GetComponent<EVP.VehicleController>().enabled = true;
      GameObject.Find("VehicleManager").GetComponent<EVP.VehicleStandardInput>().enabled = true;
      
      wings.transform.GetChild(0).gameObject.SetActive(false);
      wings.transform.GetChild(1).gameObject.SetActive(false);
      
   }
}
