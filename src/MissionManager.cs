/*
 * Builds a mission as the camera moves. It picks the mission data through GameOptions, places the
 * biome background, then spawns blocks at the right screen edge from a list of block indices, each
 * one after the camera has travelled the gap left by the block before it. Each block created
 * counts down residueBlocks; at zero the end flag stops spawning and, in scene 2, places the end
 * border. Magnets are dropped into the gaps by chance, a frame after their block. When the player
 * reaches the end, CountMonets records the result and CountMonetsExecutor animates the score, the
 * star propellers and the transfer of coins into the total.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Создает игровые объекты по ходу миссии
/// </summary>
public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Folder names under Resources, indexed by the biome number 0 to 2.
    /// </summary>
    public static readonly string[] biomeNames = { "grass", "snow", "lava" };
    [Range(0, 1)]
    public float chanceMagnetSpawn;
    [Range(0, 1)]
    public float chanceSpawnRotationThing;
    public Sprite[] biomeSprite;

    [Space(10)]
    public GameObject[] SimpleBlocks;

    [Space(10)]
    public Material[] backMaterials;

    [Space(10)]
    public GameObject[] Background;

    public GameObject RotationThings, Magnet;

    public Collider2D endMissionBorder;

    [Space(10)]
    [Header("Star Settings")]
    public int FirstStarCost;
    public int SecondStarCost, ThirdStarCost;

    public Animator[] animProp;
    public GameObject[] propellersInTheEnd;
    private readonly float animSpeed = 0.8f;
    private readonly int idAnimProp = Animator.StringToHash("AnimSpeed");
    private readonly int idEndAnim = Animator.StringToHash("EndAnim");
    public Text finalScore;

    /// <summary>
    /// Blocks still to spawn; Start sets it to the mission's blocksQuantity and CreateBlock lowers
    /// it by one per block.
    /// </summary>
    [HideInInspector]
    public int residueBlocks = 0;

    private double savedTime;
    private GameObject background;
    private bool endMission;
    private bool isCreated;
    private bool atOnce = true;
    private string currentBlock = string.Empty;
    /// <summary>
    /// Block indices in spawn order; a negative entry means the block with that absolute index,
    /// mirrored.
    /// </summary>
    private int[] indexesUsedBlocks;
    private float missionEndPositionX;
    private int numCurrentBlock, currentQueue, currentBiome;
    /// <summary>
    /// How far the camera must move past LastXPosition before the next block spawns; rebuilt for
    /// each block from distanceBetweenBlocks plus that block's own dist.
    /// </summary>
    private float distanceToBlock;
    /// <summary>
    /// Camera x at the last spawn. Start sets it 5 units ahead of the camera, so with a gap of 0
    /// the first block waits until the camera has moved those 5 units.
    /// </summary>
    private float LastXPosition;
    private int missionNum, blocksQuantity, activeScene;
    private Vector2 edgePos;
    private ScreenFaderSE screenFaderScript;
    private SortingScript sortingScript;
    private ScoreManager scoreManager;
    private Camera cam;
    private Mission _mission;
    private static MissionManager _Instance;

    private Mission missionScript
    {
        get { return _mission; }
        set { _mission = value; }
    }
    public static MissionManager Instance
    {
        get { return _Instance; }
    }
    /// <summary>
    /// Static so other scripts read them without a reference; Awake resets both because static
    /// values outlive a scene reload.
    /// </summary>
    public static bool victoryMission { get; private set; }
    public static bool playerOutOfTheEndMissionBorder { get; private set; }

    /// <summary>
    /// Raised with the new block's dist and the x where the next block is expected, camera
    /// half-width included.
    /// </summary>
    public event Action<float, float> OnNextBlockPositionSettlement;

    private Mission GetMission(Biome biome, int number)
    {
        return ManagerScript.GetMission(biome, number);
    }

    void Awake()
    {
        // The last MissionManager to wake becomes the Instance.
        _Instance = this;
        
        playerOutOfTheEndMissionBorder = false;
        victoryMission = false;
        
        if (!GameOptions.Instance)
        {
            SceneManager.LoadScene("MainMenu");
            // Without a mission there is nothing for Start and Update to run.
            enabled = false;
            return;
        }

        missionNum = GameOptions.Instance.GetMissionNumber();
        // An infinite mission comes straight from ManagerScript; otherwise the biome and mission
        // number select it.
        missionScript = (!GameOptions.Instance.IsInfinitiveMission() ? GetMission(GameOptions.Instance.GetBiome(), missionNum) : ManagerScript.GetInfinitiveMission());
        
        cam = Camera.main;
        
        currentBiome = 0;
        // Biome numbers above 2 fall back to 0, which keeps the index inside biomeNames.
        if ((int)GameOptions.Instance.GetBiome() <= 2) currentBiome = (int)GameOptions.Instance.GetBiome();
        biomeSprite = Resources.LoadAll<Sprite>(biomeNames[currentBiome]);
        // The first background is placed at x 0.
        ChangeParallax(0, Background[currentBiome]);

        activeScene = SceneManager.GetActiveScene().buildIndex;
    }

    void Start()
    {
        // Bottom-right corner of the screen, turned into world space in Update to find where new
        // blocks appear.
        edgePos = new Vector2(Screen.width, 0);
        PlayerPrefs.SetInt("Current Biome", currentBiome);
        LastXPosition = transform.position.x + 5;
        if (OnNextBlockPositionSettlement != null)
            OnNextBlockPositionSettlement.Invoke(0, LastXPosition + distanceToBlock + GetCameraWidth());
        screenFaderScript = GameObject.Find("Screen Fader").GetComponent<ScreenFaderSE>();
        scoreManager = GameObject.Find("Score").GetComponent<ScoreManager>();
        blocksQuantity = missionScript.blocksQuantity;
        FirstStarCost = missionScript.firstStarCost;
        SecondStarCost = missionScript.secondStarCost;
        ThirdStarCost = missionScript.thirdStarCost;
        residueBlocks = blocksQuantity;
        // Needs at least blocksQuantity entries, because SpawnBlock reads one per block until
        // residueBlocks reaches 0.
        indexesUsedBlocks = (!GameOptions.Instance.IsInfinitiveMission())
            ? BlocksController.Instance.LoadUsedBlocksIndex(missionScript, (int)GameOptions.Instance.GetBiome(), missionNum)
            : BlocksController.Instance.GeneratingInfinitiveMission();
    }

    void Update()
    {
        if (!endMission)
        {
            // This component sits on the main camera (Player fetches it from Camera.main), so this
            // fires once the camera has moved distanceToBlock past the last spawn point.
            if (transform.position.x - LastXPosition >= distanceToBlock)
            {
                Vector3 newPos = cam.ScreenToWorldPoint(edgePos);
                // The gap is reset before SpawnBlock, because CreateBlock and the block's OnCreate
                // callback add to it to build the next gap.
                distanceToBlock = 0;
                LastXPosition = transform.position.x;
                Block block = SpawnBlock(newPos);
                // distanceToBlock is read after SpawnBlock, so the coroutine gets the gap already
                // added for this block.
                StartCoroutine(WaitFrame(newPos.x, distanceToBlock, block));
            }
        }
        else if (atOnce)
        {
            // Runs once after the final block. Only scene build index 2 gets an end border, placed
            // one gap beyond the right screen edge.
            if (activeScene == 2)
            {
                Vector3 newPosForBorder = cam.ScreenToWorldPoint(edgePos);
                Instantiate(endMissionBorder, new Vector3(newPosForBorder.x + distanceToBlock, 0, 0.15f), Quaternion.identity);
            }
            atOnce = false;
        }
    }

    IEnumerator WaitFrame(float newPos, float distanceToBlock, Block block)
    {
        // Waits for the end of this frame and the next physics step before the block's dist is
        // read.
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate();
        // The magnet goes halfway into the gap after the block, shifted by the block's dist.
        SpawnMagnet(newPos + block.dist + distanceToBlock / 2 );
    }

    private Block SpawnBlock(Vector3 newPos)
    {
        GameObject block;
        // Reads the next entry and advances the queue. For example, -3 spawns block 3 turned 180
        // degrees around Y, while 3 spawns it unturned; index 0 cannot be mirrored.
        int blockIndex = indexesUsedBlocks[currentQueue++];
        block = BlocksController.Instance.GetBlock(Mathf.Abs(blockIndex));
        int flip = blockIndex < 0 ? 180 : 0;
        GameObject obj = CreateBlock(new Vector3(newPos.x, 0, 0.03f), block, Quaternion.Euler(0, flip, 0));
        // The block's sorting takes currentBiome so it matches the background chosen in Awake.
        obj.GetComponent<SortingScript>().ChangeBiome(currentBiome);
        return obj.GetComponent<Block>();
    }

    void ChangeParallax(float posX, GameObject gObject)
    {
        Vector3 newPos = new Vector3(posX, -.800f, .700f);
        background = Instantiate(gObject, newPos, Quaternion.identity);
        background.GetComponent<SortingParallaxScript>().ChangeParallaxBiome(currentBiome);
    }

    private GameObject CreateBlock(Vector3 pos, GameObject block, Quaternion rot)
    {
        // The count drops before the check, so the call that brings it to 0 makes the last block.
        // With blocksQuantity 10, the tenth call sets endMission.
        --residueBlocks;
        if (residueBlocks < 1)
        {
            endMission = true;
        }
        GameObject obj = Instantiate(block, pos, rot) as GameObject;
        Block blockScript = obj.GetComponent<Block>();
        // The block reports back through OnBlockSpawn, which adds its dist to the gap.
        blockScript.OnCreate = OnBlockSpawn;
        distanceToBlock += missionScript.distanceBetweenBlocks;       
        return obj;
    }

    float GetCameraWidth()
    {
        // orthographicSize is half the view height, so this gives half the view width: size 5 on a
        // 1920x1080 screen gives about 8.89.
        return Camera.main.orthographicSize * (float)Screen.width / (float)Screen.height;
    }

    void OnBlockSpawn(Block block)
    {
        float dist = block.dist;
        // Each block's dist extends the gap that distanceBetweenBlocks started, so the next spawn
        // waits for both.
        distanceToBlock += dist;
        if (OnNextBlockPositionSettlement != null)
            OnNextBlockPositionSettlement.Invoke(dist, LastXPosition + distanceToBlock + GetCameraWidth());
    }
	void SpawnMagnet(float posX)
	{
		float random = UnityEngine.Random.value;
		// Height is random between -2 and 1.5.
		float randomY = UnityEngine.Random.Range(1.5f, -2);
		float randomZ = 0.01f;
		// No magnet once residueBlocks is 0, after the final block; otherwise one appears with
		// probability chanceMagnetSpawn.
		if (residueBlocks < blocksQuantity && residueBlocks > 0 && random <= chanceMagnetSpawn)
		{
			Instantiate(Magnet, new Vector3(posX, randomY, randomZ), Quaternion.identity);
		}
	}

    public bool SaveInfinitiveMissionScore()
    {
        // Only an infinite mission keeps a best score, and only a higher score replaces it; the
        // return value tells whether it did.
        if (GameOptions.Instance.IsInfinitiveMission())
        {
            int lastScore = PlayerPrefs.GetInt("infinitive_score", 0);
            if (lastScore < scoreManager.presentScore)
            {
                PlayerPrefs.SetInt("infinitive_score", scoreManager.presentScore);
                return true;
            }
        }
        return false;
    }

    //Вызывается Player!!! Из EndMissionEvent !!!! НЕ ИЗМЕНЯТЬ!!!
    public void CountMonets()
    {
        SaveInfinitiveMissionScore();
        // This flag makes Player turn its collider into a trigger on its next FixedUpdate.
        // GotNoPointsToFollow hands the plane over to Player's own steering below the camera's top
        // edge.
        playerOutOfTheEndMissionBorder = true;
        FollowWaypointsScript.Instance.GotNoPointsToFollow = true;
        // Reaching the first star cost counts as a win, and only then are the stars and coins
        // saved.
        if (scoreManager.presentScore >= FirstStarCost)
        {
            victoryMission = true;
            GamePrefsManager.SetPlayerProgress((int)GameOptions.Instance.GetBiome(), missionNum, FinalStars());
            GamePrefsManager.Induce.AddScore(scoreManager.presentScore);
        }
        else victoryMission = false;
        StartCoroutine(CountMonetsExecutor(true));
    }

	/// <summary>
	/// With costs of 100, 200 and 300, a score of 250 gives 2. Scores below the first cost still
	/// return 1, so callers check FirstStarCost first, as CountMonets does.
	/// </summary>
	public int FinalStars()
	{
		//helper method for saving how many stars the player has!
		if (scoreManager.presentScore >= ThirdStarCost)
		{
			return 3;
		}
		else if (scoreManager.presentScore >= SecondStarCost)
		{
			return 2;
		}
        else
        {
            return 1;
        }
	}

    Text FixUiLocation(GameObject endMissionUI)
     {
         Text missionScore = null;
         foreach (Transform child in endMissionUI.transform)
         {
             RectTransform rt = child.transform as RectTransform;
             if (child.name == "Retry" || child.name == "Menu" || child.name == "NextMission")
             {
                 // Retry, Menu and NextMission move 131 units down; both offsets shift together,
                 // so their size stays the same.
                 rt.offsetMax = new Vector2(rt.offsetMax.x, rt.offsetMax.y - 131f);
                 rt.offsetMin = new Vector2(rt.offsetMin.x, rt.offsetMin.y - 131f);
             }
             else if (child.name == "Score")
             {
                 child.gameObject.SetActive(true);
                 missionScore = child.GetComponentInChildren<Text>(true);
                 // Shows the best score minus this mission's score, the value UnCountCoints counts
                 // up from.
                 missionScore.text = ": " + (GamePrefsManager.Induce.BestScore() - scoreManager.presentScore).ToString();
             }
             else if (child.name == "BuyPlanes" || child.name == "Score-2")
             {
                 child.gameObject.SetActive(false);
             }
         }
         // Null if the panel has no child named Score.
         return missionScore;
    }

    IEnumerator UnCountCoints(Text fullScoreText, Text missionScoreText, int missionCoints)
    {
        // With a BestScore of 500 and 120 mission coins, the total starts at 380. At eased
        // progress 0.5 it shows 440 while the mission counter shows +60.
        int startScore = GamePrefsManager.Induce.BestScore() - missionCoints;
        float animTime = 1.8f;
        float startTime = Time.time;
        while (true)
        {
            float t = (Time.time - startTime) / animTime;
            if (t >= 1)
            {   
                break;
            }
            t = MenuManager.Sinerp(0, 1, t);
            fullScoreText.text = ": " + ((int)(startScore + missionCoints * t)).ToString();
            missionScoreText.text = "+" + ((int)(missionCoints - missionCoints * t)).ToString();
            yield return null;
        }
        // The exact end values are set after the loop, since the last eased frame can fall short
        // of them.
        fullScoreText.text = ": " + GamePrefsManager.Induce.BestScore().ToString();
        missionScoreText.text = "0";
    }

    public IEnumerator CountMonetsExecutor(bool fixUI)
    {
        Text fullScoreText;
        if (fixUI)
        {
            // When fixUI is true, as it is from CountMonets, the panel is also rearranged and the
            // star propellers light up; when false, only the Score line is filled.
            fullScoreText = FixUiLocation(InGameUIManagerScript.Instance.EndMissionUI);
        }
        else
        {
            fullScoreText = InGameUIManagerScript.Instance.EndMissionUI.transform.FindChild("Score").GetComponentInChildren<Text>(true);
            fullScoreText.transform.parent.gameObject.SetActive(true);
            fullScoreText.text = ": " + (GamePrefsManager.Induce.BestScore() - scoreManager.presentScore).ToString();
        }
        // A zero score skips the count and every star effect.
        if (scoreManager.presentScore == 0)
        {
            finalScore.text = "0";
            yield break;
        }

        finalScore.text = string.Empty;
        finalScore.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        // Counting starts only after AchievementManager's 2.5 second delay.
        yield return AchievementManager.Instance.Delay(2.5f);
        // Dims the screen to 40 percent black only if it is not already faded.
        if (screenFaderScript.screenClear)
        {
            screenFaderScript.Fader(0.3f, new Color(0f, 0f, 0f, 0.4f), false);
        }
        AudioSource countSound = AudioContainer.PlaySound(SoundType.CountSound);
        countSound.loop = true;

        bool done = false;
        double counted = 0;
        float newScore = scoreManager.presentScore;
        savedTime = Time.time;
        float startTime = Time.time;
        float animTime = 1.8f;
        while (!done)
        {
            yield return null;

            float t = (Time.time - startTime) / animTime;
            // The last frame counts the full score exactly, which ends the loop below.
            if (t >= 1)
            {
                t = 1;
            }
            else
            {
                t = MenuManager.Sinerp(0, 1, t);
            }

            if (scoreManager.presentScore > counted && !done)
            {
                counted = newScore * t;
                // counted climbs from 0 toward the score as eased t reaches 1. Once it reaches the
                // score, the exact value is shown and the looping count sound stops.
                if (scoreManager.presentScore <= counted)
                {
                    done = true;
                    finalScore.text = scoreManager.presentScore.ToString();
                    countSound.Stop();
                }
                else
                {
                    finalScore.text = "+" + ((int)counted).ToString();
                }
            }
            if (fixUI)
            {
                // Stars 1 and 2 light up as the count reaches each cost. Star 3 is checked only
                // after the loop, against the full score.
                if (counted >= FirstStarCost && !propellersInTheEnd[0].activeInHierarchy)
                {
                    propellersInTheEnd[0].SetActive(true);
                    AudioContainer.PlaySound(SoundType.PropellerSound);
                }
                if (counted >= SecondStarCost && !propellersInTheEnd[1].activeInHierarchy)
                {
                    propellersInTheEnd[1].SetActive(true);
                    AudioContainer.PlaySound(SoundType.PropellerSound);
                }
            }
        }
        // The same test as FinalStars, so a score equal to ThirdStarCost lights the third star.
        if (fixUI && newScore >= ThirdStarCost)
        {
            propellersInTheEnd[2].SetActive(true);
            AudioContainer.PlaySound(SoundType.PropellerSound);
        }

        finalScore.text = "+" + scoreManager.presentScore.ToString();
        countSound.Pause();
        // Sets EndAnim on every propeller animator before the coin transfer.
        foreach (var item in animProp)
        {
            item.SetBool(idEndAnim, true);
        }
        yield return new WaitForSeconds(1);
        countSound = AudioContainer.PlaySound(SoundType.CountSound);
        countSound.loop = true;

        // The looping count sound plays again while UnCountCoints moves the mission coins into the
        // total, then stops.
        yield return UnCountCoints(fullScoreText, finalScore, scoreManager.presentScore);
        countSound.Stop();
    }
}
