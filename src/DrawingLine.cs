/*
 * Builds a drawn stroke from mouse positions and hides it as a progress value set from outside
 * advances. AddMousePos smooths each batch of control points into a Bézier curve and appends the
 * samples to paintedList and to pointsList. Start shares pointsList by reference through the
 * Player's FollowWaypointsScript.GrandList. Each frame Update rebuilds the alpha gradient from
 * that progress, then PrintLine feeds the new samples to the LineRenderer, and then LineRemove
 * destroys the object once every checked point is a full screen width left of view.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
public class DrawingLine : MonoBehaviour
{
	LineRenderer line;
	float startTime;

	int rndCount;
	int indexInGrandList;

	FollowWaypointsScript pointsToFollow;

	float realProgress;
	/// <summary>
	/// Counts from 0 toward 1 over timeToFinishTheLine seconds once progress reaches 1; at 1 or
	/// more the line is fully transparent.
	/// </summary>
	float finishingTime;

	public void AddDistance(float dist)
	{
		fullPathDistance += dist;
	}

	public void SetProgress(float value)
	{
		realProgress = value;
	}
    
	float BezierPointsCount = 6;
	int BezPointCountPerUnityMeter = 10;

	float fullPathDistance;

	float timeSinceLastPoint;
	/// <summary>
	/// Index in paintedList of the last drawn sample; starting at 1 means the first drawn position
	/// is paintedList[2].
	/// </summary>
	int currentIndex = 1;

	public List<Vector3> bezierList;
	List<Vector3> paintedList = new List<Vector3>(100);

	List<Vector3> pointsList = new List<Vector3>(100);

	float progressChangeSpeed = 6f;

	void Awake()
	{
		bezierList = new List<Vector3>(30);
	}

	float timeToFinishTheLine = 0.5f;

	GradientAlphaKey alphaKeyZERO = new GradientAlphaKey(0,0);
	GradientAlphaKey alphaKeyONE = new GradientAlphaKey(1,1);

	GradientAlphaKey cachedAlphaKey_0 = new GradientAlphaKey(0,0);
	GradientAlphaKey cachedAlphaKey_1 = new GradientAlphaKey(1,1);
	GradientAlphaKey cachedAlphaKey_0_5 = new GradientAlphaKey();
	Gradient colorGrad = new Gradient();

	void SetComplitness(float percent)
	{
		float shortenLength = fullPathDistance / 100f;
		float cacheSize = 4f;
		// This reduces to 4 / fullPathDistance, a 4-unit fade band as a fraction of the path: 40
		// units gives 0.1, so progress 0.5 fades from 0.4 to 0.5. With no distance yet it is
		// infinite and the fade start clamps to 0.
		float cacheSizeInPrecent = cacheSize / shortenLength / 100f;

		float _percnet = percent - cacheSizeInPrecent;
		_percnet = _percnet<0 ? 0:_percnet;

		if (percent == 1)
		{
			if (finishingTime >= 1)
			{
				if (colorGrad.alphaKeys.Length == 2)
				{
					return;
				}
				var key = new GradientAlphaKey(0,0);

				colorGrad.alphaKeys = new GradientAlphaKey[]{alphaKeyZERO, key};
			}
			else
			{
				// The fade start slides toward the end while the end key's alpha drops from 1 to
				// 0.
				cachedAlphaKey_0.time = Mathf.Lerp(_percnet, percent, finishingTime);
				cachedAlphaKey_1.alpha = (1- finishingTime);
				cachedAlphaKey_1.time = 1;
				colorGrad.alphaKeys = new GradientAlphaKey[]{alphaKeyZERO, cachedAlphaKey_0, 
					cachedAlphaKey_1};
			}
			finishingTime += Time.deltaTime / timeToFinishTheLine;
		}
		else
		{
			// Alpha is 0 up to the fade start, rises to 1 at the progress point and stays opaque
			// to the end.
			cachedAlphaKey_0.time = _percnet;
			cachedAlphaKey_1.time = percent;
			colorGrad.alphaKeys = new GradientAlphaKey[]{alphaKeyZERO, cachedAlphaKey_0, 
				cachedAlphaKey_1, alphaKeyONE};
		}
		line.colorGradient = colorGrad;
	}

	float normalSpeed = 15;
	float minSpeed = 0.1f;

	Vector3 leftPoint = Vector3.zero;

	public void Start()
	{
		pointsToFollow = GameObject.Find("Player").GetComponent<FollowWaypointsScript>();
		gameObject.tag = "Line";
		gameObject.name = "line";
		
		line = GetComponent<LineRenderer>();
		line.startWidth = .2f;
		line.endWidth = .2f;
		line.numPositions = 0;

		// The count is read before Add, so it is the index pointsList gets in GrandList.
		indexInGrandList = pointsToFollow.GrandList.Count;
		pointsToFollow.GrandList.Add(pointsList);

		leftPoint = new Vector3(-Screen.width,0);
	}

    void Update()
    {
		SetComplitness(realProgress);

		PrintLine();

		LineRemove();
    }

	public void AddMousePos(Vector2 mousePos)
	{
		bezierList.Add(mousePos);

		bool canMakeBezier = false;
		if (bezierList.Count >= 2)
		{
			if (paintedList.Count > 2)
			{
				var count = bezierList.Count;
				Vector2 first = (Vector2)(count == 2 ? 
					paintedList[paintedList.Count-2] : bezierList[count-3]);

				// The signed value is compared, so nearly collinear points and any turn giving a
				// negative product both allow a flush.
				canMakeBezier = pointOnLine(first, bezierList[count-2], bezierList[count-1]) < 0.01f;
			}
			if (!canMakeBezier)
			{
				canMakeBezier = (Time.unscaledTime - timeSinceLastPoint) > 0.08f;
			}
		}

		// A flush at six points keeps GetBezier at six or fewer, so Factarial never goes above 5!.
		if (BezierPointsCount == bezierList.Count || canMakeBezier)
		{
			float dist = Vector2.Distance(bezierList[0], bezierList[bezierList.Count-1]);
			int bezierPointsCount = (int)(dist * BezPointCountPerUnityMeter);
			bezierList = GetBezier(bezierPointsCount, bezierList);
			timeSinceLastPoint = Time.unscaledTime;
			Vector2 lastPoint = bezierList[bezierList.Count-1];
			// The end point is carried over as the next batch's first control point and the start
			// point was the previous end, so joint points are never added to the lists.
			bezierList.RemoveAt(bezierList.Count-1);
			bezierList.RemoveAt(0);

			pointsList.AddRange(bezierList);
			paintedList.AddRange(bezierList);
			bezierList.Clear();
			bezierList.Add(lastPoint);
		}
	}

	void PrintLine()
	{
		float shortenLength = 0;
		for (int i = currentIndex; i < paintedList.Count-1; i++)
		{
 			shortenLength += Vector2.Distance(paintedList[i], paintedList[i+1]);
		}

		float speedResult = normalSpeed;

		speedResult *= shortenLength;

		// The budget grows with the backlog: 2 undrawn units at 0.02 s gives (15×2 + 0.1)×0.02 ≈
		// 0.6 units this frame.
		float _maxMoveDistPerFrame = (speedResult + minSpeed) * Time.unscaledDeltaTime;

		while (currentIndex < paintedList.Count-1)
		{
			int pointIndex = currentIndex+1;
			Vector3 nextPoint = paintedList[pointIndex];

			float dist = Vector2.Distance(paintedList[currentIndex], paintedList[currentIndex+1]);
			// The last sample is added even with no budget left, so reaching it draws the whole
			// backlog.
			if (_maxMoveDistPerFrame > dist || pointIndex == paintedList.Count-1)
			{
				_maxMoveDistPerFrame -= dist;

				currentIndex = pointIndex;
				AddPoint(line, rndCount, nextPoint);
				rndCount++;
			}
			else
			{
				break;
			}
		}
	}

	void AddPoint(LineRenderer myLine, int count, Vector3 newPoint)
	{
		newPoint.z = -0.2f;
		myLine.numPositions = count + 1;
		myLine.SetPosition(count, newPoint);
	}

	List<Vector3> GetBezier(int pointNum, List<Vector3> points)
	{
		List<Vector3> curve = new List<Vector3>(pointNum*14+2);
		curve.Add(points[0]);

		int n = points.Count-1;
		// Roughly 10×(pointNum+1)−1 samples: pointNum 10 (a 1-unit chord) gives steps of 0.1/11
		// and about 109 interior points.
		float slice_fraction = 0.1f/(pointNum+1);
		int[] c = new int[n+1];
		int factn = Factarial(n);
		for (int i = 0; i <= n; i++)
		{
			// These are binomial coefficients for the Bernstein basis; only x and y are summed, so
			// samples have z of 0.
			c[i] = factn/(Factarial(i)*Factarial(n-i));
		}

		int k = 1;
		for (float t = slice_fraction; t < 1f; t += slice_fraction)
		{
			float x = 0;
			float y = 0;
			for (int i = 0; i <= n; i++)
			{
				float b = c[i]*Mathf.Pow(t, i)*Mathf.Pow(1-t, n-i);
				x += points[i].x*b;
				y += points[i].y*b;
			}

			curve.Add(new Vector3(x, y));
			k++;
		}
		curve.Add(points[points.Count-1]);
		return curve;
	}
	
	void LineRemove() 
	{
		if (pointsList.Count == 0)
		{
			return;
		}

		Vector3 leftPointInWorldCoords = Camera.main.ScreenToWorldPoint(leftPoint);

		int lastIndex = pointsList.Count -1;
		if (pointsList[lastIndex].x > leftPointInWorldCoords.x)
		{
			return;            
		}


		// Only every 20th point is checked, plus the last one above.
		for (int i = 0; i < pointsList.Count; i+=20)
		{
			if (pointsList[i].x > leftPointInWorldCoords.x)
			{
				return;				
			}
		}

		Destroy(gameObject);
	}
	
	float pointOnLine(Vector2 p1, Vector2 p2, Vector2 p3)
	{
		float z = ((p2.x - p1.x) * (p3.y - p1.y)) - ((p2.y - p1.y) * (p3.x - p1.x));
		return z;
	}

	int Factarial(int fac)
	{
		if (fac < 0)
		{
			throw (new System.Exception("factarial can't be < 0"));
		}

		if (fac < 2)
		{
			return 1;
		}
		else
		{
			int result = 1;
			for (int i = 2; i <= fac; i++)
			{
				result *= i;
			}
			return result;
		}
	}
}
