/*
 * Runs the main menu scene: the TouchLogic base reports sprite-button touches by GameObject name,
 * and this class either acts on them directly (scene loads, sound and language toggles) or raises
 * one of several confirmation popups. Each popup is a bool flag that OnGUI turns into a dimmed
 * overlay plus a ModalWindow whose callback draws its buttons, and popup buttons clear their flag
 * before loading a scene or opening a follow-up popup. While any flag is set, OnGUI sets
 * drawsPopup, which makes touchEnded drop sprite-button releases. Start must run first because it
 * builds the overlay texture and loads the popup textures. A language change reloads both the
 * sprites and those textures, since their paths come from TextManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenuButtons : TouchLogic
{
	/// <summary>
	/// RefreshGraphics sets this child's sprite through this reference instead of GameObject.Find,
	/// because Start may deactivate it and Find returns only active objects.
	/// </summary>
	public GameObject continueBtnPressed;

	/// <summary>
	/// Each show flag asks OnGUI to draw one popup; every window uses id 0, and the flags are
	/// cleared only by that popup's own buttons.
	/// </summary>
	bool showNewTournamentPopup = false;
	bool showTournamentTutorialPopup = false;
	bool showQuickMatchTutorialPopup = false;
	bool showGoToShopPopup = false;
	bool showResumeQuickMatchPopup = false;
	bool showNewsPopup = false;
	/// <summary>
	/// Window rect in GUI coordinates, rebuilt by OnGUI each pass; the Draw callbacks lay out their
	/// contents relative to its width and height.
	/// </summary>
	Rect rect;
	/// <summary>
	/// One-pixel black texture at half alpha, stretched over the screen to dim the menu behind a
	/// popup.
	/// </summary>
	Texture2D tex;
	/// <summary>
	/// Written by OnGUI and read by touchEnded, so a release is ignored whenever the latest GUI
	/// pass drew a popup.
	/// </summary>
	bool drawsPopup = false;
	/// <summary>
	/// Set when the news OK button is clicked so that touchEnded swallows the one release that
	/// follows, even after the popup has closed.
	/// </summary>
	bool clickedModal = false;

	/// <summary>
	/// Popup art and font are loaded as plain Objects and cast to Texture2D or Font at draw time.
	/// </summary>
	Object popUpBackground;
	Object popUpGoldBackground;
	Object popUpGoldPressedBackground;
	Object francoisOneFont;
	Object popUpNoBackground;
	Object popUpNoPressedBackground;
	Object popUpYesBackground;
	Object popUpYesPressedBackground;

	Object langPlSprite;
	Object langEngSprite;

	Object soundOnSprite;
	Object soundOffSprite;

	public Text privacyPolicyText;

	/// <summary>
	/// 1-based index into the news texts keyed "NEWS_&lt;version&gt;_&lt;n&gt;"; each OK click
	/// advances it until no text exists for the next index.
	/// </summary>
	int currentNews = 1;

	void Start()
	{
		// Popup textures must exist before the first OnGUI pass casts them.
		loadResource ();

		// Restores normal time, which the half-second WaitForSeconds in EnableTouchAfterDelay
		// depends on, since that wait runs on scaled time.
		Time.timeScale = 1;

		// With no saved tournament, the continue button is faded to half alpha, its collider is
		// turned off and its pressed-state child is hidden.
		if (!GameControl.IsTournamentStateSaved ())
		{
			GameObject continueBtn = GameObject.Find("ContinueBtn");

			continueBtn.GetComponent <BoxCollider2D> ().enabled = false;

			Material continueBtnMaterial = continueBtn.GetComponent <Renderer>().material;
			continueBtn.GetComponent <Renderer>().material.color = new Color(continueBtnMaterial.color.r, continueBtnMaterial.color.g, continueBtnMaterial.color.b, 0.5f);

			// GetComponentsInChildren also returns the parent's own Transform, so the name test
			// picks out only the pressed child.
			Transform[] trs = continueBtn.GetComponentsInChildren<Transform>();
			foreach (Transform tr in trs)
			{
				if (tr.gameObject.name == "ContinueBtnPressed")
				{
					tr.gameObject.SetActive(false);
				}
			}
		}

		// sound
		GameObject soundBtn = GameObject.Find("SoundBtn");
		Sprite soundBtnSprite = Resources.Load<Sprite>("MainMenuScene/soundOn");
		// A missing SoundDisabled key reads as 0, so the sound-on icon is the default.
		if (PlayerPrefs.GetInt("SoundDisabled") == 1) {
			soundBtnSprite = Resources.Load<Sprite>("MainMenuScene/soundOff");
		}
		soundBtn.GetComponent <SpriteRenderer>().sprite = soundBtnSprite;

		// language
		if (!PELLATRAManager.BUILD_FOR_PLUS)
		{
			// Shows the flag of the language currently in use.
			GameObject langBtn = GameObject.Find ("LanguageBtn");
			Sprite langBtnSprite = Resources.Load<Sprite>("MainMenuScene/lang_PL");
			if (!TextManager.UsingPolish ()) {
				langBtnSprite = Resources.Load<Sprite> ("MainMenuScene/lang_ENG");
			}
			langBtn.GetComponent <SpriteRenderer> ().sprite = langBtnSprite;
		}else{
			// Plus builds have no language button; after this, Find can no longer see it.
			GameObject.Find("LanguageBtn").SetActive(false);
		}

		tex = new Texture2D(1, 1);
		tex.SetPixel (0, 0, new Color (0f, 0f, 0f, 0.5f));
		tex.Apply ();

		// Applies the localized sprites and the privacy policy text, and resets button alpha.
		RefreshGraphics ();

		// News is shown once per version: "news_<version>" reads 0 until the popup is dismissed,
		// and a missing key also counts as unseen.
		showNewsPopup = PlayerPrefs.GetInt("news_" + PELLATRAManager.version, 0) == 0;
		// If there is no first news text for this version, the news is marked seen right away so
		// the check does nothing on later launches.
		if(!TextManager.HasKey("NEWS_" + PELLATRAManager.version + "_" + currentNews)){
			showNewsPopup = false;
			PlayerPrefs.SetInt("news_" + PELLATRAManager.version, 1);
			PlayerPrefs.Save();
		}
	}

	void loadResource()
	{
		popUpBackground = Resources.Load("Popup/popup_bg");
		popUpGoldBackground = Resources.Load("Popup/popup_gold");
		popUpGoldPressedBackground = Resources.Load("Popup/popup_gold_pressed");
		francoisOneFont = Resources.Load("Fonts/FrancoisOne");
		// These four paths are looked up through TextManager, so the yes/no images follow the
		// language and must be reloaded after it changes.
		popUpNoBackground = Resources.Load(TextManager.Get("Popup/popup_no"));
		popUpNoPressedBackground = Resources.Load(TextManager.Get("Popup/popup_no_pressed"));
		popUpYesBackground = Resources.Load(TextManager.Get("Popup/popup_yes"));
		popUpYesPressedBackground = Resources.Load(TextManager.Get("Popup/popup_yes_pressed"));
	}

	/// <summary>
	/// Puts every main button back into its released look: localized normal sprites and full alpha
	/// on the sound, language and edit buttons. touchBegan and touchEnded both call it, so only the
	/// latest pressed button ever looks pressed.
	/// </summary>
	void RefreshGraphics()
	{
		GameObject.Find("ContinueBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("continueBtn"));
		continueBtnPressed.GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("continueBtnPressed"));
		GameObject.Find("TournamentBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("tournamentBtn"));
		GameObject.Find("TournamentBtnPressed").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("tournamentBtnPressed"));
		GameObject.Find("LearnBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("learnBtn"));
		GameObject.Find("LearnBtnPressed").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("learnBtnPressed"));
		GameObject.Find("QuickMatchBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("matchBtn"));
		GameObject.Find("QuickMatchBtnPressed").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("matchBtnPressed"));
		GameObject.Find("ShopBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("shopBtn"));
		GameObject.Find("ShopBtnPressed").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("shopBtnPressed"));
		GameObject.Find("EditBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("editBtn"));
		GameObject.Find("FBBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>("MainMenuScene/facebook");

		privacyPolicyText.text = TextManager.Get ("PrivacyPolicyText");

		SpriteRenderer sr = GameObject.Find ("SoundBtn").GetComponent<SpriteRenderer>();
		Color soundColor = sr.material.color;
		soundColor.a = 1f;
		sr.material.color = soundColor;

		// Plus builds hide the language button in Start, and Find does not see inactive objects.
		if (!PELLATRAManager.BUILD_FOR_PLUS)
		{
			sr = GameObject.Find ("LanguageBtn").GetComponent<SpriteRenderer>();
			Color languageColor = sr.material.color;
			languageColor.a = 1f;
			sr.material.color = languageColor;
		}

		sr = GameObject.Find ("EditBtn").GetComponent<SpriteRenderer>();
		Color editColor = sr.material.color;
		editColor.a = 1f;
		sr.material.color = editColor;
	}

	/// <summary>
	/// Called by Unity for each GUI event. It draws the overlay and the active popup windows, then
	/// the loading screen, which is drawn whether or not a popup is shown.
	/// </summary>
	void OnGUI()
	{
		if (showTournamentTutorialPopup || showNewTournamentPopup || showQuickMatchTutorialPopup
		    || showGoToShopPopup || showResumeQuickMatchPopup || showNewsPopup) {
			drawsPopup = true;

			// Popup is 91.25% of the GUI width with a fixed aspect; for a GuiWidth of 800 it is
			// 730 by about 400, placed at x = 35 and centred vertically.
			float rectWidth = ScreenInfo.GuiWidth * 0.9125f;
			float rectHeight = rectWidth * 0.54795f;
			rect = new Rect ((ScreenInfo.GuiWidth - rectWidth)/2f, (ScreenInfo.GuiHeight - rectHeight)/2f, rectWidth, rectHeight);

			// The overlay is sized to Screen.width and Screen.height, while the window uses the
			// ScreenInfo GUI size.
			GUI.DrawTexture (new Rect (0f, 0f, Screen.width, Screen.height), tex);

			GUIStyle modalStyle = new GUIStyle ();
			modalStyle.normal.background = (Texture2D)popUpBackground;

			if (showNewTournamentPopup)
			{
				GUI.ModalWindow (0, rect, DrawNewTournamentPopup, string.Empty, modalStyle);
			}

			if (showTournamentTutorialPopup)
			{
				GUI.ModalWindow (0, rect, DrawTournamentTutorialPopup, string.Empty, modalStyle);
			}

			if (showQuickMatchTutorialPopup)
			{
				GUI.ModalWindow (0, rect, DrawQuickMatchTutorialPopup, string.Empty, modalStyle);
			}

			if (showGoToShopPopup)
			{
				GUI.ModalWindow (0, rect, DrawGoToShopPopup, string.Empty, modalStyle);
			}

			if (showResumeQuickMatchPopup)
			{
				GUI.ModalWindow (0, rect, DrawResumeQuickMatchPopup, string.Empty, modalStyle);
			}

			// News uses a square window, so rect is rebuilt as width by width, for example 730 by
			// 730; DrawNewsPopup lays out against this square.
			if (showNewsPopup) {
				rectWidth = ScreenInfo.GuiWidth * 0.9125f;
				rectHeight = rectWidth;
				rect = new Rect ((ScreenInfo.GuiWidth - rectWidth)/2f, (ScreenInfo.GuiHeight - rectHeight)/2f, rectWidth, rectHeight);
				GUI.ModalWindow (0, rect, DrawNewsPopup, string.Empty, modalStyle);
			}
		} else {
			drawsPopup = false;
		}
		LoadingScreen.DisplayGUI ();
	}

	/// <summary>
	/// Dispatches a released sprite button by its GameObject name; names not listed fall through
	/// the switch and do nothing except the graphics refresh.
	/// </summary>
	public override void touchEnded(string btnName)
	{
		if (drawsPopup)
		{
			return;
		}

		// Consumes exactly one release after a news OK click and resets the flag.
		if (clickedModal)
		{
			clickedModal = false;
			return;
		}

		// Clears the pressed look that touchBegan applied before the handler runs.
		RefreshGraphics ();

		switch (btnName)
		{
		case "ContinueBtn":
			ContinueBtnPressed ();
			break;
		case "TournamentBtn":
			TournamentBtnPressed ();
			break;
		case "LearnBtn":
			LearnBtnPressed ();
			break;
		case "QuickMatchBtn":
			QuickMatchBtnPressed ();
			break;
		case "ShopBtn":
			ShopBtnPressed ();
			break;
		case "FBBtn":
			FbBtnPressed ();
			break;
		case "SendBtn":
			SendBtnPressed ();
			break;
		case "SoundBtn":
			SoundBtnPressed ();
			break;
		case "LanguageBtn":
			LanguageBtnPressed ();
			break;
		case "EditBtn":
			EditNamesBtnPressed ();
			break;
		}
	}

	/// <summary>
	/// Shows the press on the touched button. Sprite buttons swap to their pressed sprite, and the
	/// sound, language and edit buttons fade to 0.3 alpha; the refresh in touchEnded undoes both.
	/// </summary>
	public override void touchBegan(string btnName)
	{
		RefreshGraphics ();
		switch (btnName)
		{
		case "ContinueBtn":
			GameObject.Find ("ContinueBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("continueBtnPressed"));
			break;
		case "TournamentBtn":
			GameObject.Find ("TournamentBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("tournamentBtnPressed"));
			break;
		case "LearnBtn":
			GameObject.Find ("LearnBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("learnBtnPressed"));
			break;
		case "QuickMatchBtn":
			GameObject.Find ("QuickMatchBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("matchBtnPressed"));
			break;
		case "ShopBtn":
			GameObject.Find ("ShopBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("shopBtnPressed"));
			break;
		case "FBBtn":
			GameObject.Find ("FBBtn").GetComponent <SpriteRenderer>().sprite = Resources.Load<Sprite>("MainMenuScene/facebookPressed");
			break;
		case "SendBtn":
			break;
		case "SoundBtn":
			SpriteRenderer soundRenderer = GameObject.Find ("SoundBtn").GetComponent<SpriteRenderer>();
			Color soundColor = soundRenderer.material.color;
			soundColor.a = 0.3f;
			soundRenderer.material.color = soundColor;
			break;
		case "LanguageBtn":
			SpriteRenderer languageRenderer = GameObject.Find ("LanguageBtn").GetComponent<SpriteRenderer>();
			Color languageColor = languageRenderer.material.color;
			languageColor.a = 0.3f;
			languageRenderer.material.color = languageColor;
			break;
		case "EditBtn":
			SpriteRenderer editRenderer = GameObject.Find ("EditBtn").GetComponent<SpriteRenderer>();
			Color editColor = editRenderer.material.color;
			editColor.a = 0.3f;
			editRenderer.material.color = editColor;
			break;
			
		}
	}

	/// <summary>
	/// Public and not reached through touchEnded; it opens the external privacy policy page in the
	/// default browser.
	/// </summary>
	public void PrivacyPolicyPressed()
	{
		Application.OpenURL ("http://studio.example/policies/vc2014/privacypolicy.html");
	}

	/// <summary>
	/// Public and not reached through touchEnded.
	/// </summary>
	public void MoreGamesBtnPressed()
	{
		SceneManager.LoadScene ("MoreGamesScene");
	}

	void LanguageBtnPressed()
	{
		// The language is switched before the flag sprite is chosen, so the flag shows the new
		// language.
		TextManager.ChangeLanguage ();

		// UsingPolish now reflects the language just switched to.
		GameObject langBtn = GameObject.Find ("LanguageBtn");
		Sprite langBtnSprite = Resources.Load<Sprite>("MainMenuScene/lang_PL");
		if (!TextManager.UsingPolish ()) {
			langBtnSprite = Resources.Load<Sprite> ("MainMenuScene/lang_ENG");
		}
		SpriteRenderer sr = langBtn.GetComponent <SpriteRenderer> ();
		sr.sprite =  langBtnSprite;

		// RefreshGraphics re-reads the localized button sprites and privacy text, and loadResource
		// reloads the language-specific yes/no popup textures.
		RefreshGraphics ();
		loadResource ();
	}

	void SoundBtnPressed()
	{
		// The icon below is chosen from the SoundDisabled pref as read after ToggleSound returns.
		GameControl.ToggleSound ();

		GameObject soundBtn = GameObject.Find ("SoundBtn");
		Sprite soundBtnSprite = Resources.Load<Sprite>("MainMenuScene/soundOn");
		if (PlayerPrefs.GetInt("SoundDisabled") == 1) {
			soundBtnSprite = Resources.Load<Sprite>("MainMenuScene/soundOff");
		}
		SpriteRenderer sr = soundBtn.GetComponent <SpriteRenderer> ();
		sr.sprite =  soundBtnSprite;
	}

	void FbBtnPressed()
	{
		Application.OpenURL ("http://www.facebook.com/ExampleStudio");
	}

	void SendBtnPressed()
	{
		// Subject and body are already percent-encoded. The recipient part of the mailto address
		// is an encoded space, so the mail app opens with no address filled in.
		string subject = "Temat%20do%20ustalenia";
		string body = "Tre%C5%9B%C4%87%20maila%20do%20ustalenia.";
		string mail = "mailto:%20?subject=" + subject + "&body=" + body;
		Application.OpenURL(mail);
	}

	void ContinueBtnPressed()
	{
		ContinueSavedTournament ();
	}

	/// <summary>
	/// A saved tournament triggers a confirmation popup before a new one is started; sprite touches
	/// stay off until the popup's No button turns them back on.
	/// </summary>
	void TournamentBtnPressed()
	{
		if (GameControl.IsTournamentStateSaved ())
		{
			touchEnabled = false;
			showNewTournamentPopup = true;
		} else
		{
			GoToNewTournament ();
		}
	}

	void LearnBtnPressed()
	{
		SceneManager.LoadScene ("Tutorial");
	}

	void QuickMatchBtnPressed()
	{
		// Quick match is available if either item is owned, or whenever the game runs in the
		// Windows editor; otherwise the shop popup explains the unlock.
		if (StoreAssets.IsItemOwned ("superpack1") || StoreAssets.IsItemOwned ("teams_unlock") || Application.platform == RuntimePlatform.WindowsEditor) {
			// A PlayerSawTutorial value of 0, which is also what a missing key gives, means the
			// player has not yet declined or finished the tutorial offer.
			if (PlayerPrefs.GetInt ("PlayerSawTutorial") == 0) {
				touchEnabled = false;
				showQuickMatchTutorialPopup = true;
			} else {
				GoToQuickMatch ();
			}
		} else {
			touchEnabled = false;
			showGoToShopPopup = true;
		}
	}

	void ShopBtnPressed()
	{
		// The shop reads these statics to know where to return and which item to show first.
		GameControl.sceneBeforeShop = "MainMenuScene";
		GameControl.shopFirstItemId = "superpack1";
		SceneManager.LoadScene ("ShopScene");
	}

	void EditNamesBtnPressed()
	{
		// Same hand-off pattern as the shop: the names editor reads the return scene and its
		// starting country from GameControl.
		GameControl.sceneBeforeNamesEditor = "MainMenuScene";
		GameControl.namesEditor_firstCountry = "Argentyna";
		SceneManager.LoadScene ("NamesEditScene");
	}

	public void PinToStartBtnPressed(){

	}

	/// <summary>
	/// Started only by the new-tournament popup's No button, which leaves the player on the menu;
	/// every other popup button loads a scene or hands off to another popup.
	/// </summary>
	IEnumerator EnableTouchAfterDelay()
	{
		yield return new WaitForSeconds (0.5f);
		touchEnabled = true;
	}
		
	/// <summary>
	/// OK steps through the version's news texts one at a time. For the 730-square window, the
	/// margin is 43.8, the button is 584 by 73 at y = 613.2, and the label gets the 569.4 above it.
	/// </summary>
	void DrawNewsPopup(int windowId)
	{
		float buttonsHeightMargin = rect.height * 0.06f;
		float buttonWidth = rect.width * 0.8f;
		float buttonHeight = rect.height * 0.1f;
		float buttonY = rect.height - buttonHeight - buttonsHeightMargin;
		float labelHeight = buttonY - buttonsHeightMargin;

		GUIStyle okStyle = new GUIStyle ();
		okStyle.normal.background = (Texture2D)popUpGoldBackground;
		okStyle.active.background = (Texture2D)popUpGoldPressedBackground;
		okStyle.alignment = TextAnchor.MiddleCenter;
		okStyle.normal.textColor = Color.white;
		okStyle.active.textColor = new Color (131f/255f, 131f/255f, 131f/255f, 1f);
		okStyle.font = (Font)francoisOneFont;
		okStyle.fontSize = (int)(25f * ScreenInfo.GuiFontFactor);
		if (GUI.Button (new Rect (rect.width * 0.1f, buttonY, buttonWidth, buttonHeight), "OK", okStyle))
		{
			SoundManager.PlaySound ("btnClick");

			currentNews++;

			// Marks the click event as used, and clickedModal blocks the touch release that the
			// same tap also produces.
			Event.current.Use ();
			clickedModal = true;

			// When no text exists for the next index, the popup closes for good and the version is
			// marked seen; the return skips drawing a label for the missing key.
			if(!TextManager.HasKey("NEWS_" + PELLATRAManager.version + "_" + currentNews)){
				showNewsPopup = false;
				PlayerPrefs.SetInt("news_" + PELLATRAManager.version, 1);
				PlayerPrefs.Save();
				return;
			}
		}

		GUIStyle labelStyle = new GUIStyle ();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font)francoisOneFont;
		labelStyle.fontSize = (int)(20f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label (new Rect (buttonsHeightMargin, buttonsHeightMargin, rect.width - 2f * buttonsHeightMargin, labelHeight), TextManager.Get("NEWS_" + PELLATRAManager.version + "_" + currentNews), labelStyle);
	}

	/// <summary>
	/// Single wide button at 30% of the window height. For a 730 by 400 window, the margin is 24,
	/// the button is 120 tall at y = 256, and the label is 232 tall.
	/// </summary>
	void DrawGoToShopPopup(int windowId)
	{
		float buttonsHeightMargin = rect.height * 0.06f;
		float buttonWidth = rect.width * 0.8f;
		float buttonHeight = rect.height * 0.3f;
		float buttonY = rect.height - buttonHeight - buttonsHeightMargin;
		float labelHeight = buttonY - buttonsHeightMargin;

		GUIStyle okStyle = new GUIStyle ();
		okStyle.normal.background = (Texture2D)popUpGoldBackground;
		okStyle.active.background = (Texture2D)popUpGoldPressedBackground;
		okStyle.alignment = TextAnchor.MiddleCenter;
		okStyle.normal.textColor = Color.white;
		okStyle.active.textColor = new Color (131f/255f, 131f/255f, 131f/255f, 1f);
		okStyle.font = (Font)francoisOneFont;
		okStyle.fontSize = (int)(25f * ScreenInfo.GuiFontFactor);
		if (GUI.Button (new Rect (rect.width * 0.1f, buttonY, buttonWidth, buttonHeight), "OK", okStyle))
		{
			SoundManager.PlaySound ("btnClick");

			// The flag is cleared before the scene load, which follows the same hand-off as
			// ShopBtnPressed.
			showGoToShopPopup = false;

			GameControl.sceneBeforeShop = "MainMenuScene";
			GameControl.shopFirstItemId = "superpack1";
			SceneManager.LoadScene ("ShopScene");
			return;
		}

		GUIStyle labelStyle = new GUIStyle ();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font)francoisOneFont;
		labelStyle.fontSize = (int)(25f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label (new Rect (buttonsHeightMargin, buttonsHeightMargin, rect.width - 2f * buttonsHeightMargin, labelHeight), TextManager.Get("UNLOCK_QUICKMATCH"), labelStyle);
	}

	/// <summary>
	/// Two image buttons, each 40.41% of the window width with a height of 0.401 times that width.
	/// For a width of 730 they are about 295 by 118, at x ≈ 46.7 and x ≈ 388.3, leaving equal outer
	/// margins and an equal gap.
	/// </summary>
	void DrawNewTournamentPopup(int windowId)
	{
		float buttonsHeightMargin = rect.height * 0.06f;
		float buttonWidth = rect.width * 0.4041f;
		float buttonHeight = buttonWidth * 0.401f;
		float buttonY = rect.height - buttonHeight - buttonsHeightMargin;
		float labelHeight = buttonY - buttonsHeightMargin;

		GUIStyle buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpNoBackground;
		buttonStyle.active.background = (Texture2D)popUpNoPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.06392f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			// No keeps the saved tournament and only closes the popup; touch returns after the
			// half-second delay.
			showNewTournamentPopup = false;
			StartCoroutine (EnableTouchAfterDelay ());
		}

		buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpYesBackground;
		buttonStyle.active.background = (Texture2D)popUpYesPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.53196f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			showNewTournamentPopup = false;
			// Yes goes on to GoToNewTournament, which may immediately raise the tutorial popup in
			// its place.
			GoToNewTournament ();
		}

		GUIStyle labelStyle = new GUIStyle ();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font)francoisOneFont;
		labelStyle.fontSize = (int)(25f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label (new Rect (buttonsHeightMargin, buttonsHeightMargin, rect.width - 2f * buttonsHeightMargin, labelHeight), TextManager.Get("NEW_TOURNAMENT"), labelStyle);
	}

	/// <summary>
	/// Yes, on the right, opens the tutorial scene. No, on the left, records PlayerSawTutorial so
	/// the offer is skipped later, then goes to difficulty selection as a tournament.
	/// </summary>
	void DrawTournamentTutorialPopup(int windowId)
	{
		float buttonsHeightMargin = rect.height * 0.06f;
		float buttonWidth = rect.width * 0.4041f;
		float buttonHeight = buttonWidth * 0.401f;
		float buttonY = rect.height - buttonHeight - buttonsHeightMargin;
		float labelHeight = buttonY - buttonsHeightMargin;

		GUIStyle buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpYesBackground;
		buttonStyle.active.background = (Texture2D)popUpYesPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.53196f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			showTournamentTutorialPopup = false;
			SceneManager.LoadScene("Tutorial");
		}

		buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpNoBackground;
		buttonStyle.active.background = (Texture2D)popUpNoPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.06392f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			showTournamentTutorialPopup = false;
			GameControl.currentGameType = GameType.Tournament;
			PlayerPrefs.SetInt("PlayerSawTutorial", 1);
			SceneManager.LoadScene ("DifficultyScene");
		}

		GUIStyle labelStyle = new GUIStyle ();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font)francoisOneFont;
		labelStyle.fontSize = (int)(21f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label (new Rect (buttonsHeightMargin, buttonsHeightMargin, rect.width - 2f * buttonsHeightMargin, labelHeight), TextManager.Get("NEW_TOURNAMENT_TUTORIAL"), labelStyle);
	}

	/// <summary>
	/// Same layout as the tournament tutorial popup; No records the tutorial as seen and continues
	/// into the quick-match flow.
	/// </summary>
	void DrawQuickMatchTutorialPopup(int windowId)
	{
		float buttonsHeightMargin = rect.height * 0.06f;
		float buttonWidth = rect.width * 0.4041f;
		float buttonHeight = buttonWidth * 0.401f;
		float buttonY = rect.height - buttonHeight - buttonsHeightMargin;
		float labelHeight = buttonY - buttonsHeightMargin;

		GUIStyle buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpYesBackground;
		buttonStyle.active.background = (Texture2D)popUpYesPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.53196f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			showQuickMatchTutorialPopup = false;
			SceneManager.LoadScene("Tutorial");
		}

		buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpNoBackground;
		buttonStyle.active.background = (Texture2D)popUpNoPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.06392f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			showQuickMatchTutorialPopup = false;
			PlayerPrefs.SetInt("PlayerSawTutorial", 1);

			// GoToQuickMatch may raise the resume popup right after this one closes.
			GoToQuickMatch ();
		}

		GUIStyle labelStyle = new GUIStyle ();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font) francoisOneFont;
		labelStyle.fontSize = (int)(21f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label (new Rect (buttonsHeightMargin, buttonsHeightMargin, rect.width - 2f * buttonsHeightMargin, labelHeight), TextManager.Get("NEW_TOURNAMENT_TUTORIAL"), labelStyle);
	}

	/// <summary>
	/// Offers to resume a saved quick match; the label appends the saved match's description to the
	/// localized prompt and ends it with "?".
	/// </summary>
	void DrawResumeQuickMatchPopup(int windowId)
	{
		float buttonsHeightMargin = rect.height * 0.06f;
		float buttonWidth = rect.width * 0.4041f;
		float buttonHeight = buttonWidth * 0.401f;
		float buttonY = rect.height - buttonHeight - buttonsHeightMargin;
		float labelHeight = buttonY - buttonsHeightMargin;

		GUIStyle buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpYesBackground;
		buttonStyle.active.background = (Texture2D)popUpYesPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.53196f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			showResumeQuickMatchPopup = false;
			// The saved match is restored before the Match scene is requested, with the loading
			// screen shown in between.
			MatchSerializer.LoadQuickMatch();
			LoadingScreen.Show(0);
			SceneManager.LoadScene ("Match");
		}

		buttonStyle = new GUIStyle ();
		buttonStyle.normal.background = (Texture2D)popUpNoBackground;
		buttonStyle.active.background = (Texture2D)popUpNoPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.06392f, buttonY, buttonWidth, buttonHeight), string.Empty, buttonStyle))
		{
			SoundManager.PlaySound ("btnClick");

			showResumeQuickMatchPopup = false;
			// Starting over needs no type change here, because GoToQuickMatch already set
			// QuickMatch before this popup was shown.
			SceneManager.LoadScene ("DifficultyScene");
		}

		GUIStyle labelStyle = new GUIStyle ();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font) francoisOneFont;
		labelStyle.fontSize = (int)(21f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label (new Rect (buttonsHeightMargin, buttonsHeightMargin, rect.width - 2f * buttonsHeightMargin, labelHeight), TextManager.Get("RESUME_QUICK_MATCH_1") + MatchSerializer.QuickMatchString() + "?", labelStyle);
	}

	/// <summary>
	/// The game type is set before branching, so both difficulty selection and the resume popup
	/// work with QuickMatch.
	/// </summary>
	void GoToQuickMatch()
	{
		GameControl.currentGameType = GameType.QuickMatch;
		if (!MatchSerializer.IsQuickMatchSaved ()) {
			SceneManager.LoadScene ("DifficultyScene");
		} else {
			touchEnabled = false;
			showResumeQuickMatchPopup = true;
		}
	}

	/// <summary>
	/// Shows the tutorial offer to players who have not seen it; otherwise it sets the tournament
	/// type and goes straight to difficulty selection.
	/// </summary>
	void GoToNewTournament()
	{
		if (PlayerPrefs.GetInt ("PlayerSawTutorial") == 0) {
			touchEnabled = false;
			showTournamentTutorialPopup = true;
		} else {
			GameControl.currentGameType = GameType.Tournament;
			SceneManager.LoadScene("DifficultyScene");
		}
	}

	/// <summary>
	/// Restores the saved tournament first, so that the stage checks read the restored state. A
	/// saved in-progress match takes priority; otherwise the stage picks the semifinal, final or
	/// table scene.
	/// </summary>
	void ContinueSavedTournament()
	{
		GameControl.currentGameType = GameType.Tournament;
		GameControl.LoadSavedTournamentState ();
		if (MatchSerializer.IsTournamentMatchSaved ()) {
			LoadingScreen.Show(0);
			SceneManager.LoadScene ("Match");
			BackgroundMusic.PlayMatch();
		}
		else if (GameControl.CurrentGroupStage () == TournamentStage.Semifinals)
		{
			SceneManager.LoadScene ("SemifinalsScene");
		}
		else if (GameControl.CurrentGroupStage () == TournamentStage.Final)
		{
			SceneManager.LoadScene ("FinalScene");
		}
		else
		{
			SceneManager.LoadScene ("TableScene");
		}
	}
}
