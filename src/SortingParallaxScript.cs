/*
 * Relays camera movement to every ScrollingScriptSE beneath it, collected once in Awake, and
 * recolors rock decor with SortingScript's palette for a biome index, which must be 0 to 2.
 */
using UnityEngine;

public class SortingParallaxScript : MonoBehaviour {

	private ScrollingScriptSE[] scrollings;

    [Header("Ground must be on first position")]
    private static readonly string[] biomeNames = new string[] {
        "land_grass",
        "land_snow",
        "land_lava"
    };

	public void ChangeParallaxBiome(int numBiome)
	{
		var decors = transform.GetComponentsInChildren<VELNONIX_RockColorizer> ();
		var color = SortingScript.colors [numBiome];
		for(int i=0;i<decors.Length;i++)
		{
			var decor = decors [i];
			decor.SetColorDecor (color[0]);
			decor.SetColorFill (color[1]);
			decor.SetColorOutline (color[2]);
		}
	}

	// Use this for initialization
	void Awake () {

		scrollings = GetComponentsInChildren<ScrollingScriptSE> ();
    }

	public void Move(float delta)
	{
		for (int i = 0; i < scrollings.Length; i++) 
		{
			scrollings [i].Move (delta);
		}
	}
}
