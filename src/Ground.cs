/*
 * Ends the run: a collider tagged as the player entering this trigger gets crash called on its
 * Player component.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag(TagNames.Player)) {
			other.GetComponent<Player>().crash();
		}
	}
}
