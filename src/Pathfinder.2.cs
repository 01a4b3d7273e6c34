using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts finished missions across runs under the PlayerPrefs key "Pathfinder"; unlike Miner, this
/// has no scene check.
/// </summary>
public class Pathfinder : Achievement
{
    private int passedMissions = 0;
    private GameOptions gameoptions_Script = GameOptions.Instance;
    private bool _achieved = false;
    private Sprite[] _spriteAchieve;
    /// <summary>
    /// Thresholds must stay ascending for the descending scan in FinalCount.
    /// </summary>
    private int[] _records = { 6, 24, 40, 88 };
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
        get { return _records; }
    }
    protected override int result
    {
        get { return passedMissions; }
    }
    public override bool achieved
    {
        get { return _achieved; }
    }
    protected override string achievementText
    {
        get { return "PATHFINDER" + "\n" + "x" + passedMissions; }
    }
    public override void FinalCount()
    {
        int scene = (int)gameoptions_Script.GetBiome();
        int _curMission = gameoptions_Script.GetMissionNumber();

        // Adds the saved count plus one to the field, so a second call on the same instance adds
        // the old field value as well as the saved count.
        passedMissions += PlayerPrefs.GetInt("Pathfinder", 0) + 1;
        PlayerPrefs.SetInt("Pathfinder", passedMissions);

        //Мы проходим массив рекордов с последнего до первого, чтобы определить для какого условия(порога) определять актуальность ачивки
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= passedMissions)
            {
                //тогда текущая ачивка получила обновление и запишем ее позиционирование
                _achieved = SavePassedAchievement(i);
                //после того как мы нашли нужную ачивку дальше перебирать нету смысла
                break;
            }
        }
    }
}
