/*
 * Pickup that adds one health when the player enters and hides itself on any entry.
 */
using UnityEngine;

public class HealthHnadler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.GetComponentInChildren<Collider>().tag.Equals("Player"))
		{
			GamePlayScript.healthCount++;

		}

		gameObject.SetActive(false);
	}
}
