using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A yes/no question panel, found once by Instance(). Choice shows the question with its two answers; No also
/// closes the panel.
/// </summary>
public class ModalPanel : MonoBehaviour
{
    public Text question;
    public Button yesButton;
    public Button noButton;
    public GameObject modalPanelObject;

    private static ModalPanel modalPanel;

    public static ModalPanel Instance()
    {
        if (!modalPanel)
            modalPanel = FindObjectOfType<ModalPanel>();
        return modalPanel;
    }

    public void Choice(string question, UnityAction yesEvent, UnityAction noEvent)
    {
        modalPanelObject.SetActive(true);
        yesButton.onClick.RemoveAllListeners();
        yesButton.onClick.AddListener(yesEvent);
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(noEvent);
        noButton.onClick.AddListener(ClosePanel);
        this.question.text = question;
    }

    /// <summary>
    /// True when the panel already asks this text, such as on a second Yes; otherwise it asks it now.
    /// </summary>
    public bool ChangeText(string text)
    {
        if (question.text == text)
            return true;
        question.text = text;
        return false;
    }

    public void ClosePanel()
    {
        modalPanelObject.SetActive(false);
    }
}
