/*
 * Runs the in-game HUD of a mission: the level title intro, the pause menu, the sound and music
 * toggles, and the end screens for a finished mission or a dead player. Awake registers the
 * instance as Instance, and Start hides the menu buttons and starts the title animation. Pausing
 * and resuming slide the same buttons with Move coroutines kept in the coroutines array, and both
 * first stop the previous slides. Both end screens raise onFinishScreen, lock the pause button and
 * show EndMissionUI, whose children are found by name and rearranged. The buttons then load a
 * scene and reset Time.timeScale to 1.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class InGameUIManagerScript : MonoBehaviour {

	/// <summary>
	/// Static state outlives a scene, so playerDead is cleared here on each scene load, and
	/// Instance points at the latest manager.
	/// </summary>
	private void Awake () {
		playerDead = false;
		Instance = this;
	}

	//UI elements: TextMesh with number of mission, button play/pause, menu game interface, textMeshes with ink counter and coins counters.
	public GameObject restart;
	public GameObject backToMenu;
	public GameObject pause;
	public GameObject play;

	public GameObject soundSettings_0;
	public GameObject soundSettings_1;

	public GameObject image;
	public GameObject score;

	[Header("End Mission Buttons")]
	public GameObject EndMissionUI;

	//Text of title
	public GameObject title;

	public Sprite[] soundSpriteState_0;
	public Sprite[] soundSpriteState_1;

	public Color[] titlesColors;
	public Color[] outlineColors;

	/// <summary>
	/// One slot for each pause-menu slide: buttons, sound icon, music icon and score.
	/// ResetCoroutines stops whatever is in them before new slides start, so an opening slide and a
	/// closing slide never move the same object at once.
	/// </summary>
	public Coroutine[] coroutines = new Coroutine[4];

	//The position of the camera to create deceleration effect
	[HideInInspector] public Vector3 position;

	//variable to refrain from creating new burning explosions
	public static bool playerDead;


	ScreenFaderSE screenFaderSE;
	GameObject newPlayer;

	public static InGameUIManagerScript Instance { get; private set; }

	/// <summary>
	/// Raised at the start of both end screens, EndMissionGUI and WaitExplosion, before any UI
	/// change. It is null when no listener is attached, which the callers check.
	/// </summary>
	public event Action onFinishScreen;

	//Initialization
	void Start () {

		//GUI game button
		play.SetActive(false);
		restart.SetActive(false);
		backToMenu.SetActive(false);

		//GUI sound button
		soundSettings_0.SetActive(false);
		soundSettings_1.SetActive(false);

		score.SetActive(false);
		image.SetActive(true);

		//Screen fader
		screenFaderSE = GameObject.Find("Screen Fader").GetComponent<ScreenFaderSE>();


		//Get a link for the gameobject with the title text
		Text titleText = title.GetComponent<Text>();
		NicerOutline titleOutline = title.GetComponent<NicerOutline>();
		int biomeIndex = (int)GameOptions.Instance.GetBiome();

		// In both sprite arrays, index 0 is the enabled icon and index 1 the disabled one; the
		// toggle methods use the same rule.
		soundSettings_0.GetComponent<Image>().sprite = 	soundSpriteState_0[AudioContainer.IsSoundEnabled() ? 0 : 1];
		soundSettings_1.GetComponent<Image>().sprite = soundSpriteState_1[AudioContainer.IsMusicEnabled() ? 0 : 1];
		// Biomes 0 to 2 index their own title and outline colours, so both colour arrays need at
		// least three entries; any higher biome falls back to colour 0.
		if ((int)GameOptions.Instance.GetBiome() >= 3) {
			titleText.color = titlesColors[0];
			titleOutline.effectColor = outlineColors[0];
		} else {
			titleText.color = titlesColors[biomeIndex];
			titleOutline.effectColor = outlineColors[biomeIndex];
		}

		// The intro starts 0.1 s after Start and grows the font over 0.5 s.
		StartCoroutine(ShowTitle(0.1f, 0.5f, titleText, title.GetComponent<NicerOutline>()));
	}
	
	IEnumerator ShowTitle(float timeDelay, float animationTime, Text titleText, NicerOutline titleOutline) {
		
		yield return new WaitForSeconds(timeDelay);

		AudioContainer.PlaySound(SoundType.LevelSound);

		int currentBiome = (int)GameOptions.Instance.GetBiome();
		// Biome 0 shows the raw mission number and other biomes show it plus one: mission 3 reads
		// "LEVEL 3" in biome 0 and "LEVEL 4" in biome 1.
		int levelNum = currentBiome == 0 ? GameOptions.Instance.GetMissionNumber() : GameOptions.Instance.GetMissionNumber() + 1;

		if(currentBiome == 0){
			
			levelNum = GameOptions.Instance.GetMissionNumber();
			
		}else {

			levelNum = GameOptions.Instance.GetMissionNumber() + 1;

		}


		//reset color to default
		Color textColor = titleText.color;
		textColor.a = 1;
		titleText.color = textColor;
		Color originOutlineColor = titleOutline.effectColor;
		originOutlineColor.a = 1;
		titleOutline.effectColor = originOutlineColor;

		int fontSize = 144;

		float countingSpeedMultiplier = 1f;

		float startTime = Time.time;
		GameOptions gameOptionsScript = GameOptions.Instance;
		// Mission number -1 marks the infinite mode and gets its own title; mission 0 of EpisodeI
		// is the tutorial.
		if (gameOptionsScript.GetMissionNumber() == -1) {
			titleText.text = "INFINITIVE";
		} else {

			if (gameOptionsScript.GetBiome() == Biome.EpisodeI) {
				if (gameOptionsScript.GetMissionNumber() == 0) {
					titleText.text = "TUTORIAL";
				}
				else {
					titleText.text = "LEVEL " + levelNum.ToString ();
				}
			} 
			else {
				titleText.text = "LEVEL " + levelNum.ToString ();
			}
		}
		
		while (true) {

			// t runs from 0 to 1 over animationTime in scaled time, so the growth halts while
			// Time.timeScale is 0.
			float t = (Time.time - startTime) / animationTime;
			countingSpeedMultiplier = 1f*t;
			// SmoothStep eases the size from 0 to 144. At t = 0.25 it gives 0.15625, so fontSize
			// is 22. The next line keeps the size at least 1, because t = 0 yields 0.
			titleText.fontSize = (int) (fontSize*Mathf.SmoothStep(0, 1, t));
			titleText.fontSize = titleText.fontSize<1?1: titleText.fontSize;

			//if you passed crossbar
			if (t > 1f) {
				countingSpeedMultiplier = 1f;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Waits out timeDelay, then fades the text and outline together. pastTime counts down from
	/// timeDisappering, so t falls from 1 to 0 and alpha follows SmoothStep of t.
	/// </summary>
	IEnumerator DecreaseAlpha (float timeDelay, float timeDisappering, Text titleText, Outline titleOutline){

		Color textColor = titleText.color;
		Color outlineColor = titleOutline.effectColor;

		float pastTime = timeDisappering;

		while (true) {

			timeDelay -= Time.deltaTime;
			if (timeDelay <= 0) {

				pastTime -= Time.deltaTime;

				float t = pastTime / timeDisappering;

				float alpha =  Mathf.SmoothStep(0, 1, t);

				textColor.a = alpha;
				titleText.color = textColor;

				outlineColor.a = alpha;
				titleOutline.effectColor = outlineColor;

				// The fade ends once t drops below 0, or at once if the game is paused or nearly
				// paused; the alpha stays where it is.
				if (t < 0 || Time.timeScale <= 0.1f) {
					break;
				}
			}
			yield return null;

		}
	}

	//This function causes end mission GUI to appears. It uses to complete mission success.
	public void EndMissionGUI() {
		
		//has to act adrenaline systems and so on
		if (onFinishScreen != null) {
			onFinishScreen();
		}


		// The pause button is locked here. Once EndMissionUI is active, Update also ignores
		// Escape.
		pause.GetComponent<Button> ().interactable = false;

		//Show interface
		EndMissionUI.SetActive (true);

		// Children are matched by name, so a renamed NextMission or FinalMissionText is simply
		// skipped. NextMission stays clickable only after a victory.
		foreach (Transform buttonTransform in EndMissionUI.transform) {

			if (buttonTransform.name == "NextMission" && !MissionManager.victoryMission) {
				buttonTransform.GetComponent<Button> ().interactable = false;
			}

			if(buttonTransform.name == "FinalMissionText"){
				if (!MissionManager.victoryMission) {
					buttonTransform.GetComponent<TextMeshProUGUI>().text = "DEFEAT";
				}else{
					buttonTransform.GetComponent<TextMeshProUGUI>().text = "VICTORY";
				}
			}

		}
	}

	//Interation if player dead
	public void PlayerDead() {
		
		// The static flag is set at once, before the end-screen delay, and Awake clears it on the
		// next scene load.
		playerDead = true;
		StartCoroutine(WaitExplosion());

	}

	IEnumerator WaitExplosion() {

		//has to act adrenaline systems and so on
		if (onFinishScreen != null) {
			onFinishScreen();
		}

		// A scaled-time delay of 0.75 s passes before the end screen is laid out and shown.
		yield return new WaitForSeconds (0.75f);

		if (GameOptions.Instance.IsInfinitiveMission()) {

			GamePrefsManager.Induce.AddScore(ScoreManager.Instance.presentScore);

			// Compares the run score with the value stored under HIGHT_SCORE_KEY, which counts as
			// 0 when the key is absent.
			bool hightScoreBeaten = ScoreManager.Instance.presentScore > PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 0);

			// Every shift adds to the current offsets, so the shifts assume the layout as authored
			// in the scene. The title drops 51 units, FinalScore rises 153 after a new high score
			// (two-line title) or 167 otherwise, and Score rises 124.
			foreach (Transform transform in EndMissionUI.transform) {
				if (transform.name == "NextMission") {

					transform.gameObject.SetActive(false);

				} else if (transform.name == "FinalMissionText") {

					TextMeshProUGUI finalMissionText = transform.GetComponent<TextMeshProUGUI>();

					finalMissionText.text = hightScoreBeaten ? "NEW\nHIGHSCORE" : "SCORE";

					if (hightScoreBeaten) {
						// Tighter spacing for the two-line "NEW\nHIGHSCORE" title.
						finalMissionText.lineSpacing = 0.65f;
					}

					RectTransform rectTransform = transform as RectTransform;
					rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, rectTransform.offsetMax.y - 51);
					rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, rectTransform.offsetMin.y - 51);
				} else if (transform.name == "FinalScore") {

					transform.gameObject.SetActive(true);
					transform.GetComponent<Text>().text = PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 0).ToString();

					RectTransform rectTransform = transform as RectTransform;
					float verticalOffset = hightScoreBeaten ? 153 : 167;
					rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, rectTransform.offsetMax.y + verticalOffset);
					rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, rectTransform.offsetMin.y + verticalOffset);

				} else if (transform.name == "Retry") {

					RectTransform rectTransform = transform as RectTransform;
					rectTransform.sizeDelta = new Vector2(240, 240);

					// Centers Retry horizontally and sets its height to Screen.height/3.5 above
					// the bottom edge, converted to world space through the main camera.
					transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 3.5f, 0)).y);

				} else if (transform.name == "Score") {
					RectTransform rectTransform = transform as RectTransform;
					rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, rectTransform.offsetMax.y + 124);
					rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, rectTransform.offsetMin.y + 124);
				}else if (transform.name == "BuyPlanes" || transform.name == "Score-2") {
					transform.gameObject.SetActive(false);
				}
			}

			StartCoroutine(MissionManager.Instance.CountMonetsExecutor(false));

		} else {
			// Defeat layout for normal missions: the title rises 24 units and reads "DEFEAT", and
			// NextMission is hidden. Menu and Retry, plus the hidden NextMission, drop 51 units.
			foreach (Transform transform in EndMissionUI.transform) {
			
				RectTransform rectTransform = transform as RectTransform;

				if (transform.name == "NextMission") {

					transform.gameObject.SetActive(false);

				}else if(transform.name == "FinalMissionText"){
				
					rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, rectTransform.offsetMax.y+24);
					rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, rectTransform.offsetMin.y+24);
				
					transform.GetComponent<TextMeshProUGUI>().text = "DEFEAT";

				}else if (transform.name == "Retry") {

					rectTransform.sizeDelta = new Vector2(240, 240);

					transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 3.5f, 0)).y);

				}

				// This check sits apart from the chain above, so Retry gets both its resize and
				// the 51-unit drop.
				if (transform.name == "NextMission" || transform.name == "Menu" || transform.name == "Retry") {
					rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, rectTransform.offsetMax.y - 51);
					rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, rectTransform.offsetMin.y - 51);
				}

			}
		}

		pause.GetComponent<Button>().interactable = false;

		//Show interface
		EndMissionUI.SetActive(true);

		// Line drawing is switched off and told about the death before the camera stops tracking.
		Camera.main.GetComponent<DrawLineMouseSE> ().enabled = false;
		Camera.main.GetComponent<DrawLineMouseSE>().PlayerDead();

		// Dims the screen only if it is not already faded.
		if (screenFaderSE.screenClear)
			screenFaderSE.Fader(0.3f, new Color(0, 0, 0, 0.4f), false);

		Camera.main.GetComponent<TrackingCamera>().enabled = false;

	}
	
	void Update () {

		// Escape toggles pause only while no end screen is shown.
		if (!EndMissionUI.activeSelf && Input.GetKeyDown (KeyCode.Escape)) {
			TogglePause ();
		}

	}

	private void TogglePause(){
		// The pause button is visible exactly while the game runs, so its state decides which way
		// to toggle.
		if (pause.activeSelf) {
			PressButtonPause ();
		} else {
			PressButtonPlay ();
		}
	}

	private void SetXPosition(float x, Transform transform){
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}

	//Pause
	public void PressButtonPause() {

		AudioContainer.PlaySound (SoundType.ButtonSound);
		AudioContainer.Instance.PauseAll ();
	
		Camera.main.GetComponent<DrawLineMouseSE>().StopSmoothDecelerationTimeCoroutine();

		// Time.timeScale 0 freezes gameplay, but the Move slides below still advance, because they
		// step once per frame and not by time.
		Time.timeScale = 0f;
		

		// Puts play at mid-screen, the menu button at width/3.5, restart at width/1.4 and both
		// sound icons at width/15. The slides then move them vertically to world y 0, 4 and 2.5,
		// and the score to -4.
		SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2f, 0, 0)).x, play.transform);
		SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/1.4f, 0, 0)).x, restart.transform);
		SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/3.5f, 0, 0)).x, backToMenu.transform);
		SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/15f, 0, 0)).x, soundSettings_0.transform);
		SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/15f, 0, 0)).x, soundSettings_1.transform);

		ResetCoroutines ();
		coroutines [0] = StartCoroutine(Move(play.transform.position.y, 0, false, play.transform, restart.transform, backToMenu.transform));
		coroutines [1] = StartCoroutine(Move (soundSettings_0.transform.position.y, 4f, false, soundSettings_0.transform));
		coroutines [2] = StartCoroutine(Move (soundSettings_1.transform.position.y, 2.5f, false, soundSettings_1.transform));
		coroutines [3] = StartCoroutine(Move (score.transform.position.y, -4f, false, score.transform));
			
		screenFaderSE.Fader(0.3f, new Color(0, 0, 0, 0.4f), true);
		Camera.main.GetComponent<DrawLineMouseSE>().recharge = true;

		pause.SetActive(false);

	}
	
	/// <summary>
	/// Slides every transform from y = min to y = max in steps of 0.05 of i, one step per frame,
	/// eased by sin(i·π/2); at i = 0.5 they are 0.707 of the way. With disable false the objects
	/// are activated first; with true they are deactivated after the last step. Assigning a Vector2
	/// sets z to 0.
	/// </summary>
	IEnumerator Move(float min, float max, bool disable, params Transform[] transforms) {
		
		if(!disable){
			foreach(Transform transform in transforms)
				transform.gameObject.SetActive(true);
		}

		for(float i = 0; i <= 1; i += 0.05f){

			float angel = i*Mathf.PI/2;
			float _i = Mathf.Sin(angel);

			foreach (Transform transform in transforms) {
				transform.position = new Vector2(transform.position.x, min + (_i) * (max - min));
			}
				
			yield return null;
		}

		if(disable){
			foreach(Transform transform in transforms)
				transform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stops every running slide; empty slots are null and are skipped.
	/// </summary>
	void ResetCoroutines(){
		for (int i = 0; i < coroutines.Length; i++) {
			if (coroutines [i] != null) {
				StopCoroutine (coroutines [i]);
			}
		}
	}

	//Play
	public void PressButtonPlay() {
		
		AudioContainer.Instance.ResumeAll();

		AudioContainer.PlaySound (SoundType.ButtonSound);

		ResetCoroutines ();
		// The reverse slides: the menu items leave to y 7, the score to -7, and each is
		// deactivated on arrival.
		coroutines [0] = StartCoroutine(Move(play.transform.position.y, 7f, true, play.transform, restart.transform, backToMenu.transform));
		coroutines [1] = StartCoroutine(Move(soundSettings_0.transform.position.y, 7f, true, soundSettings_0.transform));
		coroutines [2] = StartCoroutine(Move(soundSettings_1.transform.position.y, 7f, true, soundSettings_1.transform));
		coroutines [3] = StartCoroutine(Move(score.transform.position.y, -7f, true, score.transform));

		pause.SetActive(true);
		screenFaderSE.Fader(0.5f, new Color(0, 0, 0, 0.4f), true);

		Time.timeScale = 1f;

		Camera.main.GetComponent<DrawLineMouseSE>().recharge = false;
		
	}

	//Enable and disable sound settings
	public void SoundsSettingsToggle() {

		// After the sound is flipped, both icons are refreshed, so the music icon also follows the
		// new sound state.
		Image soundEffectImage = soundSettings_0.GetComponent<Image> ();
		AudioContainer.SetSound(!AudioContainer.IsSoundEnabled());
		soundEffectImage.sprite = soundSpriteState_0[AudioContainer.IsSoundEnabled() ? 0 : 1];
		soundSettings_1.GetComponent<Image> ().sprite = soundSpriteState_1[AudioContainer.IsMusicEnabled() ? 0 : 1];
	}

	//Disable and enable background music
	public void MusicSettingsToggle() {

		// Music cannot be toggled while sound is off.
		if (!AudioContainer.IsSoundEnabled()) {
			return;
		}

		AudioContainer.SetMusic(!AudioContainer.IsMusicEnabled());
		soundSettings_1.GetComponent<Image> ().sprite = soundSpriteState_1[AudioContainer.IsMusicEnabled() ? 0 : 1];
	}


	public void EndMission_MenuButton(){
		
		AudioContainer.PlaySound (SoundType.ButtonSound);
		SceneManager.LoadScene("MainMenu");
		// Set after LoadScene, which completes at the end of the frame, so the new scene starts at
		// normal speed.
		Time.timeScale = 1;
	}

	public void EndMission_RetryButton(){

		AudioContainer.PlaySound (SoundType.ButtonSound);
		AudioContainer.SaveBackgroundMusicTime ();

		int currentBiome = (int)GameOptions.Instance.GetBiome();
		int levelNum =  GameOptions.Instance.GetMissionNumber();

		//restarted
		if(currentBiome == 0 && levelNum == 0)
		{
			SceneManager.LoadScene("Tutorial");
		}else{
			SceneManager.LoadScene("TwistedWay");
		}
		Time.timeScale = 1;
	}

	/// <summary>
	/// Uses the same advance logic as EndMission_NextMissionButton but without the vote check. It
	/// is handed to the vote prompt as its negative-button callback.
	/// </summary>
	void LoadNextMission () {

		AudioContainer.PlaySound (SoundType.ButtonSound);
	
		

		//Attention: use get loaction number, because it was so architeshly before
		int currentLevelNum = GameOptions.Instance.GetMissionNumber ();


		Biome currentBiome = GameOptions.Instance.GetBiome ();
		GameOptions.Instance.SetMissionNumber(currentLevelNum + 1);
		GameOptions.Instance.SetInfinitiveMission (false);
		// Infinite mode (-1), or a next mission for which ManagerScript.IsLast returns true, goes
		// back to MainMenu. The mission number is already advanced in either case.
		if (currentLevelNum == -1 || ManagerScript.IsLast(currentBiome, currentLevelNum + 1)) {
			SceneManager.LoadScene("MainMenu");
			Time.timeScale = 1;
		} else {
			SceneManager.LoadScene ("TwistedWay");
			Time.timeScale = 1;
		}
	}

	public void EndMission_NextMissionButton() {
		
		AudioContainer.PlaySound (SoundType.ButtonSound);

		int currentMissionNumber = GameOptions.Instance.GetMissionNumber();
		Biome currentBiome = GameOptions.Instance.GetBiome ();

		// After mission 8 of EpisodeI the vote prompt appears once. "vote#0" is set to 1 before
		// the prompt is shown, and loading waits until the prompt calls LoadNextMission.
		if (currentBiome == Biome.EpisodeI && currentMissionNumber == 8 && PlayerPrefs.GetInt ("vote#0", 0) == 0) {
			PlayerPrefs.SetInt ("vote#0", 1);

			GameObject voteSuggestionPrefab = Resources.Load<GameObject> ("VoteSuggestion_2");
			// Parented under the root of the play button's hierarchy, keeping its local layout
			// because worldPositionStays is false.
			GameObject showVoteSuggestion = Instantiate (voteSuggestionPrefab, play.transform.root, false);

			showVoteSuggestion.GetComponent<VoteSuggestion> ().SetOnNegativeButton (LoadNextMission);
			return;
		}

		GameOptions.Instance.SetMissionNumber (currentMissionNumber + 1);
		GameOptions.Instance.SetInfinitiveMission (false);

		if (currentMissionNumber == -1 || ManagerScript.IsLast(currentBiome, currentMissionNumber + 1)) {
			SceneManager.LoadScene("MainMenu");
			Time.timeScale = 1;
		} else {	
			SceneManager.LoadScene ("TwistedWay");
			Time.timeScale = 1;
		}

	}

}
