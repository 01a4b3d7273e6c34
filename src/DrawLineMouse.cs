/*
 * Turns a single-finger drag into an ink-limited, smoothed stroke that appears on screen
 * gradually. Update runs Painting while at least one unit of ink is left, then printLine, then
 * refills ink after a pause. Painting starts a stroke on touch-down with a new LineRenderer and
 * spends ink by distance on each move. It passes points to MethodBezier, which turns every three
 * control points into sampled curve points. The samples go into the stroke's point list and into
 * paintedList, which printLine reveals over time.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawLineMouse : MonoBehaviour
{      	
    LineRenderer line;
    public GameObject linePrefab;
	public GameObject player;
    public GameObject circle;
    public bool isMousePressed;
    public List<List<Vector3>> GrandList;
    List<Vector3> pointsList;
    public List<LineRenderer> RendererList;
    public double ink;

    List<Vector3> paintedList = new List<Vector3>();
    
    /// <summary>
    /// Drawing costs one ink per world unit. After rechargingTime seconds without a new point, ink
    /// refills at rechargeSpeed per second up to maxInk.
    /// </summary>
    public float maxInk = 75, rechargingTime = 0.5f, rechargeSpeed = 10;
    public int BezierPointsCount = 3;
    float lastPointTime, startInk, rechargeStartTime, dist;

    public bool recharge;
    int BezPointCountPerUnityMeter = 10;
    public float minDist = 0.5f;
    public CircleCollider2D circle2D;
    bool isPainted;

    List<Vector3> bezierList;
    GameObject[] Line;

    public void Awake()
    {
        RendererList = new List<LineRenderer>();
        GrandList = new List<List<Vector3>>();
        bezierList = new List<Vector3>(30);
        pointsList = new List<Vector3>();
    }

    Touch? currentTouch;

    Touch? getCurrentTouch()
    {
        // With two or more fingers this yields null, so every phase check is false and nothing is
        // drawn that frame.
        if (Input.touchCount == 1)
        {
            return Input.GetTouch(0);
        }
        return null;

    }

    bool getDown()
    {
        if (currentTouch.HasValue)
        {
            TouchPhase phase = currentTouch.Value.phase;
            return (phase == TouchPhase.Began);
        }
        return false;
    }

    bool getMoved()
    {
        if (currentTouch.HasValue)
        {
            TouchPhase phase = currentTouch.Value.phase;
            return (phase == TouchPhase.Moved);
        }
        return false;
    }

    bool getUp()
    {
        if (currentTouch.HasValue)
        {
            TouchPhase phase = currentTouch.Value.phase;
            return (phase == TouchPhase.Ended || phase == TouchPhase.Canceled);
        }
        return false;
    }

    Vector3 getPosition()
    {
        if (currentTouch.HasValue)
        {
            TouchPhase phase = currentTouch.Value.phase;
            Vector3 p = Camera.main.ScreenToWorldPoint(currentTouch.Value.position);
            // z is zeroed so stored points and distance checks stay on the z = 0 plane.
            p.z = 0;
            return p;
        }
        return Vector3.zero;
    }


    // Update is called once per frame
    void Update ()
    {
	    if (recharge)
        {
            return;
        }

        if (ink >= 1)
        {
            Painting();
        }

        // This runs even before any stroke, because paintedList is then empty and line is never
        // used.
        printLine();

        if (Time.time > lastPointTime + rechargingTime)
        {
            // The first idle frame after drawing saves the ink and the time, so refill continues
            // from what was left. For example, 30 ink at speed 10 reaches 50 two seconds later and
            // hits the 75 cap after 4.5 s.
            if (isPainted)
            {
                rechargeStartTime = Time.time;
                startInk = (float)ink;
                isPainted = false;
            }

           ink = startInk + (Time.time - rechargeStartTime) * rechargeSpeed;

            if (ink > maxInk)
            {
                ink = maxInk;
            }
        }

    }

    void Painting()
    {
        currentTouch = getCurrentTouch();
        

        if (getDown())
        {
            Vector3 p = getPosition();
            if (!circle2D.OverlapPoint(p))
            {
                // Each stroke gets its own list, so every GrandList entry holds one stroke.
                pointsList = new List<Vector3>();
                GrandList.Add(pointsList);


                line = Instantiate(linePrefab).GetComponent<LineRenderer>();
                line.gameObject.tag = "Line";
                RendererList.Add(line);

                line.name = "line #"+ RendererList.Count;

                line.SetWidth(0.2f, 0.2f);

                line.SetVertexCount(0);
                newLine();
               
                bezierList.Add(p);
                pointsList.Add(p);
				startPoint = pointsList[0];
				Instantiate(circle, startPoint, line.transform.rotation);
				lastPointTime = Time.time;
                isPainted = true;
            }
            

        }

        else if (getMoved())
        {
            Vector3 p = getPosition();

            isMousePressed = true;

            if (!circle2D.OverlapPoint(p))
            {
                // Spacing is measured from the last control point, so moves shorter than minDist
                // are dropped until the finger gets far enough away.
                dist = Vector2.Distance(bezierList[bezierList.Count - 1], p);
                if (dist < minDist)
                {
                    return;
                }

                // A step that costs more ink than is left is ignored. For example, with 0.8 ink a
                // 1.0-unit step is skipped.
                if (dist < ink)
                {
                    ink -= dist;
                    MethodBezier(p);

                    lastPointTime = Time.time;
                    isPainted = true;
                }
            }

            // A leftover below one unit is zeroed, which stops Painting until the refill passes 1.
            if (ink <= 1)
            {
                ink = 0;
            }
        }

        else if (getUp())
        {
            endPoint = pointsList[pointsList.Count - 1];

            isMousePressed = false;
			Instantiate(circle, endPoint, line.transform.rotation);

		}

    }

    void MethodBezier(Vector2 mousePos)
    {
        bezierList.Add(mousePos);

        // With three points this is a quadratic curve that starts and ends on the outer points and
        // only bends toward the middle one. Points 1.2 units apart give about 12 samples. Under
        // 0.1 units give none, so that segment adds nothing.
        if (BezierPointsCount == bezierList.Count)
        {
            float dis = Vector2.Distance(bezierList[0], bezierList[bezierList.Count - 1]);
            int pointCount = (int)(dis * BezPointCountPerUnityMeter);

            bezierList = GetBezier(pointCount, bezierList);

            Vector2 lastPoint = bezierList[bezierList.Count - 1];
            // Only interior samples are stored. The end point stays behind as the next segment's
            // first control point, so consecutive curves join.
            bezierList.RemoveAt(bezierList.Count - 1);
            bezierList.RemoveAt(0);

            pointsList.AddRange(bezierList);

            paintedPoint(bezierList);

            bezierList.Clear();
            bezierList.Add(lastPoint);

        }
    }

    List<Vector3> GetBezier(int pointNum, List<Vector3> points)
    {
        // Bernstein form: factList holds the binomial coefficients, 1, 2, 1 for three points.
        // Point i is weighted by its coefficient times tt^i times (1 − tt)^(n − i).
        int n = points.Count - 1;

        float t = 1.0f / (pointNum + 1);

        int[] factList = new int[n + 1];
        int up = Factarial(n);
        for (int i = 0; i <= n; i++)
        {
            factList[i] = up / (Factarial(i) * Factarial(n - i));
        }

        List<Vector3> bezier = new List<Vector3>(pointNum + 2);

        bezier.Add(points[0]);

        for (float tt = t; tt < 1.0f; tt += t)
        {         
            float X = 0;
            float Y = 0;
            for (int i = 0; i <= n; i++)
            {
                float f = factList[i] * Mathf.Pow(tt, i) * Mathf.Pow(1 - tt, n - i);

                X = X + points[i].x * f;
                Y = Y + points[i].y * f;
            }
            bezier.Add(new Vector3(X, Y));
        }

        bezier.Add(points[points.Count - 1]);

        return bezier;
    }

    int Factarial(int fac)
    {
        if (fac < 0)
        {
            throw new System.Exception("factarial can't be < 0");
        }
        if (fac < 2)
        {
            return 1;
        }
        int res = 1;

        for (int i = 2; i <= fac; i++)
        {
            res *= i;
        }
        return res;
    }

    void paintedPoint(List<Vector3> painted)
    {
        float playerSpeed = 0.7f;
        paintedList.AddRange(painted);

        // The first batch of a stroke starts the reveal clock used by printLine, and later batches
        // leave it where it was.
        if (startTime == 0)
        {
            startTime = Time.time;
        }

        else
        {
            float point = (Time.time - startTime) / playerSpeed;
            startTime = Time.time - point * playerSpeed;
        }
    }

    Vector3 endPoint;
    Vector3 startPoint;
    float startTime;

    float currentX;
    int currentIndex;
    int rndCount;
    Vector3 newPoint;

    void newLine()
    {
        startTime = 0;
        currentIndex = 0;
        currentX = 0;
        rndCount = 0;
        bezierList.Clear();
        paintedList.Clear();
    }

    void printLine()
    {
        float playerSpeed = 0.7f;

        float fullDistance = 0;
        for (int i = 0; i < paintedList.Count - 1; i++)
        {
            fullDistance = fullDistance + Vector2.Distance(paintedList[i], paintedList[i + 1]);
        }

        fullDistance = Mathf.Abs(fullDistance);

        // point is the share of the path that should be visible, and the whole path shows 0.7 s
        // after the first batch. A 7-unit path shows 3.5 units at 0.35 s. Past 0.7 s, point
        // exceeds 1, so new points appear at once.
        float point = (Time.time - startTime) / playerSpeed;

        while (currentIndex < paintedList.Count - 1)
        {
            int nextIndex = currentIndex + 1;
            newPoint = paintedList[nextIndex];
            float newDist = Vector2.Distance(paintedList[currentIndex], newPoint);
            float perc = (newDist + currentX) / fullDistance;

            if (point > perc)
            {
                currentIndex = nextIndex;
                currentX += newDist;
                addPoint(line, rndCount, newPoint);
                rndCount++;
            }

            else
            {
                break;
            }
        }
    }

    void addPoint(LineRenderer myLine, int count, Vector3 point)
    {
        myLine.SetVertexCount(count + 1);
        myLine.SetPosition(count, point);
    }

	public void PlayerDead()
	{
		// Clears all strokes by destroying every object tagged Line, the tag each stroke's
		// renderer gets when it is created.
		Line = GameObject.FindGameObjectsWithTag("Line");
		for (int i = 0; i < Line.Length; i++)
		{
			Destroy(Line[i]);
		}
	}
}
