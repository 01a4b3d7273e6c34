using UnityEngine;
using UnityEngine.UI;

public class CoinsScript : MonoBehaviour
{
    private Collider2D coinCollider;

    private ScoreManager scoreManager;
    
    // Use this for initialization
    void Start ()
    {
        scoreManager = GameObject.Find("Score").GetComponent<ScoreManager>();
    }

    /// <summary>
    /// The score rises by 100 as soon as a Coins-tagged object enters, before its animation plays.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coin)
    {
        // LaunchAnim acts on whichever collider entered last.
        coinCollider = coin;
        if (coin.gameObject.tag == "Coins")
        {
            scoreManager.presentScore += 100;
            // With the magnet, Poof fires after 0.25 s and the coin is destroyed at 0.43 s.
            if (Player.magnetOn)
            {
                Destroy(coin.gameObject, 0.43f);
                Invoke("LaunchAnim", 0.25f);                
            }

            else
            {
                coin.GetComponent<Animator>().SetTrigger("Poof");
                Destroy(coin.gameObject, 0.18f);
            }
            
        }
    }

    void LaunchAnim()
    {
        coinCollider.GetComponent<Animator>().SetTrigger("Poof");
    }

}        
