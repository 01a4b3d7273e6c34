/*
 * Swings a rock on a chain and breaks the chain when the player touches it. Start caches the
 * rock's Rigidbody2D and starts the Swinging coroutine. Update removes the chain once the camera
 * is more than 40 units past it. On player contact, every Chain under the same parent is stopped,
 * the particle object is shown and this link is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chain : MonoBehaviour
{
    public GameObject rock;
    public GameObject particle;
    Rigidbody2D rockRig;
    bool workCoroutine = true;

    // Use this for initialization
    void Start()
    {
        rockRig = rock.GetComponent<Rigidbody2D>();
        StartCoroutine("Swinging");
    }

    // Update is called once per frame
    void Update()
    {
        if(Camera.main.transform.position.x > transform.position.x + 40)
        {
            Destroy(gameObject);
        }

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            Chain[] Chains = transform.parent.GetComponentsInChildren<Chain>();

            for (int i = 0; i < Chains.Length; i++)
            {
                Chains[i].Stop();
            }
            particle.SetActive(true);

            Destroy(gameObject, 0.1f);
        }
    }

    void Stop()
    {
        workCoroutine = false;
    }
    
    IEnumerator Swinging()
    {
        bool right = false;
        // The flag is read only here, so after Stop the current push-and-pause cycle still runs to
        // its end.
        while (workCoroutine)
        {
            // Five pushes at 1.5 units/s, each held for at least 0.01 s, then a 2 s pause before
            // the direction flips.
            for (int turn = 0; turn < 5; turn++)
            {
                rockRig.velocity = new Vector2(right ? 1.5f : -1.5f, 0f);
                yield return new WaitForSeconds(0.01f);
            }

            right = !right;
            yield return new WaitForSeconds(2f);
        }
    }
}
