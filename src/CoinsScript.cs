/*
 * Scores coins that this object touches. Each Coins-tagged trigger adds 100 to the ScoreManager on
 * the Score object, then plays the coin's Poof animation and removes the coin. With the magnet on,
 * the animation is delayed by queuing the collider for LaunchAnim.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsScript : MonoBehaviour
{
    private Queue<Collider2D> coinColliders = new Queue<Collider2D>();

    private ScoreManager scoreManager;
    
    // Use this for initialization
    void Start ()
    {
        scoreManager = GameObject.Find("Score").GetComponent<ScoreManager>();
    }

    void OnTriggerEnter2D(Collider2D coin)
    {
        if (coin.gameObject.tag == "Coins")
        {
            scoreManager.presentScore += 100;
            if (Player.magnetOn)
            {
                // 0.43 s leaves 0.18 s after the delayed 0.25 s Poof, the same gap as the plain
                // path below.
                Destroy(coin.gameObject, 0.43f);
                // Every LaunchAnim waits the same 0.25 s, so each takes the coin queued first.
                coinColliders.Enqueue(coin);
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
        coinColliders.Dequeue().GetComponent<Animator>().SetTrigger("Poof");
    }

}        
