/// <summary>
/// Holds the UI layer name that Util reads to build uiLayerMask.
/// </summary>
public class LayerNames
{
	public static string UI = "UI";
}
