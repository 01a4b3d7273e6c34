/*
 * When a collider tagged Player enters this trigger, adds GameOverScript to the parent object and
 * destroys the player.
 */
using UnityEngine;

public class HitFinishLine : MonoBehaviour {
	
	void OnTriggerEnter2D (Collider2D collider) {
		var otherGameObject = collider.gameObject;
		if (otherGameObject.tag == "Player") {
			transform.parent.gameObject.AddComponent<GameOverScript>();
			Destroy(otherGameObject);
		}
	}
}
