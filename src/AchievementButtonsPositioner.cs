/*
 * Lays out a fixed set of 200-by-200 UI buttons as a grid inside the root canvas rect, and sends
 * Escape presses back to the home menu. SetPosition is the entry point: it hides the home button
 * in sub-menus, picks which buttons to place, derives equal gaps from the root size and writes
 * each button's offsets.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButtonsPositioner : MonoBehaviour
{
    public int buttonsX;
    public int buttonsY;

    public float d;
    
    [Space(5)]
    public RectTransform[] buttons;

    public Button homeButton;
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MenuManager.Instance.BackToHomeButton();
        }
    }

    public T[] SubArray<T>(T[] data, int index, int length)
    {
        T[] result = new T[length];
        System.Array.Copy(data, index, result, 0, length);
        return result;
    }

    public void SetPosition(bool isSubMenu, int numBiome)
    {
        homeButton.gameObject.SetActive(!isSubMenu);

        var parentRectTransform = transform.root as RectTransform;
        float parentHeight = (parentRectTransform.offsetMax.y - parentRectTransform.offsetMin.y);
        // d shrinks the usable height by its share of 1080; e.g. d = 108 on a 1080-high root
        // leaves 972.
        parentHeight -= parentHeight * (d / 1080);

        float parentWidth = (parentRectTransform.offsetMax.x - parentRectTransform.offsetMin.x);

        float buttonWidth = 200;
        float buttonHeight = 200;

        // Spreads buttonsY rows so that the buttonsY+1 gaps are equal. With height 1080 and 3
        // rows, (360 - 200) * 3/4 = 120, so rows start at -120, -440 and -760, and the last row
        // ends at -960 with 120 left below it.
        float padY = (parentHeight / buttonsY - buttonHeight) * ((float)buttonsY / (buttonsY + 1));
        float padX = (parentWidth / buttonsX - buttonWidth) * ((float)buttonsX / (buttonsX + 1));

        float fractionPad = ((float)buttonsX / (buttonsX + 1));
        int subButtons = numBiome != 0 ? -1 : 0;

        var buttonsAssigned = buttons;
        if (isSubMenu)
        {
            if (numBiome != 0)
            {
                // Sub-menus for a non-zero biome drop the first and last button, so buttons needs
                // at least two entries here.
                buttonsAssigned = SubArray<RectTransform>(buttons, 1, buttons.Length - 2);
            }
            else
            {
                buttonsAssigned = buttons;
            }
        }

        for (int x = 0; x < buttonsX; x++)
        {
            for (int y = 0; y < buttonsY; y++)
            {
                // The index is row-major. Once it passes the end, break leaves only this column's
                // row loop; the next column starts again at row 0.
                var i = x + (y * buttonsX);
                if (i>=buttonsAssigned.Length)
                {
                    break;
                }
                var button = buttonsAssigned[x + (y * buttonsX)];

                // Offsets run downward (negative y) and rightward from the anchor; offsetMax is
                // the top-right corner and offsetMin the bottom-left.
                var yOffset = -(padY + (buttonHeight + padY) * y);
                var xOffset = (padX + buttonWidth) * x + padX;

                button.offsetMax = new Vector2(xOffset + buttonWidth, yOffset);
                button.offsetMin = new Vector2(xOffset, yOffset - buttonHeight);
            }
        }
    }
}
