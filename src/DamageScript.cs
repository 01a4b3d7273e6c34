/*
 * Destroys any Barriers-tagged object this object collides with.
 */
using UnityEngine;

public class DamageScript : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Barriers")
        {
            Destroy(coll.gameObject);
        }
    }
}
