/*
 * A boss objector that tracks health and shows it as whole-number text. It tints the sprite from
 * yellow (1,1,0) at full health toward red at zero. When health truncates to zero, it plays the
 * shot animation and reports points and coins to the spawner.
 */
using UnityEngine;

public class BigObjectorScript : ObjectorScript {
    
    public bool spawned;
	public bool boss = true;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
        Health = maxHealth;
        
        tm = transform.Find("Hitbox").GetComponentInChildren<TextMesh>();
        sr = transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
	}

	public override void loseLifes(float lifesteal) {
		if(!shot) {
			Health -= lifesteal;
			// Truncation means a remaining health of 0.7 already counts as destroyed, and Health
			// is then clamped to 0.
			if((int)Health <= 0) {
				shot = true;
                Health = 0;
				anim.SetBool("shot", true);
                objectorSpawner.getPoints(pointsForDestroying, coinsForDestroying, gameObject);
            }
            tm.text = (int)(Health) + "";
            sr.color = new Color(1f, Health / maxHealth, 0f);
        }
    }

    public override void multiplyCoins(float multiplicator) {
        // Coins grow exponentially: 10 coins with multiplicator 1 give (int)(10 × e) = 27.
        coinsForDestroying = (int)(coinsForDestroying * Mathf.Exp(multiplicator));
    }
}
