using UnityEngine;

/// <summary>
/// Holds input flags and coordinates. Its update methods contain no logic.
/// </summary>
public class CharacterController : MonoBehaviour {
	public bool up;
	public bool down;
	public bool right;
	public bool left;
	public float x;
	public float y;
	
	CharacterScript c = new CharacterScript();
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate() {

	}
}
