/*
 * Plays the challenge game with pointsBoss set to 1, so that the first kill calls a boss. The
 * first test checks the first boss's health, its damage zone, the points and coins it pays and the
 * field afterwards; the second checks the second boss's six launchers and their volley.
 * BossAfterEveryPoint starts a game with the given saved levels, tunes the spawner for bosses,
 * coins and shields, and sweeps until a point is scored. Both tests then take the boss with
 * Start.One and steer with Start.Aim.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>The challenge game with a boss after every point: the first kill calls one, with coins and a shield objector on the field.</summary>
    static ObjectorSpawner BossAfterEveryPoint(params (string, int)[] saved)
    {
        ObjectorSpawner spawner = Start.Game(saved: saved);
        spawner.pointsBoss = 1;
        spawner.startNumberObjectors = 6;
        spawner.prevalenceCoin = 500;
        spawner.prevalenceShield = 500;
        spawner.pointsShield = 0;
        Play.Frames(5);
        Start.Sweep(5, () => spawner.getActualPoints() > 0);
        return spawner;
    }

    [Fact]
    public void AtPointsBossTheFieldIsClearedAndTheFirstBossSwingsItsDamageZoneAndPaysOnDeath()
    {
        ObjectorSpawner spawner = BossAfterEveryPoint(("damageLvlSave", 1));
        Assert.Equal(1, spawner.getActualPoints());
        Assert.DoesNotContain(Start.Objectors(), o => !(o is BigObjectorScript));
        Assert.Contains(Object.FindObjectsOfType<CoinScript>(), coin => coin.tm.text == "0");
        int coins = ObjectorSpawner.gameCoins;
        Play.Frames(2);
        BigObjectorScript1 boss = Start.One<BigObjectorScript1>();
        Start.Aim(0);
        Assert.Equal(200, boss.Health);
        Assert.False(boss.spawned);
        GameObject zone = boss.transform.Find("DamageZone").gameObject;
        // Waits up to 600 frames for the damage zone to show, then expects health at about half of
        // the starting 200.
        for (int i = 0; i < 600 && !zone.activeSelf; i++) Play.Frames(1);
        Assert.InRange(boss.Health, 99, 100);
        // Waits until the health bar leaves 100/100, which shows the active zone has dealt damage.
        for (int i = 0; i < 600 && Start.Text("Canvas/HealthBar/Text") == "100/100"; i++) Play.Frames(1);
        Assert.True(zone.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Rocket>());
        Assert.NotEqual("100/100", Start.Text("Canvas/HealthBar/Text"));
        // Once the boss is shot, the points jump from 1 to 11 and the game's coins rise by exactly
        // 100.
        for (int i = 0; i < 600 && !boss.shot; i++) Play.Frames(1);
        Assert.Equal(11, spawner.getActualPoints());
        Assert.Equal(coins + 100, ObjectorSpawner.gameCoins);
        Assert.False(zone.activeSelf);
        Play.Frames(40);
        // Forty frames on, the boss compares equal to null because it has been destroyed, and
        // objectors, a shield objector among them, are back on the field.
        Assert.True(boss == null);
        Assert.NotEmpty(Start.Objectors());
        Assert.NotEmpty(Object.FindObjectsOfType<shieldObjectorScript>());
    }

    [Fact]
    public void TheSecondBossBuildsItsLauncherRingAndFiresFromEveryLauncher()
    {
        ObjectorSpawner spawner = BossAfterEveryPoint(Start.StrongBeam, ("healthLvlSave", 148));
        Start.Aim(0);
        Start.Sweep(5, () => Object.FindObjectsOfType<BigObjectorScript2>().Length > 0);
        BigObjectorScript2 boss = Start.One<BigObjectorScript2>();
        Assert.True(spawner.getActualPoints() >= 11);
        Start.Aim(3);
        // Waits up to 200 frames for the launcher ring to spawn, then allows one more frame before
        // counting the six launchers.
        for (int i = 0; i < 200 && !boss.spawned; i++) Play.Frames(1);
        Play.Frames(1);
        Assert.Equal(6, boss.transform.Find("Hitbox/Sprites/Launcher").childCount);
        // One shooting period at 60 frames a second, plus 2 frames: a shootFrequence of 2 would
        // give 122 frames. After that, each of the 6 launchers must have fired exactly one rocket.
        Play.Frames((int)(boss.shootFrequence * 60) + 2);
        Assert.Equal(6, Object.FindObjectsOfType<Rocket>().Length);
    }
}
