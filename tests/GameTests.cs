/*
 * Runs the game end to end through the Start helpers, the way a player would. Each test wipes
 * saved prefs, resets the static game flags and seeds the random generator, then boots the menu
 * and clicks into a scene. It then drives the scene by holding or releasing keys and stepping
 * whole frames, and checks transforms, UI text and PlayerPrefs. Every test depends on static state
 * such as Laser.gameOver and ObjectorScript.gamePaused, so the tests only hold because Start.Menu
 * resets that state and parallel runs are turned off.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// These are properties, so each read looks the cannon up again by its scene path and never
    /// keeps a cannon from a scene that has since been unloaded.
    /// </summary>
    static Cannon Left => Play.Find("Player/CannonLeft").GetComponent<Cannon>();
    static Cannon Right => Play.Find("Player/CannonRight").GetComponent<Cannon>();

    [Fact]
    public void MenuButtonsLoadTheGamesAndOpenOnePanelAtATime()
    {
        Start.Menu();
        Play.Click("Menu/OptionsButton");
        // Opening Upgrade while Options is open has to close Options, and the reverse is checked
        // below.
        Play.Click("Menu/UpgradeButton");
        Assert.False(Play.Find("Menu/OptionsMenu").activeSelf);
        Assert.True(Play.Find("Menu/UpgradeMenu").activeSelf);
        Play.Click("Menu/OptionsButton");
        Assert.False(Play.Find("Menu/UpgradeMenu").activeSelf);
        Play.Click("Menu/PlayButton");
        // The scene change only shows up in the active scene after a frame has run.
        Play.Frames(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.False(Start.One<ObjectorSpawner>().upgrade);
        // This boots the menu again from scratch and enters through the upgrade button, so the
        // spawner it finds belongs to the new scene.
        Start.Game("Menu/UpgradePlay");
        Assert.Equal("UpgradeGame", SceneManager.GetActiveScene().name);
        Assert.True(Start.One<ObjectorSpawner>().upgrade);
    }

    [Fact]
    public void KeysMoveTheCannonsWithinTheirRangeAndTheLaserSitsBetween()
    {
        Start.Game();
        Play.Frames(1);
        // W lowers the left cannon, and DownArrow raises the right one, which is already at its
        // top of 4. After ten frames the left cannon has fallen one unit, from 4 to 3, which is
        // 0.1 per frame.
        Start.Keys(true, KeyCode.W, KeyCode.DownArrow);
        Play.Frames(10);
        Assert.Equal(3f, Left.transform.position.y, 3);
        Assert.Equal(4f, Right.transform.position.y, 3);
        Assert.True(Left.active && Right.active);
        Transform laser = Play.Find("Laser").transform;
        // The laser sits at the midpoint of the two cannons: (3 + 4) / 2 = 3.5, and x is 0 because
        // the cannons mirror each other.
        Assert.Equal(3.5f, laser.position.y, 3);
        Assert.Equal(0f, laser.position.x, 3);
        // The angle runs from the right cannon to the left one: dy = 3 - 4 = -1 and dx = -16, so
        // the cannons are 16 apart. The child's length is sqrt(1 + 256) / 16, so a flat beam would
        // have a scale of 1.
        Assert.Equal(180 * Mathf.Atan2(-1, -16) / Mathf.PI, laser.GetComponent<Rigidbody2D>().rotation, 3);
        Assert.Equal(Mathf.Sqrt(257) / 16, laser.GetChild(0).localScale.x, 3);
        Play.Frames(100);
        // Another 100 frames would carry the left cannon far below -4, so it must stop at its
        // lower limit; the range allows a little overshoot.
        Assert.InRange(Left.transform.position.y, -4.11f, -3.9f);
        Start.Keys(false, KeyCode.DownArrow);
        Play.Frames(1);
        // A cannon counts as active only while a key for its side is held.
        Assert.False(Right.active);
    }

    [Fact]
    public void TheBeamDrainsObjectorsAndAKillScoresAndSavesTheHighscore()
    {
        ObjectorSpawner spawner = Start.Game();
        Play.Frames(5);
        ObjectorScript target = Start.Objectors()[0];
        // Both cannons line up with the target's height, so the beam runs through it.
        Start.Aim(target.rb.position.y);
        Play.Frames(30);
        // After 30 frames the target is hurt but not yet dead.
        Assert.InRange(target.Health, 0.5f, 8);
        Play.Frames(90);
        // A destroyed Unity object compares equal to null, and that is how the kill shows up.
        Assert.True(target == null);
        Assert.True(spawner.getActualPoints() >= 1);
        Assert.Equal("" + spawner.getActualPoints(), Start.Text("Canvas/Points"));
        Assert.Equal("HS: " + spawner.getActualPoints(), Start.Text("Canvas/HS"));
        // The points label, the highscore label and the saved highscore must all agree after the
        // kill.
        Assert.Equal(spawner.getActualPoints(), PlayerPrefs.GetInt(Scenes.SaveHS));
    }

    [Fact]
    public void ReleasingBothCannonsPausesAndHoldingResumes()
    {
        Start.Game();
        // With no key held, the game pauses within two frames: time stops, the pause canvas shows
        // and both handle hints appear.
        Play.Frames(2);
        Assert.Equal(0, Time.timeScale);
        Assert.True(ObjectorScript.gamePaused);
        Assert.True(Play.Find("PauseMenu").GetComponent<Canvas>().enabled);
        Assert.True(Play.Find("EdgeLeft/Handle/Hint").activeSelf && Play.Find("EdgeRight/Handle/Hint").activeSelf);
        Start.HoldBoth();
        Play.Frames(2);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ObjectorScript.gamePaused);
        Assert.False(Play.Find("PauseMenu").GetComponent<Canvas>().enabled);
        Assert.False(Play.Find("EdgeLeft/Handle/Hint").activeSelf);
    }

    [Fact]
    public void TheSpawnerKeepsTheFieldFullWithOneShieldObjectorAtATime()
    {
        ObjectorSpawner spawner = Start.Game();
        // A huge prevalence with no points threshold makes the spawner pick a shield objector
        // whenever it is allowed to. Even so, only one may exist at a time.
        spawner.prevalenceShield = 100000;
        spawner.pointsShield = 0;
        Play.Frames(10);
        var spawned = Start.Objectors();
        Assert.Equal(spawner.startNumberObjectors, spawned.Length);
        Assert.Single(spawned.OfType<shieldObjectorScript>());
        Assert.Equal(2, spawned.Count(o => o.GetType() == typeof(ObjectorScript)));
    }

    [Fact]
    public void InTheUpgradeGamePointsRaiseTheFieldAndNewObjectorsHealthAndCoins()
    {
        // A strong beam kills in one frame, so every sweep scores. The raised health level keeps
        // the cannons alive long enough.
        ObjectorSpawner spawner = Start.Game("Menu/UpgradePlay", Start.StrongBeam, ("healthLvlSave", 148));
        // The loop sweeps at most 20 times and stops once the score reaches 10. With 10 to 19
        // points, the field should hold 4 objectors.
        for (int i = 0; i < 20 && spawner.getActualPoints() < 10; i++) Start.Sweep();
        Assert.InRange(spawner.getActualPoints(), 10, 19);
        Assert.Equal(4, spawner.getActualNumberObjectors());
        Play.Frames(5);
        // The last objector found was spawned after scoring, so its health, damage and coins show
        // how they scale with points.
        ObjectorScript fresh = Start.Objectors().Last();
        Assert.Equal(25, fresh.maxHealth);
        Assert.Equal(5 * Mathf.Sqrt(2.4f), fresh.damage, 3);
        Assert.Equal(10, fresh.coinsForDestroying);
    }

    [Fact]
    public void ObjectorsFireRocketsThatHitTheNearestCannonAndExplode()
    {
        // The saved highlight option should make a rocket's first child's sprite visible.
        Start.Game(saved: ("highlightedRockets", 1));
        Start.HoldBoth();
        Play.Frames(185);
        Rocket rocket = Object.FindObjectsOfType<Rocket>().First();
        Assert.True(rocket.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        ObjectorScript shooter = Start.Objectors().OrderBy(o => (o.rb.position - rocket.rb.position).magnitude).First();
        // Each shooter aims at the cannon on its own half of the field, and its rotation is that
        // direction's angle in degrees.
        Cannon aim = shooter.rb.position.x < 0 ? Left : Right;
        Assert.Equal(180 * Mathf.Atan2(aim.rb.position.y - shooter.rb.position.y, aim.rb.position.x - shooter.rb.position.x) / Mathf.PI, shooter.rb.rotation, 2);
        for (int i = 0; i < 300 && rocket != null; i++) Play.Frames(1);
        Assert.True(rocket == null);
        // The health label reads as "current/100". A hit lowers it in steps of 5, and the slider
        // shows the same value as a fraction.
        int health = int.Parse(Start.Text("Canvas/HealthBar/Text").Split('/')[0]);
        Assert.True(health < 100 && health % 5 == 0);
        Assert.Equal(health / 100f, Play.Find("Canvas/HealthBar").GetComponent<Slider>().value, 3);
        // XOR: exactly one cannon plays its damage animation.
        Assert.True((Left.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("gettingDamage")) ^ (Right.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("gettingDamage")));
        var explosions = Object.FindObjectsOfType<ExplosionScript>();
        Assert.NotEmpty(explosions);
        Play.Frames(40);
        Assert.All(explosions, e => Assert.True(e == null));
    }

    [Fact]
    public void RocketsThatMissLeaveTheFieldAndAreDestroyed()
    {
        Start.Game();
        Start.HoldBoth();
        for (int i = 0; i < 300 && Object.FindObjectsOfType<Rocket>().Length == 0; i++) Play.Frames(1);
        var rockets = Object.FindObjectsOfType<Rocket>();
        // Releasing S and DownArrow leaves W and UpArrow held, which lowers both cannons out of
        // the rockets' path. The rockets then fly off the field and are destroyed, and health
        // stays full.
        Start.Keys(false, KeyCode.S, KeyCode.DownArrow);
        Play.Frames(150);
        Assert.All(rockets, r => Assert.True(r == null));
        Assert.Equal("100/100", Start.Text("Canvas/HealthBar/Text"));
    }

    [Fact]
    public void HealthAtZeroEndsTheGameAndSavesTheCoins()
    {
        Start.Game("Menu/UpgradePlay", (MenuScript.coinsSave, 40));
        Start.HoldBoth();
        // With both cannons held still, rockets keep hitting until health runs out. The loop
        // allows up to 1000 frames.
        for (int i = 0; i < 1000 && !Laser.gameOver; i++) Play.Frames(1);
        Assert.True(Laser.gameOver);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Find("PauseMenu/GameOverCanvas").GetComponent<Canvas>().enabled);
        Assert.Contains("PauseMenu/GameOverCanvas/PointsText: You got 0 coins!", Play.Show());
        Assert.Equal("0/10", Start.Text("Canvas/HealthBar/Text"));
        Assert.False(Play.Find("PauseMenu/MultiplyCoinsButton").activeSelf);
        // The run earned no coins, so the 40 coins saved at the start stay the same, and the
        // button that multiplies coins is hidden.
        Assert.Equal(40, PlayerPrefs.GetInt(MenuScript.coinsSave));
    }
}
