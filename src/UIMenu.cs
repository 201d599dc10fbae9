/*
 * Base for menus: it scales the RectTransform on Awake and raises onBackButtonPressed on Escape
 * only while setEnabled has left it enabled.
 */
using UnityEngine;

public class UIMenu : MonoBehaviour
{
	private const int sizex = 768;
	private const int sizey = 1024;
	private const float ratio = 0.75f;
	
	public event System.Action onBackButtonPressed;
	
	protected RectTransform rectTransform;
	
	bool isEnabled = true;
	
	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		rectTransform.localScale = Vector3.one * ScreenDimension.screenSize;
	}
	
	protected void resize(float ratio)
	{
		// The scale is aspect divided by ratio; an aspect of 0.75 with ratio 1.1 gives about 0.68.
		rectTransform.localScale = Vector3.one * (Camera.main.aspect / ratio);
	}
	
	void Update()
	{
		if(isEnabled)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				if(onBackButtonPressed != null)
				{
					onBackButtonPressed();
				}	
			}
		}
	}
	
	//=========================
	// PUBLIC METHODS
	//=========================
	public virtual void setEnabled(bool isEnabled)
	{
		this.isEnabled = isEnabled;
	}
}
