using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts coins caught across runs; the total is kept in PlayerPrefs under "Miner" and grows by
/// each run's catch.
/// </summary>
public class Miner : Achievement
{
    private ScoreManager scoreManager_Script;

    private int catchCoins;
    private bool _achieved  = false;
    private Sprite[] _spriteAchieve;
    /// <summary>
    /// Thresholds must stay ascending, since FinalCount scans from the end and stops at the first
    /// one reached.
    /// </summary>
    private int[] _records = { 25, 300, 900, 1900 };

    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                // Tiers map to sprite[3]..sprite[6]; the array is built once on first access and
                // then reused.
                _spriteAchieve[0] = sprite[3];
                _spriteAchieve[1] = sprite[4];
                _spriteAchieve[2] = sprite[5];
                _spriteAchieve[3] = sprite[6];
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
        get { return catchCoins; }
    }
    public override bool achieved
    {
        get { return _achieved; }
    }
    protected override string achievementText
    {
        get { return "MINER" + "\n" + "x" + catchCoins; }
    }
    public void Init(ScoreManager sc)
    {
        scoreManager_Script = sc;
    }
    public override void FinalCount()
    {
        // Outside the "TwistedWay" scene nothing is counted or saved, and catchCoins keeps its
        // previous value.
        if (scene.name != "TwistedWay")
            return;

        int previusScoreInt = PlayerPrefs.GetInt("Miner", 0);
        // Saved total plus this run, e.g. 280 saved + 30 caught = 310, which reaches tier index 1
        // (300).
        catchCoins = scoreManager_Script.catchCoins + previusScoreInt;
        PlayerPrefs.SetInt("Miner", catchCoins);

        //Мы проходим массив рекордов с последнего до первого, чтобы определить для какого условия(порога) определять актуальность ачивки
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= catchCoins)
            {
                //тогда текущая ачивка получила обновление и запишем ее позиционирование
                _achieved = SavePassedAchievement(i);
                //после того как мы нашли нужную ачивку дальше перебирать нету смысла
                break;
            }
        }
    }
}
