// The match length scene as the editor would hold it: camera with the touch script and the
// length picker (which draws its three bands in OnGUI), the top bar and the back button.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class MatchLengthScene
	{
		[Scene("MatchLengthScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			GameObject topBar = Sprite("TopBar", "MatchLengthScene/topBar", 0, 362);
			topBar.transform.localScale = new Vector3(480, 76, 1);
			GameObject back = Button2D("BackBtn", "MatchLengthScene/back", -205, 362, 60, 60);

			cam.gameObject.AddComponent<MatchLengthSceneButtons>().backBtn = back.GetComponent<SpriteRenderer>();
			MatchLengthSceneManager manager = Obj("Manager").AddComponent<MatchLengthSceneManager>();
			manager.objectsToScale = new[] { topBar.transform };
			manager.objectsToPosition = new[] { back.transform };
		}
	}
}
