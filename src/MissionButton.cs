using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the mission grid. Setup names the button and its label with the mission number that
/// SubMenuManager reads back: the index itself in the first world, where mission 0 is the tutorial, and index + 1
/// in the others. Setup also shows the button again, as the positioner hides the ones a smaller world leaves over.
/// </summary>
public class MissionButton : MonoBehaviour
{
    /// <summary>
    /// Label colours per world, in the order of SortingScript.colors.
    /// </summary>
    public static Color[] textColor =
    {
        new Color(0.87058824f, 0.5411765f, 0.3529412f),
        new Color(0.7764706f, 0.7647059f, 0.7764706f),
        new Color(0.96862745f, 0.78039217f, 0.03137255f)
    };

    public static Color[] outlineColor =
    {
        new Color(0.5019608f, 0.24705882f, 0.12941177f),
        new Color(0.41960785f, 0.42745098f, 0.41960785f),
        new Color(0.57254905f, 0.43529412f, 0.019607844f)
    };

    /// <summary>
    /// -1 until the first Setup, so the positioner always places a new button.
    /// </summary>
    int index = -1;

    public int GetIndex()
    {
        return index;
    }

    public void Setup(int index, Biome biome)
    {
        this.index = index;
        gameObject.SetActive(true);
        name = (biome == Biome.EpisodeI ? index : index + 1).ToString();
        GetComponentInChildren<Text>().text = name;
        GetComponent<SubMenuManager>().SwitchingButtons((int)biome);
    }
}
