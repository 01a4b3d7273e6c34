/*
 * Fills a rating prompt from the system language when it wakes. Russian and Ukrainian get their
 * own strings and share the underDog font, bold style, larger sizes and tighter subtitle spacing.
 * Every other language, German included, falls to the English strings and the bdCartoonShout
 * defaults. The Yes button opens the store page, and the No button runs a callback that the caller
 * supplies, and both then remove the prompt.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VoteSuggestion : MonoBehaviour
{
    public Text titleText;
    public Text subTitleText;
    public Text yesButtonText;
    public Text noButtonText;

    public Font bdCartoonShoutFont, underDogFont;

    private Action onNegativeButton;

    private string[] GetLocalizedText()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                // Each array holds the title, the subtitle, the No label and the Yes label, in
                // that order, and SetupLanguage reads it by those indices. The size tags are
                // rich-text markup for Text, so the app name is drawn larger.
                return new string[] { "Нравиться <size=90>Plany Plane?</size>",
                      "Хотите ли поставить оценку\nна <size=75>Google Play?</size>",
                      "Нет, спасибо",
                      "Да!" };
            case SystemLanguage.Ukrainian:
                return new string[] { "Подобається <size=90>Plany Plane?</size>",
                      "Чи хочете поставити оцінку\nна <size=75>Google Play?</size>",
                      "Ні, дякую",
                      "Так!" };
            default:
                return new string[] { "Enjoing <size=60>plany plane?</size>",
                      "How About Rating on \n<size=60>Google Play?</size>",
                      "No, thanks",
                      "Yes!" };
        }
    }

    private Font GetLocalizedFont()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian:
                return underDogFont;
            // The German case returns the same values as default; it is listed only alongside it.
            case SystemLanguage.German:
            default:
                return bdCartoonShoutFont;
        }
    }

    private int GetLocalizedTitleFontSize()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian:
                return 78;
            case SystemLanguage.German:
            default:
                return 56;
        }
    }

    private int GetLocalizedSubtitleFontSize()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian:
                return 60;
            case SystemLanguage.German:
            default:
                return 49;
        }
    }

    private int GetLocalizedButtonFontSize()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian:
                return 47;
            case SystemLanguage.German:
            default:
                return 39;
        }
    }

    private FontStyle GetLocalizedFontStyle()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian:
                return FontStyle.Bold;
            case SystemLanguage.German:
            default:
                return FontStyle.Normal;
        }
    }

    private float GetLocalizedSubtitleLineSpacing()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
            case SystemLanguage.Ukrainian:
                return 1.1f;
            case SystemLanguage.German:
            default:
                return 1.44f;
        }
    }

    void Awake()
    {
        SetupLanguage();
    }

    private void SetupLanguage()
    {
        string[] localizedText = GetLocalizedText();

        titleText.text = localizedText[0];
        subTitleText.text = localizedText[1];
        // Index 2 is the negative answer, so it goes to noButtonText, while index 3 goes to
        // yesButtonText.
        noButtonText.text = localizedText[2];
        yesButtonText.text = localizedText[3];

        titleText.font = GetLocalizedFont();
        subTitleText.font = GetLocalizedFont();
        noButtonText.font = GetLocalizedFont();
        yesButtonText.font = GetLocalizedFont();

        subTitleText.lineSpacing = GetLocalizedSubtitleLineSpacing();

        titleText.fontSize = GetLocalizedTitleFontSize();
        subTitleText.fontSize = GetLocalizedSubtitleFontSize();
        noButtonText.fontSize = GetLocalizedButtonFontSize();
        yesButtonText.fontSize = GetLocalizedButtonFontSize();

        // Only the title and subtitle get the style. The button labels keep the style they were
        // given in the scene.
        titleText.fontStyle = GetLocalizedFontStyle();
        subTitleText.fontStyle = GetLocalizedFontStyle();
    }

    /// <summary>
    /// Must be called before the No button can be pressed, because OnNegativeButton invokes the
    /// callback without a null check.
    /// </summary>
    public void SetOnNegativeButton(Action onNegativeButton)
    {
        this.onNegativeButton = onNegativeButton;
    }

    public void OnPositiveButton()
    {
        // Destroy takes effect only at the end of the frame, so the store page below still opens.
        Destroy(gameObject);
        // Builds a Google Play store link from the app's bundle identifier.
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
    }

    public void OnNegativeButton()
    {
        // If no callback was set, this throws and the prompt is not destroyed.
        onNegativeButton.Invoke();
        Destroy(gameObject);
    }
}
