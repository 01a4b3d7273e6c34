/*
 * Runs the main menu scene: a singleton that Start sets up from PlayerPrefs, then switches between
 * the world-selection buttons, a per-world mission submenu, an achievements grid and an info
 * panel. Every switch goes through ChangeMenuButtons, which starts a screen fade and swaps buttons
 * and background biomes when it ends. Which worlds are locked is worked out by OpenWorld from
 * mission progress counted by PassedMissionsCounter, and it runs again after setup, after closing
 * the info panel and after a plane is bought. Update reads touch or mouse input each frame, which
 * the info panel and the world-opening popup depend on.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

/// <summary>
/// Держит в себе почти всю логику меню
/// </summary>
public class MenuManager : MonoBehaviour {
    #region constants
    public const int requiredMissionsToOpenWorld_1 = 5;
    public const int requiredMissionsToOpenWorld_2 = 15;
    public const int requiredMissionsToOpenInfinitiveMisson = 5;
    #endregion constants
    #region singleton
    /// <summary>
    /// Set in Awake with no duplicate check, so the last MenuManager to wake wins; other scripts
    /// reach the menu through Instance.
    /// </summary>
    static MenuManager _Instance = null;
    public static MenuManager Instance {
        get {
            return _Instance;
        }
    }

    void Awake() {
        _Instance = this;
        // The static currentBiome starts from the saved biome before any Start runs, with 0 as the
        // default.
        currentBiome = PlayerPrefs.GetInt("Current Biome", 0);
    }
    #endregion singleton
    #region Link to Unity
    public GameObject[] biomesArray;
    public GameObject[] mainMenuButtons;
    [Header("Home must be last in array")]
    public GameObject[] subMenuButtons;
    [Space(10)]
    public GameObject achievementButton;
    public Button infoButton;
    public GameObject[] achievementsList;
    public Sprite enabledAudio, disabledAudio, enabledAudio_1, disabledAudio_1;
    public static int currentBiome;
    public Color[] textColors, outLineColors;
    #endregion
    #region Private variables
    private bool isMainMenu = true;
    /// <summary>
    /// Index of the biome background shown at setup; -1 until Initiation reads the saved biome.
    /// </summary>
    public int currentBackgroundBiome = -1;

    /// <summary>
    /// One text colour per achievement column (0–3) used by AnalyzeAchievements, matched index for
    /// index with outlineColor.
    /// </summary>
    private Color[] textColor = new Color[] {
        new Color(0.87058824f, 0.5411765f, 0.3529412f),
        new Color(0.7764706f, 0.7647059f, 0.7764706f),
        new Color(0.96862745f, 0.78039217f, 0.03137255f),
        new Color(0.7411765f, 0.57254905f, 0.96862745f)
    };

    private Color[] outlineColor = new Color[] {
        new Color(0.5019608f, 0.24705882f, 0.12941177f),
        new Color(0.41960785f, 0.42745098f, 0.41960785f),
        new Color(0.57254905f, 0.43529412f, 0.019607844f),
        new Color(0.16078432f, 0.047058824f, 0.4509804f)
    };

    private SubMenuManager[] submenuManager_Script;
    private GameObject soundSettings_0; /// sound
    private GameObject soundSettings_1; /// music
    private Text attentionExitText;
    private Text[] submenuButtonText;
    private NicerOutline[] submenuButtonOutline;
    private int currBiomeInPlaneMenu;
    private GameObject[] buttonOfWorlds;
    /// <summary>
    /// Null unless exactly one finger is down this frame; refreshed at the top of every Update.
    /// </summary>
    private Touch? currentTouch;
    /// <summary>
    /// Back presses counted toward quitting; reset when more than 2 s pass since lastPush.
    /// </summary>
    private int countEsc;
    private float lastPush;
    public GameObject subMenu, achievementListObj, achievement, achievementPic;
    public Sprite[] spritesClosedWorld, spritesOpenWorld;
    public TextMeshProUGUI scoreText;
    [TextArea(1, 6)]
    public string infoText;
    public ScreenFaderSE screenFaderSE;
    #endregion

    void Start () {
        Initiation();
        BuyPlanes.Instance.onPlaneBuyButton += OnPlaneBought;
    }
/// <summary>
/// Делает инициализацию переменных
/// </summary>
	public void Initiation() {
        // Arrays are sized to the submenu buttons, and Home is expected as their last element.
        submenuManager_Script = new SubMenuManager[subMenuButtons.Length];
        submenuButtonText = new Text[subMenuButtons.Length];
        submenuButtonOutline = new NicerOutline[subMenuButtons.Length];

        // The saved int becomes the float volume, so only 0 or 1 is possible unless another value
        // was stored.
        AudioListener.volume = PlayerPrefs.GetInt("Volume", 1);

        // Single throws unless exactly one button has this name, so these names must stay unique
        // in mainMenuButtons.
        soundSettings_0 = mainMenuButtons.Single(go => go.name == "Sound Settings");
        soundSettings_1 = mainMenuButtons.Single(go => go.name == "Sound Settings-2");

        attentionExitText = mainMenuButtons.Single(go => go.name == "Attention Exit").GetComponent<Text>();

        AchievementManager.Instance.SetMenuManager(this);

        Image image = soundSettings_0.GetComponent<Image>();
        image.sprite = AudioContainer.IsSoundEnabled() ? enabledAudio : disabledAudio;
        image = soundSettings_1.GetComponent<Image>();
        image.sprite = AudioContainer.IsMusicEnabled() ? enabledAudio_1 : disabledAudio_1;

        // With no saved key this is 0, so the first biome is shown.
        currentBackgroundBiome = PlayerPrefs.GetInt("Current Biome");
        // Every background stays active; only the current one is placed at y -0.8 and the rest are
        // parked at y 120.
        for (int i = 0; i < biomesArray.Length; i += 1)
        {
            if (i == currentBackgroundBiome)
            {
                biomesArray[i].transform.position = new Vector2(0, -0.8f);
                biomesArray[i].SetActive(true);
            }
            else
            {
                biomesArray[i].transform.position = new Vector2(0, 120);
                biomesArray[i].SetActive(true);
            }
        }

        // Fixed at 7 slots, enough for seven world buttons, which OpenWorld reads by index 1–3.
        buttonOfWorlds = new GameObject[7];
        var j = 0;
        var m = 0;
        for (var i = 0; i < mainMenuButtons.Length; i++)
        {
            // j advances only past buttons without "Infinitive" in the name, so j and m stay equal
            // and the progress reads "passed/total" for biome j, e.g. "3/10".
            if (mainMenuButtons[i].name.Contains("biome"))
            {
                buttonOfWorlds[j] = mainMenuButtons[i];
                if (!mainMenuButtons[i].name.Contains("Infinitive"))
                {
                    mainMenuButtons[i].GetComponent<BiomeButton>().SetProgress(PassedMissionsCounter((Biome)j) + "/" + ManagerScript.MissionCount((Biome)m++).ToString());
                    j += 1;
                }
            }
        }
        // Runs last so the locked worlds are switched off after every button has its progress
        // text.
        OpenWorld();
    }

    private Touch? getCurrentTouch() {
        // With two or more fingers this returns null and getDown/getUp fall back to the mouse.
        if (Input.touchCount == 1) {
            return Input.GetTouch(0);
        }
        return null;
    }

    private bool getDown() {
        if (currentTouch != null) {
            return ((Touch)currentTouch).phase == TouchPhase.Began;
        } else {
            // Mouse clicks count only if a mouse or stylus is reported; otherwise there is no
            // press.
            bool flag = Input.mousePresent || Input.stylusTouchSupported;
            return flag ? Input.GetMouseButtonDown(0) : false;
        }
    }

    /// <summary>
    /// Without a touch this reports the frame the mouse button is released.
    /// </summary>
    private bool getUp() {
        if (currentTouch != null) {
            TouchPhase temp = ((Touch)currentTouch).phase;
            return temp == TouchPhase.Canceled || temp == TouchPhase.Ended;
        } else {
            bool flag = Input.mousePresent;
            return flag ? Input.GetMouseButtonUp(0) : false;
        }
    }
	void Update () {
        currentTouch = getCurrentTouch();
        // Any release while the info panel is open closes it, wherever the tap lands.
        if (infoState && getUp()) {
            InfoButton();
        }
        #region exit
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                // Back first closes the info panel and does not count toward quitting.
                if (infoState) {
                    InfoButton();
                    return;
                }
                // Back must be pressed twice within 2 s to quit. A press after a longer gap starts
                // the count again and shows the warning again.
                if (Time.time - lastPush > 2f) {
                    // Example: first press at t=10 resets the count (lastPush starts at 0), stores
                    // 10 and shows the warning; a press at t=11 makes countEsc 2 and quits; a
                    // press at t=13 instead starts over.
                    countEsc = 0;
                }
                if (countEsc == 0) {
                    lastPush = Time.time;
                }
                countEsc += 1;
                if (countEsc == 1) {
                    StartCoroutine(DisappearingText(attentionExitText, "For exit press \"Back\" again"));
                } else if (countEsc >= 2) {
                    Application.Quit();
                }
            }
        }
        #endregion
    }

	/// <summary>
	/// Ease-out lerp for value in 0..1: value 0.5 gives sin(π/4) ≈ 0.707 of the way.
	/// </summary>
	public static float Sinerp(float start, float end, float value){
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Ease-in lerp: value 0.5 gives 1 − cos(π/4) ≈ 0.293 of the way.
	/// </summary>
	public static float Coserp(float start, float end, float value){
		return Mathf.Lerp(start, end, 1.0f - Mathf.Cos(value * Mathf.PI * 0.5f));
	}

	private void ChangeMenuButtons(bool isMainMenu) {
        this.isMainMenu = isMainMenu;

        // The button swap waits this same 0.15 s that the fader is given, so the swap comes after
        // the darkening.
        float time = 0.15f;
        StartCoroutine(ChangeMenuButtons(isMainMenu, time));
        // SomeMethod unsubscribes itself, so each switch gets exactly one follow-up
        // BlackoutScreen.
        screenFaderSE.OnFinish += SomeMethod;
        screenFaderSE.Fader(time, new Color(0f, 0f, 0f, 0.95f), false);
    }

    void SomeMethod() {
        screenFaderSE.OnFinish -= SomeMethod;
        // A negative delay makes BlackoutScreen skip its wait and fade at once.
        StartCoroutine(BlackoutScreen(-1f));
    }

    IEnumerator ChangeMenuButtons(bool isMainMenu, float delay) {
        yield return new WaitForSeconds(delay);
        ChangeMenuButtonsOld(isMainMenu);
    }

    void ChangeMenuButtonsOld(bool isMainMenu) {
        for (var i = 0; i < mainMenuButtons.Length; i++) {
            mainMenuButtons[i].SetActive(isMainMenu);
        }

        // The submenu is placed for the current biome whenever the main menu is hidden.
        subMenu.GetComponent<MissionsButtersPositioner>().SetPosition(!isMainMenu, currentBiome);

        BuyPlanes.Instance.Turn(isMainMenu);

        // Backgrounds move only for biomes 0–2; for 3–6 they stay where they were. Every
        // background is parked at y 120 first, then the current one comes back to y -0.8.
        if (currentBiome <= 2) {
            for (var i = 0; i < biomesArray.Length + 4; i++) {
                if (i < biomesArray.Length) {
                    biomesArray[i].transform.position = new Vector2(0, 120);
                }
                if (isMainMenu) {
                    if (i == currentBiome) {
                        biomesArray[i].transform.position = new Vector2(0, -0.8f);
                    }
                } else {
                    if (i == currentBiome) {
                        if (i > 2) {
                            biomesArray[0].transform.position = new Vector2(0, -0.8f);
                        } else {
                            biomesArray[i].transform.position = new Vector2(0, -0.8f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Выводит спрайт черного экрана на небольшое время
    /// </summary>
    /// <param name="time">Время</param>
    IEnumerator BlackoutScreen(float delay = 0.15f, float time = 0.2f) {
        // Zero or negative delay skips the wait.
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }

        // The fade runs only while screenColor is set on the fader.
        if (screenFaderSE.screenColor) {
            screenFaderSE.Fader(time, new Color(0f, 0f, 0f, 0.9f), false);
        }
    }

    public void SoundsSettingsToggle() {
        Image image = soundSettings_0.GetComponent<Image>();
        // After the flip both icons are set again from the state AudioContainer now reports.
        AudioContainer.SetSound(!AudioContainer.IsSoundEnabled());
        image.sprite = AudioContainer.IsSoundEnabled() ? enabledAudio : disabledAudio;
        soundSettings_1.GetComponent<Image>().sprite = AudioContainer.IsMusicEnabled() ? enabledAudio_1 : disabledAudio_1;
    }

    public void MusicSettingsToggle() {
        // Music cannot be toggled while sound is off.
        if (!AudioContainer.IsSoundEnabled()) {
            return;
        }
        AudioContainer.SetMusic(!AudioContainer.IsMusicEnabled());
        soundSettings_1.GetComponent<Image>().sprite = AudioContainer.IsMusicEnabled() ? enabledAudio_1 : disabledAudio_1;
    }

    public static IEnumerator DisappearingText(Text textComponent, string text) {
        textComponent.text = text;
        Color newColor = textComponent.color;
        newColor.a = 1;
        textComponent.color = newColor;

        // Full opacity holds 0.7 s before fading.
        yield return new WaitForSeconds(.7f);

        WaitForSeconds waiting = new WaitForSeconds(0.033f);
        // Alpha drops by 0.033 about every 0.033 s, about 31 steps or 1 s; the last step leaves
        // alpha near 0.01, so it is set to 0 after the loop.
        for (float t = 1; t >= 0; t -= 0.033f) {
            newColor.a = t;
            textComponent.color = newColor;
            yield return waiting;
        }

        newColor.a = 0;
        textComponent.color = newColor;
    }

    void OnPlaneBought() {
        // The saved best score is shown with 0 when none is stored.
        scoreText.text = ": " + PlayerPrefs.GetInt("Largest score", 0);
        BiomeButtonManager();
    }
    /// <summary>
    /// Biome buttons are only usable while the current plane is owned. After they are re-enabled the
    /// menu is set up again: progress texts, then the locked worlds on top.
    /// </summary>
    void BiomeButtonManager() {
        bool flag = BuyPlanes.Instance.isCurrentPlaneBought;

        for (var i = 0; i < mainMenuButtons.Length; i++) {
            if (mainMenuButtons[i].name.Contains("biome")) {
                mainMenuButtons[i].GetComponent<BiomeButton>().Turn(flag);
            }
        }

        if (flag) {
            Initiation();
        }
    }
    /// <summary>
    /// Biome buttons store their index (0–6) in the static currentBiome and open the submenu for
    /// it.
    /// </summary>
    public void FirstBiomeButton() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        currentBiome = 0;
        ChangeMenuButtons(false);
    }

    public void SecondBiomeButton() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        currentBiome = 1;
        ChangeMenuButtons(false);
    }

    public void ThirdBiomeButton() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        currentBiome = 2;
        ChangeMenuButtons(false);
    }

    /// <summary>
    /// Indices 3–6 do not move the background in ChangeMenuButtonsOld, so the last one shown stays.
    /// </summary>
    public void EasyBiome() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        currentBiome = 3;
        ChangeMenuButtons(false);
    }

    public void NormalBiome() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        currentBiome = 4;
        ChangeMenuButtons(false);
    }

    public void HardBiome() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        currentBiome = 5;
        ChangeMenuButtons(false);
    }

    public void ExtremeBiome() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        currentBiome = 6;
        ChangeMenuButtons(false);
    }

    public void BackToHomeButton() {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        ChangeMenuButtons(true);
        // Closes the achievements grid if it was open and brings its button back.
        achievementListObj.SetActive(false);
        achievementButton.SetActive(true);
    }

    void SetInfoStateTrue() {
        infoState = true;
    }

    /// <summary>
    /// True while the info panel is open; Update then closes it on any release.
    /// </summary>
    bool infoState = false;
    public void InfoButton() {
        screenFaderSE.Fader(0.3f, new Color(0f, 0f, 0f, 0.95f), true);
        if (!infoState) {
            // The flag is set 0.1 s later, so the same release that pressed the info button is not
            // seen by Update as a close.
            Invoke("SetInfoStateTrue", 0.1f);
            achievementButton.GetComponent<Button>().interactable = false;
            soundSettings_0.GetComponent<Button>().interactable = false;
            soundSettings_1.GetComponent<Button>().interactable = false;
            infoButton.interactable = false;
            for (var i = 0; i < mainMenuButtons.Length; i++) {
                if (mainMenuButtons[i].name.Contains("biome")) {
                    mainMenuButtons[i].GetComponent<Button>().interactable = false;
                }
            }
            // Passing false here puts infoText on screen and turns the plane shop off.
            ShowCredits(false);
        } else {
            infoState = false;
            achievementButton.GetComponent<Button>().interactable = true;
            soundSettings_0.GetComponent<Button>().interactable = true;
            soundSettings_1.GetComponent<Button>().interactable = true;
            infoButton.interactable = true;
            for (var i = 0; i < mainMenuButtons.Length; i++) {
                if (mainMenuButtons[i].name.Contains("biome")) {
                    mainMenuButtons[i].GetComponent<Button>().interactable = true;
                }
            }
            // Every biome button was just made interactable, so OpenWorld turns the locked ones
            // off again.
            OpenWorld();
            ShowCredits(true);
        }
    }

    void ShowCredits(bool isOnScreen) {
        // Looked up by name each call; an object named "Credits" must exist in the scene.
        GameObject tempObject = GameObject.Find("Credits");
        TextMeshProUGUI tempText = tempObject.GetComponent<TextMeshProUGUI>();
        // false fills the credits text and hides the plane shop; true clears it and shows the
        // shop.
        tempText.text = isOnScreen ? string.Empty : infoText;

        BuyPlanes.Instance.Turn(isOnScreen);
    }

    public void ShowAchievements() {
        // Does nothing outside the main menu.
        if (!isMainMenu) {
            return;
        }
        achievementListObj.SetActive(true);
        achievementListObj.GetComponent<AchievementButtonsPositioner>().SetPosition(false, currentBiome);

        AudioContainer.PlaySound(SoundType.ButtonSound);
        screenFaderSE.Fader(0.01f, new Color(0f, 0f, 0f, 0.9f), false);
        // Uses the default 0.15 s delay and 0.2 s fade after the quick 0.01 s fade above.
        StartCoroutine(BlackoutScreen());

        BuyPlanes.Instance.Turn(false);

        for (var i = 0; i < mainMenuButtons.Length; i++) {
            mainMenuButtons[i].SetActive(false);
            // Only as many cells as there are main menu buttons are enabled here;
            // AnalyzeAchievements sets all 32 itself.
            if (achievementsList.Length > i) {
                achievementsList[i].SetActive(true);
            }
        }
        achievementButton.SetActive(false);
        // Home is read from the last slot, as the inspector header requires.
        subMenuButtons[subMenuButtons.Length - 1].SetActive(true);
        AnalyzeAchievements();
    }
    void AnalyzeAchievements() {
        Achievement[] achievements = AchievementManager.Instance.achievements;
        Color tempColor = new Color(0.7058824f, 0.7058824f, 0.7058824f);
        // 4 columns by 8 rows, so achievementsList needs at least 32 cells and achievements at
        // least 8 entries; column i, row j is cell i*8+j, e.g. column 2, row 3 is cell 19.
        int col = 4;
        int row = 8;

        for (var i = 0; i < col; i += 1) {
            for (var j = 0; j < row; j += 1) {
                int index = i * row + j;
                // Each cell is turned on first and may be turned off again below when it has no
                // sprite.
                achievementsList[index].SetActive(true);
                string variantS = achievements[j].ReturnClassName(i);
                int resultInt = achievements[j].ReturnRecordInPercent(i);
                RectTransform tempRT = achievementsList[index].GetComponent<RectTransform>();

                #region Обработка цветов текста и обводки
                // Cell 7, the last row of column 0, takes the colours of column 3.
                if (index != 7) {
                    achievementsList[index].GetComponentInChildren<Text>().color = textColor[i];
                    achievementsList[index].GetComponentInChildren<UnityEngine.UI.Extensions.NicerOutline>().effectColor = outlineColor[i];
                } else {
                    achievementsList[index].GetComponentInChildren<Text>().color = textColor[3];
                    achievementsList[index].GetComponentInChildren<UnityEngine.UI.Extensions.NicerOutline>().effectColor = outlineColor[3];
                }
                #endregion

                #region Обработка цвета фона ячейки в зависимости от результата
                // Cells under 100% get a grey background.
                if (resultInt < 100) {
                    achievementsList[index].GetComponent<Image>().color = tempColor;
                }
                #endregion

                #region Обработка текста ячейки
                // The column index minus one is passed, so column 0 asks about -1.
                bool isAchieved = achievements[j].IsAchieved(i - 1);
                if (isAchieved) {
                    // Column 0 shows the class name above the percentage; other columns show only
                    // the percentage.
                    if (i == 0) {
                        achievementsList[index].GetComponentInChildren<Text>().text = variantS + "\n" + resultInt.ToString() + "%";
                    } else {
                        achievementsList[index].GetComponentInChildren<Text>().text = resultInt.ToString() + "%";
                    }
                } else {
                    achievementsList[index].GetComponentInChildren<Text>().text = string.Empty;
                }
                #endregion

                #region Обработка спрайта ячейки
                Sprite tempSprite = achievements[j].ReturnSpriteAchieve(i);
                if (tempSprite != null) {
                    achievementsList[index].GetComponent<Image>().sprite = tempSprite;
                    // Size is the sprite's half-extents in world units times 115, e.g. extents 0.5
                    // by 0.4 give 57.5 by 46.
                    tempRT.sizeDelta = new Vector2(achievementsList[index].GetComponent<Image>().sprite.bounds.extents.x * 115f, achievementsList[index].GetComponent<Image>().sprite.bounds.extents.y * 115f);
                } else {
                    achievementsList[index].SetActive(false);
                }
                #endregion
            }
        }
    }

    #region NewOpenWorld
    void OpenWorld() {
        int openedWorlds = PlayerPrefs.GetInt("Opened worlds", 0);
        // Nothing is locked once as many worlds are opened as there are backgrounds.
        if (openedWorlds == biomesArray.Length) {
            return;
        }

        // Sum of passed missions over biomes 0, 1 and 2.
        int passedMissionsCounter = MenuManager.PassedMissionsCounter(3);
        if (openedWorlds <= 2) {
            buttonOfWorlds[3].GetComponent<BiomeButton>().Turn(false);
            if (openedWorlds == 2) {
                int tempMissionsCounter = MenuManager.PassedMissionsCounter(Biome.EpisodeIII);
                // With two worlds open, world 3 shows passed missions in EpisodeIII over 5, e.g. 3
                // passed gives 0.6.
                float tempPercent = tempMissionsCounter == 0 ? 0 : (tempMissionsCounter / (float)(15 - 10));
                buttonOfWorlds[3].GetComponent<BiomeButton>().SetPercent(tempPercent);
            }
        }

        if (openedWorlds == 1) {
            // With one world open, world 2's progress counts from 5 up to 15, the same values as
            // the constants above: 9 passed gives (9−5)/10 = 0.4.
            float percent = ((passedMissionsCounter - 5) / (float)(15 - 5));
            buttonOfWorlds[2].GetComponent<BiomeButton>().Turn(false);
            buttonOfWorlds[2].GetComponent<BiomeButton>().SetPercent(percent);
        } else if (openedWorlds == 0) {
            // With none open, world 1 shows passed/5, e.g. 2 gives 0.4, and world 2 is locked too.
            float percent = (passedMissionsCounter / (float)5);
            buttonOfWorlds[1].GetComponent<BiomeButton>().Turn(false);
            buttonOfWorlds[1].GetComponent<BiomeButton>().SetPercent(percent);
            buttonOfWorlds[2].GetComponent<BiomeButton>().Turn(false);
        }
    }

    /// <summary>
    /// A mission counts as passed when its saved progress is above 0; missions 0 to MissionCount−1
    /// are checked.
    /// </summary>
    public static int PassedMissionsCounter(Biome biome) {
        int targetBiomeIndex = (int)biome;
        int maxBiomeMissions = ManagerScript.MissionCount(biome);
        int resultMissionsCounter = 0;

        for (var i = 0; i < maxBiomeMissions; i++) {
            if (GamePrefsManager.GetPlayerProgress(targetBiomeIndex, i) > 0) {
                resultMissionsCounter += 1;
            }
        }
        return resultMissionsCounter;
    }

    /// <summary>
    /// Sums the per-biome counts for biomes 0 to biomeCount−1; 0 or less gives 0.
    /// </summary>
    public static int PassedMissionsCounter(int biomeCount = 3) {
        int resultMissionsCounter = 0;

        for (var i = 0; i < biomeCount; i += 1) {
            resultMissionsCounter += PassedMissionsCounter((Biome)(i));
        }
        return resultMissionsCounter;
    }
    #endregion

#region Opening world
    public void OpeningWorld(string text, Sprite sprite) {
        // The popup picture is centred on the camera's x at y 0.
        achievementPic.transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        achievementPic.SetActive(true);
        achievement.SetActive(true);
        // Children 3 and 4 stay hidden until Anim reaches its later steps; child 1 holds the
        // title.
        achievement.transform.GetChild(3).gameObject.SetActive(false);
        achievement.transform.GetChild(4).gameObject.SetActive(false);
        // Picture and title start at scale 0 and font size 1 so Anim can grow them.
        achievementPic.transform.localScale = new Vector3(0, 0, 0);
        achievementPic.GetComponent<SpriteRenderer>().sprite = sprite;
        Text titleText = achievement.transform.GetChild(1).GetComponent<Text>();
        NicerOutline titleOutline = achievement.transform.GetChild(1).GetComponent<NicerOutline>();
        titleText.text = text;
        titleText.fontSize = 1;
        StartCoroutine(Anim(2.5f, 0.5f, titleText, titleOutline));
    }
    /// <summary>
    /// Three steps in order: the title grows to font size 100 over 0.3 s, the picture scales from 0
    /// to 1 over animationTime, then it waits for a tap or for delayTime since the scaling began.
    /// getDown relies on Update refreshing currentTouch each frame.
    /// </summary>
    IEnumerator Anim(float delayTime, float animationTime, Text titleText, NicerOutline titleOutline) {
        Color textColor = titleText.color;
        textColor.a = 1;
        titleText.color = textColor;
        Color originOutlineColor = titleOutline.effectColor;
        originOutlineColor.a = 1;
        titleOutline.effectColor = originOutlineColor;

        AudioContainer.PlaySound(SoundType.AchievementSound);

        int fontSize = 100;
        float startTime = Time.time;

        while (true) {
            float t = (Time.time - startTime) / 0.3f;
            titleText.fontSize = (int)(fontSize * Mathf.SmoothStep(0, 1, t));
            // Kept at least 1, as SmoothStep gives 0 at the start.
            titleText.fontSize = titleText.fontSize < 1 ? 1 : titleText.fontSize;
            if (t > 1.0f) {
                break;
            }
            yield return null;
        }
        startTime = Time.time;
        achievement.transform.GetChild(3).gameObject.SetActive(true);
        while (true) {
            float t = (Time.time - startTime) / animationTime;
            achievementPic.transform.localScale = new Vector3(Mathf.SmoothStep(0, 1, t), Mathf.SmoothStep(0, 1, t), 1);
            if (t > 1.0f) {
                break;
            }
            yield return null;
        }

        achievement.transform.GetChild(4).gameObject.SetActive(true);
        while (true) {
            if (getDown()) {
                // After a tap the popup closes one frame later.
                yield return null;
                break;
            }
            // startTime was set before the scaling, so with 2.5 and 0.5 the popup stays at most
            // about 2 s after the picture reaches full size.
            if ((Time.time - startTime) >= delayTime) {
                break;
            }
            yield return null;
        }

        achievementPic.GetComponent<SpriteRenderer>().sprite = null;
        achievement.SetActive(false);
        achievementPic.SetActive(false);
    }
    #endregion
}
