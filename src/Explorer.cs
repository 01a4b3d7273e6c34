/*
 * Counts finished biomes in the TwistedWay scene. FinalCount walks every Biome and writes a
 * per-biome "Explorer<n>" flag for each one finished. It then saves the last finished biome's
 * number as the tier index. IsAchieved reads those flags instead of a stored count.
 * ReturnRecordInPercent reports how far the player has got into one biome's missions.
 */
using UnityEngine;

public class Explorer : Achievement
{
    int passedBiome;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int[] _records = new int[] { 1, 2, 3 };

    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[3];
                _spriteAchieve[0] = sprite[0];
                _spriteAchieve[1] = sprite[1];
                _spriteAchieve[2] = sprite[2];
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
            return passedBiome;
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
            return "EXPLORER\n#" + passedBiome;
        }
    }

    public override void FinalCount()
    {
        if (scene.name != "TwistedWay")
            return;
        var mapEnums = System.Enum.GetValues(typeof(Biome));

        int presentBiome = 0;


        // Biomes are walked in enum order. A biome counts as finished when none of its missions
        // has progress 0. Each finished biome gets its "Explorer<n>" key, and the result is the
        // last finished biome's index + 1. A biome with no missions never counts.
        foreach (Biome mapItem in mapEnums)
        {
            for (int i = 0; i < ManagerScript.MissionCount(mapItem); i++)
            {
                if (GamePrefsManager.GetPlayerProgress((int)mapItem, i) == 0)
                {
                    break;
                }
                else if (i == ManagerScript.MissionCount(mapItem) - 1)
                {
                    // Example: biomes 0 and 1 finished and biome 2 not finished gives presentBiome
                    // 2. The flags "Explorer1" and "Explorer2" are set, and the popup reads
                    // "EXPLORER #2".
                    presentBiome = (int)mapItem + 1;
                    PlayerPrefs.SetInt("Explorer" + presentBiome, 1);
                }
            }
        }

        // With no finished biome nothing is saved, and the achieved flag keeps its previous value.
        if (presentBiome >= 1)
        {
            _achieved = SavePassedAchievement(presentBiome);
            passedBiome = presentBiome;
        }
    }

    /// <summary>
    /// Indices 0 and 1 map to biomes 0 and 1, and any other index maps to biome 2. Missions are
    /// counted up to the first one with progress 0. Example: 10 missions with the first zero at
    /// position 4 gives 4/10, so 40. No zero gives 100.
    /// </summary>
    public override int ReturnRecordInPercent(int index)
    {
        Biome mapType = (Biome)((index == 0) ? 0 : (index == 1) ? 1 : 2);

        int missionsCount = ManagerScript.MissionCount(mapType);

        int passedMission = missionsCount;

        for (int i = 0; i < missionsCount; i++)
        {
            if (GamePrefsManager.GetPlayerProgress((int)mapType, i) == 0)
            {
                passedMission = i;
                break;
            }
        }

        return (int)(((float)passedMission / missionsCount) * 100);
    }

    public override bool IsAchieved(int index)
    {
        if (index < 0)
            return true;

        // Index 0 checks "Explorer1", which FinalCount sets for biome 0, matching the +1 offset
        // used there.
        return PlayerPrefs.GetInt("Explorer" + (index + 1), 0) == 1;
    }
}
