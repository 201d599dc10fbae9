/*
 * Loading overlay that sets its label text and shows or hides a background panel.
 */
using UnityEngine;

using UnityEngine.UI;

public class LoadingOverlay : UIMenu
{
    public GameObject background;
    public Text loadingLabel;

    public void init(bool showBackground)
    {
        background.SetActive(showBackground);
        loadingLabel.text = "LOADING";
    }
}
