// The tutorial as text (the boards' art is a blank placeholder): the current step, and the board
// the director shows while the court is paused for it, with "try again" when the same board came
// back (a failed attempt).
using UnityEngine;

namespace Host
{
	public class TutorialBoard : MonoBehaviour
	{
		public TutorialDirector director;
		bool again;

		void Update()
		{
			bool shown = !PlayerTeam.GetInstance().gameObject.activeSelf;
			again = shown && (again || director.isWrong);
			Texture board = director.quad.GetComponent<Renderer>().material.mainTexture;
			string name = board == null ? "" : board.name;
			TutorialState step = director.GetCurrentTutorial();
			GetComponent<TextMesh>().text = (step == null ? "" : step.GetType().Name)
				+ (shown ? ": board " + name.Substring(name.LastIndexOf('/') + 1) + (again ? " (try again)" : "") : "");
		}
	}
}
