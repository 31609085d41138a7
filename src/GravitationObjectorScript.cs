/*
 * An objector that, while the laser beam is on it, pulls every Rocket in the scene toward itself
 * and passes its super flag to them. It takes damage only through getDamage, where its circle
 * sprite shrinks and shifts colour as health drops. When its health is used up, it sets off the
 * pulled rockets, reports points and coins to its spawner, and is removed once the Destroy-tagged
 * animation plays. After that, it passes its shot state on to any objector it touches.
 */
using UnityEngine;

public class GravitationObjectorScript : ObjectorScript
{
    public float forceGravitation = 15;
    private bool gravitationActive = false;
    private Animator animator;
    private Rocket[] rockets;
    private Vector2 scaleCircle;
    public bool super;

    void Start()
    {
        objectorSpawner = GetComponentInParent<ObjectorSpawner>();
        // Health scales with the spawner's current objector count: with 4 objectors, maxHealth is
        // 25 * 4 = 100.
        maxHealth = 25 * objectorSpawner.getActualNumberObjectors();
        Health = maxHealth;
        animator = transform.Find("GravitationAnimation").GetComponent<Animator>();
        animator.enabled = false;
        sr = transform.Find("Kreis").GetComponent<SpriteRenderer>();
        scaleCircle = sr.transform.localScale;
        anim = GetComponent<Animator>();
    }

    public override void objectorUpdate()
    {
        if (!gamePaused & !shot)
        {
            // laser is inherited state, and the gravitation animation runs only while it is set.
            gravitationActive = laser;
            animator.enabled = gravitationActive;

            if (gravitationActive)
            {
                // The rocket list is refreshed only on beam frames, but rockets keeps the last
                // list found, so the loop below also runs on frames when the beam is off.
                rockets = (Rocket[])FindObjectsOfType(typeof(Rocket));
            }
                if (rockets != null)
                {
                    foreach (Rocket r in rockets)
                    {
                        if (r != null)
                        {
                            r.setShootObjectors(super);
                            // The vector points from the rocket to this objector, the direction in
                            // which the rocket is pulled.
                            Vector2 distance = transform.position - r.transform.position;
                            r.setGravitationActive(true, distance, 2.0f);
                        }

                    }
                }
        }
        else
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Destroy") & shot)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Empty, so laser lifesteal never lowers this objector's health; only getDamage does.
    /// </summary>
    public override void loseLifes(float lifesteal)
    {
    }

    public void getDamage(float damage)
    {
        if (!shot)
        {
            Health -= damage;
            // The cast truncates, so a Health of 0.7 already counts as destroyed.
            if ((int) Health <= 0)
            {
                anim.SetBool("shot", true);
                // If the turret dies before the beam ever touched it, rockets is still null and
                // there is nothing to explode.
                if (rockets != null)
                foreach (Rocket r in rockets)
                {
                    if (r != null)
                    {
                        r.startExplosion();
                    }
                }
                shot = true;
                objectorSpawner.getPoints(pointsForDestroying, coinsForDestroying, gameObject);
            }
            // Green and blue fall as health is lost: at half health the ratio is 0.5, giving (1,
            // 1, 0), and at zero health it gives (1, 0, -1).
            sr.color = new Color(1.0f, 2f - 2f * (1 - Health / maxHealth), 1f - 2f * (1 - Health / maxHealth));
            // The circle scales with remaining health, so at half health it is half its start
            // size.
            sr.transform.localScale = scaleCircle * (Health / maxHealth);
        }
    }

    public override void multiplyHealth(float multiplicator)
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Once destroyed, touching another objector passes the shot state on to it.
        if (collision.tag == "Objector" && shot)
        {
            collision.GetComponentInParent<ObjectorScript>().setShot(true);
        }
    }
}
