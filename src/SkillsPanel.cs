/*
 * Shows a skill level as a row of sprites: SetValue picks the row for the skill type and shows the
 * first level sprites, hiding the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillsPanel : MonoBehaviour {
	public GameObject[] row1;
	public GameObject[] row2;
	public GameObject[] row3;
	public GameObject[] row4;

	// Use this for initialization
	void Start () {
	}

	public void SetValue(SkillsType type, int level) {
		GameObject[] activeRow;
		switch(type) {
		case SkillsType.Attack: activeRow = row2;
			break;
		case SkillsType.Block: activeRow = row3;
			break;
		case SkillsType.Serve: activeRow = row4;
			break;
		// Defence, and any value not listed, uses row1.
		default: activeRow = row1;
			break;
		}

		// Level becomes a zero-based last index: level 3 lights indexes 0 to 2, and level 0 or
		// less lights none.
		level--;

		for(int i = 0; i < activeRow.Length; i++) {
			GameObject activeRowElement = activeRow[i];
			if(i <= level) {
				activeRowElement.GetComponent<SpriteRenderer>().enabled = true;
			} else {
				activeRowElement.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}
}
