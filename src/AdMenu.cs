/*
 * Ad prompt panel exposing close and go-to-shop buttons and a text field.
 */
using UnityEngine;

using UnityEngine.UI;

public class AdMenu : UIMenu
{
    public GUIButton closeButton;
    public GUIButton goToShopButton;

    public Text adText;

    public void init()
    {

    }


}
