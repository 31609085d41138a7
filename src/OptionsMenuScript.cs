/*
 * Shows and stores three player options: inverted control, highlighted rockets and animated laser.
 * Start reads each one from PlayerPrefs as 0 or 1, writing 0 when the key is missing, and pushes
 * it into the static flags on EdgeScript, Rocket and Laser before setting the matching toggle. The
 * listeners are added only afterwards, so setting isOn at startup does not call the change
 * handlers; later toggle changes update the flag and write the key again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuScript : MonoBehaviour
{
    private Toggle invertedControl;
    private Toggle highligtingRocketsToggle;
    private Toggle animatedLaserToggle;

    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        // The three toggles are found by child name, so those children must exist under this
        // object.
        invertedControl = transform.Find("InvertedControl").GetComponent<Toggle>();
        highligtingRocketsToggle = transform.Find("HighlightingRockets").GetComponent<Toggle>();
        animatedLaserToggle = transform.Find("AnimatedLaser").GetComponent<Toggle>();
        if (PlayerPrefs.HasKey("inverted"))
        {
            // A stored 1 means true; any other stored value means false.
            EdgeScript.changeInverted(PlayerPrefs.GetInt("inverted")==1);
        }
        else
        {
            EdgeScript.changeInverted(false);
            PlayerPrefs.SetInt("inverted", 0);
        }
        // Reads the flag back after changeInverted has set it, so the toggle shows the value that
        // is in effect.
        invertedControl.isOn = EdgeScript.inverted;
        if (PlayerPrefs.HasKey("highlightedRockets"))
        {
            Rocket.highlighting = PlayerPrefs.GetInt("highlightedRockets")==1;
        }
        else
        {
            Rocket.highlighting = false;
            PlayerPrefs.SetInt("highlightedRockets", 0);
        }
        highligtingRocketsToggle.isOn = Rocket.highlighting;

        if (PlayerPrefs.HasKey("animatedLaser"))
        {
            Laser.animatedLaser = PlayerPrefs.GetInt("animatedLaser") == 1;
        }
        else
        {
            Laser.animatedLaser = false;
            PlayerPrefs.SetInt("animatedLaser", 0);
        }
        animatedLaserToggle.isOn = Laser.animatedLaser;

        // Each handler reads isOn again when the event fires, rather than using the event
        // argument.
        invertedControl.onValueChanged.AddListener(delegate
        {
            InvertedChanged(invertedControl.isOn);
        });
        highligtingRocketsToggle.onValueChanged.AddListener(delegate
        {
            HighlightingRocketsChanged(highligtingRocketsToggle.isOn);
        });
        animatedLaserToggle.onValueChanged.AddListener(delegate
        {
            AnimatedLaserChanged(animatedLaserToggle.isOn);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Changes take effect immediately and are saved as 1 or 0 under the same key that Start reads.
    /// </summary>
    private void InvertedChanged(Boolean newInverted)
    {
        EdgeScript.changeInverted(newInverted);
        if (newInverted)
        {
            PlayerPrefs.SetInt("inverted", 1);
        } else
        {
            PlayerPrefs.SetInt("inverted", 0);
        }
    }

    private void HighlightingRocketsChanged(Boolean newBool)
    {
        Rocket.highlighting = newBool;
        if (newBool)
        {
            PlayerPrefs.SetInt("highlightedRockets", 1);
        }
        else
        {
            PlayerPrefs.SetInt("highlightedRockets", 0);
        }
    }

    private void AnimatedLaserChanged(Boolean newBool)
    {
        Laser.animatedLaser = newBool;
        if (newBool)
        {
            PlayerPrefs.SetInt("animatedLaser", 1);
        }
        else
        {
            PlayerPrefs.SetInt("animatedLaser", 0);
        }
    }

    /// <summary>
    /// Each call flips the animator's impressum bool, so clicking twice opens and then closes the
    /// view.
    /// </summary>
    public void showImpressum()
    {
        anim.SetBool("impressum", !anim.GetBool("impressum"));
    }

    public void openPrivacyPolicy()
    {
        // Opens the privacy policy page in the system browser.
        Application.OpenURL("http://privacy.example/games/privacyPolicys.html");
    }
}
