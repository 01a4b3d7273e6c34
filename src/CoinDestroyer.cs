/*
 * Handles a single coin of a block: when the player touches it, the parent Block's coin counter
 * drops and the score grows by 10. The coin that empties the counter also clears the level for
 * that difficulty, adds the bonus, shows it and resets the biome's coin sound index. Either way
 * the coin stops, plays its Poof animation, moves to layer 1 and is destroyed after 0.18 seconds.
 * Sounds play only for biomes 0 to 2.
 */
using UnityEngine;

public class CoinDestroyer : MonoBehaviour
{
    private static CoinDestroyer _Instance;
    private ScoreManager scoreManager;//для наглядного взаимодействия
    private Block blockScript;
    private int currentBiome;
    int priceCoin = 10;
    public static CoinDestroyer Instance
    {
        get
        {
            return _Instance;
        }
    }
    void Awake()
    {
        // Every coin overwrites this, so Instance points at the most recently awakened coin.
        _Instance = this;
    }
    void Start()
    {
        scoreManager = GameObject.Find("Score").GetComponent<ScoreManager>();
        // The parent must carry a Block; all coins under it share its coinsQuantity counter.
        blockScript = transform.parent.GetComponent<Block>();
        currentBiome = (int)GameOptions.Instance.GetBiome();
    }

    //если попали в коллайдер
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            blockScript.coinsQuantity--;
            // Example: coinsQuantity 3 gives 10 for each of the first two coins and 10 plus the
            // bonus for the third.
            if (blockScript.coinsQuantity <= 0)//if no coins left...
            {
                int difficultyAsInt = (int)blockScript.difficult;

                scoreManager.CleanLevel(blockScript.difficult);

                switch (currentBiome)
                {
                    case 0: 
                        AudioContainer.PlaySound(SoundType.FirstWorldCoinSound);
                        AudioContainer.Instance.ResetIndex(SoundType.FirstWorldCoinSound);
                        break;
                    case 1:
                        AudioContainer.PlaySound(SoundType.SecondWorldCoinSound);
                        AudioContainer.Instance.ResetIndex(SoundType.SecondWorldCoinSound);
                        break;
                    case 2:
                        AudioContainer.PlaySound(SoundType.ThirdWorldCoinSound);
                        AudioContainer.Instance.ResetIndex(SoundType.ThirdWorldCoinSound);
                        break;
                }
                scoreManager.AddScore(priceCoin + scoreManager.bonus, 1);
                scoreManager.ShowBonus();
            }
            else 
            { 
                scoreManager.AddScore(priceCoin, 1); 
                switch (currentBiome)
                {
                    case 0: AudioContainer.PlaySound(SoundType.FirstWorldCoinSound);
                        break;
                    case 1: AudioContainer.PlaySound(SoundType.SecondWorldCoinSound);
                        break;
                    case 2: AudioContainer.PlaySound(SoundType.ThirdWorldCoinSound);
                        break;
                }
            }
            // Velocity is zeroed so the coin stays in place during the 0.18 seconds before
            // destruction.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            gameObject.GetComponent<Animator>().SetTrigger("Poof");
            gameObject.layer = 1;//для Gyroscope
            Destroy(gameObject, 0.18f);
        }
    }
}
