/*
 * Drives the title screen: it plays the start animation, hides the shop button once ads are
 * removed, starts social sign-in and asks before quitting on Escape. Both init and OnEnable raise
 * onEnabled, and the end of the title animation is passed on through onAnimationEnd. The quit
 * prompt unhooks the back handler while it is open and hooks it again when it is answered.
 */
using UnityEngine;

public class TitleMenu : UIMenu
{
	public event System.Action onAnimationEnd;
	public event System.Action onEnabled;
	
	public GUIButton playButton;
	public GUIButton shopButton;
	public GUIButton moreAppsButton;
	public GUIButton beanTVButton;
	public Transform copyright;
	public Transform buttonsHandler;
	
	Animator animator;
	
	void Start()
	{
		// On tablets the menu is rescaled through UIMenu.resize with ratio 1.1, replacing the
		// screen-size scale set in Awake.
		if(NaturalOrientation.isTablet())
		{
			resize(1.1f);
		}
	}
	
	//=========================
	// PUBLIC METHODS
	//=========================
	public void init()
	{
		// Hooks the base class Escape event; onBack removes this handler while its prompt is open,
		// so repeated presses do not stack prompts.
		onBackButtonPressed += onBack;
		
		moreAppsButton.onClick += onMoreAppsButtonClick;
		
		animator = GetComponent<Animator>();
		animator.SetTrigger("OnStart");
		
		showRemoveAdButton();

		SocialManager.init();
		SocialManager.authenticate();
		
		if (onEnabled != null)
		{
			onEnabled();
		}
	}
	
	void OnEnable()
	{	
		// The animator is only fetched in init, so an enable before init skips the animation but
		// still refreshes button state and shop visibility.
		if(animator != null)
		{
			animator.Play("TitleIdle_Anim");
			animator.SetTrigger("OnStart");
		}
		setEnabled(true);
		
		showRemoveAdButton();
		
		if (onEnabled != null)
		{
			onEnabled();
		}
	}

	void showRemoveAdButton()
	{
		// Acts only once GameSaveManager is initialised; it hides the shop button and moves the
		// more-apps button to x = 0 to fill the gap.
		if(GameSaveManager.isInit && GameSaveManager.gameSave.hasRemovedAds)
		{
			shopButton.gameObject.SetActive(false);
			RectTransform moreAppsButtonRectTransform = moreAppsButton.GetComponent<RectTransform>();
			moreAppsButtonRectTransform.localPosition = new Vector3(0, moreAppsButtonRectTransform.localPosition.y, moreAppsButtonRectTransform.localPosition.z);
		}
	}
	
	public override void setEnabled(bool isEnabled)
	{
		base.setEnabled(isEnabled);
		playButton.setEnabled(isEnabled);
		shopButton.setEnabled(isEnabled);
		moreAppsButton.setEnabled(isEnabled);
		beanTVButton.setEnabled(isEnabled);
	}
	
	//=========================
	// ANIMATION EVENTS
	//=========================
	private void onAnimationEnded()
	{
		if(onAnimationEnd != null)
		{
			onAnimationEnd();
		}
	}
	
	//=========================
	// PRIVATE METHODS
	//=========================
	private YesNoMessageOverlay yesNoMessageOverlay;
	private void onBack()
	{
		// Disabling first also stops UIMenu.Update from raising the back event behind the prompt.
		setEnabled(false);
		
		onBackButtonPressed -= onBack;
		yesNoMessageOverlay = UIManager.instantiateYesNoMessageOverlay();
		yesNoMessageOverlay.init("ARE YOU SURE YOU WANT TO QUIT THE APP?");
		yesNoMessageOverlay.yesButton.onClick += onQuitAppYesButtonClick;
		yesNoMessageOverlay.noButton.onClick += onQuitAppNoButtonClick;
	}
	
	private void onMoreAppsButtonClick()
	{
		Application.OpenURL("http://moreapps.example");
	}
	
	private void onQuitAppYesButtonClick()
	{
		Application.Quit();
		onBackButtonPressed += onBack;
	}
	
	private void onQuitAppNoButtonClick()
	{
		// Removes both handlers before destroying the overlay, then restores input and the back
		// handler.
		yesNoMessageOverlay.yesButton.onClick -= onQuitAppYesButtonClick;
		yesNoMessageOverlay.noButton.onClick -= onQuitAppNoButtonClick;
		Destroy(yesNoMessageOverlay.gameObject);
		setEnabled(true);
		onBackButtonPressed += onBack;
	}
}
