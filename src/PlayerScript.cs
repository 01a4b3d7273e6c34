/*
 * Moves the object each frame by axis input times speed per second, then clamps it inside the main
 * camera's view at its own depth. When destroyed it adds GameOverScript to its root object.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {
	
	// Designate how fast the player moves
	public Vector2 speed = new Vector2(50, 50);

	void Update() {

		float inputX = Input.GetAxis("Horizontal");
		float inputY = Input.GetAxis("Vertical");

		// Make sure we are moving in the x-y plane along with frame movement.
		Vector3 movement = new Vector3(speed.x * inputX, speed.y * inputY, 0);
		movement *= Time.deltaTime;
		
		// Move the game object
		transform.Translate(movement);

		bool shoot = Input.GetButtonDown("Fire1");
		shoot |= Input.GetButtonDown("Fire2");

		// This is the depth from the camera to the player, which ViewportToWorldPoint needs to map
		// viewport corners onto the player's plane.
		float distance = (transform.position - Camera.main.transform.position).z;

		float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
		float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;

		// Viewport (0,0) is the bottom-left corner and (0,1) the top-left, giving the bottom and
		// top world borders.
		float botBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).y;
		float topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y;

		transform.position = new Vector3(
			Mathf.Clamp(transform.position.x, leftBorder, rightBorder),
			Mathf.Clamp(transform.position.y, botBorder, topBorder),
			transform.position.z
			);
    }

	void OnDestroy() {
		GameObject root = transform.root.gameObject;
		if (root != null) {
			root.AddComponent<GameOverScript>();
		}
	}
}
