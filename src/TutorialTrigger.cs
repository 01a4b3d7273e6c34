/*
 * Forwards a Player-tagged 2D trigger entry to the tutorial, as its start or its end depending on
 * isStart.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

    [Header("Start or End Tutorial")]
    public bool isStart;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if (isStart) TutorialMission.Instance.TutorialStarted();
            else TutorialMission.Instance.TutorialFinished();
        }
    }
}
