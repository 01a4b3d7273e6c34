/*
 * Keeps one object alive across scene loads that carries the chosen biome, mission number,
 * infinite-mode flag and a one-shot music resume time. The first Awake sets single touch, 60 fps
 * and no screen sleep. When the game scene sits over the loader scene, it mutes the camera's
 * listener, then re-enables it and unloads scene 0 after 0.1 s. It can also serialise known
 * PlayerPrefs keys into a JSON-like text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOptions : MonoBehaviour 
{
	private bool continueMusic;
	private float musicPauseTime;
	private const float FAKE_LOADING_TIME = 0.1f;

	public static GameOptions Instance;

	private Biome biome;
    private int missionNumber;
	private bool infinitiveMission;

	// Use this for initialization
	void Awake () 
	{		
		// A copy created by a later scene load destroys itself, so the first instance stays the
		// only one.
		if (Instance != null)
		{
			Destroy(this.gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(this.gameObject);
		//Turn off multi-touching
		Input.multiTouchEnabled = false;
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// More than one loaded scene means this scene was added over scene 0; the Main Camera
		// listener stays off until TurnOnMusic runs.
		if (SceneManager.sceneCount > 1)
		{
			GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = false;
			Invoke("TurnOnMusic", FAKE_LOADING_TIME);
		}
	}

    // Start is called before the first frame update
    void Start()
    {

    }

    void ExportPlayerPrefs()
    {
        string path = GetExportString();
    }

    /// <summary>
    /// Uses JNI to ask the current Android activity for its files directory and returns its
    /// absolute path. A null path gives the fallback text. An exception is logged and returns the
    /// path unchanged, empty if it was thrown before the path call.
    /// </summary>
    string GetPath()
    {
        string path = string.Empty;
        try
        {
            // Create a class pointer for the context wrapper class to get the path
            System.IntPtr contextClass = AndroidJNI.FindClass("android/content/ContextWrapper");
            // Get the method ID getFilesDir
            System.IntPtr filesDirMethod = AndroidJNIHelper.GetMethodID(contextClass, "getFilesDir", "()Ljava/io/File;");
            using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Call the getFilesDir method - Returns a File object
                    var fileObject = AndroidJNI.CallObjectMethod(currentActivity.GetRawObject(), filesDirMethod, new jvalue[0]);
                    // Get the File class
                    var fileClass = AndroidJNI.FindClass("java/io/File");

                    // Get method id of getAbsolutePath
                    var pathMethodId = AndroidJNIHelper.GetMethodID(fileClass, "getAbsolutePath", "()Ljava/lang/String;");

                    // Get the file path in string format
                    path = AndroidJNI.CallStringMethod(fileObject, pathMethodId, new jvalue[0]);

                    if (path != null)
                    {
                        Debug.Log("Got internal path: " + path);
                    }
                    else
                    {
                        Debug.Log("Using fallback path");
                        path = "/data/data/*** YOUR PACKAGE NAME ***/files";
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }

        return path;
    }

    /// <summary>
    /// Writes each stored key as "key": "value" inside braces, with integers as quoted text. With
    /// nothing stored, the result is "{" then a newline and "}".
    /// </summary>
    string GetExportString()
    {
        var sb = new System.Text.StringBuilder(6000);
        var keys = PlayerPrefIntKeys();

        sb.Append("{");

        for (int i = 0; i < keys.Length; i++)
        {
            // -11 marks a missing int key, so any key whose stored value is -11 is also left out.
            int val = PlayerPrefs.GetInt(keys[i], -11);
            if (val != -11)
            {
                sb.Append("\n\"" + keys[i] + "\": \"" + val.ToString() + "\",");
            }
        }

        var stringKeys = new string[] { "bought plane", "save_key" };

        for (int i = 0; i < stringKeys.Length; i++)
        {
            string val = PlayerPrefs.GetString(stringKeys[i], string.Empty);
            if (val != string.Empty)
            {
                sb.Append("\n\"" + stringKeys[i] + "\": \"" + val + "\",");

            }
        }

        // The last entry takes no comma.
        if (sb[sb.Length - 1] == ',') sb.Length--;
        sb.Append("\n}");

        Debug.Log("lengh: " + sb.Length);
        Debug.Log("string: " + sb.ToString());

        return sb.ToString();
    }

    /// <summary>
    /// Lists the base keys, then one key per passed mission for biome indices 0 to 2, then the
    /// achievement keys and one "blk#" key per block.
    /// </summary>
    string[] PlayerPrefIntKeys()
    {
        var baseKeys = new string[] {
			"infinitive_score", "Opened worlds", "Tutorial Check", "music",
			"sound", "Current Plane", "Largest score", "Current Biome",
            "vote#0", "Loop", "Miner", "Perfectionist", "Pathfinder",
			"Magneto", "Aviator", "Explorer0", "Explorer1", "Explorer2"
		};

        List<string> list = baseKeys.ToList();

        for (int biomeCase = 0; biomeCase < 3; biomeCase++)
        {
            int number = MenuManager.PassedMissionsCounter((Biome)biomeCase);

            for (int i = 0; i < number; i++)
            {
                list.Add(GetLoadUsedBlocksIndexKey(biomeCase, i));
            }
        }

        var achievementsKeys = new string[] {
            "Loop", "Miner", "Perfectionist", "Pathfinder",
			"Magneto", "Aviator", "Adventurer", "Explorer"
        };

        for (int i = 0; i < achievementsKeys.Length;  i++)
        {
            list.Add("Achievement_"+achievementsKeys[i]);
        }

        for (int i = 0; i < BlocksController.Instance.Blocks.Length; i++)
        {
            list.Add("blk#" + i);
        }

        return list.ToArray();
    }

	/// <summary>
	/// Joins the biome's biomesMissions entry and the mission number with an underscore, e.g. entry
	/// B with mission 3 gives B_3.
	/// </summary>
	public string GetLoadUsedBlocksIndexKey(int biomeCase, int missionNum)
	{
		return BlocksController.Instance.biomesMissions[biomeCase] + "_" + missionNum;
	}

	public void SetMusicPauseTime(float musicPauseTime)
	{
		continueMusic = true;
		this.musicPauseTime = musicPauseTime;
	}

	/// <summary>
	/// Returns the stored time only once after SetMusicPauseTime; later calls return 0 until it is
	/// set again.
	/// </summary>
	public float GetMusicPauseTime()
	{
		if (continueMusic)
		{
			continueMusic = false;
			return musicPauseTime;
		}
		return 0;
	}

	/// <summary>
	/// Runs 0.1 s after Awake to restore the camera's audio listener and unload the loader scene.
	/// </summary>
	void TurnOnMusic()
	{
		GameObject.Find("Main Camera").GetComponent<AudioListener>().enabled = true;
		SceneManager.UnloadSceneAsync(0);
	}

	public void SetInfinitiveMission(bool infinitiveMission = false)
	{
		this.infinitiveMission = infinitiveMission;
	}

	public void SetMissionNumber(int missionNumber)
	{
		this.missionNumber = missionNumber;
	}

	//getters & states
	public bool IsInfinitiveMission()
    {
		return this.infinitiveMission;
    }

	public int GetMissionNumber()
	{
		return this.missionNumber;
	}

	public void SetBiome(Biome b)
	{
		this.biome = b;
	}

	public Biome GetBiome()
	{
		return this.biome;
	}
}
