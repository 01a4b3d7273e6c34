/*
 * Lays out the achievement buttons as a grid of fixed 160 by 160 cells when the scene starts,
 * placing each one by setting its offsets. The root canvas loses 148/1080 of its height, and the
 * space that remains is split into equal gaps between and around the buttons.
 */
using UnityEngine;

public class AchievementsPositioner : MonoBehaviour
{
    public int buttonsX;
    public int buttonsY;
    [Space(5)]
    public RectTransform[] buttons;

    private void Start()
    {
        RectTransform rectTransform = (RectTransform)transform.root;
        float canvasHeight = rectTransform.offsetMax.y - rectTransform.offsetMin.y;
        canvasHeight -= canvasHeight * (148f / 1080);
        float canvasWidth = rectTransform.offsetMax.x - rectTransform.offsetMin.x;
        float buttonWidth = 160;
        float buttonHeight = 160;
        // The leftover height is split into buttonsY + 1 equal gaps. With a 1080 canvas, 932
        // remains; for buttonsY = 2 the gap is (466 - 160) * 2/3 = 204, and 3 gaps of 204 plus two
        // buttons of 160 give 932 again.
        float paddingY = (canvasHeight / buttonsY - buttonHeight) * ((float)buttonsY / (buttonsY + 1));
        float paddingX = (canvasWidth / buttonsX - buttonWidth) * ((float)buttonsX / (buttonsX + 1));

        float widthMultiplier = (float)buttonsX / (buttonsX + 1);

        for (int x = 0; x < buttonsX; x++)
        {
            for (int y = 0; y < buttonsY; y++)
            {
                // Indices run row by row; once an index passes the array end, the rest of that
                // column is skipped.
                int index = x + (y * buttonsX);

                if (index >= buttons.Length) break;

                RectTransform button = buttons[x + (y * buttonsX)];

                // Rows go down from the parent's top edge, so tops are negative.
                float topSide = -(paddingY + (buttonHeight + paddingY) * y);
                float leftSide = (paddingX + buttonWidth) * x + paddingX;

                button.offsetMax = new Vector2(leftSide + buttonWidth, topSide);
                button.offsetMin = new Vector2(leftSide, topSide - buttonHeight);
            }
        }
    }

}
