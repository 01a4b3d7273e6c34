/*
 * Spawns the plane chosen through BuyPlanes at the scene's start position, and starts missions by
 * writing biome, mission number and the infinite flag into GameOptions before asking
 * loadingSpecialView for a scene. Score and per-mission stars are kept in PlayerPrefs, and each
 * star key joins a biomes label, an underscore and the mission number. Static progress calls route
 * through the instance last stored by Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePrefsManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this with the newest instance, and the static progress methods read it
    /// through Induce, so an instance must have woken before they are called.
    /// </summary>
    public static GamePrefsManager _Induce;
    public static GamePrefsManager Induce => _Induce;

    public LoadingSpecialView loadingSpecialView;
    public GameObject[] plane;
    private int currentPlane;
    private GameObject startPosition; // PlaneStartingPosition

    private readonly string bestScore = "Largest score";
    private readonly string[] biomes = { "Episode 1", "Episode 2", "Episode 3","Easy", "Normal", "Hard", "Extreme" }; 
    private void Awake()
    {
        _Induce = this;
        // GameObject.Find returns null when no active object has this exact name, so a scene
        // without one spawns no plane.
        startPosition = GameObject.Find("Start position");

        if (startPosition)
        {
            currentPlane = BuyPlanes.CurrentPlane();
            GameObject plane_M = Instantiate(plane[currentPlane], startPosition.transform.position, Quaternion.identity);
        }
    }

    public void StartGame() => LoadMission((int)MenuManager.currentBiome, SubMenuManager.missionNum);

    public void LoadMission(int biome, int missionNum)
    {
        GameOptions.Instance.SetBiome((Biome)biome);
        GameOptions.Instance.SetMissionNumber(missionNum);
        GameOptions.Instance.SetInfinitiveMission(false);
        
        // Only biome 0 together with mission 0 opens the Tutorial scene, while mission 0 of any
        // other biome goes to TwistedWay like every other mission.
        if(biome == 0 && missionNum == 0)
            loadingSpecialView.LoadScene("Tutorial"); // tutorial
        else
            loadingSpecialView.LoadScene("TwistedWay");
    }

    public void LoadInfinitiveMission(int biome)
    {
        GameOptions.Instance.SetBiome((Biome)biome);
        GameOptions.Instance.SetMissionNumber(-1);
        GameOptions.Instance.SetInfinitiveMission(true);
        loadingSpecialView.LoadScene("TwistedWay");
    }

    public void AddScore(int score)
    {
        // Adds to the stored total rather than keeping a maximum, and GetInt gives 0 for a missing
        // key, so a stored 120 plus a score of 30 stores 150.
        score += PlayerPrefs.GetInt(bestScore);
        PlayerPrefs.SetInt(bestScore, score);
    }
    public int BestScore() => PlayerPrefs.GetInt(bestScore);

    //  Mission's progress

    public static void SetPlayerProgress(int biomeCase, int missionNumber, int starsQuantity) => Induce.PrivateSetPlayerProgress(biomeCase, missionNumber, starsQuantity);

    public static int GetPlayerProgress(int biomeCase, int missionNumber) => Induce.PrivateGetPlayerProgress(biomeCase, missionNumber);

    private void PrivateSetPlayerProgress(int biomeCase, int missionNumber, int starsQuantity)
    {
        // With 3 stored and 2 passed in it returns early and keeps 3, while an equal count
        // rewrites the same value.
        if (GetPlayerProgress(biomeCase, missionNumber) > starsQuantity) // exclude decreasing result
            return;
        PlayerPrefs.SetInt(biomes[biomeCase] + "_" + missionNumber, starsQuantity);  // "Episode 2" -> "Episode 2_N"
    }

    /// <summary>
    /// A mission that was never saved reads as 0 stars.
    /// </summary>
    private int PrivateGetPlayerProgress(int biomeCase, int missionNumber) => PlayerPrefs.GetInt(biomes[biomeCase] + "_" + missionNumber, 0);

    public void Cheats()
    {
        // Writes 3 stars for each mission in each biome, looping once per Biome enum name and
        // using MissionCount as the inner bound.
        for (int i = 0; i < System.Enum.GetNames(typeof(Biome)).Length; i++) //enum episode
        {
            for (int j = 0; j < (i == 9 ? 4 : ManagerScript.MissionCount((Biome)i)); j++) // episodes missions
            {
                SetPlayerProgress(i,j,3);
            }
        }
        PlayerPrefs.SetInt("Opened worlds", 3); // Worlds
        PlayerPrefs.SetInt("Largest score", 999999); // Score        
        
        // Loads MainMenu after the writes, so that scene starts with the updated PlayerPrefs
        // values.
        SceneManager.LoadScene("MainMenu");
    }
}
