using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns single-touch or mouse drags into one line object per press. It charges ink for the
/// distance drawn, refills ink after a pause, and slows time while a stroke is held.
/// </summary>
public class DrawLineMouseSE : MonoBehaviour
{
	public GameObject linePrefab;
	
	public GameObject player;
	public FollowWaypointsScript pointsToFollow;
	public bool isMousePressed;
	public bool recharge;
	public bool isPainted;

	[Header("Ink settings")]
	[Space(10)]
	public double ink;//переменная, которая отвечает за количество чернил
	public float[] maxInkByPlane;

	private GameObject[] Line;

	private float lastPointTime;//время последнего добавление линии
	private float startInk;
	private float rechargeStartTime;//начальное значение для перезарядки
	private float dist; // distance by a new acquired line

	private float maximumInk;

	public float minDist = 0.5f; // distance when new line is drawn 
	public float rechargingTime = 0.5f;
	public float rechargeSpeed = 10f;

	//touch input support
	private Touch? currentTouch;
	public bool isCharinging;
	private Vector3 firstPos;
	private GameObject line2;
	private DrawingLine line2DrawingLine;
	private Vector2 lastPaintedPoint;
	private bool isUiPress = false;

	private List<DrawingLine> drawingLineList = new List<DrawingLine>();

	void Start()
    {
		player = GameObject.Find("Player");
		pointsToFollow = player.GetComponent<FollowWaypointsScript>();
		// maxInkByPlane needs an entry for every index BuyPlanes.CurrentPlane() can return.
		maximumInk = maxInkByPlane[BuyPlanes.CurrentPlane()];
		// The refill starts from full ink too, so it keeps the maximum before the first stroke.
		ink = startInk = maximumInk;
	}
	Touch? getCurrentTouch()
	{
		// Zero touches or more than one touch give null, so the helpers below fall back to the
		// mouse.
		if (UnityEngine.Input.touchCount == 1)
		{
			return UnityEngine.Input.GetTouch(0);
		}

		return null;
	}
	bool getDown()
	{
		if (currentTouch != null)
		{ 
			var phase = ((Touch)currentTouch).phase;
			return phase == TouchPhase.Began;
		}

		if (Input.mousePresent || Input.stylusTouchSupported)
		{
			return Input.GetMouseButtonDown(0);
		}

		return false;
	}
	bool getUp()
	{
		if (currentTouch != null)
		{
			var phase = ((Touch)currentTouch).phase;
			return (phase == TouchPhase.Ended || phase == TouchPhase.Canceled);
		}

		if (Input.mousePresent || Input.stylusTouchSupported)
		{
			return Input.GetMouseButtonUp(0);
		}

		return false;
	}

	bool getMoved()
	{
		if (currentTouch != null)
		{
			var phase = ((Touch)currentTouch).phase;
			// Stationary counts as moved so a finger held still keeps the stroke alive; the
			// minDist check then adds nothing.
			return (phase == TouchPhase.Moved || phase == TouchPhase.Stationary);
		}

		if (Input.mousePresent || Input.stylusTouchSupported)
		{
			return Input.GetMouseButton(0);
		}

		return false;
	}
	Vector3 getPosition()
	{
		if (currentTouch != null)
		{
			var phase = ((Touch)currentTouch).phase;
			var output = Camera.main.ScreenToWorldPoint(((Touch)currentTouch).position);
			// Drop the depth from ScreenToWorldPoint so that distances and points are purely 2D.
			output.z = 0;
			return output;
		}

		if (Input.mousePresent)
		{
			var output = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			output.z = 0;
			return output;
		} 

		return Vector2.zero;
	}

	void Update()
	{
		// While recharge is set, neither drawing nor ink refill runs.
		if (recharge == true)//если в данный момент идет перезарядка (включается движением)
		{
			return;
		}

		//если чернил больше/равно 1, то мы можем рисовать
		if (ink >= 1d && MissionManager.playerOutOfTheEndMissionBorder == false)
		{
			Painting();
		}

		//если время с момента предыдущей точки больше рекомендованного ожидания
		if (isCharinging = Time.time > lastPointTime + rechargingTime)
		{
			// On the first frame after a pause, snapshot ink and time so the refill starts from
			// what was left. Example: 3 left, rechargeSpeed 10, 0.4 s later ink is 7. Time.time is
			// scaled, so refill is slower while time is slowed.
			if (isPainted == true)
			{
				rechargeStartTime = Time.time;
				startInk = (float)ink;
				isPainted = false;
			}

			//формула плавного пополнения чернил с учетом предыдущего остатка чернил
			ink = startInk + (Time.time - rechargeStartTime) * rechargeSpeed;
		
			//если чернил больше допустимого, то ставим сколько должно быть
			if (ink > maximumInk)
			{
				ink = maximumInk;
			}
		}
	}

	public void SetCurrentLineProgress(int index, float value)
	{
        // index is a GrandList column from FollowWaypointsScript, so drawingLineList must hold one
        // entry per stroke in the same order.
        drawingLineList[index].SetProgress(value);
    }

