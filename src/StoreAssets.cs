/*
 * Keeps the player's owned store items in one persistent object and rewrites them to Store.bin
 * under Application.persistentDataPath through SharpSerializer after every change. Prices, names
 * and descriptions come from SmartIAP, or from an XML-loaded SMS catalogue when Awake picks the
 * SMS store. ShopSceneButtons turns touches, swipes and the Space/Escape keys into shop actions:
 * touchBegan dims the pressed button, and touchEnded restores every button and then acts through
 * the ShopSceneManager on the "Manager" object. Most static members read instance directly, so
 * Awake must have run first; PurchasedAnything alone checks for a missing instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

using Polenter.Serialization;

public class StoreAssets : MonoBehaviour
{
    /// <summary>
    /// Set to true only on the SMS-store path in Awake; the SmartIAP path never sets it here.
    /// </summary>
    public static bool itemsLoaded;
    /// <summary>
    /// Picks the source for GetPriceString, GetName and GetDescription: SmartIAP when false,
    /// plusStoreData when true.
    /// </summary>
    private bool simcardIsPlusGsm;
    private OwnedShopItemsList ownedItems;
    public const string ISOTONIC_ID = "isotonic";
    public const string TEAMS_UNLOCK_ID = "teams_unlock";
    public const string SUPER_PACK_ID = "superpack1";
    public const string BALLS_PACK_ID = "ballspack1";
    /// <summary>
    /// The single surviving store object, which every static accessor reads through.
    /// </summary>
    private static StoreAssets instance = null;
    /// <summary>
    /// Created only when the SMS store is chosen and null otherwise, so SendSMS and the SMS
    /// branches depend on that choice.
    /// </summary>
    public static PlusStoreXMLLoader plusStoreData;

    void Awake()
    {
        // A copy arriving with a later scene load destroys itself and returns before touching any
        // data, so the first instance's owned list stays in use.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
        // Starts with an empty list so a first run without Store.bin still has a list; Load
        // replaces it when the file exists.
        ownedItems = new OwnedShopItemsList();
        Load();
        
        if (ShouldUsePlusSmsStore())
        {
            simcardIsPlusGsm = true;
            plusStoreData = new PlusStoreXMLLoader ();
            plusStoreData.LoadDataFromXML ();
            itemsLoaded = true;
        }
    }

    public static string[] GetAllItems()
    {
        return new string[] { SUPER_PACK_ID, ISOTONIC_ID, TEAMS_UNLOCK_ID, BALLS_PACK_ID };
    }
    public static string[] GetNonConsumableItems()
    {
        return new string[] { TEAMS_UNLOCK_ID, SUPER_PACK_ID, BALLS_PACK_ID };
    }
    public static string[] GetConsumableItems()
    {
        return new string[] { ISOTONIC_ID };
    }
    /// <summary>
    /// Checks membership in GetConsumableItems: "isotonic" is at index 0 and returns true, while
    /// "superpack1" gives -1 and returns false.
    /// </summary>
    public static bool IsItemConsumable(string item)
    {
        int i = Array.IndexOf(GetConsumableItems(), item);
        if (i > -1)
            return true;
        return false;
    }
    /// <summary>
    /// On the SmartIAP path the price is rounded to two decimals and joined with the currency, so
    /// 0.994 becomes "0.99 " plus the currency; double.ToString also drops trailing zeros, so 1.50
    /// shows as "1.5".
    /// </summary>
    public static string GetPriceString(string item_id)
    {
        if (!instance.simcardIsPlusGsm)
        {
            return instance.GetPrice(item_id).ToString() + " " + instance.GetCurrency(item_id);
        }
        else
        {
            return plusStoreData.GetPriceString(item_id);
        }
    }

    private double GetPrice(string item_id)
    {
        double price = SmartIAP.Instance().GetItemPrice(item_id);
        return Math.Round(price, 2);
    }

    public static int QuantityOf(string itemId)
    {
        return instance.ownedItems.QuantityOf(itemId);
    }

    /// <summary>
    /// Falls back to "$" when SmartIAP has no info for the id.
    /// </summary>
    private string GetCurrency(string item_id)
    {
        SmartIAPItem item = SmartIAP.Instance().GetItemInfo(item_id);
        if (item == null)
            return "$";
        return item.currency;
    }

    public static string GetName(string item_id)
    {
        if (!instance.simcardIsPlusGsm)
        {
            SmartIAPItem item = SmartIAP.Instance().GetItemInfo(item_id);
            if (item == null)
                return string.Empty;
            // Strips a fixed suffix from the store title so only the item's own name is shown.
            return item.title.Replace(" (Volleyball Championship 2014)", string.Empty);
        }
        else
        {
            return plusStoreData.GetName(item_id);
        }
    }
    public static string GetDescription(string item_id)
    {
        if (!instance.simcardIsPlusGsm)
        {
            SmartIAPItem item = SmartIAP.Instance().GetItemInfo(item_id);
            if (item == null)
                return string.Empty;
            return item.description;
        }
        else
        {
            return plusStoreData.GetDescription(item_id);
        }
    }

    /// <summary>
    /// Adds without the Contains check that SetItemOwned makes, so each repeat purchase calls Add
    /// again, then saves.
    /// </summary>
    public static void OnMarketPurchase(string item)
    {
        instance.ownedItems.Add(item);
        instance.Save();
    }

    /// <summary>
    /// With owned false the item is removed; with true it is added only if absent. The list is
    /// saved in both cases.
    /// </summary>
    public static void SetItemOwned(string item, bool owned = true)
    {
        if (!owned)
        {
            instance.ownedItems.Remove(item);
        }
        else
        {
            if (!instance.ownedItems.Contains(item))
            {
                instance.ownedItems.Add(item);
            }
        }

        instance.Save();
    }
    
    public static bool IsItemOwned(string item)
    {
        return instance.ownedItems.Contains(item);
    }

    public static bool PurchasedAnything()
    {
        // Returns false instead of throwing when the store or its list does not exist yet.
        if (instance == null || instance.ownedItems == null || instance.ownedItems.ownedItems == null)
            return false;
        return instance.ownedItems.ownedItems.Count > 0;
    }

    /// <summary>
    /// FileMode.Create overwrites the whole file, so each save writes the complete current list.
    /// </summary>
    private void Save()
    {
        if (ownedItems == null)
            return;
        SharpSerializer mySerializer = new SharpSerializer(true);
        FileStream stream = System.IO.File.Open(Application.persistentDataPath + "/Store.bin", FileMode.Create);
        mySerializer.Serialize(ownedItems, stream);
        stream.Close();
    }

    /// <summary>
    /// Leaves the empty list from Awake in place when no file exists; otherwise the deserialized
    /// list is passed to the OwnedShopItemsList constructor that takes a list.
    /// </summary>
    private void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/Store.bin"))
        {
            SharpSerializer mySerializer = new SharpSerializer(true);
            FileStream stream = System.IO.File.Open(Application.persistentDataPath + "/Store.bin", FileMode.Open);
            OwnedShopItemsList deserialized_mesh = (OwnedShopItemsList)mySerializer.Deserialize(stream);
            if (deserialized_mesh == null)
                return;
            stream.Close();
            
            ownedItems = new OwnedShopItemsList(deserialized_mesh);
        }
    }

    /// <summary>
    /// Setting true marks the isotonic as ready and takes ISOTONIC_ID off the owned list; setting
    /// false only clears the flag. Both cases are saved.
    /// </summary>
    public static void SetIsotonicReadyToUseInQuickMatch(bool value)
    {
        instance.ownedItems.isotonicReadyToUseInQuickMatch = value;
        if (value == true)
            instance.ownedItems.Remove(ISOTONIC_ID);
        instance.Save();
    }
    public static void SetIsotonicReadyToUseInTournament(bool value)
    {
        instance.ownedItems.isotonicReadyToUseInTournament = value;
        if (value == true)
            instance.ownedItems.Remove(ISOTONIC_ID);
        instance.Save();
    }
    public static bool IsotonicReadyToUseInQuickMatch()
    {
        return instance.ownedItems.isotonicReadyToUseInQuickMatch;
    }
    public static bool IsotonicReadyToUseInTournament()
    {
        return instance.ownedItems.isotonicReadyToUseInTournament;
    }

    /// <summary>
    /// Returns true at once when BUILD_FOR_PLUS is set. Otherwise it reads the network operator
    /// name through an Android TelephonyManager object and returns false for a null or empty name.
    /// The final result requires both a case-insensitive "plus" match and BUILD_FOR_PLUS.
    /// </summary>
    public static bool ShouldUsePlusSmsStore()
    {
        if (PELLATRAManager.BUILD_FOR_PLUS)
        {
            return true;
        }

        bool shouldUse = false;
        AndroidJavaObject tm = new AndroidJavaObject("android.telephony.TelephonyManager");
        string op = tm.Call<string>("getNetworkOperatorName");
        if (op == null || op == string.Empty)
        {
            return false;
        }
        if (op.ToLower().Contains("plus"))
        {
            shouldUse = true;
        }
        return (shouldUse && PELLATRAManager.BUILD_FOR_PLUS);
    }

    /// <summary>
    /// Gets the SMS number for the item from plusStoreData and asks the current Unity activity's
    /// Java sendSMS method to send the fixed message text to it.
    /// </summary>
    public static void SendSMS(string itemId)
    {
        string num = plusStoreData.GetSmsNum(itemId);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("sendSMS", num, "VC2014");
    }
}

/// <summary>
/// Routes shop-scene input to visual feedback, scene changes and ShopSceneManager calls.
/// </summary>
public class ShopSceneButtons : TouchLogic
{
    public SpriteRenderer BackBtn;
    public SpriteRenderer RestoreBtn;
    public SpriteRenderer BuyBtn;
    public SpriteRenderer PrevBtn;
    public SpriteRenderer NextBtn;

    /// <summary>
    /// Scratch colour; each method copies a material colour into it, changes only the alpha and
    /// writes it back.
    /// </summary>
    private Color CurrColor;

    public override void touchBegan(string btnName)
    {
        // Input is ignored while ShopSceneManager shows a popup, so neither dimming nor actions
        // happen.
        if (ShopSceneManager.DrawsPopup)
            return;
        
        // All buttons are reset to full alpha first, so at most one button is dimmed at a time.
        RefreshGraphics();

        switch (btnName)
        {
            case "BackBtn":
                BackBtnFocused();
                break;

		case "RestoreBtn":
                RestoreBtnFocused();
                break;

            case "BuyBtn":
                BuyBtnFocused();
                break;

            case "PrevBtn":
                PrevBtnFocused();
                break;

            case "NextBtn":
                NextBtnFocused();
                break;
        }
    }

    /// <summary>
    /// Actions fire on release, after the alpha reset has undone the dimming from touchBegan.
    /// </summary>
    public override void touchEnded(string btnName)
    {
        if (ShopSceneManager.DrawsPopup)
            return;

        RefreshGraphics();

        switch (btnName)
        {
            case "BackBtn":
                BackBtnPressed();
                break;

		case "RestoreBtn":
                RestoreBtnPressed();
                break;

            case "BuyBtn":
                BuyBtnPressed();
                break;

            case "PrevBtn":
                PrevBtnPressed();
                break;

            case "NextBtn":
                NextBtnPressed();
                break;
        }
    }

    /// <summary>
    /// An alpha of 0.3 dims the button as press feedback.
    /// </summary>
    private void BackBtnFocused()
    {
        CurrColor = BackBtn.material.color;
        CurrColor.a = 0.3f;
        BackBtn.material.color = CurrColor;
    }

    private void RestoreBtnFocused()
    {
        CurrColor = RestoreBtn.material.color;
        CurrColor.a = 0.3f;
        RestoreBtn.material.color = CurrColor;
    }

    private void BuyBtnFocused()
    {
        CurrColor = BuyBtn.material.color;
        CurrColor.a = 0.3f;
        BuyBtn.material.color = CurrColor;
    }

    private void PrevBtnFocused()
    {
        CurrColor = PrevBtn.material.color;
        CurrColor.a = 0.3f;
        PrevBtn.material.color = CurrColor;
    }

    private void NextBtnFocused()
    {
        CurrColor = NextBtn.material.color;
        CurrColor.a = 0.3f;
        NextBtn.material.color = CurrColor;
    }

    private void RefreshGraphics()
    {
        CurrColor = BackBtn.material.color;
        CurrColor.a = 1.0f;
        BackBtn.material.color = CurrColor;

        CurrColor = NextBtn.material.color;
        CurrColor.a = 1.0f;
        NextBtn.material.color = CurrColor;

        CurrColor = PrevBtn.material.color;
        CurrColor.a = 1.0f;
        PrevBtn.material.color = CurrColor;

        CurrColor = BuyBtn.material.color;
        CurrColor.a = 1.0f;
        BuyBtn.material.color = CurrColor;

        CurrColor = RestoreBtn.material.color;
        CurrColor.a = 1.0f;
        RestoreBtn.material.color = CurrColor;
    }

    /// <summary>
    /// Space and Escape act like the Back button.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape))
        {
            BackBtnPressed();
        }
    }

    private void RestoreBtnPressed()
    {
        SmartIAP.Instance().RestoreCompletedTransactions();
    }

    private void BuyBtnPressed()
    {
        // The manager is looked up by the object name "Manager" on each press, so the shop scene
        // needs an object with that name.
        ShopSceneManager manager = GameObject.Find("Manager").GetComponent<ShopSceneManager>();
        manager.PurchaseSelectedItem();
    }

    private void BackBtnPressed()
    {
        // Returns to the scene stored in GameControl.sceneBeforeShop.
        SceneManager.LoadScene(GameControl.sceneBeforeShop);
    }

    private void PrevBtnPressed()
    {
        ShopSceneManager manager = GameObject.Find("Manager").GetComponent<ShopSceneManager>();
        manager.GoToPrevItem();
    }

    private void NextBtnPressed()
    {
        ShopSceneManager manager = GameObject.Find("Manager").GetComponent<ShopSceneManager>();
        manager.GoToNextItem();
    }

    /// <summary>
    /// A left swipe moves to the next item and a right swipe to the previous one, matching the Next
    /// and Prev buttons.
    /// </summary>
    public override void SwipeLeft()
    {
        NextBtnPressed();
    }

    public override void SwipeRight()
    {
        PrevBtnPressed();
    }
}
