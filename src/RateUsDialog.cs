/*
 * First rate-us prompt. Yes opens the RateUsFinal screen and no the contact-us screen, both
 * stopping later reminders; close only notifies Game.
 */
using UnityEngine;

public class RateUsDialog : UIMenu
{
    public GUIButton closeButton;
    public GUIButton yesButton;
    public GUIButton noButton;

    public void init()
    {
        yesButton.onClick += onYesClick;
        noButton.onClick += onNoClick;
        closeButton.onClick += onCloseClick;

        yesButton.setEnabled(true);
        noButton.setEnabled(true);
        closeButton.setEnabled(true);

        transform.position = new Vector3(0, 0, -20);
    }

    void onCloseClick()
    {
        // Close skips neverRemind, so the prompt can come back; Game is found by name on each
        // call.
        GameObject.Find("Game").GetComponent<Game>().hackRateUsCallback();
        close();
    }

    void close()
    {
        Destroy(gameObject);
    }

    void onNoClick()
    {
        FlurryController.logEvent(FlurryController.RATE_US_NO);

        // Reminders stop before the follow-up screen opens and this dialog is destroyed.
        GameSaveManager.neverRemind();
        UIManager.instantiateRateUsContactUs();

        close();
    }

    void onYesClick()
    {
        FlurryController.logEvent(FlurryController.RATE_US_YES);

        GameSaveManager.neverRemind();
        UIManager.instantiateRateUsFinal();

        close();
    }
}
