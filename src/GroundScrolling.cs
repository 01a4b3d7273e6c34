using UnityEngine;
using System.Linq;
using System.Collections.Generic;

// 1 - Designate this class as a component that can be attached to any game object.
public class GroundScrolling : MonoBehaviour {
	
	// 2 - Keep track of a scrolling speed that can be seen in the inspector
	public Vector2 speed = new Vector2(10, 10);
	
	// 3 - What direction the object should scroll
	public Vector2 direction = new Vector2(-1, 0);
	
	// 4 - Carry over these settings from the ScrollingScript class
	public bool isLinkedToCamera = false;
	public bool isLooping = false;
	
	// 5 - Keep track of list of child objects within the background
	List<Transform> backgroundPart;
	
	// 6 - Rig up background looping
	
	void Start()
	{
		// For infinite background only
		if (isLooping)
		{
			// Get all of the children
			backgroundPart = new List<Transform>();
			// Looping needs at least two rendered children, because Update reads index 1.
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				
				// Add only the visible children
				if (child.GetComponent<Renderer>() != null)
				{
					backgroundPart.Add(child);
				}
			}
			
			// Sort by position
			backgroundPart = backgroundPart.OrderBy(
				t => t.position.x).ToList();			
		}
	}

	/// <summary>
	/// When one end tile is visible and the other is not, the hidden end tile moves to the far
	/// side. This keeps the list sorted by x as a queue.
	/// </summary>
	void Update()
	{
		// 7 - Looping
		if (isLooping) {

			// Nothing moves while the second tile in order is visible.
			if (backgroundPart [1].transform.GetComponent<Renderer> ().IsVisibleFrom (Camera.main)) {
				return;
			}
			
			// Get first and last object
			Transform firstChild = backgroundPart.FirstOrDefault();
			Transform lastChild = backgroundPart.LastOrDefault();

			var firstChildIsVisible = firstChild.transform.GetComponent<Renderer> ().IsVisibleFrom (Camera.main);

			var lastChildIsVisible = lastChild.transform.GetComponent<Renderer> ().IsVisibleFrom (Camera.main);
			
			if (firstChild != null) {
				if (lastChildIsVisible && firstChildIsVisible == false) {

					var lastChildPositon = lastChild.transform.position;
					// The width comes from renderer bounds, so a last tile at x 20 with width 10
					// sends the first tile to x 30.
					var lastChildSize = lastChild.GetComponent<Renderer> ().bounds.max - lastChild.GetComponent<Renderer> ().bounds.min;
					firstChild.position = new Vector3 (lastChildPositon.x + lastChildSize.x, firstChild.position.y, firstChild.position.z);

					// Treat them as a queue. We want tile 1 2 3 4 and move 2 to 5 not 1
					// If you are going to move in the opposite direction, you should move the last
					// ones instead of the firsts.
					backgroundPart.Remove (firstChild);
					backgroundPart.Add (firstChild);
				} else {
					// Moving the other way, the last tile is placed one of its own widths left of
					// the first tile and takes the first tile's y and z.
					if ((firstChildIsVisible)&&(lastChildIsVisible == false)) {

						var firstChildPositon = firstChild.transform.position;
						var lastChildSize = lastChild.GetComponent<Renderer> ().bounds.max - lastChild.GetComponent<Renderer> ().bounds.min;
						lastChild.position = new Vector3 (firstChildPositon.x - lastChildSize.x, firstChild.position.y, firstChild.position.z);

						backgroundPart.Remove (lastChild);
						// The moved tile goes to the front so that index 0 stays the leftmost.
						backgroundPart.Insert (0, lastChild);
					}
				}
			}
		}
	}
}
