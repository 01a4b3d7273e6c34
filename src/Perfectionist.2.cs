using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts flawless runs across runs under the PlayerPrefs key "Perfectionist".
/// </summary>
public class Perfectionist : Achievement
{
    private ScoreManager scoreManager_Script;

    private int passedExelent;
    private bool _achieved = false;
    private Sprite[] _spriteAchieve;
    /// <summary>
    /// Thresholds must stay ascending for the descending scan in FinalCount.
    /// </summary>
    private int[] _records = { 11, 23, 34, 45 };
    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                _spriteAchieve[0] = sprite[36];
                _spriteAchieve[1] = sprite[37];
                _spriteAchieve[2] = sprite[38];
                _spriteAchieve[3] = sprite[39];
            }

            return _spriteAchieve;
        }
    }
    protected override int[] records
    {
        get { return _records; }
    }
    protected override int result
    {
        get { return passedExelent; }
    }
    public override bool achieved
    {
        get { return _achieved; }
    }
    protected override string achievementText
    {
        get { return "PERFECTIONIST" + "\n" + "x" + passedExelent; }
    }
    public void Init(ScoreManager sc)
    {
        scoreManager_Script = sc;
    }
    public override void FinalCount()
    {
        if (scene.name != "TwistedWay")
            return;

        passedExelent = PlayerPrefs.GetInt("Perfectionist", 0);

        // A run that is not flawless returns early, so _achieved keeps whatever it held before.
        if (scoreManager_Script.isExelent)
        {
            passedExelent++;
            // Saved before the tier check, so the count persists even when no threshold is
            // reached.
            PlayerPrefs.SetInt("Perfectionist", passedExelent);
        }
        else
            return;

        //Мы проходим массив рекордов с последнего до первого, чтобы определить для какого условия(порога) определять актуальность ачивки
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= passedExelent)
            {
                //тогда текущая ачивка получила обновление и запишем ее позиционирование
                _achieved = SavePassedAchievement(i);
                //после того как мы нашли нужную ачивку дальше перебирать нету смысла
                break;
            }
        }
    }
}
