/*
 * Adds the run's combo count, from scoreManager_Script.CalCoinsCombo, to a saved total under
 * "Perfectionist" in the TwistedWay scene. It writes the total back and saves the highest
 * threshold reached. Example: saved 12 plus 5 gives 17, which is tier index 1 (15). Only a tier
 * above the saved one sets achieved, so each tier's popup appears once.
 */
using UnityEngine;

public class Perfectionist : Achievement
{
    ScoreManager scoreManager_Script;

    int scoreCombo;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int[] _records = new int[] { 10, 15, 30, 50 };

    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                _spriteAchieve[0] = sprite[12];
                _spriteAchieve[1] = sprite[13];
                _spriteAchieve[2] = sprite[14];
                _spriteAchieve[3] = sprite[15];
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
            return scoreCombo;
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
            return "PERFECTIONIST\nx" + scoreCombo;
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
        // Init must have passed the score manager first. Each call adds the current combo again,
        // so the total grows with every FinalCount.
        int currentScorePickUp = scoreManager_Script.CalCoinsCombo();


        int savedScorePickUp = PlayerPrefs.GetInt("Perfectionist", 0);
        scoreCombo = currentScorePickUp + savedScorePickUp;

        PlayerPrefs.SetInt("Perfectionist", scoreCombo);
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= scoreCombo)
            {
                _achieved = SavePassedAchievement(i);
                break;
            }
        }
    }
}
