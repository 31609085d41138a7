using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Holds a Unity Ads hook; calling showAd performs no action.
/// </summary>
public class AdScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void showAd() {
	}
}
