using UnityEngine;
using System.Diagnostics;

public class ExplosionScript : MonoBehaviour {
    public Animator animator;
    Stopwatch sw = new Stopwatch();
	// Use this for initialization
	void Start () {
        animator = GetComponentInChildren<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // Removes the object once the child animator reaches a state tagged Destroy.
        if(animator.GetCurrentAnimatorStateInfo(0).IsTag("Destroy")) {
            Destroy(gameObject);
        }
	}
    
    void OnGamePaused(bool pause) {
    }
}
