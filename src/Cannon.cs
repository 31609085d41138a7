/*
 * The player's cannon. It moves via its Rigidbody2D and passes each new position to the laser. It
 * carries a shield whose health regenerates over time while the game is not paused, shown by two
 * fill images whose amounts always add up to 1. getDamage drains the shield with shield hits while
 * it is active; otherwise only non-shield hits hurt the player. Damage zones bypass the shield
 * entirely. The animator's shot flag marks a hit and is cleared once the gettingDamage state
 * plays.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class Cannon : MonoBehaviour {
    public Rigidbody2D rb;
    
    public bool active;
    public int damage = 5;
    private GameObject shield;
    
    private Image shield1;
    private Image shield2;
    
    private bool shieldActive;
    public float maxShieldHealth = 10;
    private float shieldHealth;
    public float shieldRegeneration = 0.5F;
    private Stopwatch swShield = new Stopwatch();
    
    private Animator anim;
    
    public Laser laser;
    
    private bool upgrade;
    
    private PlayerScript player;

    // Use this for initialization
    void Start () {
	    rb = GetComponent<Rigidbody2D>();
        shield = transform.Find("Shield").gameObject;
        shieldHealth = maxShieldHealth;
        shield.SetActive(false);
        
        anim = GetComponent<Animator>();
        
        player = GetComponentInParent<PlayerScript>();
        upgrade = player.upgrade;
        
        shield1 = shield.transform.Find("Shield1").GetComponent<Image>();
        shield2 = shield.transform.Find("Shield2").GetComponent<Image>();
        
    }
	
	// Update is called once per frame
	void Update () {
        // Regeneration is clamped at the maximum. With shieldRegeneration 0.5 and maxShieldHealth
        // 10, refilling from empty takes 20 seconds of unpaused play.
        if(!Laser.paused && shieldHealth < maxShieldHealth) {
            shieldHealth += Time.deltaTime * shieldRegeneration;
            if(maxShieldHealth < shieldHealth) {
                shieldHealth = maxShieldHealth;
            }
            
            shield1.fillAmount = shieldHealth / maxShieldHealth;
            shield2.fillAmount = 1 - (shieldHealth / maxShieldHealth);
        }
        // The flag is cleared once the hit state is entered, so a later hit can set it again.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("gettingDamage")) {
            anim.SetBool("shot", false);
        }
	}
    
    public void move2pos(Vector2 target) {
        rb.MovePosition(target);
        laser.updatePosition(target, this);
    }

    public void setActive(bool active) {
        this.active = active;
    }
    
    public void getDamage(float damage, bool shieldHit) {
        // While shielded, only shield hits count and they drain the shield. Unshielded, only
        // non-shield hits reach the player's health.
        if(shieldActive) {
            if(shieldHit) {
                shieldHealth -= damage;
                
                shield1.fillAmount = shieldHealth / maxShieldHealth;
                shield2.fillAmount = 1 - (shieldHealth / maxShieldHealth);
                
                // The shield is not switched off here; that is left to the player object. Until
                // activateShield resets it, shieldHealth can sit below zero.
                if(shieldHealth <= 0) {
                    player.deactivateShield();
                }
            }
        } else {
            if(!shieldHit) {
                player.loseHealth(damage);
                anim.SetBool("shot", true);
            }
        }
    }
    
    public void getDamageThroughShield(float damage, bool shieldHit) {
        if(!shieldHit) {
            player.loseHealth(damage);
            anim.SetBool("shot", true);
        }
    }
    
    public void OnShieldActivates(bool shieldOn) {
        activateShield();
    }
    
    public void deactivateShield() {
        shield.SetActive(false);
        shieldActive = false;
    }
    
    public void activateShield() {
        shield.SetActive(true);
        shieldActive = true;
        shieldHealth = maxShieldHealth;
        shield1.fillAmount = 1;
        shield2.fillAmount = 0;
        
    }
    
    public void setUpgrade(bool b) {
        upgrade = b;
    }
    
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "DamageZone") {
            // While the cannon stays in a damage zone, the zone's per-second damage scaled by
            // Time.deltaTime reaches the player regardless of the shield.
            getDamageThroughShield(collision.transform.GetComponentInParent<DamageZoneScript>().getDamagePerSecond() * Time.deltaTime, false);
        }
    }
}
