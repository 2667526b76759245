// The final scene as the editor would hold it: camera with the touch script, the play (or exit)
// button and the finalists' two flags.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class FinalScene
	{
		[Scene("FinalScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			Sprite("TopBar", "FinalScene/topBar", 0, 362).transform.localScale = new Vector3(480, 76, 1);
			GameObject play = Button2D("PlayBtn", null, 180, 362, 110, 60);
			cam.gameObject.AddComponent<FinalSceneButtons>().PlayBtn = play.GetComponent<SpriteRenderer>();

			FinalSceneManager manager = Obj("Manager").AddComponent<FinalSceneManager>();
			manager.flags = new[] { Sprite("FlagA", null, -120, 0), Sprite("FlagB", null, 120, 0) };
		}
	}
}
