using System;
using UnityEngine;

/// <summary>
/// Enemy that turns toward the nearest cannon and fires rockets at a fixed interval; a boss
/// subclass overrides the virtual update, damage and coin methods.
/// </summary>
public class ObjectorScript : MonoBehaviour
{
    /*
     * Script für Objector 
     */

    // Start is called before the first frame update

    public Rigidbody2D rb;  //Rigidbody des Objectors
    private Cannon nextAim; //Das am nächsten liegende Geschütz
    private float actualAngle = 0;  //Der Winkel zu nextAim
    private Vector2 actualDirection;    //Der Vektor zu nextAim
    public float shootFrequence = 3;    //Wie oft ein Objector schießt in Sekunden
    public GameObject rocket;   //Rakete, die der Objector verschießt
    private Rigidbody2D rbSpawn;    //Rigidbody von der RocketSpawn
    /// <summary>
    /// Static and shared by all instances, so each Start or multiplyHealth overwrites it and the
    /// colour of every other objector is scaled against the latest value.
    /// </summary>
    public static float maxHealthObjector;  //Maximale Leben eines Objectors zur Anzeige der Objectorfarbe

    public float maxHealth = 10;    //Mögliche Leben eines Objectors bevor er eine Upgrade-Benhandlung erhält
    public float Health;    //Die aktuellen Leben des Objectors
    private float minDistance;  //Der Abstand zum am nächsten liegenden Geschütz
    /// <summary>
    /// Seconds gathered since the last shot; reset to zero on each shot.
    /// </summary>
    private float time = 0;
    public float rocketSpeed = 1;   //Die Geschwindigkeit der ausgehenden Rakete
    /// <summary>
    /// Stays 0 until Start sets it to 1 for non-upgraded objectors, or multiplyHealth sets it;
    /// rockets are scaled by it.
    /// </summary>
    private float scale = 0;    //Die Skalierung untereinander bei Upgrades
    public bool laser = false;  //Soll der Laser den Objector treffen
    public float lifeStealPerSecond = 0.0f; //Lebensentzug pro Sekunde
    public int pointsForDestroying = 1; //Punkte, die ein Objector einbringt
    public int coinsForDestroying = 10; //Coins die ein Objector einbringt
    public ObjectorSpawner objectorSpawner;
    public SpriteRenderer sr;
    public TextMesh tm;

    public float maxScale;

    public bool upgrade = false;    //Upgrade möglich?

    public static Boolean gamePaused = false;

    public Animator anim;
    public float damage;
    public bool shot = false;   //Wurde der Object schon einmal getroffen?

    void Start()
    {
        // Start runs after the spawner has called multiplyHealth on the fresh copy, so this takes
        // the raised maxHealth.
        Health = maxHealth;
        objectorSpawner = GetComponentInParent<ObjectorSpawner>();
        rb = transform.Find("ObjectorPhysics").GetComponent<Rigidbody2D>();
        rbSpawn = transform.GetChild(0).GetChild(0).Find("RocketSpawn").GetComponent<Rigidbody2D>();
        tm = GetComponent<TextMesh>();
        tm.text = (int)Health + string.Empty;
        sr = transform.GetChild(0).GetChild(0).Find("ObjectorSprite").GetComponent<SpriteRenderer>();
        Cannon[] allCannons = FindObjectsOfType<Cannon>();
        anim = GetComponent<Animator>(); 
        // An upgraded objector keeps the scale multiplyHealth already set instead of being reset
        // to 1.
        if (!upgrade)
        {
            scale = 1;
        }
        for (int i = 0; i < allCannons.Length; i++)
        {
            // Euclidean distance to each cannon; the nearest one becomes the fixed aim for the
            // objector's whole life.
            float dis = Mathf.Sqrt((rb.position.x - allCannons[i].GetComponent<Rigidbody2D>().position.x) * (rb.position.x - allCannons[i].GetComponent<Rigidbody2D>().position.x) + (rb.position.y - allCannons[i].GetComponent<Rigidbody2D>().position.y) * (rb.position.y - allCannons[i].GetComponent<Rigidbody2D>().position.y));
            // minDistance starts at 0, so the first cannon always wins before real comparisons
            // begin.
            if (dis < minDistance || minDistance == 0)
            {
                minDistance = dis;
                nextAim = allCannons[i];
            }
        }
        maxHealthObjector = maxHealth;
        // Rewrites the shared static flag with its own current value, so nothing changes here.
        OnGamePaused(gamePaused);
    }

    // Update is called once per frame
    public void Update()
    {
        // Once shot, the objector stops aiming and firing and only waits for its destroy
        // animation.
        if (!shot & !gamePaused)    //Auf dem Bildschirm und Spiel nicht pausiert
        {
            objectorUpdate();
        }
        else if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Destroy"))  //animation fertig, zerstören
        {
            Destroy(this.gameObject);
        }
    }

