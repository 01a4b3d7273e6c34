/*
 * Makes a BiomeButton into the infinite-mission entry. Awake shows the stored high score and picks
 * a random colour scheme. The scheme's index also picks the foliage, the lock tint and the text
 * colours, and it is the biome passed on when clicked. Turn switches between the locked and
 * playable looks, and SetPercent shows a progress percentage while locked.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfinitiveMissionButton : BiomeButton{

	public Image fill;
	public Image outline;
	public Image decor;
	public Image playArrow_0;
	public Image playArrow_1;
	public Image cupImage;

	public GameObject[] folige;

	public const string HIGHT_SCORE_KEY = "infinitive_score";

	private int biomeIndex;

	void Awake(){
		base.Awake ();
		ShowHightScore ();
		RandomAppearance ();
	}

	private void ShowHightScore(){
		int hightScore = PlayerPrefs.GetInt (HIGHT_SCORE_KEY, -1);
		// An absent key gives -1, so only a positive high score replaces the text.
		if (hightScore > 0) {
			GetComponentInChildren<TextMeshProUGUI> ().text = hightScore.ToString ();
		}
	}

	private void RandomAppearance(){
		// Picks an index in [0, SortingScript.colors.Length), so folige and the MissionButton
		// colour arrays must be at least that long.
		int index = UnityEngine.Random.Range (0, SortingScript.colors.Length);
		biomeIndex = index;

		SetupColors (index);
		SetupFoliage (index);
		SetupLockColor (index);
	}

	private void SetupLockColor(int index){
		if (index == 0) {
		} else if (index == 1) {
			lockImage.color = new Color (0.5058824f, 0.654902f, 0.8039216f);
		} else {
			lockImage.color = new Color (0.99607843f, 0.5686275f, 0.16078432f);
		}
	}

	private void SetupColors(int index){
		// Each scheme lists the decor, fill and outline colours in that order.
		Color[] colors = SortingScript.colors [index];
		decor.color = colors [0];
		fill.color = colors [1];
		outline.color = colors [2];
	}

	private void SetupFoliage(int index){
		for (int i = 0; i < folige.Length; i++) {
			folige [i].SetActive (false);
		}
		folige [index].SetActive (true);
	}

	public void OnButtonClick(){
		GamePrefsManager.Induce.LoadInfinitiveMission (biomeIndex);
	}

	public override void Turn (bool on){
		button.enabled = on;
		lockImage.gameObject.SetActive (!on);
		cupImage.gameObject.SetActive (on);
		playArrow_0.gameObject.SetActive (on);
		playArrow_1.gameObject.SetActive (on);
		if (!on) {

			textPro.text = string.Empty;
		} else {
			ShowHightScore ();
		}
	}

	public override void SetPercent(float percent){
		// Truncates the percentage: 0.375 shows "37%".
		textPro.text = ((int)(percent*100)).ToString() + "%";
		textPro.color = MissionButton.textColor[biomeIndex];
		textPro.outlineColor = MissionButton.outlineColor[biomeIndex];

		RectTransform rectTransform = textPro.transform as RectTransform;
		rectTransform.offsetMax = new Vector2 (rectTransform.offsetMax.x - 22, rectTransform.offsetMax.y);
		rectTransform.offsetMin = new Vector2 (rectTransform.offsetMin.x - 22, rectTransform.offsetMin.y);

		RectTransform lockRectTransform = lockImage.transform as RectTransform;

		int sizeOfButton = 100;
		int plusSize = 21;

		// Centers a 100-unit lock square raised 21 units, with offsets from (-50,-29) to (50,71).
		lockRectTransform.offsetMax = new Vector2 (+sizeOfButton / 2, +sizeOfButton / 2 + plusSize);
		lockRectTransform.offsetMin = new Vector2 (-sizeOfButton / 2, -sizeOfButton / 2 + plusSize);
	}

	public override void SetProgress(string progressString){
		
	}
}
