/*
 * Drives this body or the main camera from the player's place on screen. At or right of centre the
 * body moves along its z-rotation heading; left of the line at one tenth of the screen width, the
 * camera shifts so that line meets the player. Between them the last velocity stays.
 */
using UnityEngine;

public class MonitionCamera : MonoBehaviour {
	public float movement;
	public FollowWaypointsScript waypointScript;
	public GameObject player;
	private Rigidbody2D storedRigidbody;
	
	void Awake() {
		storedRigidbody = GetComponent<Rigidbody2D>();

	}

	// Update is called once per frame
	void Update () {
		if (player != null) {
			Vector3 checkPoint = new Vector3(5*(Screen.width/10f), 0, 0);
			Vector3 inWorldPoint = Camera.main.ScreenToWorldPoint(checkPoint);
			Vector3 checkPointRight = new Vector3(1*(Screen.width/10f), 0, 0);
			Vector3 inWorldPointRight = Camera.main.ScreenToWorldPoint(checkPointRight);


			float distancePlayerToBase = player.transform.position.x - inWorldPoint.x;
			Vector2 rightUpPoint = new Vector2(Screen.width, 0);
			Vector2 rightUpPointPoint = Camera.main.ScreenToWorldPoint(rightUpPoint);
			float distanceScreenXToBaseX = rightUpPointPoint.x - inWorldPoint.x;
			// This is 0 at screen centre and 1 at the right edge; at three quarters across it is
			// 0.5, so speed equals maxSpeed.
			float velocityCoefficient = distancePlayerToBase/distanceScreenXToBaseX;

			if (inWorldPoint.x <= player.transform.position.x) {
				float localRotate = transform.rotation.eulerAngles.z;
				Vector2 result = new Vector2(Mathf.Cos(localRotate * (Mathf.PI / 180)),
				                            Mathf.Sin(localRotate * (Mathf.PI / 180))) * waypointScript.maxSpeed * velocityCoefficient * 2;
				storedRigidbody.velocity = result;
			} else {
				if (inWorldPointRight.x > player.transform.position.x) {
            		float offsetX = player.transform.position.x - inWorldPointRight.x;
					Camera.main.transform.position += new Vector3(offsetX, 0, 0);

				}
			}
		}
	}
}
