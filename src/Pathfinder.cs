/*
 * Counts, in the TwistedWay scene, every mission across all biomes whose progress equals 1
 * (Explorer, by contrast, treats any nonzero progress as done). FinalCount resets both counters
 * and recounts from scratch on every call. It then saves the highest threshold reached, so no
 * running total is stored under the type name. For that reason IsAchieved is overridden to compare
 * against the saved tier index instead.
 */
using UnityEngine;
using System;
using System.Linq;

public class Pathfinder : Achievement
{

    int totalMissions;
    int passedMissions;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int[] _records = new int[] { 8, 21, 37, 46 };

    
    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                _spriteAchieve[0] = sprite[64];
                _spriteAchieve[1] = sprite[65];
                _spriteAchieve[2] = sprite[66];
                _spriteAchieve[3] = sprite[67];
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
            return passedMissions;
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
            return "PATHFINDER\nx" + passedMissions;
        }
    }

    public override bool IsAchieved(int index)
    {
        if (index < 0)
            return true;

        // A tier counts once FinalCount has saved it or a higher one.
        int temp = PlayerPrefs.GetInt("Achievement_" + GetType().ToString(), -1);
        // Example: saved tier 2 makes indices 0 to 2 true and index 3 false. Nothing saved (-1)
        // makes every non-negative index false.
        return index < records.Length ? (index <= temp) : false;
    }

    

    public override void FinalCount()
    {
        if (scene.name != "TwistedWay")
            return;
        var mapEnums = System.Enum.GetValues(typeof(Biome));
        totalMissions = 0;
        passedMissions = 0;

        
        foreach (Biome biome in mapEnums)
        {
            for (int misiionIndex = 0; misiionIndex < ManagerScript.MissionCount(biome); misiionIndex++)//sum of passed missions
            {
                totalMissions++;
                if (GamePrefsManager.GetPlayerProgress((int)biome, misiionIndex) == 1)
                {
                    passedMissions++;
                }
            }
        }
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= passedMissions)
            {
                _achieved = SavePassedAchievement(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns passed/total from the last FinalCount as a percentage, the same for every index.
    /// Example: 23 of 46 gives 50.
    /// </summary>
    public override int ReturnRecordInPercent(int index)
    {
        int res = (int)((float)((float)passedMissions / (float)totalMissions) * 100);
        int realRes = records.Last();
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if(res <= realRes)
            {
                realRes = _records[index];
            }
        }
        return res;
    }
}
