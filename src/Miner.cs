/*
 * Adds the run's coins, from scoreManager_Script.CalCoins, to a saved total under "Miner" in the
 * TwistedWay scene, and awards the highest tier that total reaches. Example: saved 180 plus 40
 * gives 220, which is tier index 1 (200). A later total of 250 saves index 1 again, so
 * SavePassedAchievement returns false and no popup repeats.
 */
using UnityEngine;

public class Miner : Achievement
{

    ScoreManager scoreManager_Script;

    int store;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int[] _records = new int[] { 100, 200, 300, 400 };

    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                _spriteAchieve[0] = sprite[4];
                _spriteAchieve[1] = sprite[5];
                _spriteAchieve[2] = sprite[6];
                _spriteAchieve[3] = sprite[7];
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
            return store;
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
            return "MINER\nx" + store;
        }
    }


    public void Init(ScoreManager sc)
    {
        scoreManager_Script = sc;
    }

    public override void FinalCount()//Final Result
    {
        if (scene.name != "TwistedWay")
            return;
        int currentScorePickUp = scoreManager_Script.CalCoins();


        int savedScorePickUp = PlayerPrefs.GetInt("Miner", 0);
        // The sum is written back at once, so every FinalCount call adds the current coins again.
        store = currentScorePickUp + savedScorePickUp;

        PlayerPrefs.SetInt("Miner", store);
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= store)
            {
                _achieved = SavePassedAchievement(i);
                break;
            }
        }
    }
}
