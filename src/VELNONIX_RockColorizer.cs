using UnityEngine;

/// <summary>
/// Colours the three sprite layers of a rock: its decor, its fill and its outline.
/// </summary>
public class VELNONIX_RockColorizer : MonoBehaviour
{
    public SpriteRenderer decor;
    public SpriteRenderer fill;
    public SpriteRenderer outline;

    public void SetColorDecor(Color color)
    {
        decor.color = color;
    }

    public void SetColorFill(Color color)
    {
        fill.color = color;
    }

    public void SetColorOutline(Color color)
    {
        outline.color = color;
    }
}
