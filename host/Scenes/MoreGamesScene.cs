// The more-games page as the editor would hold it: a canvas with a title, a scrolling content of
// four game entries (each a button over its picture and description, opening its store page) and
// Back.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static class MoreGamesScene
	{
		[Scene("MoreGamesScene")]
		public static void Build()
		{
			Camera2D();
			Persistent.Ensure();

			RectTransform canvas = UIObj("Canvas");
			canvas.gameObject.AddComponent<Canvas>();
			canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
			MoreGamesSceneManager manager = Obj("Manager").AddComponent<MoreGamesSceneManager>();
			manager.titleText = UIText("Title", canvas);
			UIButton("BackBtn", canvas, manager.BackBtnPressed);
			manager.content = UIObj("Content", canvas);
			manager.content.sizeDelta = new Vector2(Screen.width, 4 * 180);

			Text text;
			manager.defense39 = Game("Defense39", manager.content, manager.PressedDefense39, out text);
			manager.defenseText = text;
			manager.anotherDream = Game("AnotherDream", manager.content, manager.PressedAnotherDream, out text);
			manager.adText = text;
			manager.bomber = Game("Bomber", manager.content, manager.PressedBomber, out text);
			manager.bomberText = text;
			manager.tappingDots = Game("TappingDots", manager.content, manager.PressedTappingDots, out text);
			manager.tappingText = text;
			manager.exampleImage = UIImage("ExampleImage", manager.content).gameObject;
			manager.exampleImage.SetActive(false);
		}

		static GameObject Game(string name, Transform content, UnityEngine.Events.UnityAction open, out Text description)
		{
			Button b = UIButton(name, content, open);
			UIImage("Image", b.transform, "MoreGames/" + name).rectTransform.sizeDelta = new Vector2(400, 130);
			description = UIText("Description", b.transform);
			return b.gameObject;
		}
	}
}
