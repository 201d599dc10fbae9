/*
 * Wraps a Unity UI Button, caching the component lazily and re-raising clicks as a C# onClick
 * event.
 */
using UnityEngine;

using UnityEngine.UI;

public class GUIButton : MonoBehaviour
{
    public event System.Action onClick;

    private Text buttonText;

    private Button _button;
    public Button button
    {
        get
        {
            // Looked up on first access and then cached; every member below goes through this
            // property.
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }
            return _button;
        }
    }

    public bool isActive
    {
        get
        {
            return button.interactable;
        }
    }

    public void setText(string text)
    {
        // The child Text is looked up again on each call.
        buttonText = GetComponentInChildren<Text>();
        buttonText.text = text;
    }

    public void setImage(Sprite sprite)
    {
        button.image.sprite = sprite;
    }

    public void setEnabled(bool isEnabled)
    {
        button.interactable = isEnabled;
    }

    /// <summary>
    /// Raises onClick; with no subscribers it does nothing.
    /// </summary>
    public void onButtonClick()
    {
        if (onClick != null)
        {
            onClick();
        }
    }
}
