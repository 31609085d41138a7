/*
 * A pause button toggles Time.timeScale between 1 and 0 and sends OnGamePaused with the new state
 * to every GameObject in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour {
    public Button pauseButton;
    
	// Use this for initialization
	void Start () {
        pauseButton = transform.Find("PauseButton").GetComponent<Button>();
        pauseButton.onClick.AddListener(PauseClicked);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    
    void PauseClicked() {
        // Any time scale other than exactly 1 counts as paused, so the next click restores 1.
        if(Time.timeScale == 1f) {
            Time.timeScale = 0f;
            pauseGame(true);
        } else {
            Time.timeScale = 1f;
            pauseGame(false);
        }
    }
    
    void pauseGame(bool pauseGame) {
        GameObject[] allObjects = (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
		
        foreach (GameObject g in allObjects) { 
            g.SendMessage("OnGamePaused", pauseGame, SendMessageOptions.DontRequireReceiver);
        }
    }
}
