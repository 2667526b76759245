// The promotion scene as the editor would hold it: camera with the touch script, the next button,
// and two layouts of flags (four groups of four for the second stage, two groups of three for the
// third) that the manager shows one of.
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class PromotionScene
	{
		[Scene("PromotionScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();

			GameObject button = Button2D("Button", null, 170, 362, 110, 60);
			cam.gameObject.AddComponent<PromotionSceneButtons>().NextBnt = button.GetComponent<SpriteRenderer>();

			PromotionSceneManager manager = Obj("Manager").AddComponent<PromotionSceneManager>();
			manager.objectsToPosition = new[] { button.transform };
			manager.objectsToScale = new Transform[0];
			manager.secondStage = Obj("SecondStage");
			manager.thirdStage = Obj("ThirdStage");
			// Groups A-D in a two by two grid, each its own two by two block of flags.
			manager.a_flags = Flags("A", manager.secondStage, 4, -180, 170);
			manager.b_flags = Flags("B", manager.secondStage, 4, 60, 170);
			manager.c_flags = Flags("C", manager.secondStage, 4, -180, -170);
			manager.d_flags = Flags("D", manager.secondStage, 4, 60, -170);
			// Groups E and F in two rows of three.
			manager.e_flags = Flags("E", manager.thirdStage, 3, -150, 120);
			manager.f_flags = Flags("F", manager.thirdStage, 3, -150, -200);
		}

		static SpriteRenderer[] Flags(string group, GameObject parent, int count, float x, float y)
		{
			SpriteRenderer[] flags = new SpriteRenderer[count];
			for (int i = 0; i < count; i++)
			{
				float fx = count == 4 ? x + 120 * (i % 2) : x + 150 * i;
				float fy = count == 4 ? y - 75 * (i / 2) : y;
				flags[i] = Sprite("Flag" + group + (i + 1), null, fx, fy, parent.transform).GetComponent<SpriteRenderer>();
			}
			return flags;
		}
	}
}
