/*
 * Animator state names that PlayerAnimator passes to Animator.Play.
 */
using UnityEngine;

public class PlayerAnimationIds
{
    public static string Fly = "Fly";
    public static string Fall = "Fall";
    public static string Crash = "Crash";
    public static string Pause = "Pause";
};
