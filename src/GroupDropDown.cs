using UnityEngine;

/// <summary>
/// DoGUI is not OnGUI. It makes GUI calls, so it must be called from another script's OnGUI every
/// frame.
/// </summary>
public class GroupDropDown : MonoBehaviour
{
	public Texture2D buttonTexture;
	public Texture2D highlightedTexture;
	public string selectedItem = "None";
	public string[] items;

	public Rect Box;
	
	private bool editing = false;

	Object francoisOneFont;
	
	public void Start() {
		loadResource();
	}
	
	void loadResource() {
		francoisOneFont = Resources.Load("Fonts/FrancoisOne");
	}
	
	public void DoGUI(){
		GUIStyle myButtonStyle = new GUIStyle();
		myButtonStyle.alignment = TextAnchor.MiddleCenter;
		myButtonStyle.normal.background = buttonTexture;
		myButtonStyle.normal.textColor = Color.white;
		myButtonStyle.active.textColor = new Color(0.5137255f,0.5137255f,0.5137255f,1.0f);
		myButtonStyle.font = (Font) francoisOneFont;
		myButtonStyle.fontSize = (int)(39.0f * ScreenInfo.GuiFontFactor);
		myButtonStyle.active.background = highlightedTexture;
		
		// set dropdown depth & draw calls
		GUI.depth = -1000000;
		
		// if the button is pressed, swap the value of editing
		if(GUI.Button(Box, selectedItem, myButtonStyle))
		{
			SoundManager.PlaySound("btnClick");
			// A second press on the header closes the list.
			editing = !editing;
		}

		//create drop down
		//if the editing bool is true, draw the buttons
		if(editing)
		{
			// loop through each of the buttons in the array
			for (int i = 0; i < items.Length; i++)
			{
				// if a button is pressed, set selectedItem to its text
				if(GUI.Button(new Rect(Box.x, Box.height*i + Box.y + Box.height, Box.width, Box.height), items[i], myButtonStyle))
				{
					SoundManager.PlaySound("btnClick");
					selectedItem = items[i];
					editing = false;
				}
			}
		}
	}
}
