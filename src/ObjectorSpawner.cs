/*
 * Spawns and tracks enemies, and keeps score, coins and highscore for one game. Start reads the
 * saved highscore and coin totals from PlayerPrefs and, when upgrade is set, reads the spawn
 * weights from MenuScript.upgradeValues. Each frame Update drops one destroyed entry from
 * spawnedObjectors. It then either spawns one weighted-random prefab inside the BoxCollider2D area
 * or, in boss mode with an empty list, spawns one boss. Destroyed enemies report to getPoints,
 * which raises points, coins and the target count and can switch on boss mode; OnGamePaused moves
 * this run's coins into the persisted total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectorSpawner : MonoBehaviour
{
    /**
     * Spawner für die Objectors
     */

    private BoxCollider2D bc;
    /// <summary>
    /// Prefabs for a plain objector, a shield objector, a gravitation objector and a coin. Each is
    /// cast to ObjectorScript after spawning, so each needs that component or a subclass.
    /// </summary>
    public GameObject objector;
    public GameObject shieldObjector;
    public GameObject gravitationObjector;
    public GameObject coin;
    public int startNumberObjectors = 3; //Menge an Objectors am Start
    private int numberObjectors;   //Die Anzahl an zu erwartenden Objectors
    /// <summary>
    /// Relative spawn weights; each one is divided by sumPrevalence, so only their ratios matter.
    /// </summary>
    public float prevalenceObjector;    //Zu gleichen Teilen alle Objectors in Abhängigkeit zum erreichten Score
    public float prevalenceShield;
    public float prevalenceGravitation;
    public float prevalenceCoin;

    /// <summary>
    /// Upper limit for numberObjectors; a value of zero or less means no limit (see getPoints).
    /// </summary>
    public int maxNumberObjectors;  //Maximale Anzahl an Objectors
    public int pointsShield;    //Ab wieiviele Punkten ein ShieldObjector spawnt
    public int pointsGravitation;    //Ab wieiviele Punkten ein GravitationObjector spawnt

    //Boss stuff
    public GameObject[] endBosses;
    /// <summary>
    /// Points between bosses. Update divides by it, so it must not be zero.
    /// </summary>
    public int pointsBoss;
    private int defeatedBosses;
    /// <summary>
    /// Index into endBosses for the next boss spawn.
    /// </summary>
    private int actualBoss;

    /// <summary>
    /// When true, spawn weights come from the menu upgrades and spawned objectors get scaled
    /// health. Bosses are only triggered while it is false.
    /// </summary>
    public Boolean upgrade = true; //Upgrade an
    public Text pointsShow;
    public Text highscoreShow;
    public Text coinsShow;
    private int points;
    /**
     * Upgrades
     */
    public int regenerationShieldObjector;  //Wie viele Leben die ShieldObjectors am Start haben
    public int maxHealthShield;

    //gravitation
    public Boolean superBlackHole;  //Für Upgrade von GravitationObjector

    /// <summary>
    /// Stays at -1 until Start loads or creates the saved value.
    /// </summary>
    public static int highscore = -1;
    /// <summary>
    /// PlayerPrefs key under which the highscore is stored.
    /// </summary>
    public string saveHS;

    private string coinsSave;
    /// <summary>
    /// Persisted coin total across games; gameCoins counts only this run.
    /// </summary>
    public static int coins;
    public static int gameCoins;
    /// <summary>
    /// Part of gameCoins already added to coins, so OnGamePaused adds only the difference.
    /// </summary>
    public int coinsLastSave;

    private float killCoins;

    private float sumPrevalence;

    /// <summary>
    /// Allow at most one shield objector and one gravitation objector at a time; getPoints clears
    /// them by tag.
    /// </summary>
    private Boolean shieldObjectorActive = false;    
    private Boolean gravitationObjectorActive = false;
    private Boolean gamePaused = false;

    private Boolean bossActive = false; //Wird von Bossen verwendet
    private Boolean bossDefeated = false;   //Wird von Bossen verwendet

    /// <summary>
    /// Holds every spawned enemy and boss; destroyed ones turn into null entries until the sweep in
    /// Update removes them.
    /// </summary>
    ArrayList spawnedObjectors = new ArrayList();   //Liste aller aktuellen Objectors

    void Start()
    {
        coinsSave = MenuScript.coinsSave;
        numberObjectors = startNumberObjectors;
        if (PlayerPrefs.HasKey(saveHS))
        {
            highscore = PlayerPrefs.GetInt(saveHS);
        } else
        {
            // First run: store 0 so later GetInt calls find the key.
            highscore = 0;
            PlayerPrefs.SetInt(saveHS, highscore);
        }
        highscoreShow.text = "HS: " + highscore;
        bc = GetComponent<BoxCollider2D>();
        killCoins = MenuScript.upgradeValues[7];
        if (upgrade)
        {
            prevalenceShield = MenuScript.upgradeValues[2];
            prevalenceGravitation = MenuScript.upgradeValues[4];
            prevalenceCoin = MenuScript.upgradeValues[6];
            regenerationShieldObjector = (int)MenuScript.upgradeValues[3];
            superBlackHole= (MenuScript.upgradeValues[5] == 1);
        }
        // Example: weights objector 1, shield 1, gravitation 1, coin 1 give a sum of 4.
        sumPrevalence = prevalenceObjector + prevalenceShield + prevalenceGravitation + prevalenceCoin;
        if (PlayerPrefs.HasKey(coinsSave))
        {
            coins = PlayerPrefs.GetInt(coinsSave);
        } else
        {
            coins = 0;
            PlayerPrefs.SetInt(coinsSave, coins);
        }
        coinsLastSave = 0;
        gameCoins = 0;
        coinsShow.text = string.Empty + gameCoins;

        if (PlayerPrefs.HasKey("highlightedRockets"))
        {
            Rocket.highlighting = PlayerPrefs.GetInt("highlightedRockets") == 1;
        }
    }

    void Update()
    {
        //entferne alle Objectors in der Liste, die automatisch vernichtet wurden
        foreach (GameObject go in spawnedObjectors)
        {
            // Remove changes the ArrayList, which invalidates the foreach enumerator, so only one
            // null is removed per frame and the rest are removed on later frames.
            if (go == null)
            {
                spawnedObjectors.Remove(go);
                break;
            }
        }

        // Spawn only below the target count, and only when no boss fight is running or the boss
        // was beaten.
        if (spawnedObjectors.Count < numberObjectors & (bossDefeated | !bossActive))
        {
            // Holds back a spawn while the boss flag is still set, the integer points/pointsBoss
            // equals defeatedBosses and enemies remain.
            if (points / pointsBoss == defeatedBosses & bossActive & spawnedObjectors.Count != 0)
            {
                return;
            }
            bossActive = false;
            bossDefeated = false;
            // Cumulative bands with sum 4 and weights 1 each: rand below 0.25 gives shield, below
            // 0.5 gravitation, below 0.75 coin, and anything else keeps the plain objector.
            float rand = UnityEngine.Random.value;
            GameObject typeObjector = objector;
            if (rand < prevalenceShield / sumPrevalence)
            {
                // A shield objector needs enough points and no other living shield objector;
                // otherwise a plain objector spawns instead.
                if (pointsShield <= points & shieldObjectorActive == false)
                {
                    typeObjector = shieldObjector;
                    shieldObjectorActive = true;
                } else
                {
                    typeObjector = objector;
                }
            }
            else if (rand < (prevalenceShield + prevalenceGravitation) / sumPrevalence)
            {
                if (pointsGravitation <= points & gravitationObjectorActive==false)
                {
                    typeObjector = gravitationObjector;
                    gravitationObjectorActive = true;            
                } else
                {
                    typeObjector = objector;
                }
            }
            else if (rand < (prevalenceGravitation + prevalenceShield + prevalenceCoin) / sumPrevalence)
            {
                typeObjector = coin;
            }
            // Picks a uniform random point in a box of the collider's size centred on the spawner.
            // The spawner is the parent, so ObjectorScript.Start finds it with
            // GetComponentInParent.
            GameObject copy = Instantiate(typeObjector, new Vector3(UnityEngine.Random.Range(bc.transform.position.x - bc.size.x / 2, bc.transform.position.x + bc.size.x / 2), UnityEngine.Random.Range(bc.transform.position.y - bc.size.y / 2, bc.transform.position.y + bc.size.y / 2), 0), typeObjector.transform.rotation, this.transform);
            spawnedObjectors.Add(copy);
            if (typeObjector == objector)
            {
                copy.transform.GetChild(0).GetChild(0).GetChild(0).localPosition = typeObjector.transform.GetChild(0).GetChild(0).GetChild(0).localPosition;
                copy.transform.GetChild(0).GetChild(0).GetChild(1).localPosition = typeObjector.transform.GetChild(0).GetChild(0).GetChild(1).localPosition;
            }
            // Integer division: at 25 points the factor is 2 * killCoins.
            copy.GetComponent<ObjectorScript>().multiplyCoins(points/10* killCoins);
            if (upgrade)
            {
                if (typeObjector == objector)
                {
                    // Example: maxHealth 10 at 25 points gives multiplyHealth(2), so maxHealth =
                    // 10 + (int)(10*2*1.5) = 40.
                    copy.GetComponent<ObjectorScript>().multiplyHealth(points / 10);
                } else if (typeObjector == gravitationObjector)
                {
                    copy.GetComponent<GravitationObjectorScript>().super = superBlackHole;
                }
            }
            // Passes the spawner's current pause state to the new enemy.
            copy.GetComponent<ObjectorScript>().OnGamePaused(gamePaused);
        } else if (spawnedObjectors.Count == 0 & bossActive & !bossDefeated)
        {
            //boss
            GameObject copy = Instantiate(endBosses[actualBoss], new Vector3(0,0,0), endBosses[actualBoss].transform.rotation, this.transform);
            // The list is no longer empty, so this branch does not spawn a second boss on the next
            // frame.
            spawnedObjectors.Add(copy);
            // Boss health and coins scale with the number of bosses already beaten.
            copy.GetComponent<ObjectorScript>().multiplyHealth(defeatedBosses);
            copy.GetComponent<BigObjectorScript>().multiplyCoins(defeatedBosses);
            // Uses the count before it is increased: with 3 bosses and defeatedBosses 0, boss 0
            // spawns and actualBoss becomes 1.
            actualBoss = ((defeatedBosses+1) % endBosses.Length);

        }
    }

    /** 
     * Holt die Punkte des gelöschten Objectors, löscht diesen aus der Liste
     */
    public void getPoints(int newPoints, int newCoins, GameObject gameObject)
    {
        points += newPoints;
        gameCoins += newCoins;
        pointsShow.text = string.Empty + points;
        coinsShow.text = string.Empty + gameCoins;
        // The highscore is saved right away, not at the end of the game.
        if (highscore < points)
        {
            highscore = points;
            PlayerPrefs.SetInt(saveHS, highscore);
            highscoreShow.text = "HS: " + highscore; 
        }
        // Example: start 3 at 47 points gives a target of 7; with maxNumberObjectors 5 it is
        // capped at 5.
        if ((startNumberObjectors + points / 10 < maxNumberObjectors) || maxNumberObjectors <= 0)
        {
            numberObjectors = startNumberObjectors + points / 10;
        }
        else
        {
            numberObjectors = maxNumberObjectors;
        }
        if (gameObject.tag == "ShieldObjector")
        {
            shieldObjectorActive = false;
        } else if (gameObject.tag == "GravitationObjector")
        {
            gravitationObjectorActive = false;
        } else if (gameObject.tag == "Boss")
        {
            // The early return skips the list removal below; the boss entry is dropped by the null
            // sweep in Update once the object is destroyed.
            defeatedBosses++;
            bossDefeated = true;
            return;
        }
        // Example: with pointsBoss 50 and one boss beaten, boss mode starts at 100 points.
        if (!upgrade & !bossActive && (defeatedBosses + 1) * pointsBoss <= points)
        {
            bossActive = true;
            foreach (GameObject go in spawnedObjectors)
            {
                // destroy() plays the death animation without calling getPoints, so cleared
                // enemies give no points or coins.
                go.GetComponent<ObjectorScript>().destroy();
            }
            spawnedObjectors.Clear();
            shieldObjectorActive = false;
            gravitationObjectorActive = false;
        }
        spawnedObjectors.Remove(gameObject);
    }
    
    public int getActualPoints()
    {
        return points;
    }

    public int getActualNumberObjectors()
    {
        return numberObjectors;
    }

    /**
     * Verwaltet Coins
     */

    public void OnGamePaused(Boolean b)
    {
        // Example: coins 500, gameCoins 30, coinsLastSave 0 gives 530 and saves it; a later call
        // with gameCoins 45 adds only 15.
        coins = coins + gameCoins - coinsLastSave;
        if (PlayerPrefs.GetInt(coinsSave) < coins)
        {
            PlayerPrefs.SetInt(coinsSave, coins);
            coinsLastSave = gameCoins;
        }
        gamePaused = b;
    }
}