	bool IsOverUi() {
		if (currentTouch != null)
		{
			return EventSystem.current.IsPointerOverGameObject(((Touch)currentTouch).fingerId);
		}

		if (Input.mousePresent)
		{
			return EventSystem.current.IsPointerOverGameObject();
		}

		return false;
	}

    void Painting()//функция, которая отвечает за рисование
    {
		// Refreshed only here, so the input helpers see this frame's touch only during Painting.
		currentTouch = getCurrentTouch();

		//вычисляем dist, добавляем точку...
		if (isMousePressed == true && !isUiPress)
		{
			if (getMoved())
			{
				//записываем позицию мышки в пространстве сцены
				Vector3 pos = getPosition();

				dist = Vector2.Distance(lastPaintedPoint, pos);
				// Short moves add no point and cost no ink; lastPaintedPoint stays put, so small
				// moves add up until one passes minDist.
				if (dist < minDist)
				{
					return;
				}

				// A segment longer than the remaining ink is dropped whole, not shortened.
				if (dist < ink)//если расстояние между предыдующим положением и текуим будет меньше, то
				{
					lastPaintedPoint = pos;
					ink -= dist;

                    if (line2DrawingLine == null)
                    {
                        return;
                    }

                    line2DrawingLine.AddDistance(dist);
					line2DrawingLine.AddMousePos(pos);
					// Resetting this delays the refill until rechargingTime after the last point.
					lastPointTime = Time.time;//записываем время создания последней точки линии
					isPainted = true;//определяет что рисуем
				}

				// Running dry ends the stroke and restores normal time scale, so the next press starts
				// a new line.
				if (ink <= 1)//если чернил меньше 1, т.е. если их нет
				{
					ink = 0;
					isMousePressed = false;
					StartCoroutine(SmoothDecelerationTime(false, 0.5f, 1f, 0.05f));
				}
			}
			else if (getUp())//если получаем значение отпуска мышки, то записываем в переменную, отвечающей за процесс рисования - отпускаем кнопку
			{
				isMousePressed = false;
				StartCoroutine(SmoothDecelerationTime(false, 0.5f, 1f, 0.05f));
			}
		}
		else if (getDown())//если получаем значение, что мы нажали на экран, то будем рисовать
		{
			// A press that starts over UI sets isUiPress, which blocks the drawing branch until
			// the next press that is not over UI.
			if (!IsOverUi())
			{
				isMousePressed = true;//записываем в переменную, что нажали кнопку
				firstPos = getPosition();
				lastPaintedPoint = firstPos;

				// Every press starts a new line object and makes it the plane's current line.
				line2 = Instantiate(linePrefab);
				line2DrawingLine = line2.GetComponent<DrawingLine>();
				line2DrawingLine.AddMousePos(firstPos); //добавляем начальную позицию
				drawingLineList.Add(line2DrawingLine);
				pointsToFollow.Line = line2;

				lastPointTime = Time.time;
				isPainted = true;
				AudioContainer.PlaySound(SoundType.PaintingLineSound);
				StartCoroutine(SmoothDecelerationTime(true, 0.5f, 1f, 0.05f));
				isUiPress = false;
			}
			else
			{
				isUiPress = true;
			}
		}
	}

	/// <summary>
	/// Eases Time.timeScale between the two scales along a quarter sine wave, one step per rendered
	/// frame. With deltaTimeSlowed 0.05 that is about 20 frames. Overlapping runs can fight over
	/// timeScale.
	/// </summary>
	public IEnumerator SmoothDecelerationTime(bool isTimeSlowed, float slowedTimeScale, float normalTimeScale, float deltaTimeSlowed)
	{
		if (isTimeSlowed)
		{
			for (float i = 0; i <= 1; i += deltaTimeSlowed)
			{
				float angle = i * Mathf.PI / 2;
				float _i = Mathf.Sin(angle);

				Time.timeScale = normalTimeScale + _i * (slowedTimeScale - normalTimeScale);
				if (Time.timeScale <= slowedTimeScale)
				{
					Time.timeScale = slowedTimeScale;
				}

				yield return null;
			}
			// Land exactly on the target, whatever the float steps reached.
			Time.timeScale = slowedTimeScale;
		}
		else
		{
			for (float i = 0; i <= 1; i += deltaTimeSlowed)
			{
				float angle = i * Mathf.PI / 2;
				float _i = Mathf.Sin(angle);

				Time.timeScale = slowedTimeScale + _i * (normalTimeScale - slowedTimeScale);
				if (Time.timeScale >= normalTimeScale)
				{
					Time.timeScale = normalTimeScale;
				}

				yield return null;
			}
			Time.timeScale = normalTimeScale;
		}
	}

	public void StopSmoothDecelerationTimeCoroutine()
    {
		// Stops every coroutine on this component, and leaves timeScale wherever the easing was.
		StopAllCoroutines();
	}

	public void PlayerDead()//удаление нарисованных линий со сцены, если игрок проиграл
	{
		// Destroys every object tagged "Line" in the scene, not only ones made here.
		Line = GameObject.FindGameObjectsWithTag("Line");
		for (int i = 0; i < Line.Length; i++)
		{
			Destroy(Line[i]);
		}
	}
}
