/// <summary>
/// State names that ElveDor passes to Animator.Play for idle and falling.
/// </summary>
public class ElveDorAnimationIds
{
	public static string Idle = "Idle";
	public static string Fall = "Fall";
}
