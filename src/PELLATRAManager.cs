/*
 * Shows one modal popup over every scene from a single persistent instance. With BUILD_FOR_PLUS
 * set, it downloads an update description and shows it when its status is on and its version is
 * above version, and it downloads again on each resume. In either build the promotional content
 * from PreparePopupUpdateToLEV2017 is then shown. While the popup is up, touch on the main
 * camera's TouchLogic is off, and either button turns it back on.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;


public class PELLATRAManager : MonoBehaviour
{
	private static PELLATRAManager instance;

	public static string versionStr = "v1.71";
	public static int version = 171;
	public static bool BUILD_FOR_PLUS = false;

	private int xmlVersion = -1;
	private bool updateAvailable;
	private string text;
	private string link;
	private string button1text;
	private string button2text;
	
	private Rect rect;
	private bool showPopup;
	private Texture2D back;
	
	void Awake()
	{
		if(instance)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);

		if(BUILD_FOR_PLUS)
			StartCoroutine(DownloadXML());
		else
			StartCoroutine(CoroutinePopupLev2017());
	}
	
	void OnGUI()
	{
		if(!showPopup) return;
		// A 1x1 half-transparent texture, built on the first call and kept, dims the whole screen
		// behind the window.
		if(back == null)
		{
			back = new Texture2D(1,1);
			back.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.5f));
			back.Apply();
		}
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), back);
		
		// The window is 0.9125 of the GUI width at a fixed aspect: at GuiWidth 800 it is 730 by
		// 400, centred.
		float w = ScreenInfo.GuiWidth * 0.9125f;
		float h = w * 0.54795f;
		
		rect = new Rect((ScreenInfo.GuiWidth - w) / 2, (ScreenInfo.GuiHeight - h) / 2, w, h);
		GUIStyle s = new GUIStyle();
		s.normal.background = (Texture2D)Resources.Load("Popup/popup_bg");
		GUI.ModalWindow(0, rect, DrawPopup, string.Empty, s);
	}
	
	void DrawPopup(int windowId)
	{
		// At 730 by 400, the padding is 24 and the buttons are about 295 by 118 at y 258. The left
		// button sits at x 47 and the right one at x 388, which leaves equal 47 margins. The label
		// height is buttonY minus the padding, so starting at the top padding it ends at the
		// buttons' top edge.
		float padding = rect.height * 0.06f;

		float buttonW = rect.width * 0.4041f;
		float buttonH = buttonW * 0.401f;
		float buttonY = rect.height - buttonH - padding;
		
		float btnLabelY = buttonY - padding;
		
		GUIStyle buttonStyle = new GUIStyle();
		buttonStyle.normal.background = (Texture2D)Resources.Load("Popup/popup_gold");
		buttonStyle.active.background = (Texture2D)Resources.Load("Popup/popup_gold_pressed");
		buttonStyle.alignment = TextAnchor.MiddleCenter;
		buttonStyle.normal.textColor=Color.white;
		buttonStyle.active.textColor=new Color(131f/255f,131f/255f,131f/255f,1f);
		buttonStyle.font = (Font)Resources.Load("Fonts/FrancoisOne");
		buttonStyle.fontSize = (int)(22f * ScreenInfo.GuiFontFactor);

		// KUP TERAZ BUTTON
		if (GUI.Button(new Rect(rect.width * 0.53196f, buttonY, buttonW, buttonH), button1text, buttonStyle)) 
		{
			SoundManager.PlaySound("btnClick");
			showPopup = false;
			GameObject.Find("Main Camera").GetComponent<TouchLogic>().touchEnabled=true;
			Application.OpenURL (link);
		}	
		
		buttonStyle.normal.background=(Texture2D)Resources.Load("Popup/popup_gray");
		buttonStyle.active.background=(Texture2D)Resources.Load("Popup/popup_gray_pressed");
		
		// ANULUJ BUTTON
		if (GUI.Button(new Rect(rect.width * 0.06392f, buttonY, buttonW, buttonH), button2text, buttonStyle)) 
		{
			SoundManager.PlaySound("btnClick");
			showPopup = false;
			GameObject.Find("Main Camera").GetComponent<TouchLogic>().touchEnabled=true;
		}


		// LABEL
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor=new Color(124f/255,124f/255f,124f/255f,1f);
		labelStyle.font = (Font)Resources.Load("Fonts/FrancoisOne");
		labelStyle.fontSize = (int)(22f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label(new Rect(padding, padding, rect.width - padding * 2, btnLabelY), text, labelStyle);
	}


	void OnApplicationPause(bool paused)
	{
		// Only a resume, with paused false, triggers a new download.
		if(paused) return;

		// tylko plus
		if(BUILD_FOR_PLUS)
			StartCoroutine(DownloadXML());
	}
	
	IEnumerator DownloadXML()
	{
		string url = "https://updates.example/VC2014_Updaty_PELLATRA/update.xml";
		WWW www = new WWW(url);
		yield return www;
		// On a download error the update fields keep their old values and no update check runs,
		// but the promotional popup below is still prepared.
		if (www.error == null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(www.data);
			
			XmlNodeList elementsByTagName = xmlDoc.GetElementsByTagName("update");
			XmlNodeList childNodes = elementsByTagName[0].ChildNodes;
			// Resetting before parsing makes the flag true only when this response has a status of
			// on, compared case-insensitively.
			updateAvailable = false;
			
			foreach (XmlNode node in childNodes)
			{
				if(node.Name == "status")
				{
					if (node.InnerText.ToLower() == "on")
					{
						updateAvailable = true;
					}
				}
				else if(node.Name == "version")
				{
					xmlVersion = int.Parse(node.InnerText);
				}
				else if(node.Name =="text")
				{
					text = node.InnerText;
				}
				else if(node.Name =="link")
				{
					link = node.InnerText;
				}
				else if(node.Name =="button1text")
				{
					button1text = node.InnerText;
				}
				else if(node.Name =="button2text")
				{
					button2text = node.InnerText;
				}
			}
			
			CheckIfUpdateAvailable();
		}

		// This runs after any update check and replaces the text, link and both button labels, so
		// the popup shows the promotional content.
		PreparePopupUpdateToLEV2017 ();
	}

	private IEnumerator CoroutinePopupLev2017()
	{
		yield return new WaitForEndOfFrame();
		PreparePopupUpdateToLEV2017 ();
	}

	private void PreparePopupUpdateToLEV2017()
	{
		text = TextManager.Get("LEV_2017_MSG");
		link = "http://promo.example/index.html?source=vc2014&medium=update";
		button2text = TextManager.Get("LEV_2017_BTN_CANCEL");
		button1text = TextManager.Get("LEV_2017_BTN_SUPER");
		GameObject.Find("Main Camera").GetComponent<TouchLogic>().touchEnabled=false;
		showPopup = true;
	}
	
	void CheckIfUpdateAvailable()
	{
		// With version 171, an XML version of 172 or more together with status on opens the popup.
		if(updateAvailable && xmlVersion > version)
		{
			showPopup = true;
			GameObject.Find("Main Camera").GetComponent<TouchLogic>().touchEnabled=false;
		}
	}
	
	/// <summary>
	/// Reads the single instance, so an instance must have run Awake first.
	/// </summary>
	public static bool PopupOnScreen()
	{
		return instance.showPopup;
	}
}
