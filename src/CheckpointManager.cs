using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
    public GameObject currentCheckpoint;
    private GameObject player;

	// Use this for initialization
	void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Moves the player to the last checkpoint touched. currentCheckpoint must be set before this
    /// is called.
    /// </summary>
    public void RespawnPlayer()
    {
        player.transform.position = currentCheckpoint.transform.position;
    }
}
