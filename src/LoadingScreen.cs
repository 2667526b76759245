/*
 * Shows a dimmed full-screen overlay with one translated message. Only the first instance survives
 * and persists across scenes. Show picks the message and sets a flag, and DisplayGUI draws the
 * overlay while the flag is set. Update clears the flag on any frame where no level is loading, so
 * a Show only lasts during a load.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour 
{
	public Texture2D texture;
	
	private static LoadingScreen instance;
	private bool show;

	string loadingTxt = "ŁADOWANIE...";
	string preparingMatchTxt = "PRZYGOTOWANIE DO MECZU...";
	string selectedTxt;
	private static GUIStyle textStyle;
	
	void Awake()
	{
		if(instance)
		{
			Destroy(gameObject);
			Hide();
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this);
		
		textStyle = new GUIStyle();
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.wordWrap = true;
		textStyle.normal.textColor = Color.white;
		textStyle.font = (Font)Resources.Load("Fonts/FrancoisOne");
		textStyle.fontSize = (int)(35f * ScreenInfo.GuiFontFactor);
		
		texture = new Texture2D(1,1);
		texture.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.5f));
		texture.Apply();
	}
	
	public static void DisplayGUI()
	{
		if(instance == null)
			return;
		
		if(!instance.show)
			return;
		
		GUI.depth = -1000;
		GUI.DrawTexture(new Rect(0, 0, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight), instance.texture, ScaleMode.StretchToFill, true);
		GUI.Label(new Rect(0, ScreenInfo.GuiHeight*0.3f, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight*0.4f), instance.selectedTxt, textStyle);

	}
	
	public static void Show(int txtIndex = 0)
	{
		if(!InstanceExists()) return;

		// Index 0 picks the match-preparation text and 1 the loading text; both strings are keys
		// for TextManager.Get, and any other index keeps the previous text.
		switch(txtIndex)
		{
			case 0:
				instance.selectedTxt = TextManager.Get(instance.preparingMatchTxt);
				break;
			case 1:
				instance.selectedTxt = TextManager.Get(instance.loadingTxt);
				break;
		}

		instance.show = true;
	}
	
	public static void Hide()
	{
		if(!InstanceExists()) return;
		instance.show = false;
	}
	
	private static bool InstanceExists()
	{
		if(!instance)
			return false;
		return true;
	}

	void Update()
	{
		if(Application.isLoadingLevel == false)
			Hide();
	}
}
