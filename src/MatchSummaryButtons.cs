/*
 * Drives the match summary screen: a play button that moves on to the next scene, and buttons that
 * cycle the ball, cycle the stadium or equip a drink, with paid features gated by store checks.
 * Start restores the previous ball only when the DontResetBall preference is nonzero, then clears
 * that preference. It also re-equips a drink after a rewarded ad has set usedDrink. Four boolean
 * flags decide which modal popup OnGUI draws. While any flag is set, the three item handlers
 * return at once and touchEnabled is cleared. Every path into the shop records this scene as the
 * return scene, picks the shop's first item and sets DontResetBall, so the chosen ball survives
 * the round trip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class MatchSummaryButtons : TouchLogic {

    // POPUP SECTION
    private int selectedBall = 1;
    /// <summary>
    /// Recomputed on every OnGUI pass. The draw methods use only its width and height, because the
    /// contents of a GUI.ModalWindow are placed relative to the window.
    /// </summary>
    private Rect rect;
    public Image ballsBtnImage;
    public Image stadiumBtnImage;
    public Text ballsBtnTitle;
    public Text ballsBtnText;
    public Text stadiumBtnTitle;
    public Text stadiumBtnText;
    public Text freeText;
    public Text drinkBtnTitle;

    public GameObject popupObj;
    public Button yesBtnPopup;
    public Button noBtnPopup;
    public Text contentPopup, yestBtnTextPopup, noBtnTextPopup;
    /// <summary>
    /// OnGUI checks these flags in declaration order, so if several are set only the first one's
    /// popup shows until it is cleared.
    /// </summary>
    private bool showIsotonicEquippedPopup = false, showIsotonicJustEquippedPopup = false, showAdPopup = false,
        showStadiumPopup = false;

    // Button Section
    public SpriteRenderer PlayBtn;
    /// <summary>
    /// A scratch copy of PlayBtn's material colour; only its alpha is changed.
    /// </summary>
    private Color CurrColor;

    Object popUpBackground, popUpGoldBackground, popUpGoldPressedBackground;
    Object francoisOneFont;
    Texture2D dimTexture;

    void Start () {
        // An ordinary entry finds DontResetBall at 0 and resets to ball 1. A null ballMaterial
        // forces the same reset.
        if (PlayerPrefs.GetInt("DontResetBall") == 0 || GameControl.ballMaterial == null)
        {
            ballsBtnText.text = "1/5";
            GameControl.ChangeBallMaterialTo(1);
        }
        else
        {
            // The ball number is the last character of the material name. For example, a name
            // ending in "3" gives selectedBall 3. The name must end in a digit from 1 to 5 for the
            // sprite and text to match.
            string name = GameControl.ballMaterial.name;
            string num = name.Substring(name.Length - 1);
            selectedBall = int.Parse(num);
            ballsBtnText.text = selectedBall.ToString() + "/5";
            ballsBtnImage.sprite = Resources.Load<Sprite>("MatchSummaryScene/ball" + selectedBall.ToString());
        }
        // Cleared straight away, so the next entry resets the ball unless a shop trip sets the
        // flag again.
        PlayerPrefs.SetInt("DontResetBall", 0);

        if (MatchSummaryStatic.usedDrink)
        {
            // usedDrink is cleared before the drink is equipped, so it takes effect only once, for
            // the current game type.
            MatchSummaryStatic.usedDrink = false;
            if (GameControl.currentGameType == GameType.Tournament)
                StoreAssets.SetIsotonicReadyToUseInTournament(true);
            else
                StoreAssets.SetIsotonicReadyToUseInQuickMatch(true);
            showIsotonicJustEquippedPopup = true;
        }

        ballsBtnTitle.text = TextManager.Get("ZMIEŃ PIŁKĘ");
        stadiumBtnTitle.text = TextManager.Get("ZMIEŃ HALĘ");
        // The drink button title is the translated text followed by the current drink count.
        drinkBtnTitle.text = TextManager.Get("UŻYJ NAPOJU x") + StoreAssets.QuantityOf("isotonic").ToString();

        MatchSummaryData msd = GameControl.matchSummaryData;
        // The blinking FREE hint appears only when a rewarded video is available, the match is not
        // finished and no drink is owned.
        if (AdsManager.IsAvailable("rewardedVideoZone") && !msd.matchFinished && !StoreAssets.IsItemOwned("isotonic"))
        {
            freeText.enabled = true;
            freeText.text = TextManager.Get("FREE");
            // Starting 0.8 s in and repeating every 1.6 s, each BlinkText run hides the text for
            // 0.8 s, so it is off half the time.
            InvokeRepeating("BlinkTextStarter", 0.8f, 1.6f);
        }
        else
        {
            freeText.enabled = false;
        }

        loadResource();
    }

    private void loadResource()
    {
        popUpBackground = Resources.Load("Popup/popup_bg");
        popUpGoldBackground = Resources.Load("Popup/popup_gold");
        popUpGoldPressedBackground = Resources.Load("Popup/popup_gold_pressed");
        francoisOneFont = Resources.Load("Fonts/FrancoisOne");
    }

    /// <summary>
    /// InvokeRepeating takes a method name, so this wrapper starts the coroutine on its behalf.
    /// </summary>
    private void BlinkTextStarter()
    {
        StartCoroutine(BlinkText());
    }

    IEnumerator BlinkText()
    {
        freeText.enabled = false;
        yield return new WaitForSeconds(0.8f);
        freeText.enabled = true;
    }

	#region TouchLogic implemented abstract members

	/// <summary>
	/// Only the object named "Button" reacts, by dimming the play sprite to 30% alpha.
	/// </summary>
	public override void touchBegan(string btnName){
		switch(btnName){
		case "Button":
			BackButtonFocused();
			break;
		}
	}
	
	public override void touchEnded(string btnName){
		// Full alpha is restored for any released name, before the switch runs.
		RefreshGraphics();
		
		switch(btnName){
		case "Button":
			BtnPressed();
			break;
		}
	}

	private void BackButtonFocused(){
		CurrColor = PlayBtn.material.color;
		CurrColor.a = .30f;
		PlayBtn.material.color = CurrColor;
	}

	private void RefreshGraphics(){
		CurrColor = PlayBtn.material.color;
		CurrColor.a = 1f;
		PlayBtn.material.color = CurrColor;
	}

	#endregion

	protected override void Update(){
		base.Update ();

        // Escape closes three of the popups but leaves showStadiumPopup set; that popup closes
        // only through its own buttons.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            showIsotonicEquippedPopup = false;
            showIsotonicJustEquippedPopup = false;
            showAdPopup = false;
        }
    }

    void OnGUI()
    {
        // A half-black texture dims the whole screen, then the popup is centred at 91.25% of the
        // GUI width with a height of 0.54795 times that width. For example, a GUI width of 800
        // gives a popup of 730 by about 400 at x = 35.
        if (showIsotonicEquippedPopup || showIsotonicJustEquippedPopup || showAdPopup || showStadiumPopup)
        {
            touchEnabled = false;
            // The dim texture is made on the first popup and kept for every later OnGUI call.
            if (dimTexture == null)
            {
                dimTexture = new Texture2D(1, 1);
                dimTexture.SetPixel(0, 0, new Color(0, 0, 0, .5f));
                dimTexture.Apply();
            }
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), dimTexture);
            float width = ScreenInfo.GuiWidth * 0.9125f;
            float height = width * 0.54795f;
            rect = new Rect((ScreenInfo.GuiWidth - width) / 2, (ScreenInfo.GuiHeight - height) / 2, width, height);

            // All four popups share ModalWindow id 0. The else-if chain means only one of them is
            // drawn per pass.
            GUIStyle popupStyle = new GUIStyle();
            popupStyle.normal.background = (Texture2D)popUpBackground;
            if (showIsotonicEquippedPopup)
            {
                GUI.ModalWindow(0, rect, DrawIsotonicEquippedPopup, string.Empty, popupStyle);
            }
            else if (showIsotonicJustEquippedPopup)
            {
                GUI.ModalWindow(0, rect, DrawIsotonicJustEquippedPopup, string.Empty, popupStyle);
            }
            else if (showAdPopup)
            {
                GUI.ModalWindow(0, rect, DrawAdPopup, string.Empty, popupStyle);
            }
            else if (showStadiumPopup)
            {
                GUI.ModalWindow(0, rect, DrawStadiumPopup, string.Empty, popupStyle);
            }
        }
        else
        {
            touchEnabled = true;
        }
    }

    /// <summary>
    /// Ignored while any popup is open. Owning superpack1 or ballspack1 advances the stadium for
    /// the current game type and refreshes the button; otherwise the stadium popup opens.
    /// </summary>
    public void StadiumBtnPressed()
    {
        if (showAdPopup || showIsotonicEquippedPopup || showIsotonicJustEquippedPopup || showStadiumPopup)
            return;

        if (StoreAssets.IsItemOwned("superpack1") || StoreAssets.IsItemOwned("ballspack1"))
        {
            // Changing stadium
            if (GameControl.currentGameType == GameType.Tournament)
                StadiumManager.SetNextStadiumForTournamentMatch();
            else
                StadiumManager.SetNextStadiumForQuickMatch();
            RefreshStadiumBtn();
        } else {
            showStadiumPopup = true;
        }
    }

    public void RefreshStadiumBtn()
    {
        int stadiumNum = GameControl.currentGameType == GameType.Tournament
                         ? StadiumManager.GetStadiumForTournamentMatch()
                         : StadiumManager.GetStadiumForQuickMatch();
        // Sprite names use two digits: 1 to 9 get a leading zero, so 3 becomes "03", and 10 stays
        // "10".
        string stadiumNumToStr = stadiumNum == 10 ? "10" : "0" + stadiumNum.ToString();
        stadiumBtnImage.sprite = Resources.Load<Sprite>("MatchSummaryScene/hale_miniaturki/hala" + stadiumNumToStr + "_small");
        stadiumBtnText.text = stadiumNum.ToString() + "/10";
    }

    /// <summary>
    /// Ignored while any popup is open. There are three outcomes: a drink already equipped shows
    /// the equipped popup, no owned drink shows the shop-or-ad popup, and an owned drink is marked
    /// ready for the current game type and the just-equipped popup opens.
    /// </summary>
    public void DrinkBtnPressed()
    {
        if (showAdPopup || showIsotonicEquippedPopup || showIsotonicJustEquippedPopup || showStadiumPopup)
            return;

        // The quick match flag is read first and then overwritten with the tournament flag in a
        // tournament.
        bool isotonicReady = StoreAssets.IsotonicReadyToUseInQuickMatch();
        if (GameControl.currentGameType == GameType.Tournament)
            isotonicReady = StoreAssets.IsotonicReadyToUseInTournament();

        if (isotonicReady)
        {
            // SHOW ISOTONIC EQUIPPED
            showIsotonicEquippedPopup = true;
        }
        else
        {
            if (!StoreAssets.IsItemOwned("isotonic"))
            {
                // SHOW SHOP OR AD
                showAdPopup = true;
            }
            else
            {
                // USE ISOTONIC
                if (GameControl.currentGameType == GameType.Tournament)
                    StoreAssets.SetIsotonicReadyToUseInTournament(true);
                else
                    StoreAssets.SetIsotonicReadyToUseInQuickMatch(true);

                showIsotonicJustEquippedPopup = true;
                // Re-reads the count after equipping, so the title shows the store's current
                // quantity.
                drinkBtnTitle.text = TextManager.Get("UŻYJ NAPOJU x") + StoreAssets.QuantityOf("isotonic").ToString();
            }
        }
    }

    /// <summary>
    /// Ignored while any popup is open. Without ballspack1 the player goes to the shop, opening on
    /// superpack1, with DontResetBall set. Otherwise the ball advances one step, so 5 goes to 6 and
    /// wraps to 1, and the text, material and sprite update together.
    /// </summary>
    public void BallBtnPressed()
    {
        if (showAdPopup || showIsotonicEquippedPopup || showIsotonicJustEquippedPopup || showStadiumPopup)
            return;

        if (!StoreAssets.IsItemOwned("ballspack1"))
        {
            GameControl.sceneBeforeShop = "MatchSummaryScene";
            GameControl.shopFirstItemId = "superpack1";
            PlayerPrefs.SetInt("DontResetBall", 1);
            SceneManager.LoadScene("ShopScene");
            return;
        }

        selectedBall++;
        if (selectedBall >= 6)
        {
            selectedBall = 1;
        }

        ballsBtnText.text = selectedBall.ToString() + "/5";
        GameControl.ChangeBallMaterialTo(selectedBall);
        ballsBtnImage.sprite = Resources.Load<Sprite>("MatchSummaryScene/ball" + selectedBall.ToString());
    }

    /// <summary>
    /// An unfinished match reloads the Match scene behind a loading screen, with stadiumChoose set
    /// to 0. A finished tournament match routes by stage, and a finished quick match returns to the
    /// main menu. Any other game type leaves the scene unchanged.
    /// </summary>
    private void BtnPressed(){
        MatchSummaryData msd = GameControl.matchSummaryData;

        if (!msd.matchFinished)
        {
            PlayerPrefs.SetInt("stadiumChoose", 0);
            LoadingScreen.Show(0);
            SceneManager.LoadScene("Match");
            BackgroundMusic.PlayMatch();
        }
        else
        {
            if (GameControl.currentGameType == GameType.Tournament)
            {
                if (GameControl.CurrentGroupStage() == TournamentStage.Semifinals)
                {
                    SceneManager.LoadScene("SemifinalsScene");
                }
                else if (GameControl.CurrentGroupStage() == TournamentStage.Final)
                {
                    // The player won the final only if their team is side A or side B and that
                    // side won more sets; anything else, including a tie, loads the final scene.
                    Match finalMatch = GameControl.TournamentFinalMatch();
                    // user won the final!
                    if ((GameControl.playerTeamId == finalMatch.teamA.id && finalMatch.teamASetsWon > finalMatch.teamBSetsWon) ||
                    (GameControl.playerTeamId == finalMatch.teamB.id && finalMatch.teamBSetsWon > finalMatch.teamASetsWon))
                        SceneManager.LoadScene("PlayerFinalVictoryScene");
                    else
                        SceneManager.LoadScene("FinalScene");
                }
                else
                {
                    SceneManager.LoadScene("TableScene");
                }
            }
            else if (GameControl.currentGameType == GameType.QuickMatch)
            {
                SceneManager.LoadScene("MainMenuScene");
            }
        }
    }

    private void DrawIsotonicEquippedPopup(int windowId)
    {
        // This layout is shared by every popup. The margin is 6% of the window height, the button
        // is 30% high at the bottom, and the label fills the space above. For example, height 400
        // gives a margin of 24, a button 120 high at top 256, and a label 232 high.
        float margin = rect.height * 0.06f;
        float buttonWidth = rect.width * 0.8f;
        float buttonHeight = rect.height * 0.3f;
        float buttonTop = rect.height - buttonHeight - margin;
        float labelHeight = buttonTop - margin;

        // Ok button
        GUIStyle butonStyle = new GUIStyle();
        butonStyle.normal.background = (Texture2D)popUpGoldBackground;
        butonStyle.active.background = (Texture2D)popUpGoldPressedBackground;
        butonStyle.alignment = TextAnchor.MiddleCenter;
        butonStyle.normal.textColor = Color.white;
        // Pressed text is a grey of 131/255 on every channel.
        butonStyle.active.textColor = new Color(1 / 255f * 131, 1 / 255f * 131, 1 / 255f * 131);
        butonStyle.font = (Font)francoisOneFont;
        butonStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        // The button is drawn first, and on a click the method returns after clearing the flag, so
        // the label is skipped on that pass.
        if (GUI.Button(new Rect(rect.width * 0.1f, buttonTop, buttonWidth, buttonHeight), "OK", butonStyle))
        {
            showIsotonicEquippedPopup = false;
            return;
        }

        // Label
        GUIStyle labelStyle = new GUIStyle();
        labelStyle.alignment = TextAnchor.MiddleCenter;
        labelStyle.normal.textColor = new Color(1 / 255f * 124, 1 / 255f * 124, 1 / 255f * 124);
        labelStyle.font = (Font)francoisOneFont;
        labelStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(margin, margin, rect.width - 2 * margin, labelHeight), TextManager.Get("Twoja drużyna otrzymała już napoje na ten mecz."), labelStyle);
    }

    private void DrawIsotonicJustEquippedPopup(int windowId)
    {
        float margin = rect.height * 0.06f;
        float buttonWidth = rect.width * 0.8f;
        float buttonHeight = rect.height * 0.3f;
        float buttonTop = rect.height - buttonHeight - margin;
        float labelHeight = buttonTop - margin;

        // Ok button
        GUIStyle butonStyle = new GUIStyle();
        butonStyle.normal.background = (Texture2D)popUpGoldBackground;
        butonStyle.active.background = (Texture2D)popUpGoldPressedBackground;
        butonStyle.alignment = TextAnchor.MiddleCenter;
        butonStyle.normal.textColor = Color.white;
        butonStyle.active.textColor = new Color(1 / 255f * 131, 1 / 255f * 131, 1 / 255f * 131);
        butonStyle.font = (Font)francoisOneFont;
        butonStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        if (GUI.Button(new Rect(rect.width * 0.1f, buttonTop, buttonWidth, buttonHeight), "OK", butonStyle))
        {
            showIsotonicJustEquippedPopup = false;
            return;
        }

        // Label
        GUIStyle labelStyle = new GUIStyle();
        labelStyle.alignment = TextAnchor.MiddleCenter;
        labelStyle.normal.textColor = new Color(1 / 255f * 124, 1 / 255f * 124, 1 / 255f * 124);
        labelStyle.font = (Font)francoisOneFont;
        labelStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(margin, margin, rect.width - 2 * margin, labelHeight), TextManager.Get("ISOTONIC_EQUIPPED"), labelStyle);

        // The FREE hint's object is deactivated on every pass while this popup shows.
        freeText.gameObject.SetActive(false);
    }

    private void DrawAdPopup(int windowId)
    {
        float margin = rect.height * 0.06f;
        // The two buttons are each 40% wide, at 5% and 55% of the width, with a 10% gap between
        // them.
        float buttonWidth = rect.width * 0.4f;
        float buttonHeight = rect.height * 0.3f;
        float buttonTop = rect.height - buttonHeight - margin;
        float labelHeight = buttonTop - margin;

        // Shop button
        GUIStyle butonStyle = new GUIStyle();
        butonStyle.normal.background = (Texture2D)popUpGoldBackground;
        butonStyle.active.background = (Texture2D)popUpGoldPressedBackground;
        butonStyle.alignment = TextAnchor.MiddleCenter;
        butonStyle.normal.textColor = Color.white;
        butonStyle.active.textColor = new Color(1 / 255f * 131, 1 / 255f * 131, 1 / 255f * 131);
        butonStyle.font = (Font)francoisOneFont;
        butonStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        // Closes the popup and goes to the shop opening on the drink item, keeping the ball
        // through DontResetBall.
        if (GUI.Button(new Rect(rect.width * 0.05f, buttonTop, buttonWidth, buttonHeight), TextManager.Get("SHOP_OR_AD_SHOP"), butonStyle))
        {
            showAdPopup = false;
            GameControl.sceneBeforeShop = "MatchSummaryScene";
            GameControl.shopFirstItemId = "isotonic";
            PlayerPrefs.SetInt("DontResetBall", 1);
            SceneManager.LoadScene("ShopScene");
            return;
        }

        // Ad button
        string adBtnText = TextManager.Get("SHOP_OR_AD_AD");
        bool isVideoAdReady = AdsManager.IsAvailable("rewardedVideoZone");
        // With no video ready, the ad button shows an unavailable message at a smaller font size,
        // and GUI.enabled is turned off to grey it.
        if (!isVideoAdReady)
        {
            adBtnText = TextManager.Get("SHOP_OR_AD_UNAVAILABLE");
            butonStyle.fontSize = (int)(17 * ScreenInfo.GuiFontFactor);
            GUI.enabled = false; // mark button as unclickable and gray it
        }
        else
        {
            GUI.enabled = true; // clickable buton
        }
        if (GUI.Button(new Rect(rect.width * 0.55f, buttonTop, buttonWidth, buttonHeight), adBtnText, butonStyle))
        {
            // Availability is checked again at click time, since the ad may have become
            // unavailable since the frame began.
            if (!AdsManager.IsAvailable("rewardedVideoZone"))
            {
                return;
            }
            showAdPopup = false;
            // usedDrink is set before the ad plays, so that the next Start of this scene equips
            // the drink. SceneToLoad names this scene for AdsManager.
            MatchSummaryStatic.usedDrink = true;
            AdsManager.SceneToLoad = "MatchSummaryScene";
            AdsManager.ShowAd(false, "rewardedVideoZone");
            return;
        }

        // Make the rest of the popup clickable again
        GUI.enabled = true;

        // Label
        GUIStyle labelStyle = new GUIStyle();
        labelStyle.alignment = TextAnchor.MiddleCenter;
        labelStyle.normal.textColor = new Color(1 / 255f * 124, 1 / 255f * 124, 1 / 255f * 124);
        labelStyle.font = (Font)francoisOneFont;
        labelStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(margin, margin, rect.width - 2 * margin, labelHeight), TextManager.Get("SHOP_OR_AD"), labelStyle);
    }

    private void DrawStadiumPopup(int windowId)
    {
        float margin = rect.height * 0.06f;
        float buttonWidth = rect.width * 0.4f;
        float buttonHeight = rect.height * 0.3f;
        float buttonTop = rect.height - buttonHeight - margin;
        float labelHeight = buttonTop - margin;

        // Shop button
        GUIStyle butonStyle = new GUIStyle();
        butonStyle.normal.background = (Texture2D)popUpGoldBackground;
        butonStyle.active.background = (Texture2D)popUpGoldPressedBackground;
        butonStyle.alignment = TextAnchor.MiddleCenter;
        butonStyle.normal.textColor = Color.white;
        butonStyle.active.textColor = new Color(1 / 255f * 131, 1 / 255f * 131, 1 / 255f * 131);
        butonStyle.font = (Font)francoisOneFont;
        butonStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        // Closes the popup and goes to the shop opening on superpack1, which StadiumBtnPressed
        // accepts as unlocking stadium changes.
        if (GUI.Button(new Rect(rect.width * 0.05f, buttonTop, buttonWidth, buttonHeight), TextManager.Get("SHOP_OR_AD_SHOP"), butonStyle))
        {
            showStadiumPopup = false;
            GameControl.sceneBeforeShop = "MatchSummaryScene";
            GameControl.shopFirstItemId = "superpack1";
            PlayerPrefs.SetInt("DontResetBall", 1);
            SceneManager.LoadScene("ShopScene");
            return;
        }

        // Later button
        if (GUI.Button(new Rect(rect.width * 0.55f, buttonTop, buttonWidth, buttonHeight), TextManager.Get("Nie teraz"), butonStyle)){
            showStadiumPopup = false;
        }

        // Label
        GUIStyle labelStyle = new GUIStyle();
        labelStyle.alignment = TextAnchor.MiddleCenter;
        labelStyle.normal.textColor = new Color(1 / 255f * 124, 1 / 255f * 124, 1 / 255f * 124);
        labelStyle.font = (Font)francoisOneFont;
        labelStyle.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
        labelStyle.wordWrap = true;
        GUI.Label(new Rect(margin, margin, rect.width - 2 * margin, labelHeight), TextManager.Get("STADIUM_POPUP"), labelStyle);
    }
}
