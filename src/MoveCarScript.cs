/*
 * Flies the vehicle in plane mode by tilt. Each frame it maps device acceleration, or the input
 * axes when run in the macOS editor, to target pitch, yaw and roll, eases the current angles
 * toward them, applies the rotation and moves forward at speed. GamePlayScript enables it,
 * calibrates the level tilt through SetAccelerometer, and sets the speed flag through SpeedUpCar
 * and SpeedDownCar.
 */
using UnityEngine;

public class MoveCarScript : MonoBehaviour 
{

	float xAngle, yAngle, zAngle;
	Rigidbody rb;
	float curXValue, curYValue, curZValue;
	float targetXValue, targetYValue, targetZValue;

	/// <summary>
	/// Static and clamped to 10 to 40 by Update, so it carries over between scene loads.
	/// </summary>
	public static float speed = 40.0f;
	public float smoothSpeedFactor;
	bool isSpeedButtonPressed;
	//Accelerometer
	public static float yInitialVal;
	float yAccelerationInitialVal;
   
   public GameObject AccelerometerDialogue;

   public static bool gameComplate;
	// Use this for initialization
	void OnEnable()
	{
		// Each enable takes the current heading as the yaw baseline, so flight continues in the
		// direction the car faced.
		yInitialVal = this.gameObject.transform.localEulerAngles.y;
		curYValue = yInitialVal;
	}
	public void SetAccelerometer()
	{
		// Saves the present forward tilt as zero pitch, so the device can be held at any angle.
		yAccelerationInitialVal = Input.acceleration.y;
      AccelerometerDialogue.SetActive(false);
	}
	void Start () 
	{
      isSpeedButtonPressed = false;
      gameComplate = true;
      targetXValue = 0;
      curXValue = targetXValue;
      yInitialVal = this.gameObject.transform.localEulerAngles.y;
      targetYValue = 0;
      curYValue = yInitialVal;
      targetZValue = 0;
      curZValue = targetZValue;
      xAngle=0;
      yAngle=0;
      zAngle=0;
	   
	}

  
	
	void Update () 
	{
		if (Application.platform == RuntimePlatform.OSXEditor) 
		{
			targetXValue = Mathf.Clamp(Input.GetAxis("Vertical")- yAccelerationInitialVal,-0.5f, 0.5f)/0.5f * 35.0f;
         
			targetYValue = Mathf.Clamp(Input.GetAxis("Horizontal"), -0.5f, 0.5f)/0.5f * 35.0f + yInitialVal;
			targetZValue = Mathf.Clamp(Input.GetAxis("Horizontal"), -0.5f, 0.5f)/0.5f * -35.0f;
		}
		else
		{
			// Each input is clamped to plus or minus 0.5 and scaled to plus or minus 35 degrees: a
			// tilt 0.25 beyond the calibrated value gives 17.5 degrees of pitch, and anything past
			// 0.5 stays at 35. Roll takes the opposite sign of the yaw offset.
			targetXValue = Mathf.Clamp(Input.acceleration.y - yAccelerationInitialVal, -0.5f, 0.5f)/0.5f * 35.0f;
			targetYValue = Mathf.Clamp(Input.acceleration.x, -0.5f, 0.5f)/0.5f * 35.0f + yInitialVal;
			targetZValue = Mathf.Clamp(Input.acceleration.x, -0.5f, 0.5f)/0.5f * -35.0f;
		}
      

      // While a steer button is held, GamePlayScript turns the transform directly, so its yaw
      // replaces the eased value and becomes the new baseline that later tilt turns add to.
      if (GamePlayScript.isControlPressed) 
      {
         // SmoothStep clamps its third argument to 0 to 1, so a larger smoothSpeedFactor moves the
         // angles toward their targets faster.
         curXValue = Mathf.SmoothStep(curXValue, targetXValue, Time.deltaTime * smoothSpeedFactor);
         curYValue = Mathf.SmoothStep(curYValue, targetYValue, Time.deltaTime * smoothSpeedFactor);
         curZValue = Mathf.SmoothStep(curZValue, targetZValue, Time.deltaTime * smoothSpeedFactor);
         curYValue = this.gameObject.transform.localEulerAngles.y;
         yInitialVal = this.gameObject.transform.localEulerAngles.y;
         yAngle = this.gameObject.transform.localEulerAngles.y;

      }

      if(!GamePlayScript.isControlPressed)
      {
         curXValue = Mathf.SmoothStep(curXValue, targetXValue, Time.deltaTime * smoothSpeedFactor);
         curYValue = Mathf.SmoothStep(curYValue, targetYValue, Time.deltaTime * smoothSpeedFactor);
         curZValue = Mathf.SmoothStep(curZValue, targetZValue, Time.deltaTime * smoothSpeedFactor);
      }
		
		xAngle = curXValue;
		yAngle = curYValue;
		zAngle = curZValue;

		this.gameObject.transform.localEulerAngles = new Vector3 (xAngle, yAngle, zAngle);
		this.gameObject.transform.Translate(Vector3.forward * Time.deltaTime * speed);

		// Speed changes by 5 units per second of game time, so going from 10 to 40 takes 6
		// seconds.
		if (isSpeedButtonPressed) 
		{
			speed = Mathf.Clamp(speed+Time.deltaTime*5.0f, 10.0f,40.0f);
		}
		else
		{
			speed = Mathf.Clamp(speed-Time.deltaTime*5.0f, 10.0f,40.0f);
		}
	}

	public void SpeedUpCar()
	{
		isSpeedButtonPressed = true;
	}
	public void SpeedDownCar()
	{
		isSpeedButtonPressed = false;
	}
}
