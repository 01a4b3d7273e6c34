/*
 * Draws two centred GUI buttons each pass: one loads Stage1, the other loads Menu.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour {


	void OnGUI () {
		if (GUI.Button (new Rect(Screen.width/2 - 60,Screen.height/3 - 30, 120, 60), "Retry!")) {
			Application.LoadLevel("Stage1");
		}

		if (GUI.Button (new Rect(Screen.width/2 - 60, 2 * Screen.height/3 - 30, 120, 60), "Back to menu")) {
			Application.LoadLevel("Menu");
		}
	}
}
