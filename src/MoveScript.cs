using UnityEngine;

public class MoveScript : MonoBehaviour {
	
	// 1 - Designate how fast the object moves
	public Vector2 speed = new Vector2 (10, 10);
	
	// 2 - Designate the direction of movement
	public Vector2 direction = new Vector2(-1, 0);
	
	// Update is called once per frame
	void Update () {
		// 4 - Movement per direction
		Vector3 movement = new Vector3(
			speed.x * direction.x,
			speed.y * direction.y,
			0);
		
		// 5 - Make sure we are moving in the x-y plane along with frame movement.
		movement *= Time.deltaTime;

		// 6 - Move the game object
		transform.Translate(movement);
	}
}
