/*
 * Shows one of two fire objects based on the parent follower's movementSpeed: the second above 6,
 * the first otherwise.
 */
using UnityEngine;

public class FireController : MonoBehaviour
{
    public GameObject[] fireGameObjects;
    public float[] speedRestrictions;

    FollowWaypointsScript followScript;

    void Awake()
    {
        followScript = GetComponentInParent<FollowWaypointsScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // A speed of exactly 6 counts as slow, so the first effect stays on.
        if (followScript.movementSpeed > 6)
        {
            fireGameObjects[0].SetActive(false);
            fireGameObjects[1].SetActive(true);
        } else
        {
            fireGameObjects[0].SetActive(true);
            fireGameObjects[1].SetActive(false);
        }
    }
}
