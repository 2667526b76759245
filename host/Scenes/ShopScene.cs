// The shop scene as the editor would hold it: camera with the shop's touch script, the sprite
// buttons, the item's icon and "bought" stamp, the item texts on a canvas and the restore popup.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// Builds the shop. Sprite buttons live in world space and are read by the camera's touch
	/// script, while the item texts and the restore popup sit on a separate canvas.
	/// </summary>
	public static class ShopScene
	{
		[Scene("ShopScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			GameObject back = Button2D("BackBtn", "Shop/back", -170, 340, 120, 70);
			GameObject restore = Button2D("RestoreBtn", "Shop/restore", 140, 340, 180, 70);
			GameObject icon = Sprite("Icon", null, 0, 170);
			// The stamp shares the icon's position, and the manager keeps it as buyedSprite.
			GameObject bought = Sprite("BuyedSprite", null, 0, 170, null, -1);
			GameObject prev = Button2D("PrevBtn", "Shop/arrow_left", -190, 170, 80, 140);
			GameObject next = Button2D("NextBtn", "Shop/arrow_right", 190, 170, 80, 140);
			GameObject buy = Button2D("BuyBtn", null, 0, -300, 260, 90);

			// Each sprite button is passed to the touch script as its SpriteRenderer, not as its
			// GameObject.
			ShopSceneButtons buttons = cam.gameObject.AddComponent<ShopSceneButtons>();
			buttons.BackBtn = back.GetComponent<SpriteRenderer>();
			buttons.RestoreBtn = restore.GetComponent<SpriteRenderer>();
			buttons.BuyBtn = buy.GetComponent<SpriteRenderer>();
			buttons.PrevBtn = prev.GetComponent<SpriteRenderer>();
			buttons.NextBtn = next.GetComponent<SpriteRenderer>();

			// The canvas holds only the UI texts and the popup; the sprite buttons stay outside
			// it.
			RectTransform canvas = UIObj("Canvas");
			canvas.gameObject.AddComponent<Canvas>();
			ShopSceneManager manager = Obj("Manager").AddComponent<ShopSceneManager>();
			// Only the two arrows are repositioned. objectsToScale is given an empty array, not
			// left null.
			manager.objectsToPosition = new[] { prev.transform, next.transform };
			manager.objectsToScale = new Transform[0];
			manager.buyedSprite = bought;
			// These five objects form the error list; the back button is not among them.
			manager.objectsToHideIfError = new[] { buy, restore, prev, next, icon };
			manager.itemNameText = UIText("ItemName", canvas);
			manager.itemDescText = UIText("ItemDescription", canvas);
			manager.priceNameText = UIText("PriceName", canvas);
			manager.priceValueText = UIText("PriceValue", canvas);
			manager.itemValueText = UIText("ItemCount", canvas);
			manager.internetConnInfoText = UIText("InternetInfo", canvas);

			// The popup is built inactive. GameObject.Find skips inactive objects, so `click
			// RestorePopupOkBtn` reports no such button until the manager shows the popup.
			RectTransform popup = UIObj("RestorePopup", canvas);
			manager.popupObj = popup.gameObject;
			manager.restorePopupText = UIText("RestorePopupText", popup);
			// The OK button's handler is the manager's OkPopupBtnPressed.
			UIButton("RestorePopupOkBtn", popup, manager.OkPopupBtnPressed, "OK");
			popup.gameObject.SetActive(false);
		}
	}
}
