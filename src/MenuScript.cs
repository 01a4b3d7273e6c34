using UnityEngine;

public class MenuScript : MonoBehaviour {
	// 1 - Creates a GUISkin object for use with the GUI
	private GUISkin skin;

	// 2 - Pulls in the GUISkin Resource
	void Start() {
		// This expects an asset named GUISkin inside a Resources folder.
		skin = Resources.Load("GUISkin") as GUISkin;
	}
	
	void OnGUI () {
		GUI.skin = skin;
		// The button is 128 wide, centred horizontally and placed at two thirds of the screen
		// height.
		if (GUI.Button (new Rect(Screen.width/2 - 64, 
		                         2 * Screen.height/3 - 30,
						128, 60), "START")) {
			Application.LoadLevel("Stage1");
		}
	}
}
