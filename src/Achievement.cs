/*
 * Shows and persists tiered achievements. Each subclass supplies ascending thresholds (records),
 * one sprite per tier, a current result and a title. FinalCount in a subclass computes the result
 * and calls SavePassedAchievement with the highest tier reached. That call stores the tier index
 * under "Achievement_" plus the type name, and reports whether the tier is new. ShowAchievement
 * then fills the manager's shared popup and runs OpenAchievemenets on the manager, so
 * SetAchivementManager and an existing AchievementManager.Instance are needed before any popup is
 * shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public abstract class Achievement
{
    //Achievement Manager Script
    private AchievementManager achievementManager_Script;

    public bool showingAchievement { get; private set; }
    /// <summary>
    /// The manager assigns this at start, and subclasses compare its name in FinalCount to decide
    /// whether to count at all.
    /// </summary>
    public Scene scene { get; set; }

    #region achievementSprite

    private static Sprite[] _sprite;
    private static string picName = "Achievement";

    /// <summary>
    /// Loaded from Resources on first access and shared by every subclass. Each subclass picks its
    /// tier sprites by fixed positions in this array, so the order of the loaded sprites matters.
    /// </summary>
    protected static Sprite[] sprite
    {
        get
        {
            if (_sprite == null)
                _sprite = Resources.LoadAll<Sprite>(picName); // for pictures

            return _sprite;
        }

    }

    #endregion

    #region Get Achievement Objects

    protected GameObject _achievement;
    /// <summary>
    /// Cached on first use from the manager singleton, which therefore must exist by then. Every
    /// achievement draws into this same popup object.
    /// </summary>
    protected GameObject achievement
    {
        get
        {
            if (_achievement == null)
            {
                _achievement = AchievementManager.Instance.achievementObject;
            }
            return _achievement;
        }
    }

    protected GameObject _achievementPic;
    protected GameObject achievementPic
    {
        get
        {
            if (_achievementPic == null)
            {
                _achievementPic = AchievementManager.Instance.achievementPicture;
            }
            return _achievementPic;
        }
    }

    #endregion




    #region overrideVariables

    protected abstract Sprite[] spriteAchieve//Sprites
    {
        get;
    }

    /// <summary>
    /// Thresholds in ascending order, one per tier. Tier index i means the result reached
    /// records[i].
    /// </summary>
    protected abstract int[] records//Result Demands
    {
        get;
    }

    protected abstract int result//Achievement Result
    {
        get;
    }

    public abstract bool achieved
    {
        get;
    }

    protected abstract string achievementText//text achievement (to show)
    {
        get;
    }

    #endregion

    #region parents Methods

    //manager script
    public void SetAchivementManager(AchievementManager aManager)
    {
        achievementManager_Script = aManager;
    }

    /// <summary>
    /// Returns the type name for any index below records.Length, including negative ones, and null
    /// past the end.
    /// </summary>
    public string ReturnClassName(int index)
    {
        if (index < records.Length)
            return GetType().ToString();
        else
            return null;
    }

    /// <summary>
    /// Negative indices count as achieved. The stored value is read from the key named after the
    /// type alone, without the "Achievement_" prefix; subclasses such as Miner write their running
    /// totals there. For Miner with a stored 250, index 1 (200) is true and index 2 (300) is false.
    /// </summary>
    public virtual bool IsAchieved(int index)
    {
        if (index < 0)
            return true;
        float passedIndex = PlayerPrefs.GetInt(GetType().ToString(), 0);
        return index < records.Length ? (records[index] <= passedIndex) : false;
    }

    /// <summary>
    /// Gives progress within one tier, measured from the previous threshold. For Miner with a
    /// stored 250 and index 2: lower bound records[1]=200, so (250-200)/(300-200)*100 = 50. For
    /// index 0 the lower bound is 0. Results are capped at 100 but not floored, so a stored value
    /// below the lower bound gives a negative number. Indices past the end give 0.
    /// </summary>
    public virtual int ReturnRecordInPercent(int index)
    {
        float passedIndex = PlayerPrefs.GetInt(GetType().ToString(), 0);
        float downRangeAchieve = (index < records.Length && index > 0) ? records[index - 1] : 0;
        int temp = (index < records.Length) ?
            (int)(((passedIndex - downRangeAchieve) / (records[index] - downRangeAchieve)) * 100) : 0;
        return temp > 100 ? 100 : temp;
    }

    //if save return true
    //fot passed achievment
    public bool SavePassedAchievement(int indexRerordList)
    {

        // The default of -1 makes tier 0 count as new the first time. The method returns true only
        // for a tier above the saved one, so repeating a tier leaves the subclass's achieved flag
        // false and no popup is shown again.
        var saveScore = PlayerPrefs.GetInt("Achievement_" + GetType().ToString(), -1);
        if (saveScore < indexRerordList)
        {
            PlayerPrefs.SetInt("Achievement_" + GetType().ToString(), indexRerordList);
            return true;
        }
        else
            return false;

    }

    /// <summary>
    /// Returns null for any index past the last sprite.
    /// </summary>
    public Sprite ReturnSpriteAchieve(int index)
    {
        return (index < spriteAchieve.Length) ? spriteAchieve[index] : null;
    }

    #endregion

    #region childVirtuals

    // Get Score
    public abstract void FinalCount();

    #endregion
    #region Show Achievement
    public void ShowAchievement()
    {

        // Children 3 and 4 are hidden here and re-enabled in turn by the coroutine. The zero scale
        // lets the picture grow from nothing.
        achievement.transform.GetChild(3).gameObject.SetActive(false);
        achievement.transform.GetChild(4).gameObject.SetActive(false);
        achievementPic.transform.localScale = new Vector3(0, 0, 0);
        achievementPic.GetComponent<SpriteRenderer>().sprite = spriteAchieve[0];
        Text text = achievement.transform.GetChild(1).GetComponent<Text>();
        NicerOutline outline = achievement.transform.GetChild(1).GetComponent<NicerOutline>();
        // The font starts at size 1 so the coroutine can grow it.
        text.text = achievementText; text.fontSize = 1;
        // Picks the highest tier whose threshold the result meets, falling back to tier 0. For
        // Miner with result 220, index 1 (200) is the first match from the top.
        for (int i = records.Length - 1; i >= 0; i--)
        {
            if (result >= records[i])
            {
                achievementPic.GetComponent<SpriteRenderer>().sprite = spriteAchieve[i];
                break;
            }


        }
        achievementManager_Script.StartCoroutine
            (OpenAchievemenets(achievement, achievementPic, 0.5f, text, outline));
    }
    #endregion




    #region coroutines
    /// <summary>
    /// Animates a popup in three stages. It makes the title and outline fully opaque and plays the
    /// sound. It grows the font from 1 to 100 over 0.3 s, then shows child 3 and scales the picture
    /// from 0 to 1 over animationTime, then shows child 4. It is static so the manager can reuse it
    /// for record and world popups.
    /// </summary>
    public static IEnumerator OpenAchievemenets(GameObject achievementManagerGameObject, GameObject achievementPic,
                                        float animationTime, Text titleText, NicerOutline titleOutline)
    {
        Color textColor = titleText.color;
        textColor.a = 1;
        titleText.color = textColor;
        Color originOutlineColor = titleOutline.effectColor;
        originOutlineColor.a = 1;
        titleOutline.effectColor = originOutlineColor;

        AudioContainer.PlaySound(SoundType.AchievementSound);

        #region increaseText
        int fontSize = 100;
        float startTime = Time.time;
        while (true)
        {
            // With t=0.15 s/0.3 = 0.5, SmoothStep gives 0.5, so the font size is 50. On the last
            // pass t exceeds 1, SmoothStep clamps to 1, and the size ends at exactly 100.
            float t = (Time.time - startTime) / 0.3f;
            titleText.fontSize = (int)(fontSize * Mathf.SmoothStep(0, 1, t));
            // The floor of 1 keeps the size positive on the first frames, where t is near 0.
            titleText.fontSize =  (titleText.fontSize < 1) ? 1 : titleText.fontSize;
            if (t > 1)
                break;
           
            yield return null;
        }
        #endregion

        // Restarts the clock so the picture stage gets its own full animationTime.
        startTime = Time.time;
        achievementManagerGameObject.transform.GetChild(3).gameObject.SetActive(true);

        #region increasePic

        while (true)
        {
            float t = (Time.time - startTime) / animationTime;
            achievementPic.transform.localScale = new Vector3
                (Mathf.SmoothStep(0, 1, t), Mathf.SmoothStep(0, 1, t), 1);
            if (t > 1)
                break;


            yield return null;
        }
        #endregion

        achievementManagerGameObject.transform.GetChild(4).gameObject.SetActive(true);
    }
    #endregion

}
