/*
 * While the left button is held, casts a 3D physics ray from this object's Camera through the
 * cursor and moves any hit object to the hit point in x and y, keeping its z and logging its name.
 */
using UnityEngine;

public class Mouse : MonoBehaviour {
	RaycastHit rayHit;
	GameObject collideObj;
	float distance;
	Vector3 posObj;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButton(0)) {

			Ray ray = gameObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

            bool hitBox = Physics.Raycast(ray.origin, ray.direction, out rayHit);
            
            if (hitBox) {
                collideObj = rayHit.collider.gameObject;
                distance = rayHit.distance;
				Debug.Log(collideObj.name);
                posObj = ray.origin + (distance * ray.direction);
                collideObj.transform.position = new Vector3(posObj.x, posObj.y, collideObj.transform.position.z);
            }
		}
	}
}
