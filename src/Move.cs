/*
 * Translates this object each frame by direction times speed, in local space and scaled by frame
 * time.
 */
using UnityEngine;

public class Move : MonoBehaviour
{

    public float speed;
    public Vector3 direction;

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);
    }
}
