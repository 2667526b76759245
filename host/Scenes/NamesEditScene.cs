// The player-names editor as the editor would hold it: a canvas with the team's flag and name,
// twelve name fields (selecting one calls InputClick, as the scene's event triggers do), the team
// arrows, Back, Restore defaults and its confirm popup.
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static class NamesEditScene
	{
		[Scene("NamesEditScene")]
		public static void Build()
		{
			Camera2D();
			Persistent.Ensure();

			RectTransform canvas = UIObj("Canvas");
			canvas.gameObject.AddComponent<Canvas>();
			NamesEditSceneManager manager = Obj("Manager").AddComponent<NamesEditSceneManager>();
			manager.titleText = UIText("Title", canvas);
			manager.editPlayerText = UIText("EditPlayerText", canvas);
			manager.flag = UIImage("Flag", canvas);
			manager.countryText = UIText("Country", canvas);
			UIButton("PrevTeamBtn", canvas, manager.SelectPrevTeamBtnPressed);
			UIButton("NextTeamBtn", canvas, manager.SelectNextTeamBtnPressed);
			manager.inputFields = new InputField[12];
			for (int i = 0; i < 12; i++)
				manager.inputFields[i] = UIInput("Player" + (i + 1), canvas, manager.InputClick);
			UIButton("BackBtn", canvas, manager.BackBtnPressed);
			manager.defaultText = UIText("Text", UIButton("DefaultBtn", canvas, manager.DefaultBtnPressed).transform);

			RectTransform popup = UIObj("Popup", canvas);
			manager.popup = popup.gameObject;
			manager.popupText = UIText("PopupText", popup);
			manager.noText = UIText("Text", UIButton("NoBtn", popup, manager.PopupNoBtnPressed).transform);
			manager.yesText = UIText("Text", UIButton("YesBtn", popup, manager.PopupYesBtnPressed).transform);
			popup.gameObject.SetActive(false);

			RectTransform wp8 = UIObj("InputWP8Panel", canvas);
			manager.InputWP8Panel = wp8.gameObject;
			manager.InputFieldWP8 = UIInput("InputFieldWP8", wp8);
			wp8.gameObject.SetActive(false);
		}
	}
}
