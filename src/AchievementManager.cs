/*
 * Drives the achievement popups for a scene. Awake publishes the singleton, which Achievement
 * reads for the shared popup objects. Start builds the eight achievements in a fixed order that
 * the indices in Init and Update rely on, gives each the scene and this manager, and passes each
 * tracker the script it needs. Each frame, gameplay scenes feed Loop. In the other scenes Aviator
 * is tracked until it is achieved, and then Delay runs once. Delay shows a new record, a newly
 * opened world and every newly passed achievement, one after another, each held until a timeout or
 * a tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class AchievementManager : MonoBehaviour
{
    #region Instance

    private static AchievementManager _Instance;

    public static AchievementManager Instance
    {
        get
        { return _Instance; }
    }

    #endregion

    public GameObject achievementObject;
    public GameObject achievementPicture;
    public float achievDelay;
    /// <summary>
    /// When set, Start wipes every PlayerPrefs key, including saved tiers, totals and opened
    /// worlds.
    /// </summary>
    public bool DeleteAll;
    public Achievement[] achievements;

    public Sprite[] spritesOpenWorld;

    Player player_Script;
    ScoreManager scoreManager_Script;
    MenuManager menuManager_Script;

    Coroutine delay;

    Scene scene;

    public Sprite newRecordAchievementSpite;
    #region mobileTouch

    private Touch? currentTouch;

    /// <summary>
    /// Reports a touch only when exactly one finger is down. Otherwise it returns null and getDown
    /// falls back to the mouse.
    /// </summary>
    private Touch? getCurrentTouch()//return cuttent touch
    {
        if (Input.touchCount == 1)
            return Input.GetTouch(0);
        return null;
    }

    /// <summary>
    /// A touch counts only in its Began phase. A mouse or stylus counts only on the frame the
    /// button goes down, and in every other case the result is false.
    /// </summary>
    private bool getDown()// return true if touch or click mous is detected
    {
        if (currentTouch != null)
        {
            return currentTouch.Value.phase == TouchPhase.Began;
        }
        else if (Input.mousePresent || Input.stylusTouchSupported)
        {
            return Input.GetMouseButtonDown(0);
        }
        return false;
    }

    #endregion

    void Awake()
    {
        _Instance = this;
    }
    void Start()
    {
        // This runs before the achievements are created, so Aviator's first TrackAchieve already
        // sees the wiped "Aviator" flag.
        if (DeleteAll)
            PlayerPrefs.DeleteAll();

        achievements = new Achievement[8];

        achievements[0] = new Loop();
        achievements[1] = new Miner();
        achievements[2] = new Perfectionist();
        achievements[3] = new Pathfinder();
        achievements[4] = new Magneto();
        achievements[5] = new Adventurer();
        achievements[6] = new Explorer();
        achievements[7] = new Aviator();

        // The scene is read once here. Update and every FinalCount branch on this value.
        scene = SceneManager.GetActiveScene();

        foreach (var item in achievements)
        {
            item.scene = scene;
        }

        Init();

        // In scene 1 this reads Aviator's saved flag immediately, so Update's first frame already
        // knows whether it was achieved.
        if (scene.buildIndex == 1)
        {
            (achievements[7] as Aviator).TrackAchieve();
        }
    }



    /// <summary>
    /// These setters only fill the manager's fields. Init passes these fields on during Start, so a
    /// script set after Start never reaches Loop, Miner, Perfectionist, Magneto or Aviator.
    /// </summary>
    public void SetPlayer_Script(Player script)
    {
        player_Script = script;
    }
    public void SetScoreManager(ScoreManager sc)
    {
        scoreManager_Script = sc;
    }
    public void SetMenuManager(MenuManager script)
    {
        menuManager_Script = script;
    }

    void Init()
    {
        foreach (var item in achievements)
        {
            item.SetAchivementManager(this);
        }
        (achievements[0] as Loop).Init(player_Script);
        (achievements[1] as Miner).Init(scoreManager_Script);
        (achievements[2] as Perfectionist).Init(scoreManager_Script);
        (achievements[4] as Magneto).Init(player_Script);
        (achievements[7] as Aviator).Init(menuManager_Script);
    }

    void Update()
    {
        currentTouch = getCurrentTouch();

        // Scenes after index 1 are gameplay, where Loop counts rotations every frame.
        if (scene.buildIndex > 1)
        {
            (achievements[0] as Loop).TrackAchieve();
        }
        else//Shop
        {
            // Until Aviator is achieved it rescans the bought planes each frame. The first frame
            // that sees it achieved sets once, so Delay can start at most once per manager.
            var isAchieved = (achievements[7] as Aviator).isAchieved;
            if (!isAchieved)
            {
                (achievements[7] as Aviator).TrackAchieve();
            }
            else if (isAchieved && !once)
            {
                once = true;
                // A stored "Aviator" of 1 means FinalCount already saved the tier, so the sequence
                // is skipped and the title is announced only one time.
                if (PlayerPrefs.GetInt("Aviator") == 1)// For one time tell achievement name
                {
                    return;
                }
                StartCoroutine(Delay(2.5f));
            }
        }
    }

    bool once;


    /// <summary>
    /// Opens at most one world per call and returns true only when it started a popup. Example:
    /// "Opened worlds" is 0 and 6 missions are passed, so the Snow popup shows and the count
    /// becomes 1. Lava needs another call with at least 15 passed. Once the count reaches
    /// totalWorldNum - 1 = 3, nothing more happens.
    /// </summary>
    bool WorldOpeningAchivement()
    {
        var openedWorlds = PlayerPrefs.GetInt("Opened worlds");//number of opened worlds

        int totalWorldNum = 4;//number of worlds

        if (openedWorlds == totalWorldNum - 1 || spritesOpenWorld == null || spritesOpenWorld.Length < 2)
            return false;

        int passedMission = MenuManager.PassedMissionsCounter(totalWorldNum - 1);

        if (openedWorlds == 0 && passedMission >= 5)
        {

            ShowAchievement("You have opened\n'Snow World'",
                 spritesOpenWorld[0]);
            PlayerPrefs.SetInt("Opened worlds", 1);
            return true;
        }
        else if (openedWorlds == 1 && passedMission >= 15)
        {
            ShowAchievement("You have opened\n'Lava World'",
                spritesOpenWorld[1]);
            PlayerPrefs.SetInt("Opened worlds", 2);
            return true;
        }
        else if (openedWorlds == 2 &&
            MenuManager.PassedMissionsCounter(Biome.EpisodeIII) >= 5)
        {
            ShowAchievement("You have opened\n'Last World'",
                 spritesOpenWorld[2]);
            PlayerPrefs.SetInt("Opened worlds", 3);
            return true;
        }
        else
            return false;

    }


    public void ShowNewRecord(int score)
    {
        StartCoroutine(ShowRecord(score));
    }

    /// <summary>
    /// Places the popup at the camera's x, keeps it visible for 2.5 s and hides it again.
    /// </summary>
    IEnumerator ShowRecord(int score)
    {
        achievementPicture.transform.position =
                new Vector3(Camera.main.transform.position.x,
                0, 0);
        achievementPicture.SetActive(true);
        achievementObject.SetActive(true);
        ShowRecordAchievement(score);
        yield return new WaitForSeconds(2.5f);
        achievementPicture.SetActive(false);
        achievementObject.SetActive(false);
    }

    void ShowRecordAchievement(int score)
    {
        ShowAchievement("New Record:\n" + score.ToString(),
                newRecordAchievementSpite);
    }

    /// <summary>
    /// Does the same setup as Achievement.ShowAchievement, but with a caller-given text and sprite,
    /// and starts the shared animation coroutine on this manager.
    /// </summary>
    public void ShowAchievement(string text, Sprite sprite)
    {
        achievementObject.transform.GetChild(3).gameObject.SetActive(false);
        achievementObject.transform.GetChild(4).gameObject.SetActive(false);
        achievementPicture.transform.localScale = new Vector3(0, 0, 0);
        achievementPicture.GetComponent<SpriteRenderer>().sprite = sprite;
        UnityEngine.UI.Text newRecordText = achievementObject.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>();
        UnityEngine.UI.Extensions.NicerOutline outline = achievementObject.transform.GetChild(1).GetComponent<UnityEngine.UI.Extensions.NicerOutline>();
        newRecordText.text = text; newRecordText.fontSize = 1;
        StartCoroutine
             (Achievement.OpenAchievemenets(achievementObject, achievementPicture, 0.5f, newRecordText, outline));
    }

    /// <summary>
    /// Ends when waitTime has elapsed or on a tap or click. After a press it yields one more frame
    /// first, so the caller resumes no earlier than the frame after the press.
    /// </summary>
    IEnumerator WaitTimeOrClick(float waitTime)
    {
        float startTime = Time.time;
        while (true)
        {
            if (getDown())
            {
                yield return null;
                break;
            }
            if (Time.time - startTime >= waitTime)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shows the popups in a fixed order: a new infinite-mission record, then an opened world, then
    /// each achievement in array order. FinalCount runs for every achievement here, and only those
    /// that report achieved are shown. The picture's sprite is cleared between popups, and both
    /// popup objects are hidden at the end.
    /// </summary>
    public IEnumerator Delay(float delay)
    {
        achievementPicture.transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        achievementPicture.SetActive(true);
        achievementObject.SetActive(true);


        if (GameOptions.Instance.IsInfinitiveMission() &&
            MissionManager.Instance.SaveInfinitiveMissionScore())
        {
            ShowRecordAchievement(ScoreManager.Instance.presentScore);
            yield return WaitTimeOrClick(delay);
            achievementPicture.GetComponent<SpriteRenderer>().sprite = null;
        }

        if (WorldOpeningAchivement())
        {
            yield return WaitTimeOrClick(delay);
            achievementPicture.GetComponent<SpriteRenderer>().sprite = null;
        }


        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].FinalCount();
            if (achievements[i].achieved)
            {
                achievements[i].ShowAchievement();
                yield return WaitTimeOrClick(delay);
                achievementPicture.GetComponent<SpriteRenderer>().sprite = null;
            }
        }

        achievementObject.SetActive(false);
        achievementPicture.SetActive(false);
    }
}
