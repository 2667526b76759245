// The team choice scene as the editor would hold it: camera with the touch script, the centre
// flag and team name, the skills panel with its four rows of five level icons, the select, arrow
// and back buttons, and the manager.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// Builds the team choice screen from sprites. The only canvas-free text is the GUIText team
	/// name, and the camera's touch script receives the sprite buttons' renderers.
	/// </summary>
	public static class SelectTeamScene
	{
		[Scene("SelectTeamScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			// The scale, not the sprite, gives the bar its 480 by 76 size. The bar is also handed
			// to the manager through objectsToScale below.
			GameObject topBar = Sprite("TopBar", "SelectTeamScene/topBar", 0, 362);
			topBar.transform.localScale = new Vector3(480, 76, 1);
			GameObject back = Button2D("BackBtn", "SelectTeamScene/back", -205, 362, 60, 60);
			// The flag starts on the "Flags/Polska" picture and reaches the manager as flagCenter.
			GameObject flag = Sprite("FlagCenter", "Flags/Polska", 0, 200);
			GameObject prev = Button2D("PrevBtn", "SelectTeamScene/arrow_left", -190, 200, 80, 120);
			GameObject next = Button2D("NextBtn", "SelectTeamScene/arrow_right", 190, 200, 80, 120);
			// The label's text is not set here. Show lists it only once its GUIText holds some
			// text, because Describe skips empty ones.
			GameObject name = Obj("TeamName", null, 0, 80);
			GUIText nameText = name.AddComponent<GUIText>();
			nameText.fontSize = 40;

			GameObject skills = Sprite("SkillsPanel", null, 0, -100);
			SkillsPanel panel = skills.AddComponent<SkillsPanel>();
			// Icons are placed relative to the panel at x = 20 + 35 * i and y = 60 - 40 * r. For
			// example, "Level3_5" (r 2, i 4) sits at 160, -20, and the top row is at y 60.
			GameObject[][] rows = new GameObject[4][];
			for (int r = 0; r < 4; r++)
			{
				rows[r] = new GameObject[5];
				for (int i = 0; i < 5; i++)
					rows[r][i] = Sprite("Level" + (r + 1) + "_" + (i + 1), "SelectTeamScene/level", 20 + 35 * i, 60 - 40 * r, skills.transform);
			}
			// row1 is the top row (y 60) and row4 the bottom one (y -60).
			panel.row1 = rows[0]; panel.row2 = rows[1]; panel.row3 = rows[2]; panel.row4 = rows[3];
			GameObject select = Button2D("SelectBtn", null, 0, -300, 280, 90);

			SelectTeamSceneButtons buttons = cam.gameObject.AddComponent<SelectTeamSceneButtons>();
			buttons.selectBtn = select.GetComponent<SpriteRenderer>();
			buttons.prevBtn = prev.GetComponent<SpriteRenderer>();
			buttons.nextBtn = next.GetComponent<SpriteRenderer>();
			buttons.backBtn = back.GetComponent<SpriteRenderer>();

			// The manager reaches every object it moves, scales or fills through the fields set
			// below.
			SelectTeamSceneManager manager = Obj("Manager").AddComponent<SelectTeamSceneManager>();
			manager.skillsPanel = skills;
			manager.labelsToScale = new[] { name };
			manager.objectsToScale = new[] { topBar.transform, select.transform };
			manager.objectsToPosition = new[] { back.transform, prev.transform, next.transform };
			manager.flagCenter = flag;
			manager.teamNameLabel = name;
		}
	}
}
