/*
 * Models one level segment. On Start it measures its width from its child renderers, moves so that
 * its padded left edge sits where it was placed, and reports itself through OnCreate. It counts
 * its children tagged Coins. Once the Player passes it, it adds that count to
 * ScoreManager.leftCoins and resets the bonus.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Block : MonoBehaviour
{
    [SerializeField] private Vector3 _leftPoint;
    [SerializeField] private float _dist;

    public System.Action<Block> OnCreate;

    public Difficult difficult;
    public enum Difficult : int { Easy = 0, Normal = 1, Hard = 2, Extreme = 3 }

    private Vector3 rightCamPoint;
    private Vector3 worldRightPoint;

    public int coinsQuantity;

    private Renderer[] renderers;


    GameObject objPlayer;
    ScoreManager scoreManagerScript;
    /// <summary>
    /// Cleared after the coins are reported, so each block adds them only once.
    /// </summary>
    bool once = true;

    private const float ADDITIONAL_DISTANCE = 1.5f;

    public float dist { get { return _dist; } private set { _dist = value; } }


    /// <summary>
    /// Returns the raw width with no padding and refreshes the renderers cache; renderers spanning
    /// x 2 to 7 give 5.
    /// </summary>
    public float GetDistance()
    {
        renderers = GetComponentsInChildren<Renderer>();

        float max = float.MinValue;
        float min = float.MaxValue;

        for (int i = 0; i < renderers.Length; i++)
        {
            if (max < renderers[i].bounds.max.x)
                max = renderers[i].bounds.max.x;

            if (min > renderers[i].bounds.min.x)
                min = renderers[i].bounds.min.x;
        }

        return max - min;
    }

    // Use this for initialization
    void Start()
    {
        objPlayer = GameObject.Find("Player");
        scoreManagerScript = GameObject.Find("Score").GetComponent<ScoreManager>();

        // A nonzero serialized dist skips the measuring, the shift and OnCreate.
        if (dist == 0)
        {
            renderers = GetComponentsInChildren<Renderer>();

            float max = float.MinValue;
            float min = float.MaxValue;

            for (int i = 0; i < renderers.Length; i++)
            {
                if (max < renderers[i].bounds.max.x)
                    max = renderers[i].bounds.max.x;

                if (min > renderers[i].bounds.min.x)
                    min = renderers[i].bounds.min.x;
            }

            min -= ADDITIONAL_DISTANCE;
            dist = max - min;
            // The shift moves the padded left edge onto the original x. With x at 10 and renderers
            // from 8 to 14, min becomes 6.5, dist 7.5 and x 13.5, so the left edge lands at 10.
            transform.position = new Vector3(2 * transform.position.x - min, transform.position.y, transform.position.z);

            if (OnCreate != null)
                OnCreate(this);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).tag == "Coins")
            {
                coinsQuantity += 1;
            }
        }
    }

    private const float CAMERA_NOTIFICATION_GAP = 0.5f;

    private void FixedUpdate()
    {
        if (!once)
            return;


        if (objPlayer == null)
            return;


        // A block with no coins never clears once, so it keeps checking on every physics step.
        if (objPlayer.transform.position.x > gameObject.transform.position.x + dist / 2 + CAMERA_NOTIFICATION_GAP)
        {
            if (coinsQuantity >= 1)
            {
                scoreManagerScript.leftCoins += coinsQuantity;
                scoreManagerScript.ResetBonus();
                once = false;
            }
        }
    }
}
