/*
 * Moves a transform, set to z -10 like a camera, so that the followed target sits on a chosen
 * vertical screen line. Init measures the offset and the distance to cover. Update then eases the
 * transform there over the given time and afterwards keeps it locked on the line, reporting the
 * speed the move implies.
 */
using UnityEngine;
/// <summary>
/// Возвращает камеру в первоначалльную позицию
/// </summary>
public class Returner
{
	private FollowWaypointsScript waypointScript;
	private Transform transform;
    private Transform playerTransform;
    private Vector3 _destinationPosition;
    private Vector3 leftLine;

    private float cameraSpeed;
    private float timeToReturn;
    private float timeLeft;
    private float deltaCameraPoints;
    private float dist3;
    private float deltaPostion;
    private float t0, t1;
    private bool started;
    private bool onLine;

    /// <summary>
    /// Follows the player while one is set, otherwise the fixed point from SetDestination.
    /// </summary>
    private Vector3 destinationPosition
    {
        get
        {
            if (playerTransform)
                return playerTransform.position;
            else
                return _destinationPosition;
        }
    }

    public Returner(FollowWaypointsScript waypointScript, Transform transform, Transform playerTransform, Vector3 leftLine)
    {
        this.waypointScript = waypointScript;
        this.transform = transform;
        this.playerTransform = playerTransform;
        this.leftLine = leftLine;
    }

    public float GetDist3() { return dist3; }

    public void SetDestination(Vector3 dest)
    {
        _destinationPosition = dest;
    }

    public void SetFollowTransform(Transform transf)
    {
        playerTransform = transf;
    }

    public float GetCameraSpeed()
    {
        return cameraSpeed;
    }

    public void Init(float timeToReturn)
    {
        // Ignored while a return is running; Stop lets the next Init start over.
        if (started)
            return;

        this.timeToReturn = timeToReturn;
        timeLeft = timeToReturn;
        deltaCameraPoints = transform.position.x - Camera.main.ScreenToWorldPoint(leftLine).x;
		float ppu = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, 0)).x - Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		float leftLineVal = Camera.main.ScreenToWorldPoint(leftLine).x - Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		// dist3 is the world distance from leftLine to the screen centre, so a camera x equal to
		// the target's x plus dist3 puts the target on that line.
		dist3 = -leftLineVal + ppu;
		deltaPostion = destinationPosition.x + dist3 - transform.position.x;
        t0 = 0; t1 = 1f;
        onLine = false;
        started = true;
    }

    public void Stop()
    {
        started = false;
    }

    public void Update()
    {
        if (!onLine)
            MoveToLine();
        else
            StayOnLine();
    }


    void MoveToLine()
    {
        timeLeft -= Time.deltaTime;
        // Progress over timeToReturn, eased by SmoothStep from 1 down to 0. With 2 seconds, after
        // 1 second the curve is 0.5 and half the distance remains.
        float deltaTime = (1 - timeLeft / timeToReturn);
        float curve = Mathf.SmoothStep(1, 0, deltaTime);
		t0 = curve;
        float tDelta = t1 - t0;
        // This frame's drop in the curve, turned into units per second, plus the follower's speed
        // gives the camera speed.
        float deltaPointsPerSecond = tDelta * deltaPostion / Time.deltaTime;
        cameraSpeed = deltaPointsPerSecond + waypointScript.movementSpeed;
        if (timeLeft < 0)
        {
			transform.position = new Vector3(destinationPosition.x + dist3, 0, -10);
            cameraSpeed = waypointScript.movementSpeed;
            onLine = true;
        }
        else
        {
            transform.position = new Vector3(destinationPosition.x + dist3 - deltaPostion * curve, 0, -10);
        }
        t1 = t0;
    }

    void StayOnLine()
    {
		transform.position = new Vector3(destinationPosition.x + dist3, 0, -10);
        cameraSpeed = waypointScript.movementSpeed;
    }
}
