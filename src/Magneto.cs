/*
 * Adds the player's magnet pickups to a saved running total in the TwistedWay scene and awards a
 * tier for it. FinalCount adds player_Script.pickUpMagnet to the value under "Magneto", writes the
 * total back and saves the highest threshold reached. Example: saved 10 plus 6 picked up gives 16,
 * which is tier index 1 (15).
 */
using UnityEngine;

public class Magneto : Achievement
{
    Player player_Script;
    int magnets;

    bool _achieved;
    Sprite[] _spriteAchieve;

    int[] _records = new int[] { 8, 15, 20, 30 };

    protected override Sprite[] spriteAchieve
    {
        get
        {
            if (_spriteAchieve == null)
            {
                _spriteAchieve = new Sprite[4];
                _spriteAchieve[0] = sprite[16];
                _spriteAchieve[1] = sprite[17];
                _spriteAchieve[2] = sprite[18];
                _spriteAchieve[3] = sprite[19];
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
            return magnets;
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
            return "MAGNETO\nx" + magnets;
        }
    }

    public void Init(Player sc)
    {
        player_Script = sc;
    }

    public override void FinalCount()
    {
        if (scene.name != "TwistedWay")
            return;
        // Init must have passed a player before this runs. Each call adds the current pickups
        // again, so the total grows with every FinalCount.
        int currentScorePickUp = player_Script.pickUpMagnet;

        int savedScorePickUp = PlayerPrefs.GetInt("Magneto", 0);
        magnets = currentScorePickUp + savedScorePickUp;

        PlayerPrefs.SetInt("Magneto", magnets);
        for (int i = _records.Length - 1; i >= 0; i--)
        {
            if (_records[i] <= magnets)
            {
                _achieved = SavePassedAchievement(i);
                break;
            }
        }
    }

}
