/*
 * Reads W, A, S and D on each physics step and turns them into xInput and yInput values of -1, 0
 * or 1, which are passed to move.
 */
using UnityEngine;

public class CharacterScript : MonoBehaviour {
	public bool up;
	public bool down;
	public bool right;
	public bool left;
	private Rigidbody2D rb2d;

	public float xInput;
	public float yInput;

	public float yUp;
	public float yDown;
	public float xRight;
	public float xLeft;


	[SerializeField] private float m_MaxSpeed = 10f;
	private int speed = 5;

	void Start () {
		rb2d = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate() {
		
		up = Input.GetKey(KeyCode.W);
		down = Input.GetKey(KeyCode.S);
		right = Input.GetKey(KeyCode.D);
		left = Input.GetKey(KeyCode.A);

		// All four values are cleared every step, so a released key drops back to 0.
		yUp = yDown = xRight = xLeft = 0;		
		
		if(up) {
			yUp = 1;
		}
		if(down) {
			yDown = 1;
		}
		if(right) {
			xRight = 1;
		}
		if(left) {
			xLeft = 1;
		}

		// Opposite keys cancel: holding W and S gives 1 - 1 = 0.
		yInput = yUp - yDown;
		xInput = xRight - xLeft;

		move(xInput, yInput);
	}

	public void move(float xInput, float yInput) {
		float x = xInput * speed;
		float y = yInput * speed;	
	}
}
