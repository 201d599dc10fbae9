/*
 * Overlay menu with a message text plus yes and no buttons that callers subscribe to.
 */
using UnityEngine;

public class YesNoMessageOverlay : UIMenu
{
	public UnityEngine.UI.Text message;
	public GUIButton yesButton;
	public GUIButton noButton;
	
	//=========================
	// PUBLIC METHODS
	//=========================	
	public void init(string message)
	{
		this.message.text = message;
	}
}
