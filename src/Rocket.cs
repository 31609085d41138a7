/*
 * Moves a rocket and resolves its hits. shoot(direction, speed) sets the heading and speed, and
 * Update moves the transform by speed * deltaTime along that heading each frame. In normal mode a
 * trigger contact damages a Cannon, directly or through a shield, and explodes the rocket. After
 * setGravitationActive(true) the rocket turns black, damages only gravitation objectors and, when
 * shootObjectors is set, can hit objectors. The shot flag stops a second hit.
 */
using System;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    /**
     * Script für Rockets
     */

    public Rigidbody2D rb;  //Rigidbody Rocket
    public GameObject explosionObject;  //Prefab des Explosionsanimations
    private Boolean shot = false;   //Wurde schon jemals getroffen?
    private GameObject createdExplosion;   //Erzeugte Explosion-Objekt
    private Animator explosion; //Animation der Explosion
    /// <summary>
    /// Kept as a Vector3 with z 0, so it can be added straight to transform.position.
    /// </summary>
    private Vector3 direction = new Vector2(0, 0);  //Bewegungsrichtung für Gravitation
    private SpriteRenderer srHighlighting, sr; //SpriteRenderer für Halo 
    private Boolean gravitationActive = false;   //Gravitation aktiv
    public static Boolean highlighting = false; //Sollen die Raketen halo bekommen?
    private Boolean shootObjectors = false;
    /// <summary>
    /// Set on the first objector contact in gravitation mode; only later contacts can deal damage.
    /// </summary>
    private Boolean leaved = false; //Wurde die Flugbahnhülle schonmal verlasssen?
    public float damage = 10;
    private float speed; //Geschwindigkeit

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        srHighlighting = transform.GetChild(0).GetComponent<SpriteRenderer>();
        if (!gravitationActive)
        {
            srHighlighting.enabled = highlighting;
        }
    }

    // Update is called once per frame wegen Gravitationsbewegung
    void Update()
    {
            if (speed!=0)
            {
                // Movement goes through the transform, not physics; a speed of 0 leaves the rocket
                // still.
                transform.position += speed * Time.deltaTime * direction;
            }
            // Checked every frame, so changing the option affects rockets already in flight;
            // gravitation rockets never show the halo.
            srHighlighting.enabled = highlighting & !gravitationActive;
    }

    //Schießt Raktete in Richtung
    public void shoot(Vector2 direction)
    {
        // This overload only adds a force scaled by 10; it does not set speed or rotation.
        rb.AddForce(direction * 10f);
    }

    //Kollisionsdetektion, Vernichtung beim Treffen eines GameObjects der Klasse ObjectorScript oder ShieldScript oder GravitationObjectorScript
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!shot)
        {
            if (collision.tag == "ObjectorAim" & !gravitationActive)
            {
                shot = true;
                // The second argument tells the Cannon whether the hit landed on its shield.
                collision.gameObject.GetComponent<Cannon>().getDamage(damage,false);
                startExplosion();
            } else
            {
                if (collision.tag == "Shield" & !gravitationActive)
                {
                    shot = true;
                    collision.gameObject.transform.parent.GetComponent<Cannon>().getDamage(damage,true);
                    startExplosion();
                } else
                {
                    if (collision.tag == "GravitationObjector" & gravitationActive)
                    {
                        shot = true;
                        collision.gameObject.transform.parent.GetComponent<GravitationObjectorScript>().getDamage(damage);
                        Destroy(this.gameObject);
                    }
                }
            }
            // The !shot check means this runs only if none of the branches above hit.
            if (collision.tag == "Objector" & shootObjectors & !shot & gravitationActive)
            {
                // After the first contact, each later contact has a 50% chance to hit; damage 10
                // removes 200 health.
                if (leaved & UnityEngine.Random.value < 0.5f)
                {
                    // The ObjectorScript sits three levels above the collider that was hit.
                    collision.gameObject.transform.parent.parent.parent.GetComponent<ObjectorScript>().loseLifes((damage)*20);
                    startExplosion();
                } else
                {
                    leaved = true;
                }
            }
        }
    }

    /// <summary>
    /// Catches rockets already inside a gravitation objector when the mode switched, because
    /// OnTriggerEnter2D fires only on entry.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "GravitationObjector" & gravitationActive)
        {
            shot = true;
            collision.gameObject.transform.parent.GetComponent<GravitationObjectorScript>().getDamage(damage);
            Destroy(this.gameObject);
        }
        }

    public void destroy()
    {
        shot = true;
        Destroy(this.gameObject);
    }

    public void startExplosion()
    {
        shot = true;
        // The explosion is parented to the rocket's parent, so it stays after the rocket is
        // destroyed.
        createdExplosion = Instantiate(explosionObject, transform.position, Quaternion.identity, transform.parent);
        explosion = createdExplosion.GetComponentInChildren<Animator>();
        Destroy(this.gameObject);
    }

    public Boolean animatorIsActive()
    {
        // Only valid after startExplosion has set explosion; true once the first run of the
        // animation has finished.
        return explosion.GetCurrentAnimatorStateInfo(0).normalizedTime > 1;
    }

    /**
     * Setzt Gravitations-Modus oder aktualisiert Bewegungsrichtung
     */
    public void setGravitationActive(Boolean b, Vector2 direction, float speed)
    {
        // Once gravitation mode is on, later calls change nothing.
        if (!gravitationActive)
        {
            gravitationActive = b;
            if (b)
            {
                srHighlighting = transform.GetChild(0).GetComponent<SpriteRenderer>();  //Aus
                srHighlighting.enabled = false;
                sr = GetComponent<SpriteRenderer>();
                sr.color = new Color(0, 0, 0);
                // Restarts movement along the new direction and speed.
                shoot(direction, speed);
            } else
            {
                sr.color = new Color(1, 1, 1);
            }
        }
    }

    public void setShootObjectors(Boolean b)
    {
        shootObjectors = b;
    }

    public void shoot(Vector2 direction, float speed) {
        this.direction = direction;
        this.speed = speed;
        rb = GetComponent<Rigidbody2D>();
        // Converts to degrees: direction (0,1) gives 90.
        float angle = (180 * Mathf.Atan2(direction.y, direction.x) / Mathf.PI);
        rb.MoveRotation(angle);
    }

    public void setDamage(float f)
    {
        // Overrides the default of 10 with the shooter's damage.
        damage = f;
    }
}
