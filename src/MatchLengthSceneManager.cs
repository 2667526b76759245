/*
 * Lays out the match length screen and lets the player pick one of three lengths. Start stretches
 * the X positions and X scales of the configured transforms by the screen width factor, then
 * builds the styles, textures and font that OnGUI uses. Each OnGUI pass draws a title and three
 * labelled options, each with a title and a description, and lays three invisible full-width
 * buttons over them. Pressing a button stores a set length and a tie-break length in GameControl
 * and loads the team selection scene.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Linq;

public class MatchLengthSceneManager : MonoBehaviour {

	public Transform[] objectsToScale;
	public Transform[] objectsToPosition;

	private GUIStyle textStyle;
    private GUIStyle buttonStyle;
    Texture2D clearTexture;
    Texture2D pressedTexture;

    UnityEngine.Object francoisOneFont;

    // Use this for initialization
    void Start () {
		// ### przelicza się tylko pozycja X

		foreach (Transform objectToPosition in objectsToPosition) {
			// Only X is multiplied. For example, x = 2 with WidthFactor 1.5 becomes 3.
			Vector3 normalPosition = objectToPosition.position;
			normalPosition.x *= ScreenInfo.WidthFactor;
			objectToPosition.position = normalPosition;
		}
		
		// Every entry gets the same stretch: its X scale and then its X position are multiplied by
		// WidthFactor.
		for (int i = 0; i < objectsToScale.Count(); i++) {
			Transform objectToScale = objectsToScale [i];
			Vector3 normalScale = objectToScale.transform.localScale;
			normalScale.x *= ScreenInfo.WidthFactor;
			objectToScale.transform.localScale = normalScale;

			Vector3 normalPosition = objectToScale.transform.position;
			normalPosition.x *= ScreenInfo.WidthFactor;
            objectToScale.transform.position = normalPosition;
		}

        textStyle = new GUIStyle();
        // The fully transparent pixel is the buttons' normal background, so they sit over the
        // labels without hiding them. The translucent dark grey pixel shows only while a button is
        // held.
        clearTexture = new Texture2D(1, 1);
        clearTexture.SetPixel(0, 0, new Color(0, 0, 0, 0));
        clearTexture.Apply();
        pressedTexture = new Texture2D(1, 1);
        pressedTexture.SetPixel(0, 0, new Color(0.2f, 0.2f, 0.2f, 0.3f));
        pressedTexture.Apply();
        buttonStyle = new GUIStyle();

        loadResources();
    }

    private void loadResources()
    {
        // Loaded once here and cast to Font on every OnGUI pass.
        francoisOneFont = Resources.Load("Fonts/FrancoisOne");
    }


    void OnGUI()
    {
        // One style object serves every label. Each block resets the colour and size it needs
        // before drawing, and later blocks keep whatever the earlier ones left, such as the font
        // set just below.
        textStyle.alignment = TextAnchor.MiddleCenter;
        textStyle.normal.textColor = Color.white;
        textStyle.font = (Font)francoisOneFont;
        // Sizes scale with GuiFontFactor and are truncated by the int cast. For example, 30 with a
        // factor of 1.7 gives 51.
        textStyle.fontSize = (int)(30 * ScreenInfo.GuiFontFactor);
        GUI.Label(new Rect(ScreenInfo.GuiWidth*.16f, 0, ScreenInfo.GuiWidth*.84f, ScreenInfo.GuiHeight*.095f), TextManager.Get("SELECT_MATCH_LENGTH"), textStyle);


        
        textStyle.alignment = TextAnchor.MiddleLeft;
        textStyle.normal.textColor = new Color(0.5176471f, 0.5450981f, 0.572549f);
        textStyle.fontSize = (int)(55 * ScreenInfo.GuiFontFactor);
        // Each option draws a large title at labelY and a smaller description directly under it at
        // labelY + labelHeight. The three options start at 18%, 48% and 77.5% of the GUI height.
        float labelY = ScreenInfo.GuiHeight * 0.18f;
        float labelHeight = ScreenInfo.GuiHeight * 0.07f;
        float subLabelHeight = ScreenInfo.GuiHeight * 0.035f;
        GUI.Label(new Rect(ScreenInfo.GuiWidth * .08f, labelY, ScreenInfo.GuiWidth * .84f, labelHeight), TextManager.Get("KRÓTKI"), textStyle);
        textStyle.fontSize = (int)(23 * ScreenInfo.GuiFontFactor);
        GUI.Label(new Rect(ScreenInfo.GuiWidth * .08f, labelY + labelHeight, ScreenInfo.GuiWidth * .84f, subLabelHeight), TextManager.Get("KRÓTKI_OPIS"), textStyle);


        textStyle.normal.textColor = new Color(0.04313726f, 0.4470588f, 0.8235294f);
        textStyle.fontSize = (int)(55 * ScreenInfo.GuiFontFactor);
        labelY = ScreenInfo.GuiHeight * 0.48f;
        GUI.Label(new Rect(ScreenInfo.GuiWidth * .08f, labelY, ScreenInfo.GuiWidth * .84f, labelHeight), TextManager.Get("ŚREDNI"), textStyle);
        textStyle.fontSize = (int)(23 * ScreenInfo.GuiFontFactor);
        GUI.Label(new Rect(ScreenInfo.GuiWidth * .08f, labelY + labelHeight, ScreenInfo.GuiWidth * .84f, subLabelHeight), TextManager.Get("ŚREDNI_OPIS"), textStyle);


        textStyle.normal.textColor = new Color(0.8039216f, 0.6039216f, 0);
        textStyle.fontSize = (int)(55 * ScreenInfo.GuiFontFactor);
        labelY = ScreenInfo.GuiHeight * 0.775f;
        GUI.Label(new Rect(ScreenInfo.GuiWidth * .08f, labelY, ScreenInfo.GuiWidth * .84f, labelHeight), TextManager.Get("REALISTYCZNY"), textStyle);
        textStyle.fontSize = (int)(23 * ScreenInfo.GuiFontFactor);
        GUI.Label(new Rect(ScreenInfo.GuiWidth * .08f, labelY + labelHeight, ScreenInfo.GuiWidth * .84f, subLabelHeight), TextManager.Get("REALISTYCZNY_OPIS"), textStyle);


        // Each button has empty text and spans the full width. Their 30%-high bands start at 9.5%,
        // 40% and 70.5% of the height, so each one covers one option's title and description.
        buttonStyle.normal.background = clearTexture;
        buttonStyle.active.background = pressedTexture;
        if (GUI.Button(new Rect(0, ScreenInfo.GuiHeight * 0.095f, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight * 0.3f), string.Empty, buttonStyle))
        {
            // The arguments are the set length and then the tie-break length.
            SetLength(10, 7);
        }
        if (GUI.Button(new Rect(0, ScreenInfo.GuiHeight * 0.4f, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight * 0.3f), string.Empty, buttonStyle))
        {
            SetLength(16, 10);
        }
        if (GUI.Button(new Rect(0, ScreenInfo.GuiHeight * 0.705f, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight * 0.3f), string.Empty, buttonStyle))
        {
            SetLength(25, 15);
        }
    }

    /// <summary>
    /// A zero in either argument is replaced by 25 or 15. The click sound plays and both values are
    /// stored before the scene changes.
    /// </summary>
    private void SetLength(int value, int tieBreak)
    {
        SoundManager.PlaySound("btnClick");
        GameControl.setLength = value == 0 ? 25 : value;
        GameControl.tieBreakLength = tieBreak == 0 ? 15 : tieBreak;
        SceneManager.LoadScene("SelectTeamScene");
    }
}
