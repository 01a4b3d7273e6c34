/*
 * Steers the object along drawn paths held in GrandList, with row and column as a shared cursor
 * into it. Awake ramps minSpeed up from zero, and Start reads the turn rate for the current plane.
 * Each FixedUpdate scales the propeller animation and shifts the body by speed. Unless the player
 * is past the mission end border, it then moves the cursor past points that are reached, passed or
 * held too long, reports stroke progress to DrawLineMouseSE, and turns and moves toward the chosen
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowWaypointsScript : MonoBehaviour
{
    private static FollowWaypointsScript _Instance = null;
    public static FollowWaypointsScript Instance
    {
        get
        {
            return _Instance;
        }
    }

    public float movementSpeed;
    public DrawLineMouseSE Draw;
    public float maxSpeed;
    public float minSpeed;
    public float acceleration;
    public Animator animPropeller;
    public Animator animPropeller2;

    /// <summary>
    /// Row count at which the previous stroke was left; int.MaxValue means there is no stroke to
    /// return to.
    /// </summary>
    private int lastVisititRow = int.MaxValue;
    private int speedId = Animator.StringToHash("speed");
    private Rigidbody2D storedRigidbody;

    private GameObject _Line;
    public GameObject Line;

    public List<List<Vector3>> GrandList;

    private int degreesDelta = 0;
    /// <summary>
    /// Deadline for the current target point; float.MaxValue keeps the timeout off until the first
    /// point is passed.
    /// </summary>
    private float lastPointAssignTime = float.MaxValue;
    private const float TRUE_MIN_SPEED = 4f;
    private const float MAX_BODY_DIVIATION = 0.07f;

    private int row, column;
    public bool GotNoPointsToFollow;
    /// <summary>
    /// Seconds the plane may spend on one point before it is skipped.
    /// </summary>
    private const float SINGLE_POINT_TIME_LIMIT = 0.4f;

    public Transform body;
    public Vector3 bodyCenterPosition = Vector3.zero;

    private Vector3 lastPoint;
    private const float currentPostionColor = 127.5f;
    private static int[] speedChangeOfAngle = new int[] { 100, 110, 120 };

    /// <summary>
    /// Each fixed step adds fixedDeltaTime × 4, so minSpeed reaches TRUE_MIN_SPEED after about one
    /// second, e.g. 50 steps at 0.02 s.
    /// </summary>
    IEnumerator SpeedAcceleration()
    {
        minSpeed = 0;
        movementSpeed = 0;

        var waiter = new WaitForFixedUpdate();
        while(minSpeed < TRUE_MIN_SPEED)
        {
            minSpeed += Time.fixedDeltaTime * TRUE_MIN_SPEED;
            yield return waiter; 
        }

        minSpeed = TRUE_MIN_SPEED;
    }

    void Awake()
    {
        GrandList = new List<List<Vector3>>();

        storedRigidbody = GetComponent<Rigidbody2D>();
        _Instance = this;

        StartCoroutine(SpeedAcceleration());
    }

    void Start()
    {
        Draw = Camera.main.GetComponent<DrawLineMouseSE>();
        var currentPlaneIndex = BuyPlanes.CurrentPlane();
        // An out-of-range plane index is logged and leaves degreesDelta at 0, so MoveTo never
        // turns the object.
        if(currentPlaneIndex < speedChangeOfAngle.Length)
        {
            degreesDelta = speedChangeOfAngle[currentPlaneIndex];
        } else
        {
            Debug.LogError("Overflow array" + currentPlaneIndex);
        }

        if(bodyCenterPosition == Vector3.zero)
        {
            bodyCenterPosition = body.transform.localPosition;
        }
    }

    void FixedUpdate()
    {
        // Propeller speed is 1 at TRUE_MIN_SPEED and 2 at maxSpeed; e.g. with maxSpeed 10,
        // movementSpeed 7 gives 1 + 3/6 = 1.5.
        var relativeSpeed = 1f + (movementSpeed - TRUE_MIN_SPEED) / (maxSpeed - TRUE_MIN_SPEED);
        if (animPropeller != null)
        {
            animPropeller.SetFloat(this.speedId, relativeSpeed);
        }

        if (animPropeller2 != null)
        {
            animPropeller2.SetFloat(this.speedId, relativeSpeed);
        }

        body.transform.localPosition = bodyCenterPosition - MAX_BODY_DIVIATION * transform.right * ((movementSpeed - minSpeed) / (maxSpeed - minSpeed));
        // Past the mission end border, speeds are pinned and HandleWalkWaypoints is skipped, so
        // this script neither steers nor moves the object.
        if(MissionManager.playerOutOfTheEndMissionBorder)
        {
            minSpeed = 3;
            movementSpeed = 4;
        } else
        {
            HandleWalkWaypoints();
        }
    }

    float sqr(float x) { return x * x; }
    float dist2(Vector2 v, Vector2 w) { return sqr(v.x - w.x) + sqr(v.y - w.y); }

    /// <summary>
    /// Returns true when p projects behind v on the line from v towards w (t &lt; 0), so v is still
    /// ahead; a zero-length segment also gives true. Example: v (0,0), w (1,0), p (-1,0) gives t =
    /// -1.
    /// </summary>
    bool distanceToLineSquared(Vector2 p, Vector2 v, Vector2 w)
    {
        float lenSqr = dist2(v, w);  // i.e. |w-v|^2 -  avoid a sqrt
        if (lenSqr == 0.0)
        {
            return true; // v == w case
        }
            
        // Consider the line extending the segment, parameterized as v + t (w - v).
        // We find projection of point p onto the line. 
        // It falls where t = [(p-v) . (w-v)] / |w-v|^2
        float t = ((p.x - v.x) * (w.x - v.x) + (p.y - v.y) * (w.y - v.y)) / lenSqr;

        return t < 0.0;
    }

    private void HandleWalkWaypoints()
    {
        var waypoints = GrandList;
        if(GotNoPointsToFollow = CheckPointToFollow(waypoints))
        {
            return;
        }

        SpeedUp();

        // At most 30 points are skipped per physics step; if the limit is hit, the last computed
        // angle is used.
        const int ITERATION_LIMIT = 30;
        float targetAngle = 0;

        int counter = 0;
        while (counter++ < ITERATION_LIMIT)
        {
            if (GotNoPointsToFollow = CheckPointToFollow(waypoints))
            {
                return;
            }

            if (SkipPoints(waypoints, out targetAngle))
            {
                break;
            }
        }

        // Progress is the row fraction of the stroke, e.g. row 5 of 20 points gives 0.25; the
        // guard covers a cursor moved past the last stroke.
        if(waypoints.Count > column)
        {
            Draw.SetCurrentLineProgress(column, (float)row / waypoints[column].Count);
        }

        MoveTo(targetAngle);
    }

    /// <summary>
    /// Returns true when there is nothing to follow. An out-of-range cursor first steps back if the
    /// previous stroke has grown past the row where it was left; otherwise it searches forward with
    /// GetNextPoint.
    /// </summary>
    private bool CheckPointToFollow(List<List<Vector3>> list)
    {
        if(list.Count < 0)
        {
            return true;
        }

        if(list.Count <= column || list[column].Count <= row) {
            if(column > 0 && list[column -1].Count > lastVisititRow)
            {
                row = lastVisititRow;
                column--;
                lastVisititRow = int.MaxValue;
                return false;
            }

            int checkedColumn = column, checkedRow = row;
            if (GetNextPoint(GrandList, ref checkedColumn, ref checkedRow))
            {
                column = checkedColumn;
                row = checkedRow;
                return false;
            }

            return true;
        }

        return false;
    }
    private void SpeedUp()
    {
        movementSpeed += Time.deltaTime * acceleration;
        if (movementSpeed >= maxSpeed)
        {
            movementSpeed = maxSpeed;
        }
    }

    /// <summary>
    /// Moves along the local right axis and turns at most degreesDelta × step degrees, e.g. 100 ×
    /// 0.02 = 2 degrees per physics step.
    /// </summary>
    private void MoveTo(float targetAngle)
    {
        transform.position += transform.right * (movementSpeed * Time.deltaTime);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, 0, targetAngle), degreesDelta * Time.deltaTime);
    }

    public Vector3 GetLastPoint()
    {
        return lastPoint;
    }

    /// <summary>
    /// Returns true while the current point stays the target. It advances when the squared distance
    /// is under 2 (about 1.41 units), when CheckPoint reports the point passed, or after the 0.4 s
    /// deadline. Leaving a stroke records lastVisititRow and marks it fully drawn.
    /// </summary>
    private bool SkipPoints(List<List<Vector3>> list, out float targetAngle)
    {
        lastPoint = list[column][row];
        Vector2 dirVector = list[column][row] - transform.position;
        float dist = dirVector.sqrMagnitude;

        targetAngle = Mathf.Atan2(dirVector.y, dirVector.x) * Mathf.Rad2Deg;
        if (dist < 2f || CheckPoint(list) == false || lastPointAssignTime < Time.time)
        {
            row++;

            if (list[column].Count <= row)
            {
                lastVisititRow = row;
                row = 0;
                Draw.SetCurrentLineProgress(column, 1f);
                column++;
            }

            lastPointAssignTime = Time.time + SINGLE_POINT_TIME_LIMIT;

            return false;
        }

        return true;
    }

    /// <summary>
    /// Moves a copy of the cursor forward one point, wrapping to row 0 of the next stroke and
    /// passing over empty strokes; returns false past the last stroke.
    /// </summary>
    bool GetNextPoint(List<List<Vector3>> list, ref int checkedColumn, ref int checkedRow)
	{
		if ( list.Count <= checkedColumn)
		{
			return false;
		}

		for (; ;)
		{
			checkedRow++;

			if (list[checkedColumn].Count <= checkedRow)
			{
				checkedColumn++; checkedRow = 0;
			}

			if (list.Count <= checkedColumn)
			{
				return false;
			};

			if (list.Count <= checkedColumn || list[checkedColumn].Count <= checkedRow)
			{
				continue;
			}

			break;
		}

		return true;
	}

	/// <summary>
	/// Jumps ahead for the first point more than 0.05 units from the target and returns whether the
	/// object still lies before the target in that direction. The end of the list gives true.
	/// Example: from row 2 of a 30-point stroke with close points, it checks rows 7 and 22, then
	/// row 0 of the next stroke.
	/// </summary>
	private bool CheckPoint(List<List<Vector3>> list)
	{
		Vector3 waypointPosition = list[column][row];

        var minDistance = 0.05f;
		float miniDistance = 0;

		int checkedColumn = column;
		int checkedRow = row;

		//increasing 3 times per step
		for (int i = 5; ; )
		{
			checkedRow += i;

			if(list[checkedColumn].Count <= checkedRow)
			{
				checkedColumn++; checkedRow = 0;
			}

			if (list.Count <= checkedColumn)
			{
				return true;
			};

			if (list.Count > checkedColumn && list[checkedColumn].Count > checkedRow)
            {
				miniDistance = Vector2.Distance(waypointPosition, list[checkedColumn][checkedRow]);
				i *= 3;
			} else
            {
				miniDistance = 0;
            }

			if (minDistance < miniDistance)
			{
				break;
			}
		}

		return distanceToLineSquared(this.transform.position, waypointPosition, list[checkedColumn][checkedRow]);
	}

	private void GetColorAtPath(ref float start, ref float end, float x)//x -- current point%path
	{
		if (x > 0)
		{
			start = 0;
			end = currentPostionColor / x;
		}
		else
		{
			end = 255;
			start = (currentPostionColor - end * x) / (1.0f - x);
		}
	}
}
