/*
 * Removes a cloud once it is left of the main camera's x position and its renderer is no longer
 * visible from that camera.
 */
using UnityEngine;

public class CloudDestroyer : MonoBehaviour
{
	void Update ()
    {
        if (transform.position.x < Camera.main.transform.position.x)
        {
            if (GetComponent<Renderer>().IsVisibleFrom(Camera.main) == false)
            {
                Destroy(gameObject);
            }
        }
    }
}
