/*
 * A turret that, at Start, picks the nearest Cannon as its fixed target. Each frame it turns
 * toward that target, and every shootFrequence milliseconds of real time it spawns a rocket at its
 * RocketSpawn child, pushed toward the target with force rocketSpeed. Its health is shown as an
 * integer in a parent TextMesh and is lowered by loseLifes.
 */
using UnityEngine;


public class ObjectorProgram : MonoBehaviour
{
    public float shootFrequence = 3000;
    /// <summary>
    /// Measures real time, so it keeps counting while timeScale is 0.
    /// </summary>
    private System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
    public int maxHealth = 100;
    public int rocketSpeed = 100;
    private Rigidbody2D rb;
    private Cannon nextAim;

    private float actualAngle;
    private Vector2 actualDirection;

    public GameObject rocket;
    private Rigidbody2D rbSpawn;
    private float Health;

    private float minDistance;
    public float time;

    private TextMesh tm;

    void Start()
    {
        Health = maxHealth;
        rb = GetComponent<Rigidbody2D>();
        rbSpawn = gameObject.transform.Find("RocketSpawn").gameObject.GetComponent<Rigidbody2D>();
        tm = GetComponentInParent<TextMesh>();
        Cannon[] list = FindObjectsOfType<Cannon>();
        for (int i = 0; i < list.Length; i++)
        {
            float distance = Mathf.Sqrt((rb.position.x - list[i].GetComponent<Rigidbody2D>().position.x) * (rb.position.x - list[i].GetComponent<Rigidbody2D>().position.x) + (rb.position.y - list[i].GetComponent<Rigidbody2D>().position.y) * (rb.position.y - list[i].GetComponent<Rigidbody2D>().position.y));
            // minDistance starts at 0, which marks that no cannon has been taken yet.
            if (distance < minDistance || minDistance == 0)
            {
                minDistance = distance;
                nextAim = list[i];
            }
        }
        sw.Start();
    }

    
    void Update()
    {
        actualDirection = new Vector2(nextAim.rb.position.x - rb.position.x, nextAim.rb.position.y - rb.position.y);
        actualAngle = 180 * Mathf.Atan2(nextAim.rb.position.y - rb.position.y, nextAim.rb.position.x - rb.position.x) / Mathf.PI;
        rb.MoveRotation(actualAngle);
        // No rocket is fired while paused, but since the stopwatch keeps running, one can fire on
        // the first frame after unpausing.
        if (sw.ElapsedMilliseconds >= shootFrequence && Time.timeScale != 0)
        {
            float distance = Mathf.Sqrt((rb.position.x - nextAim.rb.position.x) * (rb.position.x - nextAim.rb.position.x) + (rb.position.y - nextAim.rb.position.y) * (rb.position.y - nextAim.rb.position.y));
            GameObject spawnedRocket = Instantiate(rocket, rbSpawn.position, Quaternion.identity);
            spawnedRocket.GetComponent<Rigidbody2D>().MoveRotation(actualAngle);
            // Dividing by distance gives a unit direction: a target 3 right and 4 up is 5 away, so
            // the force is rocketSpeed * (0.6, 0.8).
            spawnedRocket.GetComponent<Rigidbody2D>().AddForce(rocketSpeed * actualDirection / distance);
            sw.Reset();
            sw.Start();
        }
        // The cast truncates, so 99.9 shows as 99.
        tm.text = "" + (int)Health;
    }

    public void loseLifes(float lifesteal)
    {
        Health -= lifesteal;
        tm.text = "" + (int)Health;
    }
}
