using UnityEngine;

public class Exclamation : MonoBehaviour {
	
	// Reference to this object's renderer
	private Renderer rend;

	// Reference to the animator component
	public Animator anim;


	// this is a static variable, which means i can access this from anywhere within the project
	private static Exclamation _Instance;

	// using this technique, Instance will always point to itself
	public static Exclamation Instance {
		// Instance is whichever Exclamation ran Awake last. It is null before any Awake and is not
		// cleared when that object is destroyed.
		get {
			return _Instance;
		}
	}
	
	// Awake is called before Start.
	void Awake () {
		// Set the Instance to point to this object
		_Instance = this;
	}

	// Use this for initialization
	void Start () {
		// Set the reference to the Animator
		anim = GetComponent<Animator>();
		// Set the reference to the Renderer
		rend = GetComponent<Renderer>();
	}
}
