/*
 * Tests one kind of objector at a time. Each test makes the spawner favour that kind, through a
 * huge prevalence and, where needed, a zero points threshold, and then lowers or tunes it again.
 * Start.CentreField stacks the spawns at the centre and makes plain objectors hard to kill.
 * Results come from health, the shot flag, points, the shield fill images and the objects still in
 * the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectorTypeTests
{
    static Transform Shield(string cannon) => Play.Find("Player/" + cannon + "/Shield").transform;

    [Fact]
    public void AShieldObjectorHealsAndItsDeathRaisesShieldsThatTakeRocketsRegenerateAndDropTogether()
    {
        ObjectorSpawner spawner = Start.Game(saved: new[] { ("damageLvlSave", 3), ("shieldHealthLvlSave", 1) });
        spawner.prevalenceShield = 100000;
        spawner.pointsShield = 0;
        Play.Frames(5);
        ObjectorScript shield = Start.Objectors().OfType<shieldObjectorScript>().Single();
        Start.Aim(shield.rb.position.y);
        Play.Frames(30);
        // After 30 frames in the beam, a shield objector still has 34 to 44 health because it
        // heals itself.
        Assert.InRange(shield.Health, 34, 44);
        for (int i = 0; i < 200 && !shield.shot; i++) Play.Frames(1);
        Assert.True(shield.shot);
        // Its death raises shields on both cannons at once.
        Assert.True(Shield("CannonLeft").gameObject.activeSelf && Shield("CannonRight").gameObject.activeSelf);

        Image fill = null;
        // The loop waits, up to 400 frames, for the first shield whose fill drops below 1, which
        // means a rocket hit it.
        for (int i = 0; i < 400 && fill == null; i++)
        {
            Play.Frames(1);
            fill = new[] { "CannonLeft", "CannonRight" }.Select(c => Shield(c).Find("Shield1").GetComponent<Image>()).FirstOrDefault(f => f.fillAmount < 1);
        }
        Assert.NotNull(fill);
        Assert.InRange(fill.fillAmount, 0.5f, 0.52f);
        // The rocket took about half the shield, and the health bar stays full because the shield
        // absorbed the hit.
        Assert.Equal("100/100", Start.Text("Canvas/HealthBar/Text"));
        float grown;
        // The gain is measured over ten frames, and the measurement repeats if another hit made
        // the fill shrink in that window.
        do
        {
            float before = fill.fillAmount;
            Play.Frames(10);
            grown = fill.fillAmount - before;
        } while (grown < 0);
        Assert.InRange(grown, 0.5f / 10 / 6 - 0.001f, 0.5f / 10 / 6 + 0.001f);
        // When one fill's object goes inactive, both shields must have dropped together.
        for (int i = 0; i < 400 && fill.gameObject.activeInHierarchy; i++) Play.Frames(1);
        Assert.False(Shield("CannonLeft").gameObject.activeSelf || Shield("CannonRight").gameObject.activeSelf);
        Assert.Equal("100/100", Start.Text("Canvas/HealthBar/Text"));
    }

    [Fact]
    public void AGravitationTurretInTheBeamPullsRocketsTakesTheirDamageAndDiesMarkingWhatTouchesIt()
    {
        ObjectorSpawner spawner = Start.CentreField(Start.Game());
        spawner.prevalenceGravitation = 100000;
        Play.Frames(5);
        // The prevalence is set back to 0 after the first spawns, so exactly one turret exists.
        spawner.prevalenceGravitation = 0;
        GravitationObjectorScript turret = Start.One<GravitationObjectorScript>();
        Assert.Equal(75, turret.maxHealth);
        Start.Aim(0);
        bool black = false;
        for (int i = 0; i < 900 && !turret.shot; i++)
        {
            Play.Frames(1);
            // A rocket whose green channel is 0 has been turned black by touching the turret.
            black |= Object.FindObjectsOfType<Rocket>().Any(r => r.GetComponent<SpriteRenderer>().color.g == 0);
        }
        Assert.True(black);
        Assert.True(turret.shot);
        Assert.Equal(3, spawner.getActualPoints());
        // The turret's death removes every rocket and leaves explosions. Within three frames those
        // explosions add 1 to 3 points to the 3 the kill gave.
        Assert.Empty(Object.FindObjectsOfType<Rocket>());
        Assert.NotEmpty(Object.FindObjectsOfType<ExplosionScript>());
        Play.Frames(3);
        Assert.InRange(spawner.getActualPoints(), 4, 6);
    }

    [Fact]
    public void ATurretDyingBeforeTheBeamTouchedItHasNoRocketsToExplode()
    {
        ObjectorSpawner spawner = Start.Game();
        spawner.prevalenceGravitation = 100000;
        spawner.pointsGravitation = 0;
        Play.Frames(5);
        GravitationObjectorScript turret = Start.One<GravitationObjectorScript>();
        // Direct damage kills the turret without the beam ever touching it. It scores exactly 3
        // with no explosion points.
        turret.getDamage(1000);
        Assert.True(turret.shot);
        Assert.Equal(3, spawner.getActualPoints());
    }

    [Fact]
    public void WithTheBlackHoleAbilityBlackRocketsHitObjectorsForTwentyTimesTheirDamage()
    {
        ObjectorSpawner spawner = Start.CentreField(Start.Game("Menu/UpgradePlay", ("abilitiesBlackHoleLvlSave", 1), ("prevalenceBlackHoleLvlSave", 50), ("healthLvlSave", 148)));
        spawner.prevalenceObjector = 1;
        spawner.startNumberObjectors = 6;
        // A strip 10 wide and nearly flat spreads the six spawns across the centre line.
        spawner.GetComponent<BoxCollider2D>().size = new Vector2(10, 0.01f);
        Play.Frames(8);
        Assert.True(Start.One<GravitationObjectorScript>().super);
        Start.Aim(0);
        bool hit = false;
        for (int i = 0; i < 900 && !hit; i++)
        {
            // The loop stores each plain objector's health before a frame. A loss of at least 499
            // in that one frame is a black rocket's hit of 20 × 25 = 500, with a little tolerance
            // for other damage.
            var before = Start.Objectors().Where(o => o.GetType() == typeof(ObjectorScript)).ToDictionary(o => o, o => o.Health);
            Play.Frames(1);
            hit = before.Any(p => p.Value - p.Key.Health >= 499);
        }
        Assert.True(hit);
    }

    [Fact]
    public void TheBeamCollectsACoinAtOnceForItsCoins()
    {
        ObjectorSpawner spawner = Start.Game();
        spawner.prevalenceCoin = 100000;
        Play.Frames(5);
        CoinScript coin = Object.FindObjectsOfType<CoinScript>()[0];
        Start.Aim(coin.transform.position.y);
        // A single frame of the beam collects the coin. It adds coins in steps of 25 and no
        // points, and the label matches the run's coin count.
        Play.Frames(1);
        Assert.True(coin.shot);
        Assert.Equal(0, spawner.getActualPoints());
        Assert.Equal(ObjectorSpawner.gameCoins, int.Parse(Start.Text("Canvas/Coins")));
        Assert.True(ObjectorSpawner.gameCoins >= 25 && ObjectorSpawner.gameCoins % 25 == 0);
        Play.Frames(40);
        Assert.True(coin == null);
    }
}
