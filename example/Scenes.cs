/*
 * Builds each scene's objects in code and hands the builders to EngineHost by name, so a scene is
 * created only when a frame loads that name, right after the previous scene's objects have been
 * cleared. Small helpers create an object under a parent at a local position, add a component or a
 * box, or give an Animator its states; the builders then wire the inspector fields of the game's
 * scripts to the objects they create. Templates are built as inactive roots, so they stay out of
 * every frame's scripts, animators and physics. One Game builder serves both game modes, differing
 * only in the upgrade flags and the save key.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as Unity would load them from its scene files: the objects,
/// components, tags and inspector values that the scripts look up. Sprites are blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Save keys for the scripts' saveHS fields: the menu gets both, while the spawner gets one of
    /// them by mode, so the two game modes are handed different keys.
    /// </summary>
    public const string SaveHS = "highscore";
    public const string SaveUpgradeHS = "upgradeHighscore";

    /// <summary>
    /// Only stores the builders; nothing is built until a frame loads one of these names, so this
    /// has to run before the first frame after a LoadScene, as Play.Boot does. Registering a name a
    /// second time replaces its builder.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Menu", Menu);
        // Both game scenes use the same builder; the flag only sets the upgrade fields and picks
        // the save key.
        EngineHost.RegisterScene("Game", () => Game(false));
        EngineHost.RegisterScene("UpgradeGame", () => Game(true));
    }

    /// <summary>
    /// SetParent with false keeps local values, and localPosition is then set outright, so x and y
    /// are always relative to the parent (world values when parent is null). Every object gets a
    /// tag, "Untagged" unless one is given.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Deactivated at once, so its scripts never start, its Animator never advances, and its boxes
    /// and bodies are skipped by physics, since EngineHost only looks at objects active in the
    /// hierarchy.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject go = Go(name, null, 0, 0, tag);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The Text sits on a new child object named name, not on parent itself.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Only that one component is added: buttons, toggles, sliders and images get no children,
    /// graphics or listeners unless a caller adds them.
    /// </summary>
    static T Ui<T>(string name, Transform parent) where T : Component => Go(name, parent).AddComponent<T>();

    /// <summary>
    /// Size is in local units; the overlap test multiplies it by the object's lossyScale.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// Example of how Animator.Advance uses these: State("Dying", length: 0.5f, next: "Gone")
    /// leaves Dying once 0.5 s of scaled time has passed, about 30 frames of 1/60 s at timeScale 1;
    /// State("Idle", when: "shot", to: "Dying") leaves Idle in the first Advance after the bool
    /// shot is true. A state with neither when nor next never leaves.
    /// </summary>
    static AnimatorState State(string name, string tag = null, float length = 0, string next = null, string when = null, string to = null) =>
        new AnimatorState { name = name, tag = tag, length = length, next = next, when = when, to = to };

    /// <summary>
    /// With no states the Animator has no current state, so Advance does nothing and its state info
    /// matches no name or tag; with states, the first one is entered at once.
    /// </summary>
    static Animator Animate(GameObject go, params AnimatorState[] states)
    {
        Animator animator = go.AddComponent<Animator>();
        if (states.Length > 0) EngineHost.SetStates(animator, states);
        return animator;
    }

    /// <summary>Shot → a dying state → a state tagged "Destroy"; a boss enters through "Spawning".</summary>
    static Animator Dying(GameObject go, bool boss = false) => boss
        ? Animate(go, State("Spawning", "Spawning", 1, "Idle"), State("Idle", when: "shot", to: "Dying"), State("Dying", length: 0.5f, next: "Gone"), State("Gone", "Destroy"))
        : Animate(go, State("Idle", when: "shot", to: "Dying"), State("Dying", length: 0.5f, next: "Gone"), State("Gone", "Destroy"));

    /// <summary>The hit box tagged "Objector", three levels below the root (Laser and Rocket look it up so).</summary>
    static GameObject HitBox(GameObject root, string body, float size)
    {
        GameObject hitbox = Go("Hitbox", root.transform);
        hitbox.AddComponent<Rigidbody2D>();
        // The Rigidbody2D on Hitbox is the nearest body above the tagged box, so trigger messages
        // for that box go both to the box's own object and to Hitbox, and boxes under the same
        // Hitbox are never tested against each other.
        GameObject hit = Go(body, Go("Body", hitbox.transform).transform, 0, 0, "Objector");
        hit.AddComponent<SpriteRenderer>();
        Box(hit, size, size);
        return hit;
    }

    /// <summary>
    /// One Canvas root holds every button, toggle, label and upgrade panel of the menu;
    /// MenuScript's fields are pointed at the pieces it is given here.
    /// </summary>
    static void Menu()
    {
        GameObject menu = Go("Menu");
        menu.AddComponent<Canvas>();
        MenuScript script = menu.AddComponent<MenuScript>();
        script.saveHS = SaveHS;
        script.saveUpgradeHS = SaveUpgradeHS;
        // Both buttons get a child with the same name, so only the parent tells them apart in a
        // path, e.g. Menu/PlayButton/Highscore.
        Label("Highscore", Ui<Button>("PlayButton", menu.transform).transform);
        Label("Highscore", Ui<Button>("UpgradePlay", menu.transform).transform);
        Transform options = Go("OptionsMenu", menu.transform).transform;
        Ui<Toggle>("InvertedControl", options);
        script.highligtingRocketsToggle = Ui<Toggle>("HighlightingRockets", options);
        script.animatedLaserToggle = Ui<Toggle>("AnimatedLaser", options);
        script.adsToggle = Ui<Toggle>("Ads", options);
        Transform upgrades = Go("UpgradeMenu", menu.transform).transform;
        script.damagePanel = Panel("Damage", upgrades);
        script.healthPanel = Panel("Health", upgrades);
        script.prevalenceShieldPanel = Panel("PrevalenceShield", upgrades);
        script.regenerationShieldPanel = Panel("RegenerationShield", upgrades);
        script.shieldHealthPanel = Panel("ShieldHealth", upgrades);
        script.prevalenceBlackHolePanel = Panel("PrevalenceBlackHole", upgrades);
        script.abilitiesBlackHolePanel = Panel("AbilitiesBlackHole", upgrades);
        script.prevalenceCoinsPanel = Panel("PrevalenceCoins", upgrades);
        script.killcoinsPanel = Panel("Killcoins", upgrades);
        script.optionsButton = Ui<Button>("OptionsButton", menu.transform);
        script.upgradeButton = Ui<Button>("UpgradeButton", menu.transform);
        script.versionText = Label("Version", menu.transform);
        script.coinsShow = Label("Coins", menu.transform);
    }

    /// <summary>An upgrade panel: a Text whose child 0 is its buy Button with "Costs", a "Text" and "Values" with two Texts.</summary>
    static Text Panel(string name, Transform parent)
    {
        // The order of these calls sets the child order: Buy is created first and so becomes child
        // 0; adding anything above it would change which child is the button.
        Text panel = Label(name, parent);
        Label("Costs", Ui<Button>("Buy", panel.transform).transform);
        Label("Text", panel.transform);
        Transform values = Go("Values", panel.transform).transform;
        Label("Value", values);
        Label("NextValue", values);
        return panel;
    }

    /// <summary>"Game" is the challenge mode (no upgrades, bosses on); "UpgradeGame" uses the shop's upgrades.</summary>
    static void Game(bool upgrade)
    {
        // The stub's Camera.main is the first active Camera found, and its ScreenToWorldPoint
        // returns its input unchanged, so screen positions given to this camera are world
        // positions.
        Go("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>();

        // The HUD and the pause menu
        GameObject hud = Go("Canvas");
        hud.AddComponent<Canvas>();
        Ui<Button>("PauseButton", hud.transform);
        hud.AddComponent<CanvasScript>();
        Slider healthBar = Ui<Slider>("HealthBar", hud.transform);
        Label("Text", healthBar.transform);

        GameObject pause = Go("PauseMenu");
        // A disabled Canvas makes Play.OnScreen reject everything under PauseMenu, so Show skips
        // it and Click refuses its buttons; the objects stay active, so PauseMenuScript still
        // starts and updates.
        pause.AddComponent<Canvas>().enabled = false;
        PauseMenuScript pauseMenu = pause.AddComponent<PauseMenuScript>();
        pauseMenu.multiplyFactor = 2;
        pauseMenu.adProbability = 0.5f;
        Ui<Button>("RestartButton", pause.transform);
        Ui<Button>("MenuButton", pause.transform);
        Ui<Button>("OptionsButton", pause.transform);
        GameObject options = Go("OptionsMenu", pause.transform);
        // Unlike the Canvas-hidden parts, this panel, MultiplyCoinsPanel and MultiplyCoinsButton
        // start inactive: their scripts and animators don't run until the objects are activated.
        options.SetActive(false);
        OptionsMenuScript optionsMenu = options.AddComponent<OptionsMenuScript>();
        // The bool impressum drives both ways: true leads from Closed to Impressum, false back to
        // Closed, each in the first Advance after the bool changes.
        Animate(options, State("Closed", when: "impressum", to: "Impressum"), State("Impressum", when: "!impressum", to: "Closed"));
        Ui<Toggle>("InvertedControl", options.transform);
        Ui<Toggle>("HighlightingRockets", options.transform);
        Ui<Toggle>("AnimatedLaser", options.transform);
        // These two buttons are the only ones in this scene whose listeners are wired here;
        // OptionsMenuScript is already on the object, though inactive.
        Ui<Button>("ImpressumButton", options.transform).onClick.AddListener(optionsMenu.showImpressum);
        Ui<Button>("PrivacyPolicyButton", options.transform).onClick.AddListener(optionsMenu.openPrivacyPolicy);
        GameObject multiplyPanel = Go("MultiplyCoinsPanel", pause.transform);
        multiplyPanel.SetActive(false);
        Ui<Button>("PlusButton", multiplyPanel.transform);
        Button multiply = Ui<Button>("MultiplyCoinsButton", pause.transform);
        multiply.gameObject.SetActive(false);
        // Active leaves for Inactive once the bool Inactive is true; Inactive has no way out.
        Animate(multiply.gameObject, State("Active", when: "Inactive", to: "Inactive"), State("Inactive"));
        Label("Text", multiply.transform);
        Ui<Image>("Image", multiply.transform);
        // GameOverCanvas is hidden twice, by its own disabled Canvas and by PauseMenu's, so
        // enabling one of them alone leaves it off screen.
        Canvas gameOver = Ui<Canvas>("GameOverCanvas", pause.transform);
        gameOver.enabled = false;
        Label("PointsText", gameOver.transform);

        // The player: two cannons, the beam between them and the edges they move along
        GameObject playerObject = Go("Player");
        PlayerScript player = playerObject.AddComponent<PlayerScript>();
        player.upgrade = upgrade;
        player.HealthBar = healthBar;
        player.gameOverCanvas = gameOver;
        // The cannons sit at local x −8 and 8, y 4, under Player at the origin, so their world
        // positions are (−8, 4) and (8, 4).
        player.c1 = Cannon("CannonLeft", playerObject.transform, -8);
        player.c2 = Cannon("CannonRight", playerObject.transform, 8);

        GameObject laserObject = Go("Laser", null, 0, 4);
        Laser laser = laserObject.AddComponent<Laser>();
        laser.c1 = player.c1;
        laser.c2 = player.c2;
        laserObject.AddComponent<Rigidbody2D>();
        // Centred at (0, 4), this 16 × 0.3 box spans x −8 to 8, reaching the centres of both 1 × 1
        // cannon boxes; as the laser and each cannon have separate bodies, those pairs overlap
        // from the first physics step.
        Box(laserObject, 16, 0.3f);
        Transform beam = Go("Beam", laserObject.transform).transform;
        Go("BeamSprite", beam).AddComponent<SpriteRenderer>();
        GameObject animation = Go("LaserAnimation", beam);
        Animate(animation, State("Glow"));
        Go("Spark1", animation.transform).AddComponent<SpriteRenderer>();
        Go("Spark2", animation.transform).AddComponent<SpriteRenderer>();

        // Each edge sits at its cannon's world position; the left one is driven by W and S, the
        // right one by the up and down arrows.
        Edge("EdgeLeft", -8, player.c1, KeyCode.W, KeyCode.S);
        Edge("EdgeRight", 8, player.c2, KeyCode.UpArrow, KeyCode.DownArrow);

        // Four boxes frame the field: strips 30 × 2 at y = ±7 cover y 6 to 8 and −8 to −6, strips
        // 2 × 16 at x = ±12 cover x 11 to 13 and −13 to −11. They have no Rigidbody2D, so they
        // only meet boxes that do.
        foreach (var (x, y, w, h) in new[] { (0f, 7f, 30f, 2f), (0f, -7f, 30f, 2f), (-12f, 0f, 2f, 16f), (12f, 0f, 2f, 16f) })
        {
            GameObject area = Go("DestroyingArea", null, x, y);
            area.AddComponent<DestroyingAreaScript>();
            Box(area, w, h);
        }

        // The spawner and the prefabs it copies
        GameObject explosion = Prefab("Explosion");
        explosion.AddComponent<ExplosionScript>();
        GameObject blast = Go("Animation", explosion.transform);
        blast.AddComponent<SpriteRenderer>();
        // The blast animation ends in the state tagged Destroy after 0.5 s and stays there.
        Animate(blast, State("Explode", length: 0.5f, next: "Done"), State("Done", "Destroy"));
        // Rocket, and BossRocket in Boss2, get the Explosion template itself as explosionObject.
        GameObject rocket = Rocket("Rocket", explosion);

        GameObject spawnerObject = Go("ObjectorSpawner");
        ObjectorSpawner spawner = spawnerObject.AddComponent<ObjectorSpawner>();
        // Disabled at once, so physics leaves it out of every overlap test, while its 10 × 6 size
        // stays readable.
        Box(spawnerObject, 10, 6).enabled = false;
        spawner.upgrade = upgrade;
        spawner.saveHS = upgrade ? SaveUpgradeHS : SaveHS;
        spawner.pointsShow = Label("Points", hud.transform, "0");
        spawner.highscoreShow = Label("HS", hud.transform);
        spawner.coinsShow = Label("Coins", hud.transform);
        spawner.startNumberObjectors = 3;
        spawner.maxNumberObjectors = 10;
        spawner.prevalenceObjector = 500;
        spawner.prevalenceShield = 20;
        spawner.prevalenceGravitation = 20;
        spawner.prevalenceCoin = 40;
        spawner.pointsShield = 10;
        spawner.pointsGravitation = 20;
        spawner.pointsBoss = 30;

        // Same three-level depth as HitBox (Objector/ObjectorPhysics/Body/ObjectorSprite), with
        // the body on ObjectorPhysics; the tagged box is shifted 0.25 and RocketSpawn 0.58 along
        // Body's local x.
        GameObject objector = Prefab("Objector");
        ObjectorScript plain = objector.AddComponent<ObjectorScript>();
        plain.rocket = rocket;
        plain.damage = 5;
        plain.rocketSpeed = 4;
        plain.upgrade = upgrade;
        objector.AddComponent<TextMesh>();
        Dying(objector);
        GameObject physics = Go("ObjectorPhysics", objector.transform);
        physics.AddComponent<Rigidbody2D>();
        Transform body = Go("Body", physics.transform).transform;
        GameObject sprite = Go("ObjectorSprite", body, 0.25f, 0, "Objector");
        sprite.AddComponent<SpriteRenderer>();
        Box(sprite, 1, 1);
        Go("RocketSpawn", body, 0.58f).AddComponent<Rigidbody2D>();
        spawner.objector = objector;

        GameObject shieldObjector = Prefab("ShieldObjector", "ShieldObjector");
        shieldObjectorScript shield = shieldObjector.AddComponent<shieldObjectorScript>();
        // The chained assignment starts the shield at full health, 50.
        shield.maxHealth = shield.Health = 50;
        shield.regPerSec = 20;
        shieldObjector.AddComponent<Rigidbody2D>();
        shieldObjector.AddComponent<SpriteRenderer>();
        Dying(shieldObjector);
        Go("ShieldDublicate", Go("AnimationSprites", shieldObjector.transform).transform).AddComponent<SpriteRenderer>();
        HitBox(shieldObjector, "ShieldSprite", 1);
        Go("Health", shieldObjector.transform).AddComponent<TextMesh>();
        spawner.shieldObjector = shieldObjector;

        GameObject gravitationObjector = Prefab("GravitationObjector", "GravitationObjector");
        GravitationObjectorScript gravitation = gravitationObjector.AddComponent<GravitationObjectorScript>();
        gravitation.pointsForDestroying = 3;
        gravitation.coinsForDestroying = 30;
        gravitation.tm = gravitationObjector.AddComponent<TextMesh>();
        gravitationObjector.AddComponent<Rigidbody2D>();
        Dying(gravitationObjector);
        Go("Kreis", gravitationObjector.transform).AddComponent<SpriteRenderer>();
        Animate(Go("GravitationAnimation", gravitationObjector.transform), State("Pull"));
        // Field's nearest body is the root's, while Core's is Hitbox's, so the 1.2 field box and
        // the 1 × 1 core, both centred on the root, overlap and exchange trigger messages in each
        // physics step.
        Box(Go("Field", gravitationObjector.transform, 0, 0, "GravitationObjector"), 1.2f, 1.2f);
        HitBox(gravitationObjector, "Core", 1);
        spawner.gravitationObjector = gravitationObjector;

        GameObject coin = Prefab("Coin");
        CoinScript coinScript = coin.AddComponent<CoinScript>();
        coinScript.pointsForDestroying = 0;
        coinScript.coinsForDestroying = 25;
        coinScript.tm = coin.AddComponent<TextMesh>();
        Dying(coin);
        // The coin's SpriteRenderer is the one on its tagged CoinSprite box, not on the root.
        coinScript.sr = HitBox(coin, "CoinSprite", 0.8f).GetComponent<SpriteRenderer>();
        spawner.coin = coin;

        // The order of this array is the order of the bosses as the spawner is given them.
        spawner.endBosses = new[] { Boss1(), Boss2(explosion) };
    }

    static Cannon Cannon(string name, Transform player, float x)
    {
        GameObject go = Go(name, player, x, 4, "ObjectorAim");
        Cannon cannon = go.AddComponent<Cannon>();
        go.AddComponent<Rigidbody2D>();
        // A shot sends the cannon to gettingDamage for 0.3 s; if the bool shot is still true on
        // its return, Idle leaves again in the next Advance.
        Animate(go, State("Idle", when: "shot", to: "gettingDamage"), State("gettingDamage", length: 0.3f, next: "Idle"));
        Box(go, 1, 1);
        // The shield starts inactive, so its 2.5 × 2.5 box takes no part in physics until it is
        // activated.
        GameObject shield = Go("Shield", go.transform, 0, 0, "Shield");
        shield.SetActive(false);
        Box(shield, 2.5f, 2.5f);
        Ui<Image>("Shield1", shield.transform);
        Ui<Image>("Shield2", shield.transform);
        return cannon;
    }

    static void Edge(string name, float x, Cannon cannon, KeyCode up, KeyCode down)
    {
        GameObject edge = Go(name, null, x, 4);
        EdgeScript script = edge.AddComponent<EdgeScript>();
        script.cannon = cannon;
        script.upKey = up;
        script.downKey = down;
        edge.AddComponent<DistanceJoint2D>();
        edge.AddComponent<Rigidbody2D>();
        // The handle goes 1.5 outward from its edge: world x −9.5 for EdgeLeft and 9.5 for
        // EdgeRight, outside the cannons at ±8.
        GameObject handle = Go("Handle", edge.transform, x < 0 ? -1.5f : 1.5f, 0);
        HandleScript handleScript = handle.AddComponent<HandleScript>();
        handleScript.minY = -4;
        handleScript.maxY = 4;
        Box(handle, 1.5f, 1.5f);
        handle.AddComponent<Rigidbody2D>();
        Transform hint = Go("Hint", handle.transform).transform;
        Go("Down", hint).AddComponent<TextMesh>().text = "v drag";
        Go("Up", hint).AddComponent<TextMesh>().text = "^ drag";
    }

    static GameObject Rocket(string name, GameObject explosion)
    {
        GameObject go = Prefab(name);
        go.AddComponent<Rocket>().explosionObject = explosion;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<SpriteRenderer>();
        Box(go, 0.3f, 0.15f);
        Go("Halo", go.transform).AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>A boss tagged "Boss" with "Hitbox"/"Sprites", whose child 0 is the body's sprite.</summary>
    static T Boss<T>(string name, out Transform sprites) where T : BigObjectorScript
    {
        GameObject boss = Prefab(name, "Boss");
        T script = boss.AddComponent<T>();
        script.maxHealth = 200;
        script.pointsForDestroying = 10;
        script.coinsForDestroying = 100;
        Dying(boss, true);
        // HitBox returns the tagged Sprite; its parent Body is renamed Sprites, giving
        // Hitbox/Sprites/Sprite, and Sprite is child 0 because it is added before Circle, Health
        // or Launcher.
        sprites = HitBox(boss, "Sprite", 2).transform.parent;
        sprites.gameObject.name = "Sprites";
        return script;
    }

    static GameObject Boss1()
    {
        BigObjectorScript1 script = Boss<BigObjectorScript1>("Boss1", out Transform sprites);
        script.damage = 10;
        script.maxRotation = 30;
        script.minSpeed = 10;
        script.speedStep = 10;
        script.maxMaxSpeed = 60;
        script.rotationChangeTime = 2;
        script.attackStart = 0.5f;
        Go("Circle", sprites).AddComponent<SpriteRenderer>();
        Go("Health", sprites).AddComponent<TextMesh>();
        // The boss root has no Rigidbody2D, so this zone has no body above it and only meets boxes
        // that have one.
        GameObject zone = Go("DamageZone", script.transform, 0, 0, "DamageZone");
        zone.AddComponent<DamageZoneScript>();
        Box(zone, 20, 0.6f);
        return script.gameObject;
    }

    static GameObject Boss2(GameObject explosion)
    {
        BigObjectorScript2 script = Boss<BigObjectorScript2>("Boss2", out Transform sprites);
        script.numberLauncher = 6;
        script.distanceLauncher = 1.5f;
        script.scaleLauncher = new Vector3(1, 1, 1);
        script.shootFrequence = 3;
        script.maxShootFrequence = 1;
        script.maxSpeed = 30;
        script.rotationChangeTime = 2;
        script.minRotationChangeTime = 0.5f;
        script.rocketSpeed = 3;
        Go("Launcher", sprites);
        // A separate inactive template from the Launcher child placed under Sprites above.
        script.launcher = Prefab("Launcher");
        script.launcher.AddComponent<SpriteRenderer>();
        script.rocketBoss = Rocket("BossRocket", explosion);
        return script.gameObject;
    }
}
