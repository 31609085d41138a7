/*
 * A coin objector without health. The first loseLifes call, of any amount, collects it once,
 * reporting points and coins and playing the shot animation.
 */
using UnityEngine;

public class CoinScript : ObjectorScript {
    private AudioSource coinSound;
	// Use this for initialization
	void Start () {
		objectorSpawner = GetComponentInParent<ObjectorSpawner>();
		anim = GetComponent<Animator>();
	}

    public override void objectorUpdate() {

    }

    public override void loseLifes(float lifesteal) {
        if(!shot) {
            shot = true;
            objectorSpawner.getPoints(pointsForDestroying, coinsForDestroying, gameObject);
            anim.SetBool("shot", true);
        }
    }

    public override void multiplyCoins(float multiplicator) {
        // Coins scale linearly: 5 coins with multiplicator 2 become 15.
        coinsForDestroying = (int)(coinsForDestroying * (multiplicator + 1));
    }

    public override void multiplyHealth(float multiplicator) {
        
    }
}
