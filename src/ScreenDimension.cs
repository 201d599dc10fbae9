using UnityEngine;

/// <summary>
/// The screen's edges in world units and the UI's scale, read from the main camera. The UI is laid
/// out for a 768 x 1024 portrait screen.
/// </summary>
public class ScreenDimension
{
	private const float uiAspect = 0.75f;

	public static float screenTop
	{
		get { return Camera.main.transform.position.y + Camera.main.orthographicSize; }
	}

	public static float screenBottom
	{
		get { return Camera.main.transform.position.y - Camera.main.orthographicSize; }
	}

	public static float screenLeft
	{
		get { return Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect; }
	}

	public static float screenSize
	{
		get { return Camera.main.aspect / uiAspect; }
	}
}
