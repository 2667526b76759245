// The difficulty scene as the editor would hold it: camera with the touch script, the easy, normal
// and hard buttons, and the back button.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class DifficultyScene
	{
		[Scene("DifficultyScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			Sprite("TopBar", "DifficultyScene/topBar", 0, 360).transform.localScale = new Vector3(480, 80, 1);
			GameObject back = Button2D("BackBtn", "DifficultyScene/back", -190, 360, 70, 70);
			string[] buttons = { "EasyBtn", "NormalBtn", "HardBtn" };
			for (int i = 0; i < buttons.Length; i++)
				Button2D(buttons[i], "DifficultyScene/" + buttons[i], 0, 160 - 200 * i, 400, 160, null, "ButtonWithShadow");

			cam.gameObject.AddComponent<DifficultySceneButtons>().backBtn = back.GetComponent<SpriteRenderer>();
		}
	}
}
