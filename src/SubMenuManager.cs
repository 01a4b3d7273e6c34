/*
 * Sets up one mission button in a biome's mission list, naming its mission by parsing the
 * GameObject's name as an integer. SwitchingButtons picks the button sprite, works out whether the
 * mission is unlocked from the previous mission's saved progress, colours the label, then calls
 * MissionStatus to fill in the propeller icons. The static currentButton is shared by all
 * instances, so buttons refreshed one after another take sprite variants 0, 1, 2, 0, and so on.
 * MissionsButtons stores the chosen mission in the static missionNum and starts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMenuManager : MonoBehaviour
{
    int currentBiome;

    public GameObject prefab_MisStatus;
    Sprite[] _biomeButtons;
    private Sprite[] biomeButtons => _biomeButtons
      ?? (_biomeButtons = Resources.LoadAll<Sprite>("sub_buttons"));
    Sprite[] _propellerSprites;
    private Sprite[] propellerSprites => _propellerSprites
      ?? (_propellerSprites = new[] {
        Resources.Load<Sprite>("propler_01"),
        Resources.Load<Sprite>("propler_02"),
        Resources.Load<Sprite>("propler_03")});
    Image _defaultButtonSprite;
    Image defaultButtonSprite => _defaultButtonSprite != null
      ? _defaultButtonSprite
      : (_defaultButtonSprite = GetComponent<Image>());
    /// <summary>
    /// Static, so it is shared by every button, and it survives when a single button is destroyed.
    /// </summary>
    static int currentButton = 0;

    public static int missionNum = 0;
    private Sprite[][] sortedButtons;

    void Awake()
    {
        // Needs at least nine sprites under the resource folder. Row 1 takes indices 6 to 8 and
        // row 2 takes indices 3 to 5, so the sprite index does not follow the biome order.
        sortedButtons = new[] {
            new[] { biomeButtons[0],biomeButtons[1],biomeButtons[2]},
            new[] { biomeButtons[6],biomeButtons[7],biomeButtons[8]},
            new[] { biomeButtons[3],biomeButtons[4],biomeButtons[5]}};
    }

    public void SwitchingButtons(int numBiome)
    {
        currentBiome = numBiome;

        // Biomes above 2 are clamped for sprites and colors. currentBiome keeps the unclamped
        // value, which the progress lookups read.
        if (numBiome > 2) { numBiome = 2; }

        defaultButtonSprite.sprite = sortedButtons[numBiome][currentButton];
        if (currentButton >= 2) { currentButton = 0; }
        else { currentButton++; }

        int missNum;
        if (numBiome == 0)
        {
            missNum = int.Parse(name);
        }
        else
        {
            missNum = int.Parse(name) - 1;
        }
        // Mission 0 is always open. Any later mission opens only when the saved progress of the
        // mission before it is non-zero. For example, missNum 3 checks progress at index 2.
        active = (missNum == 0 || GamePrefsManager.GetPlayerProgress(currentBiome, missNum - 1) != 0);

        Color color = MenuManager.Instance.outLineColors[numBiome];
        const float inactiveColorFactor = 30f / 255f;
        // Raises red and green by 30/255 and blue by 5/255, with alpha left at 1. This gives a
        // lighter, washed-out label for locked missions.
        Color inactiveOutlineColor = new Color(color.r + inactiveColorFactor, color.g + inactiveColorFactor, color.b + 5f / 255f);

        if (!active)
        {
            GetComponent<Button>().interactable = false;
            GetComponentInChildren<Text>().color = inactiveOutlineColor;
        }
        else
        {
            GetComponent<Button>().interactable = true;
            GetComponentInChildren<Text>().color = MenuManager.Instance.textColors[numBiome];
        }

        // This must run after active has been set above, because MissionStatus reads that field to
        // grey the icons.
        MissionStatus(currentBiome, missNum);
    }

    private bool active;

    void MissionStatus(int numBiome, int missNum)
    {
        GameObject missionSt;
        // Reuses the status object from an earlier refresh, so calling SwitchingButtons again does
        // not stack duplicate copies.
        if (transform.FindChild("Mission_Status(Clone)") == null)
        {
            missionSt = Instantiate(prefab_MisStatus);
            missionSt.transform.SetParent(transform, false);
        }
        else
        {
            Transform child = transform.FindChild("Mission_Status(Clone)");
            missionSt = child.gameObject;
        }

        int missionCount = GamePrefsManager.GetPlayerProgress(numBiome, missNum);

        for (int i = 0; i < missionSt.transform.childCount; i++)
        {
            Transform star = missionSt.transform.GetChild(i);

            if (!active)
            {
                // Each icon is greyed for a locked mission and shown at full white for an open
                // one.
                star.GetComponent<Image>().color = new Color(0.6666667f, 0.6666667f, 0.6666667f);
            }
            else
            {
                star.GetComponent<Image>().color = new Color(1f, 1f, 1f);
            }

            if (currentBiome < 2)
            {
                star.GetComponent<Image>().sprite = propellerSprites[1];
            }
            else
            {
                star.GetComponent<Image>().sprite = propellerSprites[2];
            }
            star.gameObject.SetActive(true);

            // The first missionCount icons get sprite 0. For example, progress 2 over three icons
            // gives two filled icons, and the third keeps the biome's empty sprite.
            if (missionCount > i)
            {
                star.GetComponent<Image>().sprite = propellerSprites[0];
            }
        }
    }

    public void MissionsButtons()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);

        // Uses the same name-to-number rule as SwitchingButtons. It reads currentBiome, so it
        // depends on SwitchingButtons having run first.
        missionNum = (currentBiome == 0) ? int.Parse(gameObject.name) : int.Parse(gameObject.name) - 1;

        GamePrefsManager.Induce.StartGame();
    }
}
