/*
 * Counts loops in gameplay and awards a tier for the best run. The manager calls TrackAchieve
 * every frame, and it counts each time the player's rotation enters a tilted zone. FinalCount, in
 * the TwistedWay scene, keeps the best run's count under "Loop" and saves the highest threshold
 * that count reaches.
 */
using UnityEngine;

public class Loop : Achievement
{
    Player player_Script;
    float currnetRot;
    int loops;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int c;
    int[] _records = new int[] { 5, 10, 15, 20 };
    /// <summary>
    /// Re-armed only when the rotation leaves the tilted zone, so a loop counts once however many
    /// frames it stays tilted.
    /// </summary>
    bool atOnce = true;
    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                _spriteAchieve[0] = sprite[24];
                _spriteAchieve[1] = sprite[25];
                _spriteAchieve[2] = sprite[26];
                _spriteAchieve[3] = sprite[27];
            }
            return _spriteAchieve;
        }
    }

    protected override int[] records
    {
        get
        {
            return _records;
        }
    }

    protected override int result
    {
        get
        {
            return loops;
        }
    }

    public override bool achieved
    {
        get
        {
            return _achieved;
        }
    }

    protected override string achievementText
    {
        get
        {
            return "LOOP\nx" + loops;
        }
    }

    public void Init(Player sc)
    {
        player_Script = sc;
    }

    public void TrackAchieve()
    {
        // Before Init passes a player, tracking does nothing.
        if (player_Script == null)
        {
            return;
        }
        GameObject player = player_Script.gameObject;
        // This is the z component of the rotation quaternion, not an Euler angle. For a turn about
        // z it equals sin(angle/2), so 0.7 corresponds to about 89 degrees either way.
        currnetRot = player.transform.rotation.z;
        if (currnetRot > 0.7f || currnetRot < -0.7f)
        {
            if (atOnce)
            {
                loops++;
                atOnce = false;
            }

        }

        else
            atOnce = true;
    }

    public override void FinalCount()
    {
        if (scene.name != "TwistedWay")
            return;
        int passedIndex = PlayerPrefs.GetInt("Loop", 0);
        // This keeps a best-run value rather than a running total. Example: stored 7 and this run
        // 12 gives a store of 12 and tier index 1 (10). A run of 5 changes nothing.
        if (passedIndex >= loops)
            return;
        PlayerPrefs.SetInt("Loop", loops);
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= loops)
            {
                _achieved = SavePassedAchievement(i);
                break;
            }
        }
    }
}
