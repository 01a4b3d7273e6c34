using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private CheckpointManager checkpointManager;


	// Use this for initialization
	void Start ()
    {
        checkpointManager = GameObject.Find("Checkpoint Manager").GetComponent<CheckpointManager>();
        
	}

	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// This matches the object name, not its tag. The latest checkpoint touched becomes the respawn
    /// point.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "Player")
        {
            checkpointManager.currentCheckpoint = this.gameObject;
        }
    }

}
