/*
 * Tracks the run's score, caught coins and clean-block streak, and drives the score and bonus
 * texts. AddScore raises the target score at once, while ScoreCoroutine counts the shown number up
 * to it. ScoreHighlight and BonusHightLight both set countingSpeedMultiplier, which the counting
 * reads each frame. CleanLevel grows the streak bonus that ShowBonus displays, and ResetBonus
 * drops it back. Awake publishes the instance and registers it with the AchievementManager found
 * on the "GamePrefsManager" object.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ScoreManager : MonoBehaviour
{
	private static ScoreManager _Instance;
	
	public int presentScore;
	
	public int leftCoins;
	public int catchCoins;
	// Blocks of this run whose coins were all caught.
	int cleanLevels;

	public bool isExelent;

	public TextMeshProUGUI pointsText;
	public TextMeshProUGUI bonusText;
	
	private Coroutine scoreCounting;
	private Coroutine scoreHighlight;
	private Coroutine bonusHighLight;
	private Coroutine bonusDeductCounting;
	
	private AchievementManager achievementManager_Script;
	private Block blockScript;
	private MissionManager missionManagerScript;


	const float countingSpeed = 80.0f;

	float countingSpeedMultiplier = 1.0f;
	
	int currentBiome;
	
	
	string baseText = "SCORE:";
	
	public static ScoreManager Instance
	{
		get{ return _Instance; }
		
	}
	
	public const int BONUS_MULTIPLIER = 11;
	public const int BONUS_MAX = 3;
	
	/// <summary>
	/// The main colours have zero alpha, so a newly coloured bonus text stays hidden until
	/// BonusHightLight raises its alpha to 1.
	/// </summary>
	Color [] mainColor =
	{
		new Color(238/255f,120/255f,47/255f,0),
		new Color(196/255f,196/255f,196/255f,0),
		new Color(247/255f,197/255f,4/255f,0),
		new Color(186/255f,145/255f,247/255f,0)
	};
	
	Color [] outline =
	{
		new Color(112/255f,50/255f,11/255f),
		new Color(63/255f,63/255f,63/255f),
		new Color(73/255f,69/255f,57/255f),
		new Color(29/255f,8/255f,60/255f)
	};
	
	
	/// <summary>
	/// Starts at -1 so that the first clean block adds nothing from the streak part.
	/// </summary>
	int compoundBonus = -1;
	
	int difficultyBonus = 0;
	
	
	public int bonus
	{
		get
		{
			// After ResetBonus this is -11, which is reported as 0. One clean Easy block gives
			// 0+33 = 33; a fourth clean Hard block in a row gives 11*3+55 = 88.
			int result = BONUS_MULTIPLIER*compoundBonus + difficultyBonus;
			if(result > 0)
			{
				return result;
			}
			else
			{
				return 0;
			}
		}
	}
	
	
	void Awake()
	{
		_Instance = this;
		
		presentScore = 0;
		
		achievementManager_Script = GameObject.Find("GamePrefsManager").GetComponent<AchievementManager>();
		achievementManager_Script.SetScoreManager(this);
	}


	void Start () 
	{
		InGameUIManagerScript.Instance.onFinishScreen += OnFinishScreen;
		missionManagerScript = Camera.main.GetComponent<MissionManager>();
		blockScript = transform.parent.GetComponent<Block>();
		
		pointsText.text = presentScore.ToString();
		bonusText.text = string.Empty;
		
		currentBiome = (int)GameOptions.Instance.GetBiome();
	}


	public void ResetBonus()
	{
		compoundBonus = -1;
		difficultyBonus = 0;
		// Only biomes 0 to 2 have a coin sound sequence to restart.
		switch(currentBiome)
		{
			case 0:
			AudioContainer.Instance.ResetIndex(SoundType.FirstWorldCoinSound);
			break;
			
			
			case 1:
			AudioContainer.Instance.ResetIndex(SoundType.SecondWorldCoinSound);
			break;
			
			
			case 2:
			AudioContainer.Instance.ResetIndex(SoundType.ThirdWorldCoinSound);
			break;
		}
	}

	
	public void CleanLevel(Block.Difficult difficulty)
	{
		cleanLevels += 1;
		compoundBonus += 1;
		// The streak is capped at 3, which is also the last index of the colour tables used by
		// SetTestColorUI.
		if(compoundBonus >= BONUS_MAX)
		{
			compoundBonus = BONUS_MAX;
		}
		
		
		switch(difficulty)
		{
			case Block.Difficult.Easy:
			difficultyBonus = 33;
			break;
			
			case Block.Difficult.Normal:
			difficultyBonus = 44;
			break;
			
			
			default:
			difficultyBonus = 55;
			break;
		}
	}
	
	
	private void SetTestColorUI(TextMeshProUGUI textPro, int bonus)
	{
		textPro.material = textPro.fontSharedMaterial;
		textPro.color = mainColor[bonus];
		textPro.outlineColor = outline[bonus];
		textPro.outlineWidth = 0.23f;
	}
	
	
	
	public void ShowBonus()
	{
		// Once no blocks remain, the text shows a rating based on the final stars, in colour 2,
		// instead of the bonus amount.
		if(MissionManager.Instance.residueBlocks < 1)
		{
			int star = MissionManager.Instance.FinalStars();
			if(star == 3)
			{
				bonusText.text = "EXCELLENT";
				isExelent = true;
			}
			else if(star == 2)
			{
				bonusText.text = "GOOD";
				isExelent = false;
			}
			else
			{
				bonusText.text = string.Empty;
				isExelent = false;
			}

			SetTestColorUI(bonusText, 2);
		}
		else
		{
			bonusText.text = "+" + bonus.ToString();
			SetTestColorUI(bonusText, compoundBonus);
		}
		
		// Restarting the highlight cancels any grow or fade that is still running.
		if(bonusHighLight != null)
		{
			StopCoroutine(bonusHighLight);
		}
		bonusHighLight = StartCoroutine(BonusHightLight(0.5f));
	}


	public void OnFinishScreen()
	{
		if(bonusText == null || pointsText == null)
			return;
		

		bonusText.text = string.Empty;
		pointsText.text = string.Empty;
		
		// Also blanks the text component on this object itself.
		var text = GetComponent<TextMeshProUGUI>();
		text.text = string.Empty;
	}
	
	
	
	IEnumerator BonusHightLight(float time)
	{
		yield return new WaitForSeconds(0.25f);
		
		switch(currentBiome)
		{
			case 0:
			AudioContainer.PlaySound(SoundType.FirstWorldBonusSound);
			break;
			
			case 1:
			AudioContainer.PlaySound(SoundType.SecondWorldBonusSound);
			break;
			
			case 2:
			AudioContainer.PlaySound(SoundType.ThirdWorldBonusSound);
			break;
		}
		
		bonusText.gameObject.SetActive(true);
		
		Color textColor = bonusText.color;
		textColor.a = 1.0f;
		bonusText.color = textColor;
		
		bonusText.fontSize = 1;

		const int fontSize = 144;

		countingSpeedMultiplier = 1.0f;
		
		float startTime = Time.time;
		
		while (true)
		{
			// t runs from 0 to just above 1 over time seconds. Over that span the font grows from
			// 1 to 144 along a smooth curve, and the counting speed rises from 1x to 2x.
			float t = (Time.time - startTime) / time;
			
			countingSpeedMultiplier = 1.0f + 1.0f*t;
			

			bonusText.fontSize = (int)(fontSize * Mathf.SmoothStep(0.0f, 1.0f, t));
			// Keeps the font size at least 1.
			bonusText.fontSize = bonusText.fontSize < 1 ? 1 : bonusText.fontSize;


			if (t > 1.0f)
			{
				countingSpeedMultiplier = 1.0f;
				break;
			}
			yield return null;
		}
		
		// Kept under the same handle, so a new bonus also stops this fade.
		bonusHighLight = StartCoroutine(DecreaseAlpha(0.4f, 0.4f));
	}
	
	
	
	IEnumerator DecreaseAlpha(float timeDelay, float timeDisappering)
	{
		yield return new WaitForSeconds(timeDelay);
		
		// The fade starts from the colour left by the grow step, whose alpha is 1.
		Color textColor = bonusText.color;
		
		float pastTime = timeDisappering;
		float startTime = Time.time;
		
		float alpha = 0;
		while (true)
		{
			float t = (Time.time - startTime) / timeDisappering;
			if (t > 1.0f)
			{
				break;
			}
			alpha = Mathf.SmoothStep(1.0f, 0.0f, t);
			textColor.a = alpha;
			
			bonusText.color = textColor;
			yield return null;
		}
		
		alpha = 1.0f;
		textColor.a = alpha;
	}

	
	
	public int CalCoins()
	{
		return catchCoins;
	}

	/// <summary>
	/// Returns the number of clean blocks, not a coin count.
	/// </summary>
	public int CalCoinsCombo()
	{
		return cleanLevels;
	}

	public void AddScore(int score, int catchCoins)
	{
		// Only one counting coroutine runs at a time. It starts from the score before this
		// addition and keeps reading presentScore, so later additions extend the same count.
		if (scoreCounting == null)
		{
			scoreCounting = StartCoroutine(ScoreCoroutine(presentScore));
		}
		
		
		if (scoreHighlight != null)
		{
			StopCoroutine(scoreHighlight);
		}
		// Each addition restarts the pulse from its full size.
		scoreHighlight = StartCoroutine(ScoreHighlight(0.5f));
		
		presentScore += score;
		this.catchCoins += catchCoins;
		
	}
	
	
	
	IEnumerator ScoreHighlight(float time)
	{
		const int fontSize = 80;


		countingSpeedMultiplier = 2.0f;

		
		float startTime = Time.time;
		
		while (true)
		{
			float t = (Time.time - startTime) / time;
			
			// The font shrinks linearly from 160 to 80 over time seconds, while the counting speed
			// eases from 2x to 1x.
			countingSpeedMultiplier = 2.0f - 1.0f*t;
			
			pointsText.fontSize = (int)(fontSize*countingSpeedMultiplier);

			if (t > 1.0f)
			{
				pointsText.fontSize = fontSize;
				countingSpeedMultiplier = 1.0f;
				break;
			}
			yield return null;
		}
	}
	
	
	IEnumerator ScoreCoroutine(int startCounting)
	{
		float displaidScore = startCounting;
		while(true)
		{
			yield return null;
			// At 80 points per second, a 40-point gain takes half a second at 1x and a quarter
			// second at 2x.
			displaidScore += countingSpeed * countingSpeedMultiplier * Time.deltaTime;
			
			// Overshooting the target snaps the text to the exact score.
			if(displaidScore > presentScore)
			{
				pointsText.text = presentScore.ToString();
				break;
			}
			
			int intDisplayedScore = (int)displaidScore;
			pointsText.text = intDisplayedScore.ToString();
		} 
		
		// Clearing the handle lets the next AddScore start a new count.
		scoreCounting = null;
	}
}
