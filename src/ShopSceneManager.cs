/*
 * Runs a shop screen that pages through the store item ids from StoreAssets, fills texts, icon and
 * an owned badge for the selected id, and starts purchases through SmartIAP or, when StoreAssets
 * chooses the SMS store, through an immediate-mode confirm popup. Start loads resources, may
 * initialize SmartIAP, stretches scene objects horizontally by ScreenInfo.WidthFactor, picks
 * GameControl.shopFirstItemId if it is in the list, and calls UpdateAll. OnGUI draws up to three
 * overlays each frame from their flags. The SMS flow moves from showBuySMSPopup to
 * showPleaseWaitPopup, and the smsSend or smsNotSend handler ends it. drawsPopup and clickedModal
 * are exposed to other code through static properties on the single instance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Polenter.Serialization;

public class ShopSceneManager : MonoBehaviour
{

	// Singleton instance
	protected static ShopSceneManager instance;

	//repositioning shop objects
	public Transform[] objectsToPosition;
	/// <summary>
	/// Start multiplies both the x scale and the x position of these by WidthFactor, whereas
	/// objectsToPosition only get their x position moved.
	/// </summary>
	public Transform[] objectsToScale;

	//appears when selected item is buyed and can't be buyed again
	public GameObject buyedSprite;
	/// <summary>
	/// These are shown only when StoreAssets.itemsLoaded is true, and the one named "RestoreBtn"
	/// stays hidden while the SMS store is in use.
	/// </summary>
	public GameObject[] objectsToHideIfError;

	//full array of items included in the store, loaded from StoreAssets.cs
	string[] itemList;

	//currently selected array item
	int selectedId;

	/// <summary>
	/// Cached by UpdateAll; decides whether itemValueText shows the owned quantity.
	/// </summary>
	bool selectedItemIsConsumable;

	bool showBuySMSPopup = false;
	bool showPleaseWaitPopup = false;
	/// <summary>
	/// Captured when the SMS yes button is pressed, so smsSend credits the id that was sent even if
	/// selectedId changes while waiting.
	/// </summary>
	string itemIdBuyedBySms;

	//pop-up dimensions storage
	private Rect rect;
	/// <summary>
	/// A 1x1 half-transparent black texture, stretched over the whole screen behind each popup.
	/// </summary>
	private Texture2D tex;
	
	//Items info
	public Text restorePopupText;
	public GameObject popupObj;
	public Text priceNameText;
	public Text priceValueText;
	public Text itemValueText;
	public Text itemDescText;
	public Text internetConnInfoText;
	/// <summary>
	/// Cached from StoreAssets by UpdateAll; DrawBuySMSPopup reuses the name and price in its
	/// question.
	/// </summary>
	private string itemName = string.Empty;
	private string itemDescription = string.Empty;
	private string itemPrice = string.Empty;
	public Text itemNameText;

	//whether pop-up should render
	bool drawsPopup;

	//to prevent from clicking button under the pop-up
	bool clickedModal;

	/// <summary>
	/// Loaded as untyped Objects in LoadResource and cast to Font or Texture2D at each draw.
	/// </summary>
	UnityEngine.Object francoisOneFont;
	UnityEngine.Object popUpBackground;
	UnityEngine.Object popUpNoBackground;
	UnityEngine.Object popUpNoPressedBackground;
	UnityEngine.Object popUpYesBackground;
	UnityEngine.Object popUpYesPressedBackground;
	UnityEngine.Object popUpGoldBackground;
	UnityEngine.Object popUpGoldPressedBackground;

	/// <summary>
	/// Start overwrites this, leaving it true only when StoreAssets reports that nothing has been
	/// purchased.
	/// </summary>
	bool showAdPopup = true;

	// Making this class singleton
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if ( instance != this )
		{
			Destroy (gameObject);
		}
	}

	void Start()
	{
		//loading resources
		LoadResource();

		priceNameText.text = TextManager.Get("CENA:");
		internetConnInfoText.text = TextManager.Get("Sprawdź połączenie z internetem i spróbuj ponownie później.");

		// SmartIAP is initialized only while the catalog is not yet loaded and the SMS store is
		// not chosen; in SMS mode purchases go through the popup instead.
		if(!StoreAssets.itemsLoaded && !StoreAssets.ShouldUsePlusSmsStore()) {
			SmartIAP.Instance().Initialize
				(SmartIAPStoreSelection.GooglePlay,
			 "YOUR_GOOGLE_PLAY_PUBLIC_KEY",
			 null, false, true, StoreAssets.GetConsumableItems(), StoreAssets.GetNonConsumableItems(),
			 null, null, false, false, null
			 );
		}

		//setting buy button image
		GameObject.Find("BuyBtn").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("Shop/button_chce_to"));
		// The resource paths themselves pass through TextManager.Get, so the localized text
		// selects which image is loaded.
		GameObject.Find("BuyedSprite").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("Shop/kupione"));

		//hiding sold out not consumable items
		buyedSprite.SetActive(false);

		//shop objects on screen resizing 800x480 to 854x480
		foreach(Transform obj in objectsToPosition) {
			Vector3 pos = obj.position;
			// Only x changes; with a WidthFactor of 1.0675, x = 4 becomes 4.27.
			pos.x *= ScreenInfo.WidthFactor;
			obj.position = pos;
		}

		for(int i = 0; i < objectsToScale.Count(); i++) {
			Transform obj = objectsToScale[i];
			Vector3 size = obj.transform.localScale;
			size.x *= ScreenInfo.WidthFactor;
			obj.transform.localScale = size;

			Vector3 pos = obj.transform.position;
			pos.x *= ScreenInfo.WidthFactor;
			obj.transform.position = pos;
		}

		//getting all items
		itemList = StoreAssets.GetAllItems();

		//setting default id
		if(GameControl.shopFirstItemId != string.Empty) 
		{
			// If the id is not in the list, selectedId keeps its default of 0.
			for(int i = 0; i < itemList.Count(); i++) {
				if(itemList[i] == GameControl.shopFirstItemId) {
					selectedId = i;
					break;
				}
			}
		}

		//initialize shop window - states and sprites
		this.UpdateAll();

		//create bg texture for pop-up
		tex = new Texture2D(1,1);
		tex.SetPixel(0,0, new Color(0.0f, 0.0f, 0.0f, 0.5f));
		tex.Apply();

		showAdPopup = !StoreAssets.PurchasedAnything();
	}

	void LoadResource() {
		francoisOneFont = Resources.Load("Fonts/FrancoisOne");
		popUpBackground = Resources.Load("Popup/popup_bg");
		popUpNoBackground = Resources.Load(TextManager.Get("Popup/popup_no"));
		popUpNoPressedBackground = Resources.Load(TextManager.Get("Popup/popup_no_pressed"));
		popUpYesBackground = Resources.Load(TextManager.Get("Popup/popup_yes"));
		popUpYesPressedBackground = Resources.Load(TextManager.Get("Popup/popup_yes_pressed"));
		popUpGoldBackground = Resources.Load("Popup/popup_gold");
		popUpGoldPressedBackground = Resources.Load("Popup/popup_gold_pressed");
	}
	
	/// <summary>
	/// The overlays are drawn in a fixed order: SMS confirm, please-wait, ad notice. drawsPopup
	/// turns true as soon as any one is visible and is reset only when all three flags are off.
	/// </summary>
	void OnGUI()
	{
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.wordWrap = true;
		labelStyle.normal.textColor = Color.white;
		labelStyle.font = (Font) francoisOneFont;
		labelStyle.fontSize = (int)(30.0f * ScreenInfo.GuiFontFactor);

		if(showBuySMSPopup) {
			drawsPopup = true;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);

			//pop-up dimensions relative to screen width
			float width = ScreenInfo.GuiWidth * 0.9125f;
			// The height is a fixed ratio of the width. With GuiWidth 800 the window is 730 wide
			// and about 400 high, centered on both axes.
			float height = width * 0.54795f;
			rect = new Rect((ScreenInfo.GuiWidth-width) / 2, (ScreenInfo.GuiHeight-height)/2, width, height);

			GUIStyle myGroupStyle = new GUIStyle();
			myGroupStyle.normal.background = (Texture2D) popUpBackground;

			GUI.ModalWindow(0, rect, DrawBuySMSPopup, string.Empty, myGroupStyle);
		}

		if(showPleaseWaitPopup) {
			drawsPopup = true;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);

			GUIStyle labelStyle1 = new GUIStyle();
			labelStyle1.alignment = TextAnchor.MiddleCenter;
			labelStyle1.normal.textColor = Color.white;
			labelStyle1.font = (Font) francoisOneFont;
			labelStyle1.fontSize = (int)(25.0f * ScreenInfo.GuiFontFactor);
			labelStyle1.wordWrap = true;
			// This overlay has no button; it stays until smsSend or smsNotSend clears the flag.
			GUI.Label(new Rect(0, ScreenInfo.GuiHeight * 0.2f, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight * 0.6f), TextManager.Get("Proszę czekać..."), labelStyle1);
		}

		//adPopup
		if(showAdPopup) {
			drawsPopup = true;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
			
			//pop-up dimensions relative to screen width
			float width = ScreenInfo.GuiWidth * 0.9125f;
			float height = width * 0.54795f;
			rect = new Rect((ScreenInfo.GuiWidth-width) / 2, (ScreenInfo.GuiHeight-height)/2, width, height);
			
			GUIStyle myGroupStyle = new GUIStyle();
			myGroupStyle.normal.background = (Texture2D) popUpBackground;
			
			GUI.ModalWindow(0, rect, DrawAdPopup, string.Empty, myGroupStyle);
		}

		if(!showBuySMSPopup && !showPleaseWaitPopup && !showAdPopup)
		{
			drawsPopup = false;
		}
	}

	//pop-up contents
	void DrawBuySMSPopup(int windowId)
	{
		// The coordinates are relative to the window rect that OnGUI set just before ModalWindow.
		// For a 730x400 rect: padding 24, buttons about 295x118.3 at y about 257.7, and a label
		// height of about 233.7.
		float padding = rect.height * 0.06f;
		float buttonWidth = rect.width * 0.4041f;
		float buttonHeight = buttonWidth * 0.401f;
		float labelRect = rect.height - buttonHeight - padding;
		float labelHeight = labelRect - padding;

		GUIStyle myButtonStyle = new GUIStyle();
		myButtonStyle.normal.background = (Texture2D) popUpNoBackground;
		myButtonStyle.active.background = (Texture2D) popUpNoPressedBackground;

		// The no button starts at 0.06392 of the width and the yes button at 0.53196. Each is
		// 0.4041 wide, leaving equal side margins of about 0.064.
		if(GUI.Button(new Rect(rect.width * 0.06392f, labelRect, buttonWidth, buttonHeight),string.Empty, myButtonStyle)) {
			showBuySMSPopup = false;
		}

		myButtonStyle = new GUIStyle();
		myButtonStyle.normal.background = (Texture2D) popUpYesBackground;
		myButtonStyle.active.background = (Texture2D) popUpYesPressedBackground;
		
		if(GUI.Button(new Rect(rect.width * 0.53196f, labelRect, buttonWidth, buttonHeight),string.Empty, myButtonStyle)) {
			showBuySMSPopup = false;
			showPleaseWaitPopup = true;
			// The id is stored before SendSMS so the later smsSend handler knows what to credit.
			itemIdBuyedBySms = itemList[selectedId];
			StoreAssets.SendSMS(itemList[selectedId]);
		}

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color(0.4862745f, 0.4862745f, 0.4862745f, 1.0f);
		labelStyle.font = (Font) francoisOneFont;
		labelStyle.fontSize = (int)(25.0f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label(new Rect(padding,padding, rect.width - 2.0f*padding, labelHeight), TextManager.Get("Chcesz kupić ") + itemName + TextManager.Get(" za ") + itemPrice + "?", labelStyle);
	}

	/// <summary>
	/// Lays out one wide gold OK button across 0.8 of the width at the bottom, with the notice text
	/// filling the space above it.
	/// </summary>
	void DrawAdPopup(int windowId){
		float padding = rect.height * 0.06f;

		float buttonWidth = rect.width * 0.8f;
		float buttonHeight = rect.height * 0.3f;
		float buttonRelY = rect.height - buttonHeight - padding;
		float labelHeight = buttonRelY - padding;

		GUIStyle myButtonStyle = new GUIStyle();
		myButtonStyle.normal.background = (Texture2D) popUpGoldBackground;
		myButtonStyle.active.background = (Texture2D) popUpGoldPressedBackground;
		myButtonStyle.alignment = TextAnchor.MiddleCenter;
		myButtonStyle.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		myButtonStyle.active.textColor = new Color(0.5137255f, 0.5137255f, 0.5137255f, 1.0f);
		myButtonStyle.font = (Font) francoisOneFont;
		myButtonStyle.fontSize = (int)(25.0f * ScreenInfo.GuiFontFactor);

		if(GUI.Button(new Rect(rect.width * 0.1f, buttonRelY, buttonWidth, buttonHeight),"OK", myButtonStyle)) {
			SoundManager.PlaySound("btnClick");
			showAdPopup = false;
			// Tells readers of ClickedModal that this click closed a popup; this class only sets
			// it, and clearing it goes through the static setter.
			clickedModal = true;
			// Returning early skips drawing the label on the frame the popup closes.
			return;
		}

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color(0.4862745f, 0.4862745f, 0.4862745f, 1.0f);
		labelStyle.font = (Font) francoisOneFont;
		labelStyle.fontSize = (int)(25.0f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		GUI.Label(new Rect(padding,padding, rect.width - 2.0f*padding, labelHeight), TextManager.Get("AD_SHOP_POPUP"), labelStyle);
	}

	//buttons functions
	public void GoToNextItem() {
		// Wraps around: stepping past the last id returns to 0, and GoToPrevItem wraps from 0 to
		// the last index.
		selectedId += 1;

		if(selectedId >= itemList.Count())
			selectedId = 0;

		UpdateAll();
	}

	public void GoToPrevItem() {
		selectedId -= 1;
		if(selectedId < 0)
			selectedId = itemList.Count() - 1;

		UpdateAll();
	}

	/// <summary>
	/// In the SMS store nothing is bought here; the confirm popup opens and DrawBuySMSPopup sends
	/// the SMS.
	/// </summary>
	public void PurchaseSelectedItem() {
		if(!StoreAssets.ShouldUsePlusSmsStore()) {
			SmartIAP.Instance().Purchase(itemList[selectedId]);
		} else {
			showBuySMSPopup = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	//state and graphic updating to match logic state
	public void UpdateAll() {
		// The whole item panel depends on StoreAssets.itemsLoaded; without it only the connection
		// message is shown.
		if(StoreAssets.itemsLoaded) {
			foreach(GameObject obj in objectsToHideIfError)
			{
				//"Przywróć zakupy" button hiding if sms
				if(obj.name == "RestoreBtn" && StoreAssets.ShouldUsePlusSmsStore()) {
					obj.SetActive(false);
				} else {
					obj.SetActive(true);
				}
			}

			//if item is owned and not consumable, show bought sprite
			bool itemOwned = StoreAssets.IsItemOwned(itemList[selectedId]);
			bool itemNotConsumable = !StoreAssets.IsItemConsumable(itemList[selectedId]);
			buyedSprite.SetActive(itemOwned && itemNotConsumable);

			selectedItemIsConsumable = StoreAssets.IsItemConsumable(itemList[selectedId]);
			itemNameText.gameObject.SetActive(true);
			itemDescText.gameObject.SetActive(true);
			priceValueText.gameObject.SetActive(true);
			itemValueText.gameObject.SetActive(true);
			priceNameText.gameObject.SetActive(true);

			internetConnInfoText.gameObject.SetActive(false);
	
			//setting icon
			Sprite sp = Resources.Load<Sprite>("Shop/"+itemList[selectedId]);
			GameObject.Find("Icon").GetComponent<SpriteRenderer>().sprite=sp;

			itemName = StoreAssets.GetName(itemList[selectedId]);
			itemDescription = StoreAssets.GetDescription(itemList[selectedId]);
			itemPrice = StoreAssets.GetPriceString(itemList[selectedId]);

			//changing texts
			itemNameText.text = itemName;
			itemDescText.text = itemDescription;
			priceValueText.text = itemPrice;

			//setting item value if consumable
			if(selectedItemIsConsumable) {
				itemValueText.gameObject.SetActive(true);
				// For consumables the label shows how many the player currently holds.
				itemValueText.text = TextManager.Get("MASZ: ") + StoreAssets.QuantityOf(itemList[selectedId]);
			} else {
				itemValueText.gameObject.SetActive(false);
			}
		} 
		else 
		{
			//if items not available - hide everything
			foreach(GameObject obj in objectsToHideIfError)
			{
				obj.SetActive(false);
			}
			itemNameText.gameObject.SetActive(false);
			itemDescText.gameObject.SetActive(false);
			priceValueText.gameObject.SetActive(false);
			itemValueText.gameObject.SetActive(false);
			priceNameText.gameObject.SetActive(false);
			internetConnInfoText.gameObject.SetActive(true);

			internetConnInfoText.text = TextManager.Get("Sprawdź połączenie z internetem i spróbuj ponownie później.");
		}
	}

	/// <summary>
	/// Any status not matched below leaves the previous text in place, but the popup is still
	/// shown.
	/// </summary>
	public void ShowRestorePopup(RestoreStatus status)
	{
		//text load from text manager - restorePopupText
		switch(status)
		{
		case RestoreStatus.FAILED:
			restorePopupText.text = TextManager.Get("RESTORE_FAILED");
			break;
		case RestoreStatus.LICENSE_OK:
			restorePopupText.text = TextManager.Get("RESTORE_LICENSE_OK");
			break;
		case RestoreStatus.SUCCESS:
			restorePopupText.text = TextManager.Get("RESTORE_SUCCESS");
			break;
		}

		popupObj.SetActive(true);
	}

	public void OkPopupBtnPressed(){
		popupObj.SetActive(false);
	}

	/// <summary>
	/// Both handlers take a status string and close the please-wait overlay; only smsSend credits
	/// itemIdBuyedBySms through StoreAssets.OnMarketPurchase.
	/// </summary>
	void smsSend(string eventStatus) {
		showPleaseWaitPopup = false;
		StoreAssets.OnMarketPurchase(itemIdBuyedBySms);
	}

	void smsNotSend(string eventStatus) {
		showPleaseWaitPopup = false;
	}
	
	/// <summary>
	/// Both static properties go through instance, so they need a ShopSceneManager whose Awake has
	/// already run.
	/// </summary>
	public static bool DrawsPopup{
		set {
			instance.drawsPopup = value;
		}
		get {
			return instance.drawsPopup;
		}
	}
	public static bool ClickedModal{
		set {
			instance.clickedModal = value;
		}
		get {
			return instance.clickedModal;
		}
	}
	
}
