/*
 * Banner that opens a link from game data when tapped.
 */
using UnityEngine;

using Prime31;

public class BannerAD : UIMenu
{
    public GUIButton trigger;

    void Awake ()
    {
        trigger.onClick += onTrigger;
    }

    private void onTrigger()
    {
        // The banner flag and a non-empty link must both hold, or the tap does nothing.
        if(GameDataManager.instance.gameData.showIntitialBanner && GameDataManager.instance.gameData.initialBannerLink != string.Empty)
        {
            Application.OpenURL(GameDataManager.instance.gameData.initialBannerLink);
        }
    }
}
