/*
 * Shows the main camera's DrawLineMouseSE ink every frame as "Ink: " followed by the value
 * truncated to an integer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ink : MonoBehaviour {

	Text text;

	DrawLineMouseSE comDrawLineMouseSE;
	void Awake () {
		
		text = GetComponent<Text>();

	}
	
	void Start () {
		
		comDrawLineMouseSE = Camera.main.GetComponent<DrawLineMouseSE>();

	}
	
	
	void Update () {
		
		int ink = ((int) comDrawLineMouseSE.ink);
		text.text = "Ink: " + ink;
	}
}
