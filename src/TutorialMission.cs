/*
 * Runs the first-run tutorial. A start trigger dims the screen with a vignette and shows a hint
 * animation, a release fades it out, and an end trigger stores a PlayerPrefs flag. Start sets this
 * up only in the Tutorial scene, for biome 0 and mission 0, while the flag is unset. The static
 * Instance set in Awake lets the triggers reach it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class TutorialMission : MonoBehaviour { 

    private static TutorialMission _Instace;
    public static TutorialMission Instance
    {
        get
        {
            return _Instace;
        }
    }

    public GameObject startOfTutorial;
    public GameObject endOfTutuorial;
    public GameObject tutorialAnim;
    public Camera statusCamera;
    public VignetteAndChromaticAberration vignetteScript;

    Animator anim;
    int animId = Animator.StringToHash("isPressed");

    /// <summary>
    /// Refreshed each Update; null unless exactly one finger is down.
    /// </summary>
    Touch? currentTouch = null;

    string keyPrefs = "Tutorial Check";

	Touch? getCurrentTouch()
	{
		if (Input.touchCount == 1) {
			return Input.GetTouch (0);
		}
		return null;
	}
		
	bool getUp()
	{
		if (this.currentTouch != null)
		{
			Touch touch = (Touch) currentTouch;
			return touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
		}

		// Without a single touch, a button-0 release counts instead, but only when a mouse or
		// stylus is present.
		if(Input.mousePresent || Input.stylusTouchSupported)
			return Input.GetMouseButtonUp(0);

		return false;
	}

	void Awake()
	{
		_Instace = this;
	}

    void Start(){
        //if tutorial was played return;
        GameOptions instance = GameOptions.Instance;
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            if (instance.GetBiome() == 0) 
            {
                if (instance.GetMissionNumber() == 0)
                {
                    if (PlayerPrefs.GetInt(keyPrefs, 0) == 0)
                    {
                        Instantiate(startOfTutorial);
                        Instantiate(endOfTutuorial);
                        anim = tutorialAnim.transform.GetChild(0).GetComponent<Animator>();
						Camera.main.GetComponent<DrawLineMouseSE> ().recharge = true;
                    }
                }
                else enabled = false;
            }
            else enabled = false;
        }
    }

    void Update()
	{
		currentTouch = getCurrentTouch ();

        // Intensity reaches 0.3 only when the fade-in has finished, so a release triggers the
        // fade-out only after that point.
        if (getUp() && vignetteScript.intensity >= 0.3f)
        {
            tutorialAnim.SetActive(false);
            StartCoroutine(StartVignette(false, 2f, 0.3f));
        }
    }

    public void TutorialStarted()
    {
        StartCoroutine(StartVignette(true, 2f, 0.3f));
        // Places the animation relative to the first Block found: 4 units left, 2.3 up and 2
        // toward negative z.
        tutorialAnim.transform.position = FindObjectOfType<Block>().transform.position - Vector3.right * 4 + Vector3.up * 2.3f - Vector3.forward * 2f;
        tutorialAnim.SetActive(true);
    }

    /// <summary>
    /// The stored flag makes later Start calls skip the tutorial setup.
    /// </summary>
    public void TutorialFinished()
    {
        PlayerPrefs.SetInt(keyPrefs, 1);
    }

    private IEnumerator StartVignette(bool vignetting, float time, float degreeVignette)
    {
        if (vignetting) {
            vignetteScript.gameObject.SetActive (true);
			vignetteScript.AddCamera (this.statusCamera);
			vignetteScript.AddCamera (GetComponent<Camera> ());
		}
        DrawLineMouseSE drawLineScript = gameObject.GetComponent<DrawLineMouseSE>();
        if (vignetting)
        {
            StartCoroutine(drawLineScript.SmoothDecelerationTime(vignetting, 0, 1, 0.01f));
        }

        // Unscaled time keeps the fade running while the time scale is lowered. SmoothStep clamps
        // t, so the final pass past 1 lands exactly on 0 or degreeVignette, and t = 0.5 gives half
        // of it.
        float startTime = Time.unscaledTime;
        var delayTime = time;
        while (true)
        {
            float t = (Time.unscaledTime - startTime) / time;
            vignetteScript.intensity = vignetting ? degreeVignette * Mathf.SmoothStep(0, 1, t) : degreeVignette * Mathf.SmoothStep(1, 0, t);
            if (t > 1 || t < 0) break;
            yield return null;
        }
        if (vignetting)
        {
            // Recharge is cleared 0.3 real seconds after the fade-in completes.
            yield return new WaitForSecondsRealtime(0.3f);
            Camera.main.GetComponent<DrawLineMouseSE>().recharge = false;
        }
        if (!vignetting) {
			vignetteScript.gameObject.SetActive (false);
			vignetteScript.RemoveCamera (this.statusCamera);
			vignetteScript.RemoveCamera (GetComponent<Camera> ());
		}
    }
}
