/*
 * Switches the player's Animator between the Fly, Fall, Crash and Pause states.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    private Animator animator;

    /// <summary>
    /// Must run before the other methods, since they use the Animator cached here; starts in Fly.
    /// </summary>
    public void init()
    {
        animator = GetComponent<Animator>();
        animator.Play(PlayerAnimationIds.Fly);
    }

    /// <summary>
    /// Unpausing always resumes Fly, whatever state played before the pause.
    /// </summary>
    public void pause(bool isPause)
    {
        if(isPause)
        {
            animator.Play(PlayerAnimationIds.Pause);
        }
        else
        {
            animator.Play(PlayerAnimationIds.Fly);
        }
    }

    public void fly()
    {
        animator.Play(PlayerAnimationIds.Fly);
    }

    public void fall()
    {
        animator.Play(PlayerAnimationIds.Fall);
    }

    public void crash()
    {
        animator.Play(PlayerAnimationIds.Crash);
    }
}
