// The main menu scene as the editor would hold it: camera with the menu's scripts, the sprite
// buttons (each with its pressed child), logo, version text and the privacy-policy link.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static class MainMenuScene
	{
		[Scene("MainMenuScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			// Unlike the other scene builders, which call Persistent.Ensure, the main menu calls
			// Persistent.Build.
			Persistent.Build();

			Sprite("Logo", null, 0, 320);
			GameObject cont = Button2D("ContinueBtn", null, 0, 190);
			// The pressed sprite is a child at local (0, 0) with z = 1, so it follows its button
			// wherever the button is placed.
			GameObject contPressed = Sprite("ContinueBtnPressed", null, 0, 0, cont.transform, 1);
			string[] buttons = { "TournamentBtn", "QuickMatchBtn", "LearnBtn", "ShopBtn" };
			for (int i = 0; i < buttons.Length; i++)
			{
				// The large buttons stand 80 units apart below ContinueBtn's 190: y = 110 - 80 * i
				// gives 110, 30, -50 and -130.
				GameObject b = Button2D(buttons[i], null, 0, 110 - 80 * i);
				Sprite(buttons[i] + "Pressed", null, 0, 0, b.transform, 1);
			}
			string[] small = { "FBBtn", "SendBtn", "SoundBtn", "LanguageBtn", "EditBtn" };
			for (int i = 0; i < small.Length; i++)
				Button2D(small[i], null, -180 + 90 * i, -300, 70, 70);
			Obj("version", null, 200, -380).AddComponent<GUIText>();

			MainMenuButtons menu = cam.gameObject.AddComponent<MainMenuButtons>();
			// Only the continue button's pressed child is handed to the menu; the other pressed
			// sprites are made by name alone.
			menu.continueBtnPressed = contPressed;
			RectTransform canvas = UIObj("Canvas");
			canvas.gameObject.AddComponent<Canvas>();
			Button privacy = UIButton("PrivacyPolicyBtn", canvas, menu.PrivacyPolicyPressed);
			menu.privacyPolicyText = UIText("PrivacyPolicyText", privacy.transform);
			UIButton("MoreGamesBtn", canvas, menu.MoreGamesBtnPressed);

			MainMenuManager manager = cam.gameObject.AddComponent<MainMenuManager>();
			// Both lists are given as empty arrays rather than left null.
			manager.objectsToPosition = new Transform[0];
			manager.objectsToScale = new Transform[0];
			cam.gameObject.AddComponent<SavedDataFixer>();
		}
	}
}
