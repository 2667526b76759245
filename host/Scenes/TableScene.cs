// The tournament table scene as the editor would hold it: camera with the touch script, the top
// bar (title, back and play buttons, and the matches table's header), the middle bar with the
// three stat tabs (each over its selected picture) and the points table's header, and the manager
// with the group drop-down. The tables themselves are drawn in OnGUI.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class TableScene
	{
		[Scene("TableScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			GameObject topBar = Sprite("TopBar", "TableScene/topBar", 0, 330);
			topBar.transform.localScale = new Vector3(480, 140, 1);
			GameObject bottomBar = Sprite("BottomBar", "TableScene/bottomBar", 0, -59);
			bottomBar.transform.localScale = new Vector3(480, 88, 1);
			GameObject back = Button2D("BackBtn", "TableScene/back", -205, 362, 60, 60);
			GameObject play = Button2D("PlayBtn", null, 180, 362, 110, 60);

			string[] tabs = { "MatchesBtn", "SetsBtn", "SmallPointsBtn" };
			SpriteRenderer[] tabRenderers = new SpriteRenderer[tabs.Length];
			for (int i = 0; i < tabs.Length; i++)
			{
				Sprite(tabs[i] + "Pressed", null, -160 + 160 * i, -38, null, 1);
				tabRenderers[i] = Button2D(tabs[i], null, -160 + 160 * i, -38, 150, 40).GetComponent<SpriteRenderer>();
			}

			TableSceneButtons buttons = cam.gameObject.AddComponent<TableSceneButtons>();
			buttons.BackBtn = back.GetComponent<SpriteRenderer>();
			buttons.MatchesBtn = tabRenderers[0];
			buttons.SetsBtn = tabRenderers[1];
			buttons.SmallPointsBtn = tabRenderers[2];
			buttons.PlayBtn = play.GetComponent<SpriteRenderer>();

			GameObject managerObj = Obj("Manager");
			GroupDropDown dropDown = managerObj.AddComponent<GroupDropDown>();
			dropDown.buttonTexture = Resources.Load<Texture2D>("TableScene/dropdown");
			dropDown.highlightedTexture = Resources.Load<Texture2D>("TableScene/dropdownPressed");
			TableSceneManager manager = managerObj.AddComponent<TableSceneManager>();
			manager.objectsToPosition = new[] { back.transform, play.transform };
			manager.topBar = topBar.transform;
			manager.bottomBar = bottomBar.transform;
			manager.groupNameDropDown = dropDown;
		}
	}
}
