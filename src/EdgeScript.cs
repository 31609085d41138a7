/*
 * Anchors one cannon and places it every frame. With touch support it follows the HandleScript's
 * distance or height and activity. Otherwise the up and down keys change the distance in steps of
 * 0.1 up to maxDis. The inverted setting is kept in PlayerPrefs as 1 or 0. changeInverted applies
 * a new setting to every EdgeScript, moves each handle to match its cannon, and refreshes the
 * handle's distance and tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class EdgeScript : MonoBehaviour {

    private bool up;
    private bool down;
    
    public KeyCode upKey = KeyCode.W;
    public KeyCode downKey = KeyCode.S;
    
    public float maxDis = 8;
    private float distance;
    private float distanceDifference = 0.1f;
    private DistanceJoint2D dj;
    private Rigidbody2D rb;
    
    public Cannon cannon;
	public Slider slider;
    
    private BoxCollider2D handleCollider;
    public HandleScript handle;
    
    
    public static bool inverted;

	// Use this for initialization
	void Start () {
        
		dj = GetComponent<DistanceJoint2D>();
		dj.distance = 7;
        rb = GetComponent<Rigidbody2D>();
        
        
        handle = transform.Find("Handle").GetComponent<HandleScript>();
        
        // On first run the key is written as 0, so later starts find a stored value.
        if(PlayerPrefs.HasKey("inverted")) {
            inverted = PlayerPrefs.GetInt("inverted") == 1;
        } else {
            inverted = false;
            PlayerPrefs.SetInt("inverted", 0);
        }
	}
	
	// Update is called once per frame
	void Update () {

        if(Input.touchSupported) {
            cannon.setActive(handle.touchActive);
            
            distance = handle.distance;
            
            // When inverted, the cannon sits the handle's distance below this edge. Otherwise it
            // takes the handle's own height directly.
            if(inverted) {
                Vector2 newPos = new Vector2(rb.position.x, rb.position.y - distance);
                cannon.move2pos(newPos);
            } else {
                Vector2 newPos = new Vector2(rb.position.x, handle.rb.position.y);
                cannon.move2pos(newPos);
            }

        } else {
            UpdatePC();
        }
	}

    private void UpdatePC() {
        up = Input.GetKey(upKey);
        down = Input.GetKey(downKey);
        
        // Each bound is checked before stepping, so the distance can go up to 0.1 past maxDis or
        // below zero.
        if(up && distance < maxDis) {distance = distance + distanceDifference;}
        cannon.setActive(true);
        if(down && distance > 0) {distance = distance - distanceDifference;}
        cannon.setActive(true);
        // The cannon ends up active only while up or down is held.
        if(!down && !up) {cannon.setActive(false);}
        
        dj.distance = distance;
        Vector2 newPos = new Vector2(rb.position.x, rb.position.y - distance);
        cannon.move2pos(newPos);
    }
    
    public static void changeInverted(bool b) {
        inverted = b;
        EdgeScript[] allEdge = (EdgeScript[])Object.FindObjectsOfType(typeof(EdgeScript));
        
        foreach (EdgeScript g in allEdge) {
            if(b && !Laser.gameOver) {
                // When inverted, the handle is mirrored to the negated height of the cannon. This
                // mirroring is skipped once the game is over.
                g.handle.transform.position = new Vector2(g.handle.transform.position.x, -g.cannon.transform.position.y);
            }
            else {
                g.handle.transform.position = new Vector2(g.handle.transform.position.x, g.cannon.transform.position.y);
            }
            g.handle.refreshDistance();
            g.handle.showTutorial(Laser.paused);
        }
    }
}
