/*
 * Level select screen: locks every level button, unlocks as many as the saved totalLevels, shows
 * earned stars and loads the chosen level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class LevelSelectionScript : MonoBehaviour 
{
   public GameObject[] locks;
   GameObject LevelParent;

   void Awake()
   {
      LevelParent = GameObject.Find("LEVELS");
      
   }
   // Use this for initialization
   void Start () 
   {
   	
   	    Time.timeScale = 1;
      	int totalLevels = PlayerPrefs.GetInt("totalLevels",1);
      	// Every lock is switched on first so that the loop below leaves exactly the unlocked ones
      	// open.
      	for(int i = 0 ;i < 10 ;++i)
      	{
        	 locks[i].SetActive(true);
      	}

      // Example: totalLevels 3 opens locks 0, 1 and 2; the bound on locks.Length stops a saved
      // count above the button count from reading past the array.
      for(int i = 0 ;i < totalLevels && i < locks.Length;++i)
      {
         locks[i].SetActive(false);
      }

      SetStars(Mathf.Min(totalLevels, locks.Length));
   }

   /// <summary>
   /// Each level entry under LEVELS holds its star images as children 0 to 2 of its child 1; a
   /// saved count of 3, 2 or 1 enables that many, any other value enables none.
   /// </summary>
   void SetStars(int totalLevels)
   {
      for(int i = 0 ;i < totalLevels;++i)
      {
         int totalStars = PlayerPrefs.GetInt("Level"+(i+1)+"Stars");
         if(totalStars == 3)
         {
            LevelParent.transform.GetChild(i).transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().enabled = true;
            LevelParent.transform.GetChild(i).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().enabled = true;
            LevelParent.transform.GetChild(i).transform.GetChild(1).transform.GetChild(2).GetComponent<Image>().enabled = true;
         }
         else if(totalStars == 2)
         {

            LevelParent.transform.GetChild(i).transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().enabled = true;
            LevelParent.transform.GetChild(i).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().enabled = true;
         }
         else if(totalStars == 1)
         {
            LevelParent.transform.GetChild(i).transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().enabled = true;
         }
      }
   }
	public void LevelButtonClicked(int level)
	{
		// The button index is zero-based, so button 0 stores CurrentLevel 1 and loads scene
		// "Level1".
		PlayerPrefs.SetInt("CurrentLevel",level+1);
		GameObject.Find("Loading").GetComponent<Image>().enabled =true;
		Application.LoadLevel("Level"+(level+1));
	}

	public void BackButtonClicked()
	{
		if (Advertisement.IsReady()) 
	    {
	        
	        Advertisement.Show ();
	    }
		Application.LoadLevel("MainMenu");
	}
}
