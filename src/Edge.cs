/*
 * Kills the player once: on contact with an object tagged Player it raises the death event and
 * destroys that player. The in-game UI manager subscribes to the event at start.
 */
using UnityEngine;

public class Edge : MonoBehaviour
{
    bool once = true;

    public delegate void MethodContainer();
    public event MethodContainer PlayerDeadEvent;
    private void Start()
    {
        if (InGameUIManagerScript.Instance != null)
        {
            PlayerDeadEvent += InGameUIManagerScript.Instance.PlayerDead;
        }
    }
    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player" && once)
        {
            PlayerDeadEvent?.Invoke();
            coll.gameObject.GetComponent<Player>().Destroy();
            // Clearing the flag means later collisions are ignored and the event fires at most
            // once.
            once = false;
        }
    }
}
