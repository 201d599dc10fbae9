/*
 * Creates UI screens and dialogs by loading prefabs from Resources/Prefabs/UI and instantiating
 * them. Most factories return the requested component; the rate-us ones call its init instead. It
 * also finds the UI camera by tag once and caches it. That camera casts a ray from the mouse
 * against the UI layer to tell whether the pointer is over the interface. Every call produces a
 * new instance.
 */
using UnityEngine;

public class UIManager: MonoBehaviour
{
	public static bool isOnGUI = false;

	private static Camera _guiCamera;
	
	/*
	 * Public interface
	 */

	public static AlmostThereOverlay instantiateAlmostThereOverlay()
	{
		// The path is relative to a Resources folder, without extension; Resources.Load returns
		// null if it matches no prefab, and Instantiate then throws.
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/AlmostThereOverlay");
		// GetComponent returns null if the prefab root lacks the requested component.
		return (GameObject.Instantiate(go) as GameObject).GetComponent<AlmostThereOverlay>();
	}
	
	public static TitleMenu instantiateTitleMenu()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/TitleMenu");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<TitleMenu>();
	}
	
	public static ReadyOverlay instantiateReadyOverlay()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/ReadyOverlay");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<ReadyOverlay>();
	}
	
	public static LoadingOverlay instantiateLoadingOverlay()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/LoadingOverlay");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<LoadingOverlay>();
	}

	public static GameHUD instantiateGameHUD()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/GameHUD");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<GameHUD>();
	}
	
	public static PostGameMenu instantiatePostGameMenu()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/PostGameMenu");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<PostGameMenu>();
	}

	public static ShopMenu instantiateShopMenu()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/ShopMenu");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<ShopMenu>();
	}

	public static BeanTVMenu instantiateBeanTVMenu()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/BeanTVMenu");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<BeanTVMenu>();
	}
	
	public static OKMessageOverlay instantiateOkMessageOverlay()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/OKMessageOverlay");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<OKMessageOverlay>();
	}
	
	public static YesNoMessageOverlay instantiateYesNoMessageOverlay()
	{
		GameObject go = Resources.Load<GameObject> ("Prefabs/UI/YesNoMessageOverlay");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<YesNoMessageOverlay>();
	}
	
	public static AdMenu instantiateAdMenu()
	{
		GameObject go = Resources.Load<GameObject>("Prefabs/UI/AdMenu");
		return (GameObject.Instantiate(go) as GameObject).GetComponent<AdMenu>();
	}

	/// <summary>
	/// Returns nothing, because the dialog is initialized here rather than by the caller.
	/// </summary>
	public static void instantiateRateUs()
	{
		// RateUs1, RateUs2 and RateUs3 carry RateUsDialog, RateUsPositive and RateUsContactUs
		// components respectively.
		GameObject go = Resources.Load<GameObject>("Prefabs/UI/RateUs1");
		RateUsDialog rateUsDialog = (GameObject.Instantiate(go) as GameObject).GetComponent<RateUsDialog>();
		rateUsDialog.init();
	}

	public static void instantiateRateUsFinal()
	{
		GameObject go = Resources.Load<GameObject>("Prefabs/UI/RateUs2");
		RateUsPositive rateUsPositive = (GameObject.Instantiate(go) as GameObject).GetComponent<RateUsPositive>();
		rateUsPositive.init();
	}

	public static void instantiateRateUsContactUs()
	{
		GameObject go = Resources.Load<GameObject>("Prefabs/UI/RateUs3");
		RateUsContactUs rateUsContactUs = (GameObject.Instantiate(go) as GameObject).GetComponent<RateUsContactUs>();
		rateUsContactUs.init();
	}

	public static Camera guiCamera {
		get	{
			// Looked up by TagNames.UICamera on first use; a destroyed camera compares equal to
			// null under Unity's equality, so the lookup runs again.
			if (_guiCamera == null) {
				_guiCamera = GameObject.FindGameObjectWithTag(TagNames.UICamera).GetComponent<Camera>();
			}
			return _guiCamera;
		}
	}

	public static bool isMouseOnGUI()
	{
		// Uses 3D Physics.Raycast, so UI elements need 3D colliders on a layer in
		// Util.uiLayerMask; only the boolean result is returned.
		RaycastHit hit = new RaycastHit();
		Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
		

		// Draws the ray in the Scene view for 10 seconds as a debugging aid; it does not affect
		// the result.
		Debug.DrawRay(ray.origin, ray.direction, Color.green, 10f);
		return Physics.Raycast(ray, out hit, Mathf.Infinity, Util.uiLayerMask);
	}
}
