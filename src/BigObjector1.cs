using UnityEngine;

/// <summary>
/// Empty Start and Update, so attaching it adds no behaviour.
/// </summary>
public class BigObjector1 : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }
    	
    // Update is called once per frame
    void Update () {
        
    }
}
