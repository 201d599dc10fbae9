/// <summary>
/// Holds tag name strings for the player and the UI camera.
/// </summary>
public class TagNames
{
	public static string Player = "Player";
	public static string UICamera = "UICamera";
}
