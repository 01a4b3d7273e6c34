/*
 * Moves the camera each physics step and passes its x movement to the parallax layers. In normal
 * play, positioning goes through a Returner built in Start from the player's waypoint script, the
 * camera and player transforms, and the left screen line. Past the mission end border the camera
 * stops; after the player dies it drifts right at 2 units per second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class TrackingCamera : MonoBehaviour
{
    public FollowWaypointsScript waypointScript;
    private GameObject player;

    public float acceleration;
    public float cameraSpeed;
    public float direction;
    
	Coroutine coroutineContainer;
    const float leftBorderDistance = 1.75f;
    const float rightBorderDistance = 0.5f;

    SortingParallaxScript sortingParallaxScript;
    
    public delegate void MethodContainer();
    public event MethodContainer PlayerDeathEvent;

    private Returner returner;
    private bool doing_1;
    private bool doing_2;
    private bool doing_3;

    private bool gotNoPointsToFollow;

    private Vector3 lastFollowPoint;

    Vector3 oldPos = new Vector3();

    void Start()
    {
		rightLine = new Vector3(rightBorderDistance * (Screen.width/10f), 0, 0);
		leftLine = new Vector3(leftBorderDistance * (Screen.width/10f), 0, 0);
        rightPointCamera = new Vector2(Screen.width, 0);
        leftPointCamera = new Vector2(0, 0);
        sortingParallaxScript = FindObjectOfType<SortingParallaxScript>();

        player = GameObject.Find("Player");

        waypointScript = player.GetComponent<FollowWaypointsScript>();
        // The starting speed is 0.04 below the waypoint script's minimum speed.
        cameraSpeed = waypointScript.minSpeed - 0.04f;

        returner = new Returner(waypointScript, transform, player.transform, leftLine);
    }

    Vector3 rightLine = new Vector3(rightBorderDistance * (UnityEngine.Screen.width / 10f), 0, 0);
    Vector3 leftLine = new Vector3(leftBorderDistance * (UnityEngine.Screen.width / 10f), 0, 0);

    Vector2 rightPointCamera = new Vector2(Screen.width, 0);
    Vector2 leftPointCamera = new Vector2(0, 0);

    void FixedUpdate()
    {
        // The end-border and death paths move the transform directly and never call the parallax
        // Move, so the layers stop scrolling there.
        if (MissionManager.playerOutOfTheEndMissionBorder == true)
        {
            if (coroutineContainer != null)
                StopCoroutine(coroutineContainer);

            cameraSpeed = 0;
            transform.position += new Vector3(cameraSpeed, 0) * Time.deltaTime;
            direction = 0;
        }
        else 
        if (InGameUIManagerScript.playerDead)
        {
            cameraSpeed = 2;
            transform.position += new Vector3 (cameraSpeed, 0) * Time.deltaTime;
            direction = 0;
        }
        else
        {
            FollowPLayer();
        }
    }

    void FollowPLayer()
    {
        Vector3 rightLinePosition = Camera.main.ScreenToWorldPoint(rightLine);
        Vector3 leftLinePosition = Camera.main.ScreenToWorldPoint(leftLine);

        if (player != null)
        {
            //Distance between the player and the line
            float rightDistance = player.transform.position.x - rightLinePosition.x;
            float leftDistance = waypointScript.GetLastPoint().x - leftLinePosition.x;

            Vector2 rightPoint = Camera.main.ScreenToWorldPoint(rightPointCamera);
            Vector2 leftPoint = Camera.main.ScreenToWorldPoint(leftPointCamera);

            float rightDistance2 = rightPoint.x - rightLinePosition.x;

            float rightMultiplier = rightDistance / rightDistance2;
            //left
            float leftDistance2 = leftLinePosition.x - leftPoint.x;

            float leftMultiplier = leftDistance / leftDistance2; //LD - speed of acceleration / max speed

            float acceleration = 0;

            // Mirrors the waypoint flag; each time it changes, the Returner is stopped once before
            // the other mode reconfigures it below.
            if (gotNoPointsToFollow != waypointScript.GotNoPointsToFollow)
            {
                returner.Stop();

                gotNoPointsToFollow = !gotNoPointsToFollow;
            }

            float distance = Mathf.Abs(leftDistance);

            // Without waypoints, the Returner tracks the player transform with 1.5; otherwise it
            // aims at a fixed point 5 units left of the player with 4. The camera's x change since
            // the previous step then goes to the parallax; e.g. a move from 10.0 to 10.3 sends
            // 0.3.
            if (waypointScript.GotNoPointsToFollow)
            {
                returner.SetFollowTransform(player.transform);
                returner.Init(1.5f);
                returner.Update();
                sortingParallaxScript.Move(transform.position.x - oldPos.x);
                oldPos = transform.position;
            }
            else
            {
                returner.SetFollowTransform(null);
                returner.SetDestination(player.transform.position - new Vector3(5, 0, 0));
                returner.Init(4);
                returner.Update();
                sortingParallaxScript.Move(transform.position.x - oldPos.x);
                oldPos = transform.position;
            }
        }
	}
}
