using UnityEngine;

public class RollingBoulder: MonoBehaviour {
	// 1 -  ball cat obj video
	public GameObject boulder;

	private Rigidbody2D rockRigid;
	void Start () {
		rockRigid = boulder.GetComponent<Rigidbody2D>();
		// The boulder stays still until seen and must be assigned before Start.
		rockRigid.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (boulder != null)
		{
			// Nếu ball trong tầm nhìn của màn hình
			if (boulder.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
			{
				for (var i = 0; i < 1; i++)
				{
					
					// While the boulder is visible, its velocity is reset to 3 units per second
					// leftward every frame.
					rockRigid.isKinematic = false;
					rockRigid.velocity = new Vector2(-3, 0);
				}
				
			}
		}
	}
}
