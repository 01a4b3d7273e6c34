/*
 * Keeps a label 1.5 units above the object named "Player" and shows its remaining magnet time to
 * one decimal place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeMagnetUI : MonoBehaviour
{
    Text txt;
    Player playerScript;
    Transform playerPosition;
    Vector3 camPosition;

    void Start()
    {
        txt = GetComponent<Text>();
        playerScript = GameObject.Find("Player").GetComponent<Player>(); ;
        playerPosition = GameObject.Find("Player").transform;
    }

    void Update()
    {
        // Unity's null check turns false once the player has been destroyed, and the label then
        // stops updating.
        if (playerPosition)
        {
            camPosition = Camera.main.WorldToScreenPoint(playerPosition.position + new Vector3(0, 1.5f, 0));
            transform.position = camPosition;
            txt.text = Math.Round(playerScript.timeLeftMagnet, 1).ToString();

            // The colour uses the unrounded value, so 14.96 is shown as "15" but coloured orange.
            // Values of 5 or less are red.
            txt.color =
                (playerScript.timeLeftMagnet >= 15) ? new Color(0f, 0.8f, 0.27f) // зеленый
                : (playerScript.timeLeftMagnet > 5) ? new Color(1f, 0.4f, 0f) // оранжевый
                : Color.red;
        }
    }
}
