using UnityEngine;

/// <summary>
/// Sits on each ring; the rings are the children of one parent. GamePlayScript finishes the level
/// once ringsCount reaches totalRings.
/// </summary>
public class RingsControlScript : MonoBehaviour {

	public static int totalRings;
	public static int ringsCount;

	void Awake()
	{
		// Every ring sets the same values, so a new level or a restart counts afresh.
		totalRings = transform.parent.childCount;
		ringsCount = 0;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag.Equals("Player"))
		{
			ringsCount++;
			gameObject.SetActive(false);
		}
	}
}
