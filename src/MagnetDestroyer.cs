/*
 * When a layer-11 collider enters its trigger, it plays the magnet sound, sets Player.magnetOn,
 * fires the pickup animation and destroys itself after 0.2 seconds.
 */
using UnityEngine;

public class MagnetDestroyer : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D coll) {

        if (coll.gameObject.layer == 11) { // Player
            AudioContainer.PlaySound(SoundType.PickUpMagnetSound); //  muzyka activation
            Player.magnetOn = true;
            gameObject.GetComponent<Animator>().SetTrigger("PickUpMagnet");
            Destroy(gameObject, .2f);
        }
    }
}
