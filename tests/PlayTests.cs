/*
 * Play-mode tests that drive the running game through the GameTest harness and check scene
 * objects, saved PlayerPrefs and on-screen text. Most tests seed PlayerPrefs, enter a mission
 * through Mission, then feed input with Run scripts ("click", "wait", "drag", "key"),
 * Input.SetMouse with Frames, or single Engine.Step calls. The static properties look up the
 * plane, its waypoint follower, the camera's drawing component and the blocks again on every read,
 * so they also work after a Retry or a scene load. WaitUntil gives each timed check a frame budget
 * and fails if the condition still does not hold. Many tests end with NoExceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : GameTest
{
    /// <summary>
    /// Found by the name "Player" on every access, so reads after a Retry reach the newly loaded
    /// plane.
    /// </summary>
    static GameObject Plane => GameObject.Find("Player");
    static FollowWaypointsScript Flight => Plane.GetComponent<FollowWaypointsScript>();
    static DrawLineMouseSE Drawing => Camera.main.GetComponent<DrawLineMouseSE>();

    // Opens the first world and starts mission n from its grid, the missions before it passed with these stars.
    static void Mission(int number, int stars = 1)
    {
        // Mission n is saved under key "Episode 1_n", so Mission(3) writes keys "Episode 1_0" to
        // "Episode 1_2" and then clicks the button "3".
        for (int i = 0; i < number; i++)
            PlayerPrefs.SetInt("Episode 1_" + i, stars);
        Run("click biome 1", "wait 1", "click " + number, "wait 2");
    }

    static void WaitUntil(Func<bool> condition, float seconds)
    {
        // Each step counts as a sixtieth of a second, so a budget of 40 seconds allows at most
        // 2400 steps, and the loop stops as soon as the condition holds. The condition runs once
        // per step, and some tests use that to collect on-screen text as it changes. It runs once
        // more for the assertion, so a timeout fails the test.
        for (int i = 0; i < seconds * 60 && !condition(); i++)
            Engine.Step();
        Assert.True(condition());
    }

    /// <summary>
    /// Searched again on each read, so it leaves out destroyed blocks and includes newly spawned
    /// ones.
    /// </summary>
    static Block[] Blocks => Object.FindObjectsOfType<Block>();
    static string Title => InGameUIManagerScript.Instance.title.GetComponent<UnityEngine.UI.Text>().text;
    /// <summary>
    /// Signed shortest angle from one heading to another, in [-180, 180). C# % keeps the dividend's
    /// sign, and adding 540 makes the value positive before the second %. Example: from 350 to 10
    /// gives (-340 + 540) % 360 - 180 = 20, and from 10 to 350 gives -20.
    /// </summary>
    static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

    [Fact]
    public void LevelSpawnsTheSavedBlockSequenceAheadOfTheCameraAndReplaysIt()
    {
        // The sequence is seeded with one entry, and the test expects the stored string to hold
        // two underscore-separated entries once the level has started.
        PlayerPrefs.SetString("First Biome_1", "4");
        Mission(1);
        var saved = PlayerPrefs.GetString("First Biome_1");
        // A negative entry parses as a negative int, which is why the later name check uses
        // Math.Abs.
        var sequence = saved.Split('_').Select(int.Parse).ToArray();
        Assert.Equal(2, sequence.Length);
        var first = Blocks.Single();
        Assert.Equal("Block " + sequence[0] + "(Clone)", first.name);
        // Viewport x = 1 is the camera's right edge, so the first block must spawn beyond what is
        // visible.
        Assert.True(first.transform.position.x > Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x);
        Assert.Equal(SortingScript.colors[0][1], first.GetComponent<VELNONIX_RockColorizer>().fill.color);
        Assert.Single(Object.FindObjectsOfType<SortingParallaxScript>(), b => b.name == "Forest Background(Clone)");

        // A destroyed Unity object compares false, so !first holds only once the first block has
        // been removed.
        WaitUntil(() => Blocks.Any(b => b.name == "Block " + Math.Abs(sequence[1]) + "(Clone)") && !first, 40);

        // After a Retry the stored sequence must be unchanged and the first block must match,
        // which shows the level replays the same sequence.
        Run("click Pause", "click Retry", "wait 2");
        Assert.Equal(saved, PlayerPrefs.GetString("First Biome_1"));
        Assert.Equal(first.name, Blocks.Single().name);
        NoExceptions();
    }

    [Fact]
    public void NegativeEntriesSpawnTheirBlockMirrored()
    {
        // The entry -1 must give Block 1 turned 180 degrees about y, with its coin 1.8 units to
        // the right of the block, while Block 4 keeps a y angle of 0.
        PlayerPrefs.SetString("First Biome_1", "4_-1");
        Mission(1);
        WaitUntil(() => Blocks.Length == 2, 20);
        var mirrored = Blocks.Single(b => b.name == "Block 1(Clone)");
        Assert.Equal(180, mirrored.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(0, Blocks.Single(b => b.name == "Block 4(Clone)").transform.rotation.eulerAngles.y, 1);
        var coin = mirrored.transform.Find("Coin");
        Assert.Equal(mirrored.transform.position.x + 1.8f, coin.position.x, 2);
    }

    [Fact]
    public void DrawingMakesAPathThatCostsInkSlowsTimeAndRefills()
    {
        Mission(1);
        // The button stays held while the mouse moves from x 400 to 1200, so the stroke is still
        // being drawn when timeScale is checked.
        Input.SetMouse(new Vector3(400, 540), true);
        Frames(0.1f);
        Input.SetMouse(new Vector3(1200, 540), true);
        Frames(0.3f);
        Assert.True(Time.timeScale < 1);
        Input.SetMouse(new Vector3(1200, 540), false);
        Frames(0.05f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Line"));
        Assert.Single(Flight.GrandList);
        // Ink starts at 20, as the refill check shows, so a value under 13 means the stroke used
        // more than 7.
        Assert.True(Drawing.ink < 13);
        // The label truncates, so ink of 12.7 reads "Ink: 12".
        Assert.Equal("Ink: " + (int)Drawing.ink, Text("Ink"));
        var cells = GameObject.Find("Ink Status").GetComponentsInChildren<SpriteRenderer>();
        // While ink is spent the first cell fades and the tenth stays fully opaque. Refilling
        // makes the first cell opaque again.
        Assert.True(cells[0].color.a < 1 && cells[9].color.a == 1);

        Run("wait 3");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(20, Drawing.ink);
        Assert.Equal("Ink: 20", Text("Ink"));
        Assert.Equal(1, cells[0].color.a);

        Input.SetMouse(new Vector3(400, 700), true);
        Frames(0.05f);
        // Ink is forced down to 3 while the button is pressed. After the two further drags the
        // follower must hold three lists in total.
        Drawing.ink = 3;
        Run("drag 400 700 1200 700 0.3", "wait 3", "drag 400 300 1000 300 0.3");
        Assert.Equal(3, Flight.GrandList.Count);
        NoExceptions();
    }

    [Fact]
    public void APressOnTheInterfaceOrASegmentLongerThanTheInkLeftDrawsNothing()
    {
        Mission(1);
        // The extra true flag goes with a press the test expects to draw nothing, so no list is
        // added and ink stays at 20.
        Input.SetMouse(new Vector3(400, 540), true, true);
        Frames(0.1f);
        Input.SetMouse(new Vector3(1200, 540), true, true);
        Frames(0.3f);
        Input.SetMouse(new Vector3(1200, 540), false);
        Frames(0.05f);
        Assert.Empty(Flight.GrandList);
        Assert.Equal(20, Drawing.ink);

        // The first drag spends ink. The point total and the remaining ink are then kept for
        // comparison.
        Run("drag 400 540 1500 540 0.3");
        var points = Flight.GrandList.Sum(l => l.Count);
        var ink = Drawing.ink;
        // A 1700-pixel drag in 0.02 seconds must add no points and cost no ink, with ink compared
        // to one decimal. The assertion below checks that the ink left was under 1700/108.
        Run("drag 1800 540 100 540 0.02");
        Assert.True(ink < 1700 / 108f);
        Assert.Equal(points, Flight.GrandList.Sum(l => l.Count));
        Assert.Equal(ink, Drawing.ink, 1);
    }

    [Fact]
    public void ThePlaneFollowsTheLineAtItsTurnRateAndLevelsOutWithoutOne()
    {
        Mission(1);
        // The "Far" layer's x is kept so the test can later check that it moved more than one unit
        // to the right.
        var layer = GameObject.Find("Far").transform;
        var layerX = layer.position.x;
        Run("drag 400 540 1000 900 0.3");
        float last = Plane.transform.rotation.eulerAngles.z, steepest = 0;
        // Over 60 steps the test keeps the largest change in z angle between steps, using Turn so
        // a wrap past 0/360 is not read as a near-full turn.
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            var angle = Plane.transform.rotation.eulerAngles.z;
            steepest = Mathf.Max(steepest, Mathf.Abs(Turn(last, angle)));
            last = angle;
        }
        Assert.True(Plane.transform.position.y > 1);
        // The limit is 100 × fixedDeltaTime × 3 plus 0.01. For example, with a fixedDeltaTime of
        // 0.02 that is 6.01 degrees per step.
        Assert.True(steepest <= 100 * Time.fixedDeltaTime * 3 + 0.01f);
        Assert.True(Flight.movementSpeed > Flight.minSpeed);

        // Once no points remain, three more seconds must bring the plane back to level within one
        // decimal, at minSpeed, and still on screen.
        WaitUntil(() => Flight.GotNoPointsToFollow, 5);
        Run("wait 3");
        Assert.Equal(0, Turn(0, Plane.transform.rotation.eulerAngles.z), 1);
        Assert.Equal(Flight.minSpeed, Flight.movementSpeed);
        var seen = Camera.main.WorldToScreenPoint(Plane.transform.position);
        Assert.InRange(seen.x, 0, Screen.width);
        Assert.InRange(seen.y, 0, Screen.height);
        Assert.True(layer.position.x > layerX + 1);
        NoExceptions();
    }

    [Fact]
    public void ThePlaneKeepsTheNextLinesStartAsItsTargetUntilItGetsThere()
    {
        Mission(1);
        // Two separate strokes leave a gap, and start is the first point of the second stroke.
        Run("drag 400 540 700 540 0.2", "drag 1500 540 1800 540 0.2");
        var start = Flight.GrandList[1][0];
        WaitUntil(() => Flight.GetLastPoint().x >= start.x, 1);
        Run("wait 1");
        // The plane is still more than two units short of that start, yet its target's x stays
        // within 0.05 of it.
        Assert.True(Plane.transform.position.x < start.x - 2);
        Assert.Equal(start.x, Flight.GetLastPoint().x, 0.05f);
        NoExceptions();
    }

    [Fact]
    public void CoinsAddTenEachAndABlocksLastCoinAddsTheBonus()
    {
        Mission(1);
        var score = ScoreManager.Instance;
        var bonuses = new HashSet<string>();
        // Every Bonus text seen along the way is gathered until four coins have been caught, so a
        // "+33" shown only briefly still counts.
        WaitUntil(() => { bonuses.Add(Text("Bonus")); return score.catchCoins == 4; }, 15);
        Assert.Equal(4 * 10 + 33, score.presentScore);
        Assert.Contains("+33", bonuses);
        // The Points label may lag behind presentScore, so it gets its own wait until it reads 73
        // = 4 × 10 + 33.
        WaitUntil(() => Text("Points") == "73", 3);
        NoExceptions();
    }

    [Fact]
    public void ABlockPassedWithCoinsLeftResetsTheBonus()
    {
        PlayerPrefs.SetString("First Biome_1", "2_3");
        Mission(1);
        var score = ScoreManager.Instance;
        // Two direct CleanLevel calls with Easy must leave the bonus at 11 + 33 before the test
        // flies the plane away from the coins.
        score.CleanLevel(Block.Difficult.Easy);
        score.CleanLevel(Block.Difficult.Easy);
        Assert.Equal(11 + 33, score.bonus);
        Run("wait 5", "drag 400 540 1300 1000 0.3");
        // Once leftCoins reaches 4, the bonus must be back to 0.
        WaitUntil(() => score.leftCoins == 4, 15);
        Assert.Equal(0, score.bonus);
    }

    [Fact]
    public void AMagnetTurnsTheFieldOnForSevenSecondsAndAnotherAddsSeven()
    {
        Mission(1);
        // Magnet spawning is turned off and any spawned magnets are destroyed, so only the magnets
        // placed two units ahead of the plane can be picked up.
        MissionManager.Instance.chanceMagnetSpawn = 0;
        foreach (var spawned in Object.FindObjectsOfType<MagnetDestroyer>())
            Object.Destroy(spawned.gameObject);
        var player = Plane.GetComponent<Player>();
        var field = Plane.transform.Find("Magnet Field").gameObject;
        Object.Instantiate(MissionManager.Instance.Magnet, Plane.transform.position + Vector3.right * 2, Quaternion.identity);
        WaitUntil(() => field.activeSelf, 2);
        Run("wait 1");
        // The timer label shows timeLeftMagnet rounded to one decimal.
        Assert.Equal(Math.Round(player.timeLeftMagnet, 1).ToString(), Text("Magnet Timer"));
        Assert.InRange(player.timeLeftMagnet, 5, 6.5f);

        Object.Instantiate(MissionManager.Instance.Magnet, Plane.transform.position + Vector3.right * 2, Quaternion.identity);
        Run("wait 1");
        // A second pickup while the field is active raises the remaining time from about 5–6.5 to
        // about 11–12.5.
        Assert.InRange(player.timeLeftMagnet, 11, 12.5f);

        var coin = Blocks.Single().transform.Find("Coin").gameObject;
        // The coin must vanish while the plane is still more than two units left of the block, so
        // the field drew it in.
        WaitUntil(() => !coin, 6);
        Assert.True(Plane.transform.position.x < Blocks.Single().transform.position.x - 2);

        WaitUntil(() => !Player.magnetOn, 16);
        Object.Instantiate(MissionManager.Instance.Magnet, Plane.transform.position + Vector3.right * 2, Quaternion.identity);
        Run("wait 6");
        Assert.True(field.activeSelf);
        // A tuple checks the 6.5 field radius and the timer label in a single assertion.
        Assert.Equal((6.5f, Math.Round(player.timeLeftMagnet, 1).ToString()), (field.GetComponent<CircleCollider2D>().radius, Text("Magnet Timer")));
        Assert.InRange(player.timeLeftMagnet, 0.5f, 1.5f);
        WaitUntil(() => !field.activeSelf, 4);
        Assert.False(Player.magnetOn);
        NoExceptions();
    }

    [Fact]
    public void CrashingIntoAnEdgeEndsTheRunWithDefeat()
    {
        Mission(1);
        // The drag sends the plane toward the lower right until it crashes.
        Run("wait 4", "drag 400 540 1400 100 0.4");
        WaitUntil(() => Text("FinalMissionText") == "DEFEAT", 10);
        Assert.True(InGameUIManagerScript.playerDead);
        // After a defeat there is no NextMission button, but Retry and Menu are both shown.
        Assert.Null(Button("NextMission"));
        Assert.NotNull(Button("Retry"));
        Assert.NotNull(Button("Menu"));
        Run("wait 0.1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Line"));
        Run("click Retry", "wait 1");
        // Retry reloads mission 1 and clears the static playerDead flag.
        Assert.Equal("LEVEL 1", Title);
        Assert.False(InGameUIManagerScript.playerDead);
        NoExceptions();
    }

    [Fact]
    public void APerfectRunSavesThreeStarsAndAddsTheCoinsAndALesserOneKeepsThem()
    {
        // The saved "Largest score" starts at 100 and after the win must equal 100 plus the
        // mission score, so the value adds up rather than keeping a maximum.
        PlayerPrefs.SetInt("Largest score", 100);
        Mission(1);
        var bonuses = new HashSet<string>();
        WaitUntil(() => { bonuses.Add(Text("Bonus")); return Text("FinalMissionText") == "VICTORY"; }, 40);
        Assert.Contains("EXCELLENT", bonuses);
        var score = ScoreManager.Instance.presentScore;
        Assert.Equal(3, PlayerPrefs.GetInt("Episode 1_1"));
        Assert.Equal(100 + score, PlayerPrefs.GetInt("Largest score"));
        WaitUntil(() => Text("Coins") == ": " + (100 + score), 12);
        Assert.All(MissionManager.Instance.propellersInTheEnd, p => Assert.True(p.activeSelf));

        Run("click Retry", "wait 2");
        // Removing the only block's coin on the retry must give fewer than three stars, yet the
        // saved 3 for "Episode 1_1" is kept.
        Object.Destroy(Blocks.Single().transform.Find("Coin").gameObject);
        WaitUntil(() => Text("FinalMissionText") == "VICTORY", 40);
        Assert.True(MissionManager.Instance.FinalStars() < 3);
        Assert.Equal(3, PlayerPrefs.GetInt("Episode 1_1"));

        Run("click Menu", "wait 1", "click biome 1", "wait 1");
        // The saved result for mission 1 makes button 2 usable while button 3 stays locked.
        Assert.True(Button("2").interactable);
        Assert.False(Button("3").interactable);
        NoExceptions();
    }

    [Fact]
    public void PauseStopsTimeAndPlayOrEscapeResumes()
    {
        Mission(1);
        var x = Plane.transform.position.x;
        Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Button("Play"));
        Assert.NotNull(Button("Retry"));
        Assert.NotNull(Button("Menu"));
        Run("wait 1");
        // While paused, one second of waiting must leave the plane's x unchanged to three
        // decimals.
        Assert.Equal(x, Plane.transform.position.x, 3);

        Run("click Play", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Plane.transform.position.x > x + 1);
        Assert.Null(Button("Play"));

        // Escape both pauses and resumes. Leaving from the pause menu loads MainMenu with
        // timeScale back at 1.
        Run("key escape");
        Assert.Equal(0, Time.timeScale);
        Run("key escape", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Run("click Pause", "click Menu", "wait 1");
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        NoExceptions();
    }

    [Fact]
    public void NextMissionAfterTheWorldsLastMissionGoesToTheMenu()
    {
        // After the victory in mission 10, NextMission must load MainMenu and not another mission.
        Mission(10);
        WaitUntil(() => Text("FinalMissionText") == "VICTORY", 90);
        Run("click NextMission", "wait 1");
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        NoExceptions();
    }

    [Fact]
    public void TheRatingPromptShowsOnceAfterMissionEight()
    {
        Mission(8);
        WaitUntil(() => Text("FinalMissionText") == "VICTORY", 90);
        // After mission 8, NextMission keeps the "LEVEL 8" title and shows the rating prompt.
        Run("click NextMission", "wait 0.5");
        Assert.Equal("LEVEL 8", Title);
        Assert.NotNull(Object.FindObjectOfType<VoteSuggestion>());
        Run("click Yes");
        // Yes must write a market link with the bundle identifier to the captured output, close
        // the prompt and set "vote#0" to 1.
        Assert.Contains("[url] market://details?id=" + Application.bundleIdentifier, output.ToString());
        Assert.Null(Object.FindObjectOfType<VoteSuggestion>());
        Assert.Equal(1, PlayerPrefs.GetInt("vote#0"));

        Run("click NextMission", "wait 1");
        Assert.Null(Object.FindObjectOfType<VoteSuggestion>());
        Assert.Equal("LEVEL 9", Title);
        NoExceptions();
    }

    [Fact]
    public void EndlessModeRunsTheEndlessTableAndKeepsTheBestScore()
    {
        // Three opened worlds and a best endless score of 5 are seeded before the menu scene is
        // loaded.
        PlayerPrefs.SetInt("Opened worlds", 3);
        PlayerPrefs.SetInt("infinitive_score", 5);
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Run("wait 1", "click biome Infinitive", "wait 1");
        Assert.True(GameOptions.Instance.IsInfinitiveMission());
        Assert.Equal("INFINITIVE", Title);
        // Blocks still to come plus blocks already spawned must add up to 55.
        Assert.Equal(55, MissionManager.Instance.residueBlocks + Blocks.Length);

        WaitUntil(() => ScoreManager.Instance.presentScore > 5, 20);
        Run("drag 400 540 1400 100 0.4");
        WaitUntil(() => Text("FinalMissionText") == "NEW\nHIGHSCORE", 15);
        // FinalScore shows the previous best of 5 while the new score is saved within five
        // seconds.
        Assert.Equal("5", Text("FinalScore"));
        var score = ScoreManager.Instance.presentScore;
        WaitUntil(() => PlayerPrefs.GetInt("infinitive_score") == score, 5);
        NoExceptions();
    }

    [Fact]
    public void AchievementsAndWorldUnlocksAreCountedAfterARun()
    {
        PlayerPrefs.SetInt("Miner", 95);
        Mission(4);
        var titles = new List<string>();
        // Titles are recorded only when they differ from the last one recorded, so a title shown
        // across many frames counts once. Text may return null, which is skipped.
        WaitUntil(() =>
        {
            var title = Text("Title");
            if (title != null && (titles.Count == 0 || titles.Last() != title))
                titles.Add(title);
            return Text("Mission Score") == "0";
        }, 90);
        // Apart from "LEVEL 4", the titles must be the world unlock, then MINER with the saved
        // Miner count, then ADVENTURER x5.
        Assert.Equal(new[] { "You have opened\n'Snow World'", "MINER\nx" + PlayerPrefs.GetInt("Miner"), "ADVENTURER\nx5" },
            titles.Where(t => t != "LEVEL 4"));
        Assert.Equal(1, PlayerPrefs.GetInt("Opened worlds"));
        Assert.Equal(0, PlayerPrefs.GetInt("Achievement_Miner"));
        Assert.Equal(5, PlayerPrefs.GetInt("Adventurer"));
        Assert.Equal(ScoreManager.Instance.CalCoinsCombo(), PlayerPrefs.GetInt("Perfectionist"));

        // All 11 missions of world 1 and 15 of world 2 are marked passed before
        // achievements[6].FinalCount runs, which must then set Explorer1 and Explorer2 to 1 and
        // Achievement_Explorer to 2.
        foreach (var (world, missions) in new[] { (1, 11), (2, 15) })
            for (int i = 0; i < missions; i++)
                PlayerPrefs.SetInt("Episode " + world + "_" + i, 1);
        AchievementManager.Instance.achievements[6].FinalCount();
        Assert.Equal((1, 1, 2), (PlayerPrefs.GetInt("Explorer1"), PlayerPrefs.GetInt("Explorer2"), PlayerPrefs.GetInt("Achievement_Explorer")));
        NoExceptions();
    }

    [Fact]
    public void TutorialShowsTheHintWithSlowedTimeAndSavesWhenDone()
    {
        // Button "0" opens the separate Tutorial scene.
        Run("click biome 1", "wait 1", "click 0", "wait 1");
        Assert.Equal("Tutorial", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        var hint = GameObject.Find("Main Camera").GetComponent<TutorialMission>().tutorialAnim;
        WaitUntil(() => hint.activeSelf, 5);
        Run("wait 3");
        // Three seconds after the hint appears, time has stopped and the vignette intensity is at
        // least 0.3.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Object.FindObjectOfType<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity >= 0.3f);

        Input.SetMouse(new Vector3(400, 540), true);
        Frames(0.1f);
        // A press alone keeps the hint, and only a full drag hides it. "Tutorial Check" is still 0
        // at that point and must become 1 within 15 seconds.
        Assert.True(hint.activeSelf);
        Run("drag 400 540 1500 540");
        Assert.False(hint.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial Check"));
        WaitUntil(() => PlayerPrefs.GetInt("Tutorial Check") == 1, 15);
        NoExceptions();
    }
}
