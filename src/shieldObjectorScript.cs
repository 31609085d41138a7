/*
 * A shield obstacle that regenerates health while intact and recolors itself by its health. When
 * hits bring its health to zero it starts its destroy animation, sends OnShieldActivates to every
 * GameObject found, and reports points and coins to its spawner. Later updates destroy the object
 * once the animator enters a state tagged Destroy.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class shieldObjectorScript : ObjectorScript
{
    public SpriteRenderer srAnimationSprite;
    /// <summary>
    /// Health regained per second, scaled by Time.deltaTime each update.
    /// </summary>
    public float regPerSec=35;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        //text setups
        tm = transform.GetComponentInChildren<TextMesh>();
        sr = GetComponent<SpriteRenderer>();
        srAnimationSprite = transform.Find("AnimationSprites").Find("ShieldDublicate").GetComponent<SpriteRenderer>();

        objectorSpawner = GetComponentInParent<ObjectorSpawner>();

        anim = GetComponent<Animator>();
    }
    public override void objectorUpdate()
    {
        if (!gamePaused)
        {
            if (!shot && Health < maxHealth)
            {
                // Heals regPerSec per second whatever the frame rate.
                Health += Time.deltaTime * regPerSec;
                if (maxHealth < Health)
                {
                    Health = maxHealth;
                }
                tm.text = (int)Health + "";
                // With d = 1 - Health/maxHealth the color is (3d-1, 3-3d, 1-3d): full health gives
                // (-1,3,1), half gives (0.5,1.5,-0.5) and zero gives (2,0,-2), so red rises as
                // green and blue fall.
                Color colortodraw = new Color((3f * (1f - Health / maxHealth)) - 1, 3f - 3f * (1f - (Health / maxHealth)), 1f - 3f * (1f - (Health / maxHealth)));
                sr.color = colortodraw;
                srAnimationSprite.color = colortodraw;
            }
            else if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Destroy") && shot)
            {
                Destroy(gameObject);
            }

        }
    }
    public override void loseLifes(float lifesteal)
    {
        if (!shot)
        {
            Health = Health - lifesteal;
            // Health under 1 truncates to 0 and counts as destroyed, e.g. 0.7.
            if ((int)Health <= 0)
            {
                Health = 0;
                // Setting shot stops further damage and regeneration and sends later updates to
                // the Destroy check.
                shot = true;
                anim.SetBool("shot", true);

                Object[] objs = FindObjectsOfType(typeof(GameObject));
                foreach (GameObject o in objs)
                {
                    o.SendMessage("OnShieldActivates", true, SendMessageOptions.DontRequireReceiver);
                }
                objectorSpawner.getPoints(pointsForDestroying, coinsForDestroying, gameObject);
            }
            tm.text = (int)Health + "";
            sr.color = new Color(3f * (1f - Health / maxHealth) - 1, 3f - 3f * (1f - (Health / maxHealth)), 1f - 3f * (1f - (Health / maxHealth)));
        }
    }
    public override void multiplyHealth(float multiplicator)
    {
    }
    public override void OnApplicationPause(bool pause)
    {

    }
}
