/*
 * Fills a cross-promotion screen with localized texts and lays it out once in Start. The extra
 * height is derived from the canvas width, and every game entry's child named Image grows by that
 * amount. The scrolling content then shrinks by one row per hidden entry and grows by the extra
 * height per visible one. The back handlers return to the main menu, and each press handler opens
 * a store page through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoreGamesSceneManager : MonoBehaviour
{
	public RectTransform content;
	public GameObject defense39;
	public GameObject anotherDream;
	public GameObject bomber;
	public GameObject tappingDots;
	public GameObject exampleImage;
	public Text titleText;
	public Text defenseText;
	public Text adText;
	public Text tappingText;
	public Text bomberText;
		
	void Start()
	{
		
        titleText.text = TextManager.Get ("Great games");
        defenseText.text = TextManager.Get ("DEFENSE39_DESCRIPTION");
        adText.text = TextManager.Get ("AD_DESCRIPTION");
        tappingText.text = TextManager.Get ("TD_DESCRIPTION");
        bomberText.text = TextManager.Get ("BOMBER_DESCRIPTION");
        
        // Requires an object named Canvas with a RectTransform. Widths up to 326 add nothing, and
        // wider canvases add a linearly growing amount: width 400 gives diff 340 and additional
        // 0.488*340 - 130 = 35.92.
        Rect rectCanvas = GameObject.Find("Canvas").GetComponent<RectTransform>().rect;
        float additional = 0.0f;
        if(rectCanvas.size.x > 326f)
        {
            float diff = rectCanvas.size.x - 60f;
            additional = 0.488f*diff - 130f;
        }
        foreach(var game in new[] { defense39, anotherDream, bomber, tappingDots })
        {
            var img = game.transform.Find("Image");
            var sd = img.GetComponent<RectTransform>().sizeDelta;
            sd.y += additional;
            img.GetComponent<RectTransform>().sizeDelta = sd;
            var lp = img.GetComponent<RectTransform>().localPosition;
            // Sets local y to minus half the new height, so a taller image moves down by half of
            // what it grew.
            lp.y = -sd.y/2f;
            img.GetComponent<RectTransform>().localPosition = lp;
        }
        
        // Row height comes from the unchanged content height and assumes four equal rows. Example:
        // height 800, one inactive entry and additional 36 give 800 - 200 + 3*36 = 708, and local
        // y becomes -354.
        float rowHeight = content.sizeDelta.y/4f;
        var contentSD = content.sizeDelta;
        foreach(var game in new[] { defense39, anotherDream, bomber, tappingDots })
        {                
        	if(!game.activeSelf)
            {
            	contentSD.y -= rowHeight;
            }            	
            else
            {
            	contentSD.y += additional;
            }        	
        }
        content.sizeDelta = contentSD;
        var contentLP = content.localPosition;
        contentLP.y = -contentSD.y/2f;
        content.localPosition = contentLP;
        
        // Makes the canvases recompute layout now, so the changed sizes apply at once.
        Canvas.ForceUpdateCanvases();
	}
	
	void Update()
	{                
		if (Input.GetKeyUp (KeyCode.Space)
		    || Input.GetKeyUp (KeyCode.Escape)) {
			BackBtnPressed();
		}
	}
	
	public void BackBtnPressed()
	{
		SceneManager.LoadScene("MainMenuScene");
	}
	
	public void PressedAnotherDream()
	{
		string url = "https://play.google.com/store/apps/details?id=com.valbevo.anotherdream";
		Application.OpenURL(url);
	}
	
	public void PressedBomber()
	{
		string url = "https://play.google.com/store/apps/details?id=com.valbevo.bomber";
		Application.OpenURL(url);
	}
	
	public void PressedDefense39()
	{
		string url = "https://play.google.com/store/apps/details?id=com.valbevo.defense39";
		Application.OpenURL(url);
	}
	
	public void PressedTappingDots()
	{
		string url = "https://play.google.com/store/apps/details?id=com.valbevo.fftd";
		Application.OpenURL(url);
	}	
}
