/*
 * Message overlay; callers subscribe to okButton to close it.
 */
using UnityEngine;

using UnityEngine.UI;

public class OKMessageOverlay : UIMenu
{
    public Text message;
    public GUIButton okButton;

    public void init(string message)
    {
        this.message.text = message;
    }
}
