/*
 * A boss that waits for its spawning animation to end, then builds a ring of numberLauncher
 * launcher copies under the Launcher transform. It spins that transform at a randomly changing
 * speed and fires one rocket from every launcher each shootFrequence seconds. Launchers share the
 * body's health tint, from yellow at full health to red at zero. On destruction every Rocket in
 * the scene is told to explode. multiplyHealth shortens the firing interval and the speed-change
 * interval toward their minimums.
 */
using System.Linq;
using System.Collections;
using UnityEngine;

public class BigObjectorScript2 : BigObjectorScript {
    public GameObject launcher;
    public int numberLauncher;
    public float distanceLauncher;
    public Vector3 scaleLauncher;
    private Transform launcherTransform;
    
    private float standardLauncherRotation;
    
    private GameObject sprites;
    
    public GameObject rocketBoss;
    private float shootTime;
    
    private Quaternion newQuaternion;
    
    public float maxSpeed;
    public float rotationChangeTime;
    public float attackStart;
    private float actualRotation;
    private float actualSpeed;
    private float changeTime;
    
    public float minRotationChangeTime;
    public float maxShootFrequence;
    
    /// <summary>
    /// Holds the instantiated launcher GameObjects. Its count decides whether the ring still needs
    /// building and which launchers fire and get tinted.
    /// </summary>
    ArrayList launchers = new ArrayList();
    
    
	void Start () {
		anim = GetComponent<Animator>();
        Health = maxHealth;
        objectorSpawner = GetComponentInParent<ObjectorSpawner>();
        
        sprites = transform.Find("Hitbox").Find("Sprites").gameObject;
        
        sr = sprites.transform.GetChild(0).GetComponent<SpriteRenderer>();
        launcherTransform = transform.Find("Hitbox").Find("Sprites").Find("Launcher");
        // The prefab's own z angle is added to each copy so every launcher keeps that base
        // orientation relative to its direction.
        standardLauncherRotation = launcher.transform.rotation.eulerAngles.z;
        
        actualSpeed = maxSpeed;
	}

    public override void objectorUpdate() {
        Debug.Log(spawned);
        if(spawned) {
            // The whole ring is built in one pass, so after the first spawned update Count equals
            // numberLauncher and this is skipped.
            if(numberLauncher != 0 & launchers.Count < numberLauncher) {
                for (int i = 0; i < numberLauncher; i++) {
                
                    // Example: with numberLauncher 4, the angles are 0, π/2, π and 3π/2 radians.
                    // The launchers are placed distanceLauncher from the centre and turned 0, 90,
                    // 180 and 270 degrees plus the base rotation.
                    float angle = i * Mathf.PI * 2 / numberLauncher;
                    GameObject l = Instantiate(
                        launcher, 
                        transform.position + new Vector3(Mathf.Cos(angle) * distanceLauncher, Mathf.Sin(angle) * distanceLauncher, 0), 
                        Quaternion.Euler(new Vector3(0, 0, angle * 360 / (Mathf.PI * 2) + standardLauncherRotation)),
                        launcherTransform
                    );
                    l.transform.localScale = scaleLauncher;
                    launchers.Add(l);
                    l.GetComponent<SpriteRenderer>().color = new Color(1f, Health / maxHealth, 0f);
                }
            }
            // The check runs before the increment, so a shot fires on the first update where the
            // accumulated time has reached shootFrequence. That frame's delta then starts the next
            // interval.
            if(shootFrequence <= shootTime) {
                shoot();
                shootTime = 0;
            }
            shootTime += Time.deltaTime;
            changeTime += Time.deltaTime;
            if(rotationChangeTime <= changeTime) {
                // There is a 40% chance of a new speed between a third and all of maxSpeed,
                // reversed half the time. Unlike the swinging boss there is no angle limit, so the
                // launchers spin freely.
                if(Random.value < 0.4f) {
                    actualSpeed = Random.Range(maxSpeed / 3, maxSpeed);
                    if(Random.value < 0.5f) {
                        actualSpeed = actualSpeed * -1;
                    }
                }
                changeTime = 0;
            }
            actualRotation = actualRotation + Time.deltaTime * actualSpeed;
            newQuaternion = Quaternion.Euler(new Vector3(0, 0, actualRotation));
            launcherTransform.rotation = newQuaternion;
        } else {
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
                // Every Rocket found in the scene is exploded, not only those this boss fired.
                Rocket[] rockets = (Rocket[])UnityEngine.Object.FindObjectsOfType(typeof(Rocket));
                foreach(Rocket r in rockets) {
                    if(r != null){
                        r.startExplosion();
                    }
                }
            }
            Color col = new Color(1f, Health / maxHealth, 0f);
            sr.color = col;
            foreach(GameObject g in launchers) {
                g.GetComponent<SpriteRenderer>().color = col;
            }
        }
    }
    
    public void shoot() {
        foreach(GameObject g in launchers) {
            GameObject r = Instantiate(rocketBoss, g.transform.position, Quaternion.identity);
            r.transform.localScale = rocketBoss.transform.localScale * 0.1f;
            r.transform.localRotation = Quaternion.Euler(g.transform.position.normalized);
            // The rocket is sent along the launcher's world position normalised, which is the
            // direction from the world origin to the launcher, at rocketSpeed.
            r.transform.GetComponent<Rocket>().shoot(g.transform.position.normalized, rocketSpeed);
        }
        
    }

    public override void multiplyHealth(float multiplicator) {
        // Example: shootFrequence 4, maxShootFrequence 1 and multiplicator 3 give a divisor of 2,
        // so 1 + 3/2 = 2.5. A multiplicator of 1 leaves it unchanged, and repeated calls compound.
        shootFrequence = maxShootFrequence + ((shootFrequence - maxShootFrequence) / ((multiplicator + 1) / 2));
        rotationChangeTime = minRotationChangeTime + ((rotationChangeTime - minRotationChangeTime) / ((multiplicator + 1) / 2));
    }
}
