/*
 * Shows the camera's distance from the world origin every frame, truncated to an integer, as
 * "DISTANCE: n". startPosition stays at zero, so nothing else sets the origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDistance : MonoBehaviour
{
    public int distance;
    Text text;
    Vector2 startPosition = Vector2.zero;

    void Awake()
    {
        text = GetComponent<Text>();
        distance = 0;
    }

    void Update()
    {
        distance = (int)Vector2.Distance(startPosition, Camera.main.transform.position);
        text.text = "DISTANCE: " + distance;
    }
}
