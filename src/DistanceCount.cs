/*
 * Each frame passes this object's distance to the TextDistance component on the Distance object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceCount : MonoBehaviour {

    public int distance;
    private Vector2 startPosition = Vector2.zero;
    private GameObject text;
    private TextDistance textDist;

    // Use this for initialization
    void Start () {
        text = GameObject.Find("Distance");
        textDist = text.GetComponent<TextDistance>();
    }
	
	// Update is called once per frame
	void Update () {
        // startPosition stays at zero, so this is the distance from the world origin with
        // fractions cut off: (3, 4) gives 5, and 4.9 becomes 4.
        distance = (int)Vector2.Distance(startPosition, transform.position);
        textDist.distance = distance;
    }
}
