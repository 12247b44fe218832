using UnityEngine;

public class BusSelectionScript : MonoBehaviour 
{
	public void BusButtonClicked(int bus)
	{
		// The button index is 0-based; SelectedBus is stored 1-based, as GamePlayScript reads it.
		PlayerPrefs.SetInt("SelectedBus",bus+1);
		Application.LoadLevel("Level Selection");
	}
}
