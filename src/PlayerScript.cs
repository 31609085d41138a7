using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks player health and starts game over when it reaches zero.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    /**
     * Player Script für Leben 
     */

    private float health;
    public float maxHealth = 100;   //Maximale Leben des Spielers
    public bool upgrade = true;     //Ist das Upgrade aktiv?
    public Slider HealthBar;       //Healthbar im Spielcanvas
    public Cannon c1;       //Geschütze (Für Shield)
    public Cannon c2;
    public Canvas gameOverCanvas;   //GameOverCanvas

    // Start is called before the first frame update
    void Start()
    {
        if (upgrade)
        {
            // Upgrade slot 1 holds the max health, truncated to an int.
            maxHealth = (int)MenuScript.upgradeValues[1];
        }
        health = maxHealth;
        HealthBar.gameObject.transform.Find("Text").GetComponent<Text>().text = health + "/" + maxHealth;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Verliert Gesundheit
    public void loseHealth(float damage)
    {
        health -= damage;
        // Clamped at 0 so the bar and text never show a negative value.
        if (health <= 0)
        {
            health = 0;
            activateGameOver();
        }
        HealthBar.value = health / maxHealth;
        HealthBar.gameObject.transform.Find("Text").GetComponent<Text>().text = (int)health + "/" + maxHealth;
    }

    public void deactivateShield()
    {
        c1.deactivateShield();
        c2.deactivateShield();
    }

    //Aktiviert GameOver-Modus, deshalb wird alles im Loop auf ein Event von GameOver getestet
    private void activateGameOver()
    {
        gameOverCanvas.enabled = true;
        gameOverCanvas.transform.localScale = new Vector2(1, 1);
        gameOverCanvas.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
        gameOverCanvas.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1); ;
        gameOverCanvas.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // Freezing time stops Time.deltaTime movement; every object is then told about game over
        // through SendMessage.
        Time.timeScale = 0;
        Object[] objects = Object.FindObjectsOfType(typeof(GameObject));
        foreach (GameObject gameObject in objects) 
        {
            // DontRequireReceiver lets objects with no GameOver method be skipped without an
            // error.
            gameObject.SendMessage("GameOver", SendMessageOptions.DontRequireReceiver);
        }
    }
}
