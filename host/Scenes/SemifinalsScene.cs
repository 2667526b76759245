// The semifinals scene as the editor would hold it: camera with the touch script, the play button
// and the four flags (first semifinal above, second below).
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class SemifinalsScene
	{
		[Scene("SemifinalsScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			GameObject topBar = Sprite("TopBar", "SemifinalsScene/topBar", 0, 362);
			topBar.transform.localScale = new Vector3(480, 76, 1);
			GameObject play = Button2D("PlayBtn", null, 180, 362, 110, 60);
			cam.gameObject.AddComponent<SemifinalsSceneButtons>().PlayBtn = play.GetComponent<SpriteRenderer>();

			SemifinalsSceneManager manager = Obj("Manager").AddComponent<SemifinalsSceneManager>();
			manager.objectsToPosition = new[] { play.transform };
			manager.objectsToScale = new[] { topBar.transform };
			manager.flags = new GameObject[4];
			for (int i = 0; i < 4; i++)
				manager.flags[i] = Sprite("Flag" + (i + 1), null, i % 2 == 0 ? -120 : 120, i < 2 ? 130 : -230);
		}
	}
}
