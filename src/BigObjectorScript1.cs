/*
 * A boss that waits for its spawning animation to end. It then swings its sprites and a damage
 * zone back and forth around the z axis within ±maxRotation. The swing speed is occasionally
 * re-picked at random. The damage zone switches on once health drops below the attackStart
 * fraction of maxHealth and switches off on destruction. Damage is ignored while spawning.
 * multiplyHealth sets the top swing speed from speedStep, and objectorUpdate uses it for the
 * random re-picks.
 */
using UnityEngine;

public class BigObjectorScript1 : BigObjectorScript {
    
    public float maxRotation;
    public float minSpeed;
    public float maxMaxSpeed;
    public float rotationChangeTime;
    public float attackStart;
    public float speedStep;
    
    private GameObject damageZone;
    private float actualRotation;
    private float actualSpeed;
    private float changeTime;
    private float maxSpeed;
    
    private GameObject sprites;
    
    private Quaternion newQuaternion;
    private SpriteRenderer circleSpriterenderer;

	// Use this for initialization
	void Start () {
        actualSpeed = minSpeed;
        damageZone = transform.Find("DamageZone").gameObject;
        damageZone.GetComponent<DamageZoneScript>().setDamagePerSecond(damage);
        
		anim = GetComponent<Animator>();
        Health = maxHealth;
        objectorSpawner = GetComponentInParent<ObjectorSpawner>();
        
        sprites = transform.Find("Hitbox").Find("Sprites").gameObject;
        
        tm = sprites.GetComponentInChildren<TextMesh>();
        sr = sprites.transform.GetChild(0).GetComponent<SpriteRenderer>();
        circleSpriterenderer = sprites.transform.GetChild(1).GetComponent<SpriteRenderer>();
        
        damageZone.SetActive(false);
	}

    public override void objectorUpdate() {
        if(spawned) {
            // attackStart is a fraction of maxHealth: with 0.5 and maxHealth 100, the zone turns
            // on below 50 health. Nothing here turns it off again except destruction.
            if(Health < attackStart * maxHealth) {
                damageZone.SetActive(true);
            }
            changeTime += Time.deltaTime;
            // Each time the timer reaches rotationChangeTime there is a 40% chance of a new speed
            // between half and full maxSpeed, with even odds of reversing. The timer resets
            // whether or not the speed changed.
            if(rotationChangeTime <= changeTime) {
                if(Random.value < 0.4f) {
                    actualSpeed = Random.Range(maxSpeed / 2, maxSpeed);
                    if(Random.value < 0.5f) {
                        actualSpeed = actualSpeed * -1;
                    }
                }
                changeTime = 0;
            }
            // Speed is flipped only while moving further outward past a limit, so a swing already
            // heading back is not flipped twice. Resetting the timer keeps a random re-pick from
            // undoing the bounce at once.
            if((maxRotation <= actualRotation && 0 < actualSpeed) || (actualRotation <= -maxRotation && 0 > actualSpeed)) {
                actualSpeed = actualSpeed * -1;
                changeTime = 0;
            }
            // The rotation applied here uses the same next angle that is stored in actualRotation
            // below, so the sprites and the zone stay in step with the tracked angle.
            newQuaternion = Quaternion.Euler(new Vector3(0, 0, actualRotation + Time.deltaTime * actualSpeed));
            sprites.transform.rotation = newQuaternion;
            damageZone.transform.rotation = newQuaternion;
            actualRotation = actualRotation + Time.deltaTime * actualSpeed;
        } else {
            // Until the animator leaves the Spawning-tagged state, the boss neither moves nor
            // takes damage.
            if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("Spawning")) {
                spawned = true;
            }
        }
    }

    public override void loseLifes(float lifesteal) {
        if(!shot && spawned) {
            Health -= lifesteal;
            if((int)Health <= 0) {
                shot = true;
                Health = 0;
                anim.SetBool("shot", true);
                objectorSpawner.getPoints(pointsForDestroying, coinsForDestroying, gameObject);
                damageZone.SetActive(false);
            }
            tm.text = (int)(Health) + "";
            sr.color = new Color(1f, Health / maxHealth, 0f);
        }
    }

    void changeRotation() {
    }


    public override void multiplyHealth(float multiplicator) {
        // Example: minSpeed 20, speedStep 5 and multiplicator 3 give 35, unless maxMaxSpeed is
        // lower. Swinging then continues at half that speed.
        maxSpeed = minSpeed + speedStep * multiplicator;
        if(maxMaxSpeed < maxSpeed) {
            maxSpeed = maxMaxSpeed;
        }
        actualSpeed = maxSpeed / 2;
    }
}
