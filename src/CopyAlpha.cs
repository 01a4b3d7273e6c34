/*
 * Every frame turns this Image grey at one minus the source alpha; source alpha 0.25 gives grey
 * 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyAlpha : MonoBehaviour
{
    public Image fromColor;//используется в редакторе
    private Image toColor;
    void Awake()
    {
        toColor = GetComponent<Image>();
    }

    void Update()
    {
        float new_alfa = 1 - fromColor.color.a;
        // Only red is compared, since all three channels hold the same value.
        if (toColor.color.r != new_alfa)
            toColor.color = new Color(new_alfa, new_alfa, new_alfa);
    }
}
