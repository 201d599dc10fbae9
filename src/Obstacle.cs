/*
 * Makes the player fall, not crash, when a player-tagged collider enters this obstacle's trigger.
 */
using UnityEngine;

public class Obstacle: MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag(TagNames.Player)) {
			other.GetComponent<Player>().fall();
		}
	}
}
