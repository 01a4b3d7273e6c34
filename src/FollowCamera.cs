/*
 * Each frame places this object at the target's position plus offset, with y forced to zero.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {
	
	public Vector3 offset;
	public Transform person;
	void Update(){
		if(person!=null){
			Vector3 destination = person.position+offset;
			destination.y = 0;
			transform.position = destination;
		}
	}
}
