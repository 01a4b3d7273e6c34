/*
 * Counts passed missions in the TwistedWay scene and awards a tier for them. FinalCount takes the
 * count from MenuManager.PassedMissionsCounter(3) and stores it under "Adventurer". It then saves
 * the highest threshold reached. With 15 passed, the thresholds 3, 12, 30 and 46 give tier index 1
 * (12), and the popup reads "ADVENTURER x15".
 */
using UnityEngine;

public class Adventurer : Achievement
{
    int passedMissions;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int[] _records = new int[] { 3, 12, 30, 46 };

    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                _spriteAchieve[0] = sprite[20];
                _spriteAchieve[1] = sprite[21];
                _spriteAchieve[2] = sprite[22];
                _spriteAchieve[3] = sprite[23];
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
            return "ADVENTURER\nx" + passedMissions;
        }
    }

    public override void FinalCount()
    {
        if (scene.name != "TwistedWay")
            return;

        passedMissions = MenuManager.PassedMissionsCounter(3);

        // The count is stored raw under the type name, which the base IsAchieved and
        // ReturnRecordInPercent read.
        PlayerPrefs.SetInt("Adventurer", passedMissions);
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= passedMissions)
            {
                _achieved = SavePassedAchievement(i);
                break;
            }
        }
    }
}
