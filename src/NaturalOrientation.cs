using UnityEngine;

/// <summary>
/// Tells tablets from phones by the screen's shape: a tablet's portrait screen is close to 3:4, a
/// phone's is narrower.
/// </summary>
public class NaturalOrientation
{
	private const float tabletAspect = 0.7f;

	public static bool isTablet()
	{
		return Camera.main.aspect >= tabletAspect;
	}
}
