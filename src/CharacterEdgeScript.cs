using UnityEngine;

public class CharacterEdgeScript : MonoBehaviour {
	public bool upL;
	public bool downL;
	public bool upR;
	public bool downR;
	private Rigidbody2D rb2d;

	public float xInput;
	public float yInput;

	public float yUp;
	public float yDown;
	public float xRight;
	public float xLeft;

	public float l;
	public float r;
    public Rigidbody2D edgeL;
    public Rigidbody2D edgeR;

	private float d;
	private float xDif;
	private float yDif;


	[SerializeField] private float m_MaxSpeed = 10f;
	private int speed = 5;

	void Start () {
		rb2d = GetComponent<Rigidbody2D>();
        // d is the edge length, measured once at start. Moving the edges later does not update it.
        xDif = edgeR.position.x - edgeL.position.x;
        yDif = edgeR.position.y - edgeL.position.y;
        d = Mathf.Sqrt(xDif * xDif + yDif * yDif);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void FixedUpdate() {
        upL = Input.GetKey(KeyCode.W);
        downL = Input.GetKey(KeyCode.S);
        upR = Input.GetKey(KeyCode.UpArrow);
        downR = Input.GetKey(KeyCode.DownArrow);
        
        // Keys change l and r by 0.1 per physics step.
        if(upL) {l = l + 0.1f;}
        if(downL) {l = l - 0.1f;}
        if(upR) {r = r + 0.1f;}
        if(downR) {r = r - 0.1f;}
        
        // l / (l + r) is the fraction along the edge. For example, l 1 and r 3 put the point a
        // quarter of the way from edgeL. With l + r at 0 there is no such point and the body stays.
        if (l + r == 0) {return;}
        float ySum = (l / (l + r) * d);
        Vector2 point = new Vector2((l / (l + r)) * xDif + edgeL.position.x, (l / (l + r)) * yDif + edgeL.position.y);
        
        float length = Mathf.Sqrt(l * l + ySum * ySum);
        float k = (xDif / yDif);
        float y = Mathf.Sqrt(length * length / (1 + k * k));
        rb2d.position = point + new Vector2(y, k * y);
	}

	public void move(float xInput, float yInput) {
		float x = xInput * speed;
		float y = yInput * speed;	
	}
}
