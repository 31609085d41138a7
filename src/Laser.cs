/*
 * The beam between two cannons. It is on only while both cannons report active, and the game
 * pauses when neither does and P is not held. Objectors entering its trigger are collected in a
 * list, and each frame they are told whether the beam is on; while it is, they lose lifeSteal per
 * second. Cannons' targets arrive through updatePosition, which places the beam at their midpoint,
 * turns it and both cannons along the line between them, and stretches the sprite with their
 * distance. Pausing is broadcast as an OnGamePaused message to every GameObject, and the static
 * flags paused, gameOver and animatedLaser are read by other scripts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Laser : MonoBehaviour
{
    public Cannon c1;
    public Cannon c2;

    private Rigidbody2D rb1;
    private Rigidbody2D rb2;
    private Rigidbody2D rb;
    /// <summary>
    /// Cannon spacing at Start, the length at which the sprite keeps its start scale.
    /// </summary>
    private float standardDistance;

    private SpriteRenderer sr;
    private bool active;
    [HideInInspector]
    public int lifeSteal;

    /// <summary>
    /// Holds each ObjectorScript in the beam at most once; entries for destroyed objectors are
    /// dropped in Update.
    /// </summary>
    ArrayList triggeredObjectors = new ArrayList();
    private BoxCollider2D bc;

    private float rotation;
    public static bool paused = false;

    public static bool gameOver;

    public static bool animatedLaser;

    Vector2 position1;
    Vector2 position2;

    float startScaleSprite;

    GameObject spriteShowObject;
    GameObject laserAnimationObject;

    public bool upgrade = true;

    void Start()
    {
        paused = false;

        rb = GetComponent<Rigidbody2D>();
        rb1 = c1.GetComponent<Rigidbody2D>();
        rb2 = c2.GetComponent<Rigidbody2D>();
        spriteShowObject = transform.GetChild(0).gameObject;
        startScaleSprite = spriteShowObject.transform.localScale.x;
        sr = spriteShowObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
        bc = GetComponent<BoxCollider2D>();
        standardDistance = Mathf.Abs(rb2.position.x - rb1.position.x);
        laserAnimationObject = transform.GetChild(0).GetChild(1).gameObject;

        // A saved setting overrides the static value; with no saved key, whatever the menu set
        // stays.
        if (PlayerPrefs.HasKey("animatedLaser"))
        {
            animatedLaser = (PlayerPrefs.GetInt("animatedLaser") == 1);
        }
        if (!animatedLaser)
        {
            laserAnimationObject.GetComponent<Animator>().enabled = false;
            laserAnimationObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            laserAnimationObject.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
        }



        if (upgrade)
        {
            // Reads upgrade slots 0, 3 and 8 of MenuScript.upgradeValues, and the int casts
            // truncate, so 12.7 becomes 12.
            lifeSteal = (int) MenuScript.upgradeValues[0];
            c1.shieldRegeneration = MenuScript.upgradeValues[3];
            c2.shieldRegeneration = MenuScript.upgradeValues[3];
            c1.maxShieldHealth = (int)MenuScript.upgradeValues[8];
            c2.maxShieldHealth = (int)MenuScript.upgradeValues[8];
        }
        
        // Gives both cannons a reference back to this beam.
        c1.laser = this;
        c2.laser = this;
    }

    void Update()
    {
        if (!gameOver)
        {
            Activate(c1.active && c2.active);

            if (!gameOver)
            {
                // Holding P keeps the game running even when both cannons are inactive.
                checkPaused((!c1.active && !c2.active) && (!Input.GetKey(KeyCode.P)));
            }

            if (active)
            {
                sr.enabled = true;
                foreach (ObjectorScript os in triggeredObjectors)
                {
                    os.activateLaser(true);
                }
                if (animatedLaser) { 
                    laserAnimationObject.GetComponent<Animator>().enabled = true;
                    laserAnimationObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                    laserAnimationObject.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                } 
            }
            else
            {
                sr.enabled = false;
                foreach (ObjectorScript os in triggeredObjectors)
                {
                    os.activateLaser(false);
                }
                if (animatedLaser) { 
                    laserAnimationObject.GetComponent<Animator>().enabled = false;
                    laserAnimationObject.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    laserAnimationObject.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            if (active)
            {
                // Iterating a copy lets destroyed entries be removed from the original, which a
                // foreach over the original would not allow. Damage is per second: lifeSteal 10 at
                // 0.02 s per frame takes 0.2.
                foreach (ObjectorScript os in (ArrayList)triggeredObjectors.Clone())
                {
                    // Unity's == reports a destroyed object as null.
                    if (os == null)
                    {
                        triggeredObjectors.Remove(os);
                    }
                    else
                    {
                        os.loseLifes(Time.deltaTime * lifeSteal);
                    }
                }
            }
        }
    }

    void Activate(bool active)
    {
        this.active = active;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Objector")
        {
            // The collider sits two levels below the object whose parents are searched for the
            // ObjectorScript.
            ObjectorScript detectedScript = collision.transform.parent.parent.gameObject.GetComponentInParent<ObjectorScript>();
            if (!triggeredObjectors.Contains(detectedScript))
            {
                triggeredObjectors.Add(detectedScript);
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Objector")
        {
            ObjectorScript detectedScript = collision.transform.parent.parent.gameObject.GetComponentInParent<ObjectorScript>();
            triggeredObjectors.Remove(detectedScript);
            // Leaving the beam also clears the objector's laser flag, since Update no longer
            // reaches it.
            detectedScript.activateLaser(false);
        }
    }

    void checkPaused(bool pauseActivated)
    {
        // Acts only when the state changes, so timeScale is set and the broadcast is sent once per
        // transition.
        if (pauseActivated && !paused)
        {
            Time.timeScale = 0;
            pauseGame(true);
        }
        else if (paused && !pauseActivated)
        {
            Time.timeScale = 1;
            pauseGame(false);
        }
        paused = pauseActivated;
    }

    void pauseGame(bool pauseGame)
    {
        ObjectorScript.gamePaused = pauseGame;
        UnityEngine.Object[] list = FindObjectsOfType(typeof(GameObject));
        foreach (GameObject g in list)
        {
            // DontRequireReceiver lets objects without an OnGamePaused method ignore the message.
            g.SendMessage("OnGamePaused", pauseGame, SendMessageOptions.DontRequireReceiver);
        }
    }

    void GameOver()
    {
        gameOver = true;
        pauseGame(true);
    }

    public void updatePosition(Vector2 target, Cannon cannon)
    {
        if (cannon == c1)
        {
            position1 = target;
        }
        else if (cannon == c2)
        {
            position2 = target;
        }
        // Each call updates one cannon's end and keeps the other's last value, then moves the beam
        // to the midpoint.
        rb.MovePosition(0.5f * position1 + 0.5f * position2);
        // Angle in degrees from cannon 2 toward cannon 1; the cannons are turned 180 degrees
        // further, facing the opposite way.
        rotation = 180 * Mathf.Atan2((position1.y - position2.y), (position1.x - position2.x)) / Mathf.PI;
        rb.MoveRotation(rotation);
        rb1.MoveRotation(rotation + 180);
        rb2.MoveRotation(rotation + 180);
        float distance = Mathf.Sqrt((rb2.position.x - rb1.position.x) * (rb2.position.x - rb1.position.x) + (rb2.position.y - rb1.position.y) * (rb2.position.y - rb1.position.y));
        // With s the start scale and D the start distance, this reduces to (distance - (1 - s) *
        // D) / D: for s 0.8 and D 10 it gives 0.8 at distance 10 and 1.3 at 15. The distance comes
        // from the cannons' rigidbodies, not the stored targets.
        spriteShowObject.transform.localScale = new Vector2(startScaleSprite * ((distance - (1f - startScaleSprite)*standardDistance) / (standardDistance - (1f - startScaleSprite) * standardDistance)), 1f);
    }

}
