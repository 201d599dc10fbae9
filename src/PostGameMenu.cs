using UnityEngine;

/// <summary>
/// Shown after a crash with the round's score and the best; the owner wires its buttons.
/// </summary>
public class PostGameMenu : UIMenu
{
	public event System.Action onEnabled;

	public GUIButton playAgainButton;
	public GUIButton shopButton;
	public GUIButton mainMenuButton;
	public CCText scoreLabel;
	public CCText bestScoreLabel;

	void OnEnable()
	{
		if (onEnabled != null)
		{
			onEnabled();
		}
	}

	//=========================
	// PUBLIC METHODS
	//=========================
	public void init(int score, int bestScore)
	{
		scoreLabel.Text = score.ToString();
		bestScoreLabel.Text = bestScore.ToString();

		if (onEnabled != null)
		{
			onEnabled();
		}
	}

	public override void setEnabled(bool isEnabled)
	{
		base.setEnabled(isEnabled);
		playAgainButton.setEnabled(isEnabled);
		shopButton.setEnabled(isEnabled);
		mainMenuButton.setEnabled(isEnabled);
	}

	public void activate()
	{
		gameObject.SetActive(true);
	}

	public void deactivate()
	{
		gameObject.SetActive(false);
	}
}
