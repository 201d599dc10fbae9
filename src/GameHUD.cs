/*
 * In-game HUD that shows the score and a pause toggle, and sends each pause change through
 * MessageBus.
 */
using UnityEngine;

public class GameHUD : UIMenu
{
    public GUIButton pauseButton;
    public CCText scoreLabel;

    public Transform pauseButtonHandler, scoreHandler;

    private bool isPause;
    public Sprite pauseSprite;
    public Sprite playSprite;

    public void init()
    {
        isPause = false;
        pauseButton.onClick += onPauseButtonClick;

        // Anchors the pause button to the top-left screen corner and the score to the top edge,
        // using ScreenDimension values.
        pauseButtonHandler.position = new Vector3(ScreenDimension.screenLeft, ScreenDimension.screenTop, scoreHandler.position.z);
        scoreHandler.position = new Vector3(scoreHandler.position.x, ScreenDimension.screenTop,scoreHandler.position.z);
    }

    public void updateScore(int score)
    {
        this.scoreLabel.Text = score.ToString();
    }

    /// <summary>
    /// Each click flips isPause, shows the play sprite while paused and the pause sprite otherwise,
    /// then sends the new state.
    /// </summary>
    void onPauseButtonClick()
    {
        isPause = !isPause;

        if(isPause)
        {
            pauseButton.setImage(playSprite);
        }
        else
        {
            pauseButton.setImage(pauseSprite);
        }

        MessageBus.dispatchOnPause(isPause);
    }
}
