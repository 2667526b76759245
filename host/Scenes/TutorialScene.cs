// The tutorial: the match court (GameManager starts no play outside the Match scene), the
// TutorialDirector with its board quad, and the board's two buttons, hit areas at the top of the
// screen above the court (so no aim on the court lands on them): `tap BoardButton` closes a board
// (next), `tap BoardButton2` is its second button (repeat).
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class TutorialScene
	{
		[Scene("Tutorial")]
		public static void Build()
		{
			GameManager gm = MatchScene.BuildCourt();
			Camera cam = Camera.main;

			GameObject tutorial = Obj("TutorialDirector");
			TutorialDirector director = tutorial.AddComponent<TutorialDirector>();
			gm.tutorialDirector = director;
			// In front of the camera, over the court; the director sizes it to the board.
			GameObject quad = Obj("TutorialQuad", cam.transform, 0, 0, 2);
			quad.AddComponent<MeshRenderer>();
			director.quad = quad.transform;

			Button("BoardButton", -0.6f, "next", cam, director);
			Button("BoardButton2", 0.6f, "repeat", cam, director);
			TextMesh("Board", cam.transform, 0, 1.1f, 3).gameObject.AddComponent<TutorialBoard>().director = director;
		}

		static void Button(string name, float x, string label, Camera cam, TutorialDirector director)
		{
			TextMesh text = TextMesh(name, cam.transform, x, 1.45f, 3);
			text.text = label;
			text.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.3f, 0.3f);
			TutorialScreenButton button = text.gameObject.AddComponent<TutorialScreenButton>();
			button.camera = cam;
			button.director = director;
		}
	}
}
