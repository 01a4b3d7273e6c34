/*
 * Alternates a particle geyser between phases: a coroutine sets low particle gravity for five
 * seconds, then disables the parent BoxCollider2D and sets high gravity for 2.5 s before flipping
 * back.
 */
using UnityEngine;
using System.Collections;

public class GeyzerControl : MonoBehaviour {

	private float timeLeft = 1.5f; 
	private bool riseUp = true;

	// Use this for initialization
	void Start () {
		StartCoroutine(Geyzer());
	}
	
	// Update is called once per frame
	void Update () {
		if (riseUp) {
			// The countdown only pauses between phases and is never reset then, so the collider
			// returns within 1.5 s of rising resuming.
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0)
			{
				gameObject.GetComponentInParent<BoxCollider2D>().enabled = true;
				timeLeft = 1.5f;
			}
		}
	}

	IEnumerator Geyzer() {
		while (true) {
			if (riseUp) {
				GetComponent<ParticleSystem>().gravityModifier = 2.6f;

				yield return new WaitForSeconds(5);
				riseUp = false;
			} else {
				gameObject.GetComponentInParent<BoxCollider2D>().enabled = false;
				for (var i=0; i<5; i++) {
					GetComponent<ParticleSystem>().gravityModifier = 20.0f;
					yield return new WaitForSeconds(.5f);
				}
				riseUp = true;
			}
		}
	}
}
