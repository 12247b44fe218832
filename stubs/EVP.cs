// Stand-in for the vehicle physics package (EVP, with VehicleNitro) as the game's copy carried it,
// with the game's hooks. There is no physics here: the host sets the car's speed as it drives.
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		/// <summary>The car's speed in km/h.</summary>
		public float speed;

		void Update()
		{
			PlayerPrefs.SetFloat("BusSpeed", speed);
		}
	}

	public class VehicleStandardInput : MonoBehaviour { }

	public class VehicleManager : MonoBehaviour
	{
		public GameObject vehicle;

		public void HideVehicleOnGameComplete()
		{
			vehicle.SetActive(false);
		}
	}
}

public class VehicleNitro : MonoBehaviour
{
	bool on;

	public void NitroButtonClickedDown1() => Turn(true);

	public void NitroButtonClickedUp1() => Turn(false);

	void Turn(bool value)
	{
		if (on != value) print(value ? "Nitro on" : "Nitro off");
		on = value;
	}
}
