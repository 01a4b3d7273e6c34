/*
 * Reads the best score once in Start and writes it after a colon into a legacy Text, or into a
 * TextMeshProUGUI when there is none.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextBestScore : MonoBehaviour
{
    public int bestScore;
    Text text;

    void Start()
    {
        text = GetComponent<Text>();
        bestScore = GamePrefsManager.Induce.BestScore();

        if (text != null)
        {
            text.text = ": " + bestScore;
        }
        else
        {
            GetComponent<TextMeshProUGUI>().text = ": " + bestScore;
        }
    }

}
