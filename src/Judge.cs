/*
 * Shows a scoring sprite when either side scores, then a coroutine restores the idle sprite two
 * seconds later.
 */
using System.Collections;
using UnityEngine;

public class Judge : MonoBehaviour
{

	public GameObject head;

	public Sprite idleSprite;
	public Sprite playerScoredSprite;
	public Sprite opponentScoredSprite;


	IEnumerator IdleAfterDelay()
	{
		// Each score starts its own coroutine, so an earlier one can reset to idle before a later
		// reaction's two seconds end.
		yield return new WaitForSeconds(2);
		GetComponent<SpriteRenderer>().sprite = idleSprite;
	}

	public void PlayerScored()
	{
		GetComponent<SpriteRenderer>().sprite = playerScoredSprite;
		StartCoroutine(IdleAfterDelay());
	}


	public void OpponentScored()
	{
		GetComponent<SpriteRenderer>().sprite = opponentScoredSprite;
		StartCoroutine(IdleAfterDelay());
	}
}
