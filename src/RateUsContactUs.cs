using UnityEngine;

/// <summary>
/// Rating step after a "no": offers to write to the contact address, or to decline.
/// </summary>
public class RateUsContactUs : UIMenu
{
    public GUIButton yesButton;
    public GUIButton noButton;

    public void init()
    {
        yesButton.onClick += onYesClick;
        noButton.onClick += onNoClick;

        yesButton.setEnabled(true);
        noButton.setEnabled(true);

        transform.position = new Vector3(0, 0, -20);
    }

    void close()
    {
        // Every exit reports back to the Game object, which must be named "Game".
        GameObject.Find("Game").GetComponent<Game>().hackRateUsCallback();
        Destroy(gameObject);
    }

    void onNoClick()
    {
        close();
    }

    void onYesClick()
    {
        FlurryController.logEvent(FlurryController.RATE_US_EMAIL);

        Application.OpenURL("mailto:" + GameDataManager.instance.gameData.contactEmail);

        close();
    }
}
