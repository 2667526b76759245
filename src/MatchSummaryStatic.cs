/*
 * Keeps one instance alive across scene loads, destroying duplicates, and holds the static flags
 * usedDrink and adSkipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchSummaryStatic : MonoBehaviour {
	
	private static MatchSummaryStatic instance=null;
	

	public static bool usedDrink,
						adSkipped;
	

	void Awake(){
		
		if (instance != null && instance != this) 
		{
			Destroy(this.gameObject);
			return;
		}
		else 
		{
			instance = this;
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
	


}
