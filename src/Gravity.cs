/*
 * Each physics step maps the z rotation to a gravity scale that rises and falls in a triangle
 * wave: 0° gives about 0.01, 89° gives 1 and 179° gives 0.
 */
using UnityEngine;

public class Gravity : MonoBehaviour {
	public Transform player;
	private Rigidbody2D body;
	void Start(){
		body = GetComponent<Rigidbody2D>();
	}
	void FixedUpdate ()
	{
		float transformRotate = transform.rotation.eulerAngles.z + 1;
		float rezult = transformRotate / 90;
		float rezInt = (int)rezult; 
		float rezIntNext = rezInt + 1;
		float rezFloat = rezult - rezInt;
		float weight;
		if (rezIntNext % 2 == 0) {
			weight = 1-rezFloat;
		} else {
			weight = rezFloat;
		}
		body.gravityScale = weight;
	}
}