    //Aktualisierung des Objectors, Abgetrennt für Bosskompatibilität
    public virtual void objectorUpdate()
    {
        // The child offsets are reset every frame, so moves made elsewhere do not last.
        transform.GetChild(0).GetChild(0).GetChild(0).localPosition = new Vector3(0.25f, 0, 0);
        transform.GetChild(0).GetChild(0).GetChild(1).localPosition = new Vector3(0.58f, 0, 0);
        actualDirection = new Vector2(nextAim.rb.position.x - rb.position.x, nextAim.rb.position.y - rb.position.y);
        // Atan2 gives radians; e.g. direction (0,1) gives PI/2, which becomes 90 degrees for
        // MoveRotation.
        actualAngle = 180 * Mathf.Atan2(actualDirection.y, actualDirection.x) / Mathf.PI;
        rb.MoveRotation(actualAngle);
        time += Time.deltaTime;
        // With shootFrequence 3 a rocket leaves about every 3 seconds; the leftover time past the
        // threshold is dropped.
        if (time >= shootFrequence)
        {
            Rocket bullet = Instantiate(rocket, rbSpawn.position, Quaternion.identity).GetComponent<Rocket>();
            bullet.GetComponent<Rigidbody2D>().MoveRotation(actualAngle);
            bullet.setDamage(damage);
            bullet.transform.localScale = bullet.transform.localScale * scale;
            bullet.shoot(actualDirection.normalized, rocketSpeed);
            time = 0;
        }
        // Green falls from 1 to 0 as Health drops, so the sprite shifts from yellow to red.
        sr.color = new Color(1, Health / maxHealthObjector, 0);
    }

    /**
     * Methoden bei Raketen und Laser
     */
    public virtual void loseLifes(float lifesteal)
    {
        if (!shot)
        {
            Health -= lifesteal;
            // The cast truncates, so Health 0.7 already counts as dead.
            if ((int)Health <= 0)
            {
                // The shot guard and setShot(true) make sure points are awarded at most once.
                setShot(true);
            }
            tm.text = (int)Health + string.Empty;
            sr.color = new Color(1, Health / maxHealthObjector, 0);
        }
    }

    public virtual void multiplyCoins(float multiplicator)
    {
        // Truncates; e.g. 10 coins times 0.25 gives 2.
        coinsForDestroying = (int) (coinsForDestroying* multiplicator);
    }

    public void setShot(bool b)
    {
        shot = b;
        if (b)
        {
            anim.SetBool("shot", true);
            Health = 0;
            tm.text = (int)Health + string.Empty;
            sr.color = new Color(1, Health / maxHealthObjector, 0);
            // Only kills go through here; destroy() clears an objector without scoring.
            objectorSpawner.getPoints(pointsForDestroying, coinsForDestroying, this.gameObject);
        }
    }

    /// <summary>
    /// Removes the objector without awarding points or coins, as the spawner does for all objectors
    /// before a boss.
    /// </summary>
    public void destroy()
    {
        if (!shot)
        {
            shot = true;
            anim.SetBool("shot", true);
            Health = 0;
            tm.text = (int)Health + string.Empty;
            sr.color = new Color(1, Health / maxHealthObjector, 0);
        }
    }

    public virtual void multiplyHealth(float multiplicator)
    {
        // With maxHealth 10 and multiplicator 2 this gives 10 + 30 = 40.
        maxHealth = maxHealth + (int)(maxHealth * multiplicator*1.5);
        Health = maxHealth;
        maxHealthObjector = maxHealth;
        tm = GetComponent<TextMesh>();
        tm.text = (int)Health + string.Empty;

        // Multiplicator 2 raises damage by sqrt(3.8), about 1.95 times.
        damage = Mathf.Sqrt(multiplicator * 1.4f + 1) * damage;
        // Multiplicator 2 gives log10(2)/4 + 1, about 1.075; multiplicator 0 gives 1.
        scale = Mathf.Log10(multiplicator / 2 + 1) / 4 + 1;
        transform.localScale = transform.localScale * scale;
    }

    public void activateLaser(bool b)
    {
        laser = b;
    }

    public void laserBegin(float lifesteal)
    {
        lifeStealPerSecond += lifesteal;
    }

    public void laserEnd(float lifesteal)
    {
        lifeStealPerSecond -= lifesteal;
    }

    public void laserActive()
    {
        if (laser)
        {
            // Per-second drain turned into a per-frame amount.
            loseLifes(lifeStealPerSecond * Time.deltaTime);
        }
    }

    public virtual void OnApplicationPause(bool pause)
    {
    }

    public void OnApplicationFocus(bool focus)
    {
    }

    public void OnGamePaused(bool pause)
    {
        gamePaused = pause;
    }
}
