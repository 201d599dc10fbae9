/*
 * Positions and animates the ElveDor object: init stores its start position and Animator and must
 * run first, show resets and slides it in after one second, fall plays the fall state.
 */
using UnityEngine;

public class ElveDor : MonoBehaviour
{
	private Vector3 initialPosition;
	private Animator animator;

	public void init()
	{
		initialPosition = transform.position;
		animator = GetComponent<Animator>();
	}

	public void show()
	{
		animator.Play(ElveDorAnimationIds.Idle);
		float x = -(Camera.main.orthographicSize * Camera.main.aspect) + 684;
		transform.position = initialPosition;
		iTween.MoveBy(gameObject, iTween.Hash("x", x, "easeType", "easeInOutExpo", "loopType", "none", "delay", 1, "time", .5f));
	}

	public void fall()
	{
		animator.Play(ElveDorAnimationIds.Fall);
	}	
}
