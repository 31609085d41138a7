using UnityEngine;

/// <summary>
/// Stores the rate its owner sets. Cannon multiplies it by the frame time.
/// </summary>
public class DamageZoneScript : MonoBehaviour {
    private float damagePerSecond;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    public float getDamagePerSecond() {
        return damagePerSecond;
    }
    
    public void setDamagePerSecond(float f) {
        damagePerSecond = f;
    }
}
