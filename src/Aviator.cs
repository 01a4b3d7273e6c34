/*
 * Awards a single tier for buying every plane. TrackAchieve first loads the saved "Aviator" flag
 * and then, until the tier is achieved, checks BuyPlanes.Instance.boughtPlane. The manager reads
 * the public isAchieved flag to decide when to run its popup sequence. FinalCount, outside
 * TwistedWay, persists the result.
 */
using UnityEngine;

public class Aviator : Achievement
{
    MenuManager menuManager_Script;

    public bool isAchieved;
    int passedAchieve;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int[] _records = new int[] { 1 };

    /// <summary>
    /// Makes TrackAchieve read the saved flag only on its first call.
    /// </summary>
    bool once = true;
    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[1];
                _spriteAchieve[0] = sprite[11];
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
            return passedAchieve;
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
            return "AVIATOR";
        }
    }

    public void Init(MenuManager menuManager_Script)
    {
        this.menuManager_Script = menuManager_Script;
    }

    public void TrackAchieve()
    {
        if (once)
        {
            _achieved = System.Convert.ToBoolean(PlayerPrefs.GetInt("Aviator", 0));
            isAchieved = _achieved;
            once = false;
        }

        if (isAchieved)
            return;

        // The tier is achieved only if every entry is true: the first false entry stops the scan,
        // and reaching the last entry sets both flags. An empty list changes nothing.
        var temp = BuyPlanes.Instance.boughtPlane;
        for (int i = 0; i < temp.Count; i++)
        {
            if (!temp[i])
            {
                _achieved = false;
                break;
            }
            if (temp.Count - 1 == i)
            {
                _achieved = true;
                isAchieved = _achieved;
            }

        }
    }

    /// <summary>
    /// Persists tier index 1 and sets the flag that makes later scenes skip the popup. Setting the
    /// result to 1 meets records[0]=1, so ShowAchievement picks sprite 0.
    /// </summary>
    public override void FinalCount()
    {
        if (scene.name == "TwistedWay")
            return;
        if (_achieved)
        {
            _achieved = SavePassedAchievement(1);
            PlayerPrefs.SetInt("Aviator", 1);
            passedAchieve = 1;
        }
    }
}
