/*
 * Overlay reading Tap when ready! that raises onClick after a tap once the player has finished its
 * entry tween.
 */
using UnityEngine;

public class ReadyOverlay : UIMenu
{
    public CCText readyLabel;

    public event System.Action onClick;

    private Player player;

    private bool hasClicked = false;

    public void init(Player player)
    {
        this.player = player;

        readyLabel.Text = "Tap when ready!";
    }

    void Update()
    {
        // The tap is latched, so one made during the entry tween still counts once player.isReady
        // turns true.
        if(Input.GetMouseButtonDown(0))
        {
            hasClicked = true;
        }

        if(hasClicked)
        {
            if (player.isReady)
            {

                if (onClick != null)
                {
                    onClick();
                }
            }
        }
    }
}
