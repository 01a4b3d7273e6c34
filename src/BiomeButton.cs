/*
 * Drives one biome selection button through three displays: a locked state, a percent readout, and
 * the biome's name above a smaller progress line. Locking disables the button, shows the lock
 * image and clears the label. Awake caches the Button and the child TextMeshPro label that every
 * other method writes to.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BiomeButton : MonoBehaviour
{
    public Biome biome;
    public Color outlineColor;
    public Image lockImage;
    protected Button button;
    protected TextMeshProUGUI textPro;

    protected void Awake()
    {
        button = GetComponent<Button>();
        textPro = GetComponentInChildren<TextMeshProUGUI>();

        textPro.material = textPro.fontSharedMaterial;
        textPro.outlineColor = outlineColor;
    }

    public virtual void Turn(bool on)
    {
        button.enabled = on;
        lockImage.gameObject.SetActive(!on);

        // Turning on never restores the text; SetProgress writes it again.
        if (on == false)
        {
            textPro.text = string.Empty;
        }
    }

    public virtual void SetPercent(float percent)
    {
        // The fraction is truncated, not rounded: 0.456 gives a newline then "45%", which puts the
        // number on the label's second line.
        textPro.text = '\n' + ((int)(percent * 100)).ToString() + '%';

        RectTransform trans = (RectTransform)this.lockImage.transform;

        int lockImageSize = 100;
        int lockImageOffest = 36;

        // Makes the lock image a 100 by 100 square around its anchor, raised by 36: offsetMax (50,
        // 86) and offsetMin (-50, -14).
        trans.offsetMax = new Vector2(lockImageSize / 2f, lockImageSize / 2f + lockImageOffest);
        trans.offsetMin = new Vector2(-lockImageSize / 2f, -lockImageSize / 2f + lockImageOffest);
    }

    public virtual void SetProgress(string progressString)
    {
        // Only enabled buttons take the name and progress, so a locked button keeps whatever text
        // Turn or SetPercent left it.
        if (button.enabled)
            textPro.text = GetBiomeName(biome) + "\n<size=75>" + progressString + "</size>";
    }

    /// <summary>
    /// Any biome other than the three episodes gets an empty name.
    /// </summary>
    private string GetBiomeName(Biome biome)
    {
        switch (biome)
        {
            case Biome.EpisodeI:
                return "FOREST";
            case Biome.EpisodeII:
                return "SNOW";
            case Biome.EpisodeIII:
                return "LAVA";
            default:
                return string.Empty;
        }
    }
}
