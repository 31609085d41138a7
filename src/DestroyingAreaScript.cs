using UnityEngine;

public class DestroyingAreaScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Destroys whatever enters its trigger, regardless of tag.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision) {
        Destroy(collision.gameObject);
    }
}
