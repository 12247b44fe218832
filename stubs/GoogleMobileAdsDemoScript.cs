// Stand-in for the Google Mobile Ads sample script: no ad network here; it writes a line where the
// interstitial ad would show.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial() => Engine.Show("Interstitial ad shown");
}
