/*
 * Follow-up rating prompt. Yes opens the store link, no stops reminders and the reminder button
 * records a timestamp; every choice then notifies Game and destroys the dialog.
 */
using UnityEngine;

public class RateUsPositive : UIMenu
{
    private const string appStoreURL = "http://links.example/app-store";

    public GUIButton yesButton;
    public GUIButton noButton;
    public GUIButton reminderButton;

    public void init()
    {
        yesButton.onClick += onYesClick;
        noButton.onClick += onNoClick;
        reminderButton.onClick += onReminderClick;

        yesButton.setEnabled(true);
        noButton.setEnabled(true);
        reminderButton.setEnabled(true);

        transform.position = new Vector3(0, 0, -20);
    }

    /// <summary>
    /// All three buttons end here, so hackRateUsCallback runs for each, unlike RateUsDialog, which
    /// calls it only on close.
    /// </summary>
    void close()
    {
        GameObject.Find("Game").GetComponent<Game>().hackRateUsCallback();
        Destroy(gameObject);
    }

    void onNoClick()
    {
        GameSaveManager.neverRemind();
        close();
    }

    void onYesClick()
    {
        FlurryController.logEvent(FlurryController.RATE_US_SUCCESS);

        GameSaveManager.neverRemind();

       
        Application.OpenURL(appStoreURL);

        close();
    }

    void onReminderClick()
    {
        // neverRemind is not called here, so reminders stay possible.
        GameSaveManager.getTimeStamp();
        close();
    }
}
