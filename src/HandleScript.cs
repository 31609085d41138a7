/*
 * A vertical slider moved by touch. A touch that begins inside the handle's scaled box collider
 * takes control, and while it lasts the handle's Rigidbody2D follows that finger's world y,
 * clamped between minY and maxY. The finger is tracked by fingerId so other touches can come and
 * go, and a cancelled touch can be taken over by another finger already over the handle. distance
 * holds the offset above minY for other code to read. When the game is paused, a tutorial child
 * shows an up or down hint depending on which half of the range the handle is in.
 */
using UnityEngine;

public class HandleScript : MonoBehaviour
{
    private BoxCollider2D bc;

    public bool touchActive;
    /// <summary>
    /// Index into Input.touches of the tracked finger, found again each frame from actualFingerID.
    /// </summary>
    int touchID;
    int actualFingerID;

    public float minY;
    public float maxY;
    public float y;
    public float distance; //= y - min

    public Rigidbody2D rb;
    float lastY;
    GameObject tutorialShow;
    GameObject tutorialShowUp;
    GameObject tutorialShowDown;

    // Use this for initialization
    void Start()
    {
        bc = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        refreshDistance();
        Input.multiTouchEnabled = true;
        tutorialShow = transform.GetChild(0).gameObject;
        tutorialShowDown = tutorialShow.transform.GetChild(0).gameObject;
        tutorialShowUp = tutorialShow.transform.GetChild(1).gameObject;
        tutorialShow.SetActive(false);
    }

    /// <summary>
    /// Re-syncs y and distance from the rigidbody, which is needed after the handle is moved by
    /// anything other than Update.
    /// </summary>
    public void refreshDistance()
    {
        y = rb.position.y;
        distance = y - minY;
    }


    void Update()
    {
        if (0 < Input.touchCount)
        {
            // Touch indices can shift between frames, so the tracked finger is looked up by id; if
            // it is absent, touchID keeps its old value.
            for (int s = 0; s < Input.touches.Length; s++)
            {
                if (Input.touches[s].fingerId == actualFingerID)
                {
                    touchID = s;
                }
            }
            if (touchActive) //Berührung aktiv
            {

                if (Input.GetTouch(touchID).phase == TouchPhase.Ended)
                {
                    touchActive = false;
                    return;
                }
                // On a cancelled touch, the handle hands control to the first other finger already
                // over it, else it is released.
                if (Input.GetTouch(touchID).phase == TouchPhase.Canceled)
                {
                    foreach (Touch t in Input.touches)
                    {
                        Vector2 touchPoint = Camera.main.ScreenToWorldPoint(t.position);
                        // The same scaled bounds as the check used to start a touch below.
                        if (t.fingerId != actualFingerID && -bc.size.x * transform.lossyScale.x / 2 < touchPoint.x - transform.position.x)
                        {
                            if (touchPoint.x - transform.position.x < bc.size.x * transform.lossyScale.x / 2)
                            {
                                if (-bc.size.y * transform.lossyScale.y / 2 < touchPoint.y - transform.position.y)
                                {
                                    if (touchPoint.y - transform.position.y < bc.size.y * transform.lossyScale.y / 2)
                                    {
                                        actualFingerID = t.fingerId;
                                        touchActive = true;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    touchActive = false;
                    return;
                }
                Vector2 touchTarget = Camera.main.ScreenToWorldPoint(Input.GetTouch(touchID).position);
                lastY = y;
                // Clamp example: with minY -3 and maxY 3, a touch at y 5 puts the handle at 3, so
                // distance becomes 6.
                if (touchTarget.y < minY)
                {
                    y = minY;
                }
                else if (touchTarget.y > maxY)
                {
                    y = maxY;
                }
                else
                {
                    y = touchTarget.y;
                }
                distance = y - minY;
                // Only y changes, and the move goes through the physics body rather than the
                // transform.
                rb.MovePosition(new Vector2(rb.position.x, y));
            }
            else
            {
                for (int i = 0; i < Input.touchCount; i++)
                {

                    Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
                    if (-bc.size.x * transform.lossyScale.x / 2 < touchPoint.x - transform.position.x)
                    {
                        if (touchPoint.x - transform.position.x < bc.size.x * transform.lossyScale.x / 2)
                        {
                            if (-bc.size.y * transform.lossyScale.y / 2 < touchPoint.y - transform.position.y)
                            {
                                if (touchPoint.y - transform.position.y < bc.size.y * transform.lossyScale.y / 2)
                                {
                                    // Only a touch that begins over the handle takes control; a
                                    // finger dragged onto it does not.
                                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                                    {
                                        actualFingerID = Input.GetTouch(i).fingerId;
                                        touchActive = true;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else//Berüerung nicht aktiv
        {
            // With no touches at all, control is released.
            touchActive = false;
        }
    }

    /// <summary>
    /// Receives the OnGamePaused message that Laser broadcasts to every GameObject; the hints are
    /// hidden on unpause and once the game is over.
    /// </summary>
    public void OnGamePaused(bool b)
    {
        if (b && !Laser.gameOver)
        {
            showTutorial(b);
        }
        else
        {
            tutorialShow.SetActive(false);
        }
    }

    public void showTutorial(bool b)
    {
        // With minY -3 and maxY 3 the half range is 3, so a distance of 2 is in the lower half and
        // the up hint shows.
        if (distance < (maxY - minY) / 2)
        {
            tutorialShowUp.SetActive(true);
            tutorialShowDown.SetActive(false);
        }
        else
        {
            tutorialShowUp.SetActive(false);
            tutorialShowDown.SetActive(true);
        }
        tutorialShow.SetActive(b);
    }
}
