// The victory scene as the editor would hold it: camera with the touch script, the exit button,
// the cup and the champion's flag.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class PlayerFinalVictoryScene
	{
		[Scene("PlayerFinalVictoryScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			GameObject button = Button2D("Button", null, 180, 362, 110, 60);
			cam.gameObject.AddComponent<PlayerFinalVictoryButtons>().ExitBtn = button.GetComponent<SpriteRenderer>();
			Sprite("Cup", "PlayerFinalVictoryScene/cup", 110, 40);

			PlayerFinalVictoryManager manager = Obj("Manager").AddComponent<PlayerFinalVictoryManager>();
			manager.objectsToPosition = new[] { button.transform };
			manager.objectsToScale = new Transform[0];
			manager.flag = Sprite("Flag", null, -120, 40);
		}
	}
}
