/*
 * Drives the main menu end to end through the host's text commands. Each test starts from
 * GameTest's fresh engine with the menu already loaded, seeds PlayerPrefs keys, then issues
 * clicks, keys, taps, drags and waits. It reads back scene names, button states, label texts and
 * saved values. The static helpers look up live objects by name on every call, so they must follow
 * the wait that lets a scene settle, and they return null or throw once the named object is gone.
 * Reload seeds progress and reloads the menu, so values written after start-up reach the screens
 * that read them on load.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    [Fact]
    public void StartUpLoadsTheMenuOverSceneZeroAndKeepsTheOptionsAcrossScenes()
    {
        // References to the two singletons are kept before the round trip so that the later
        // Assert.Same checks can prove the menu reload reused them rather than building new ones.
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        var music = Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "Background AudioSource");
        Assert.True(music.isPlaying);
        Assert.Equal("music 0", music.clip.name);
        var options = GameOptions.Instance;
        var blocks = BlocksController.Instance;

        // Goes into the forest world, plays mission 0, then leaves through the pause menu, which
        // crosses two scene loads.
        Run("click biome 1", "wait 1", "click 0", "wait 1", "click Pause", "click Menu", "wait 1");

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Same(options, GameOptions.Instance);
        Assert.Same(blocks, BlocksController.Instance);
        // UnityEngine.Object's bool conversion is false for destroyed objects, so this checks that
        // both survived the loads and not just that the references match.
        Assert.True(options && blocks);
        // Single fails if the reloaded menu scene added a second GameOptions next to the kept one.
        Assert.Single(Object.FindObjectsOfType<GameOptions>());
        NoExceptions();
    }

    // Saves these values and loads the menu again, as coming back from a mission would.
    static void Reload(params (string key, int value)[] saved)
    {
        // The keys are written before LoadScene, and the wait lets the new scene start, so the
        // menu reads them during its own load.
        foreach (var (key, value) in saved)
            PlayerPrefs.SetInt(key, value);
        SceneManager.LoadScene("MainMenu");
        Run("wait 1");
    }

    /// <summary>
    /// The first TMP text under a world button holds both its name and its progress or percent
    /// line.
    /// </summary>
    static string World(string name) => Button(name).GetComponentInChildren<TMP_Text>().text;
    /// <summary>
    /// This uses activeSelf, so it reports the Lock child's own flag even when a parent is hidden.
    /// </summary>
    static bool Locked(string name) => Button(name).transform.Find("Lock").gameObject.activeSelf;
    static string Icon(string name) => Button(name).GetComponent<Image>().sprite.name;
    static AudioSource Music => Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "Background AudioSource");
    /// <summary>
    /// Buttons are ordered by GetIndex but compared by name, so tests can check that the labels
    /// differ from the indices.
    /// </summary>
    static string[] Grid => Object.FindObjectsOfType<MissionButton>().OrderBy(b => b.GetIndex()).Select(b => b.name).ToArray();
    /// <summary>
    /// Counts the status children whose sprite is named "propler_01". It throws if the button or
    /// its status clone is missing.
    /// </summary>
    static int Stars(string mission) =>
        Button(mission).transform.Find("Mission_Status(Clone)").Cast<Transform>().Count(s => s.GetComponent<Image>().sprite.name == "propler_01");
    /// <summary>
    /// The null-conditional makes an absent cell give null instead of throwing.
    /// </summary>
    static string Cell(int index) => GameObject.Find("Cell " + index)?.GetComponentInChildren<Text>().text;

    [Fact]
    public void WorldButtonsShowProgressLocksAndScores()
    {
        // The stars add up to 3+1+2 = 6, yet the label reads 3/11, so it counts missions that have
        // any stars, not the stars themselves.
        Reload(("Episode 1_0", 3), ("Episode 1_1", 1), ("Episode 1_2", 2), ("Largest score", 250), ("infinitive_score", 777));
        Assert.Equal("FOREST\n<size=75>3/11</size>", World("biome 1"));
        Assert.Equal("\n60%", World("biome 2"));
        Assert.True(Locked("biome 2") && Locked("biome 3") && !Locked("biome 1"));
        Assert.False(Button("biome 2").enabled);
        Assert.Equal(": 250", Text("Coins"));

        // PlayerPrefs is not cleared between the two calls to Reload, so the earlier progress is
        // kept and only the world count is added.
        Reload(("Opened worlds", 3));
        Assert.Equal("LAVA\n<size=75>0/20</size>", World("biome 3"));
        Assert.Equal("777", World("biome Infinitive"));
        NoExceptions();
    }

    [Fact]
    public void DifficultyWorldsListTheirOwnMissionsPlayTheirBlocksAndSaveUnderTheirNames()
    {
        // A forest-style key is set for world 3 to show that the Easy list ignores it: only "1" is
        // open and it has no stars.
        PlayerPrefs.SetInt("Episode 3_0", 3);
        Run("click Easy", "wait 1");
        Assert.Equal(Enumerable.Range(1, 16).Select(i => i.ToString()), Grid.Take(16));
        Assert.Equal(new[] { "1" }, Grid.Where(n => Button(n).interactable));
        Assert.Equal(0, Stars("1"));
        // The thirty-second wait lets the mission run to its end screen.
        Run("click 1", "wait 30");
        Assert.Equal("VICTORY", Text("FinalMissionText"));
        Run("click Menu", "wait 1", "click Easy", "wait 1");
        // The mission labelled "1" saves under Easy_0, one below its label.
        Assert.Equal((3, 3), (PlayerPrefs.GetInt("Easy_0"), Stars("1")));
        Assert.True(Button("2").interactable);

        // This sets Easy_1 through Easy_14, so the mission before "16" (index 15) has stars and
        // "16" opens.
        for (int i = 1; i < 15; i++)
            PlayerPrefs.SetInt("Easy_" + i, 1);
        Run("click Home", "wait 1", "click Easy", "wait 1", "click 16", "wait 30");
        Assert.Equal("VICTORY", Text("FinalMissionText"));
        Run("click Menu", "wait 1", "click Hard", "wait 1", "click 1", "wait 30");
        Assert.Equal("VICTORY", Text("FinalMissionText"));
        Run("click Menu", "wait 1", "click Normal", "wait 1");
        // Buttons named "31" are left out of both counts.
        Assert.Equal(18, Grid.Count(n => n != "31"));
        Run("click Home", "wait 1", "click Extreme", "wait 1");
        Assert.Equal(4, Grid.Count(n => n != "31"));
        NoExceptions();
    }

    [Fact]
    public void SoundAndMusicSwitchesChangeIconsAndVolumesAndLastToTheNextRun()
    {
        Run("click Sound Settings");
        Assert.Equal("sound off", Icon("Sound Settings"));
        Assert.Equal("music off", Icon("Sound Settings-2"));
        Assert.Equal(0, AudioContainer.Instance.soundsVolumeSettings);
        Assert.Equal(0, Music.volume);
        // Sound goes back on and then music goes off, giving the mixed state that must survive the
        // restart.
        Run("click Sound Settings", "click Sound Settings-2");
        Assert.Equal(1, AudioContainer.Instance.soundsVolumeSettings);
        Assert.Equal(0, AudioContainer.Instance.musicVolumeSettings);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music")));

        // PlayerPrefs.file is not reassigned, so the restarted run reads the keys the clicks above
        // saved.
        Engine.Reset();
        Program.Start();
        Run("wait 1");
        Assert.Equal("sound on", Icon("Sound Settings"));
        Assert.Equal("music off", Icon("Sound Settings-2"));
        Assert.Equal(0, Music.volume);
        NoExceptions();
    }

    [Fact]
    public void InfoShowsTheCreditsUntilATapAndBackTwiceQuits()
    {
        Run("click Info", "wait 1");
        Assert.Equal(MenuManager.Instance.infoText, Text("Credits"));
        Assert.False(Button("biome 1").interactable || Button("Sound Settings").interactable || Button("Info").interactable);
        Assert.Null(Button("Buy"));
        // Frames(0.3f) runs Math.Round(18) = 18 steps with the button held, and the credits stay
        // up the whole time.
        Input.SetMouse(new Vector3(100, 100), true);
        Frames(0.3f);
        Assert.Equal(MenuManager.Instance.infoText, Text("Credits"));
        Input.SetMouse(new Vector3(100, 100), false);
        Run("wait 1");
        // Only the release clears the credits and turns the menu buttons back on.
        Assert.Equal("", Text("Credits"));
        Assert.True(Button("biome 1").interactable && Button("Info").interactable);

        // The first Back only shows the warning. A second one within the following second quits.
        Run("key escape");
        Assert.Equal("For exit press \"Back\" again", Text("Attention Exit"));
        Assert.False(Engine.quit);
        Run("wait 1", "key escape");
        Assert.True(Engine.quit);
        NoExceptions();
    }

    [Fact]
    public void AWorldShowsItsMissionsNumberedStarredAndLockedAndHomeOrBackReturns()
    {
        PlayerPrefs.SetInt("Episode 1_0", 3);
        PlayerPrefs.SetInt("Episode 1_1", 1);
        Run("click biome 1", "wait 1");
        Assert.Equal(Enumerable.Range(0, 11).Select(i => i.ToString()), Grid);
        // Missions 0 and 1 have stars, so 1 and 2 are open. Mission 3 is locked because mission 2
        // has none.
        Assert.True(Button("0").interactable && Button("1").interactable && Button("2").interactable);
        Assert.False(Button("3").interactable);
        Assert.Equal((3, 1, 0), (Stars("0"), Stars("1"), Stars("2")));
        // The null-coalescing passes only if both menu buttons are gone while the grid is shown.
        Assert.Null(Button("biome 1") ?? Button("Info"));

        Run("click Home", "wait 1");
        Assert.NotNull(Button("biome 1"));
        Assert.Null(Button("0"));
        // Escape returns to the world list the same way Home does.
        Run("click biome 1", "wait 1", "key escape", "wait 1");
        Assert.NotNull(Button("biome 1"));
        Assert.Null(Button("0"));
        NoExceptions();
    }

    [Fact]
    public void AMissionButtonLoadsItsLevelAndTheFirstOneTheTutorial()
    {
        // Starring mission 1 opens mission 2 for the second trip.
        PlayerPrefs.SetInt("Episode 1_1", 1);
        Run("click biome 1", "wait 1", "click 0", "wait 1");
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.Equal("TUTORIAL", Text("Title"));

        // Mission 0 loads the Tutorial scene, while other missions load their level scene with a
        // numbered title.
        Run("click Pause", "click Menu", "wait 1", "click biome 1", "wait 1", "click 2", "wait 1");
        Assert.Equal("TwistedWay", SceneManager.GetActiveScene().name);
        Assert.Equal("LEVEL 2", Text("Title"));
        Assert.Equal(2, GameOptions.Instance.GetMissionNumber());
        NoExceptions();
    }

    [Fact]
    public void AchievementsScreenShowsEachTierWithItsPercent()
    {
        // Values at or above the top tier read 100%, and the Pathfinder flag is stored under its
        // own key.
        PlayerPrefs.SetInt("Loop", 7);
        PlayerPrefs.SetInt("Miner", 150);
        PlayerPrefs.SetInt("Achievement_Pathfinder", 1);
        Run("click Achievements", "wait 1");
        Assert.Equal("Loop\n100%", Cell(0));
        Assert.Equal("Miner\n100%", Cell(1));
        Assert.Equal("Aviator\n0%", Cell(7));
        Assert.Equal(("40%", "50%", ""), (Cell(8), Cell(9), Cell(16)));
        Assert.Equal(("0%", "0%", ""), (Cell(11), Cell(19), Cell(27)));
        Assert.Equal("04", GameObject.Find("Cell 1").GetComponent<Image>().sprite.name);
        // No cell with index 15 exists, so the helper returns null.
        Assert.Null(Cell(15));
        Assert.Null(Button("biome 1"));
        Run("click Home", "wait 1");
        Assert.NotNull(Button("biome 1"));
        NoExceptions();
    }

    [Fact]
    public void ShopBrowsesBuysWithCoinsAndTheBoughtPlaneFlies()
    {
        // With no coins the 6500 plane cannot be bought, and the warning appears.
        Run("click Right", "wait 1", "click Buy");
        Assert.Equal("6500", Text("Price"));
        Assert.Equal("NOT ENOUGH COINS", Text("Not Enough Coins"));
        // Dragging left from x 1400 to x 800 moves the shop forward to plane 1.
        Run("click Left", "wait 1", "drag 1400 300 800 300", "wait 1");
        Assert.Equal(1, BuyPlanes.Instance.currentPlane);

        PlayerPrefs.SetInt("Largest score", 20000);
        Run("click Buy", "wait 1");
        // 20000 - 6500 = 13500 coins remain after the first purchase.
        Assert.Equal(": 13500", Text("Coins"));
        Assert.Equal(("110", 1), (PlayerPrefs.GetString("bought plane"), PlayerPrefs.GetInt("Current Plane")));
        Assert.Null(GameObject.Find("Achievement"));
        Run("click Right", "wait 1", "click Buy", "wait 1");
        // The second purchase uses the remaining 13500, leaving a saved score of 0, and it raises
        // the AVIATOR badge that the first purchase did not.
        Assert.Equal(("111", 2, 0), (PlayerPrefs.GetString("bought plane"), PlayerPrefs.GetInt("Current Plane"), PlayerPrefs.GetInt("Largest score")));
        Assert.Equal("AVIATOR", Text("Title"));

        // The three-second wait lets the badge close before the mission opens.
        Run("wait 3", "click biome 1", "wait 1", "click 0", "wait 1");
        // The bought plane brings its own ink amount and body sprite into the level.
        Assert.Equal(30, Camera.main.GetComponent<DrawLineMouseSE>().ink);
        Assert.Equal("plane 2", Object.FindObjectOfType<Player>().transform.Find("Body").GetComponent<SpriteRenderer>().sprite.name);
        Run("click Pause", "click Menu", "wait 3");
        // Coming back to the menu does not show the AVIATOR badge again.
        Assert.Null(GameObject.Find("Achievement"));
        NoExceptions();
    }

    [Fact]
    public void DeleteDataAsksTwiceThenWipesEverythingAndNoKeepsIt()
    {
        PlayerPrefs.SetInt("Largest score", 500);
        PlayerPrefs.SetInt("Episode 1_0", 3);
        Run("click Delete Data");
        Assert.Equal("Do you want to delete all data?", Text("Question"));
        Run("click No");
        Assert.Null(Text("Question"));
        Run("click Delete Data", "click Yes");
        Assert.Equal("Are you sure?", Text("Question"));
        // The first Yes only asks again. Nothing is deleted yet.
        Assert.Equal(500, PlayerPrefs.GetInt("Largest score"));

        Run("click Yes", "wait 1");
        // The second Yes removes the keys, so HasKey is false for both, and the screens fall back
        // to zero progress.
        Assert.False(PlayerPrefs.HasKey("Largest score") || PlayerPrefs.HasKey("Episode 1_0"));
        Assert.Equal(": 0", Text("Coins"));
        Assert.Equal("FOREST\n<size=75>0/11</size>", World("biome 1"));
        NoExceptions();
    }

    [Fact]
    public void CheatsFillEveryWorldAndTheWallet()
    {
        // The cheat button fills every forest, snow and lava mission, opens the infinite world and
        // sets the coins to 999999.
        Run("click GamePrefsManager", "wait 1");
        Assert.Equal("FOREST\n<size=75>11/11</size>", World("biome 1"));
        Assert.Equal("SNOW\n<size=75>15/15</size>", World("biome 2"));
        Assert.Equal("LAVA\n<size=75>20/20</size>", World("biome 3"));
        Assert.True(Button("biome Infinitive").enabled);
        Assert.Equal(": 999999", Text("Coins"));
        NoExceptions();
    }

    [Fact]
    public void BadgesOfferedToOtherScriptsShowAndHide()
    {
        AchievementManager.Instance.ShowNewRecord(1234);
        Run("wait 1");
        Assert.Equal("New Record:\n1234", Text("Title"));
        Assert.Equal("new record", GameObject.Find("Achievement Picture").GetComponent<SpriteRenderer>().sprite.name);
        // The record badge closes on its own within two more seconds.
        Run("wait 2");
        Assert.Null(GameObject.Find("Achievement"));

        var snow = AchievementManager.Instance.spritesOpenWorld[0];
        MenuManager.Instance.OpeningWorld("You have opened\n'Snow World'", snow);
        Run("wait 1");
        Assert.Equal("You have opened\n'Snow World'", Text("Title"));
        Assert.Same(snow, GameObject.Find("Achievement Picture").GetComponent<SpriteRenderer>().sprite);
        // A tap closes the world badge at once.
        Run("tap 100 100", "wait 0.1");
        Assert.Null(GameObject.Find("Achievement"));
        MenuManager.Instance.OpeningWorld("You have opened\n'Snow World'", snow);
        // Left untapped, the badge is still there at 2.5 seconds and gone by 3.
        Run("wait 2.5");
        Assert.NotNull(GameObject.Find("Achievement"));
        Run("wait 0.5");
        Assert.Null(GameObject.Find("Achievement"));
        NoExceptions();
    }

    [Fact]
    public void AMissionOpensOnlyWhenTheOneBeforeInItsWorldHasStars()
    {
        // Mission "3" (index 2) opens because Episode 2_1 has stars. Mission "2" stays locked
        // because Episode 2_0 has none, and forest stars count for nothing here.
        Reload(("Opened worlds", 1), ("Episode 1_0", 1), ("Episode 1_1", 1), ("Episode 2_1", 2));
        Run("click biome 2", "wait 1");
        Assert.Equal(Enumerable.Range(1, 15).Select(i => i.ToString()), Grid);
        Assert.True(Button("1").interactable && Button("3").interactable);
        Assert.False(Button("2").interactable || Button("4").interactable);
        Run("click 3", "wait 1");
        // Choosing "3" stores mission number 2 for the snow world.
        Assert.Equal((Biome.EpisodeII, 2), (GameOptions.Instance.GetBiome(), GameOptions.Instance.GetMissionNumber()));
    }

    [Fact]
    public void TheGridIsRebuiltForEachWorldWithoutLeftovers()
    {
        Reload(("Opened worlds", 2));
        // Visiting three worlds in turn must leave only lava's twenty buttons, all under the
        // Missions parent.
        Run("click biome 2", "wait 1", "click Home", "wait 1", "click biome 1", "wait 1", "click Home", "wait 1", "click biome 3", "wait 1");
        Assert.Equal(Enumerable.Range(1, 20).Select(i => i.ToString()), Grid);
        Assert.All(Object.FindObjectsOfType<MissionButton>(), b => Assert.Equal("Missions", b.transform.parent.name));
        NoExceptions();
    }

    [Fact]
    public void LavaShowsItsShareOfTheMissionsBetweenFiveAndFifteen()
    {
        // Nine forest missions with one star each, with the snow world opened.
        Reload(Enumerable.Range(0, 9).Select(i => ("Episode 1_" + i, 1)).Append(("Opened worlds", 1)).ToArray());
        Assert.Equal("SNOW\n<size=75>0/15</size>", World("biome 2"));
        Assert.Equal("\n40%", World("biome 3"));
        Assert.True(Locked("biome 3"));
    }

    [Fact]
    public void MusicCannotBeSwitchedWhileSoundIsOffAndReturnsWithIt()
    {
        Run("click Sound Settings", "click Sound Settings-2");
        // The fallback of 1 passes whether the key is missing or saved as 1, so the music click
        // while sound is off saved nothing else.
        Assert.Equal(1, PlayerPrefs.GetInt("music", 1));
        Assert.Equal("music off", Icon("Sound Settings-2"));
        // Turning sound back on brings music back at the background volume.
        Run("click Sound Settings");
        Assert.Equal("music on", Icon("Sound Settings-2"));
        Assert.Equal(AudioContainer.Instance.backgroundVolume, Music.volume);
    }

    [Fact]
    public void ANoAfterTheFirstYesStartsTheQuestionOver()
    {
        PlayerPrefs.SetInt("Largest score", 500);
        // The No after the first Yes resets the exchange, so the next Yes asks the second question
        // again instead of deleting.
        Run("click Delete Data", "click Yes", "click No", "click Delete Data", "click Yes");
        Assert.Equal("Are you sure?", Text("Question"));
        Assert.Equal(500, PlayerPrefs.GetInt("Largest score"));
    }

    [Fact]
    public void BackAfterALongPauseWarnsAgainInsteadOfCountingOn()
    {
        // Three seconds is past the window, so the second Back shows the warning again at full
        // alpha instead of quitting.
        Run("key escape", "wait 3", "key escape");
        Assert.False(Engine.quit);
        Assert.Equal(1, MenuManager.Instance.mainMenuButtons.Single(b => b.name == "Attention Exit").GetComponent<Text>().color.a);
        Run("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void WorldButtonsAreOffWhileAPlaneNotBoughtIsShown()
    {
        // While an unbought plane is shown, every world button is disabled.
        Run("click Right", "wait 1");
        Assert.All(new[] { "biome 1", "biome 2", "biome 3" }, w => Assert.False(Button(w).enabled));
        Run("click Left", "wait 1");
        Assert.True(Button("biome 1").enabled);
        Assert.False(Locked("biome 1"));
        Assert.Equal("FOREST\n<size=75>0/11</size>", World("biome 1"));
        Assert.False(Button("biome 2").enabled);

        Reload(("Opened worlds", 3), ("infinitive_score", 777));
        Run("click Right", "wait 1", "click Left", "wait 1");
        // With a saved infinite score, the infinite world is enabled and unlocked, and its Cup
        // child is shown.
        Assert.True(Button("biome Infinitive").enabled && !Locked("biome Infinitive") && Button("biome Infinitive").transform.Find("Cup").gameObject.activeSelf);
        Assert.Equal("777", World("biome Infinitive"));
        NoExceptions();
    }
}
