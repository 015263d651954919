using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scene files, made in code: scene 0 is the menu, scene 1 the game with its prefabs.
/// World bounds are EnemyControl's: x -85..85, y -42..42.
/// </summary>
public static class Scenes
{
    public static readonly Color EnemyColor = new Color(1f, 0.5f, 0f);

    public static void Register()
    {
        Engine.AddScene(0, Menu);
        Engine.AddScene(1, Game);
    }

    static void Menu()
    {
        var canvas = new GameObject("Canvas");
        var levels = canvas.AddComponent<LevelManager>();
        MenuButton("StartButton", "Start", canvas).onClick.AddListener(levels.StartButton);
        MenuButton("QuitButton", "Quit", canvas).onClick.AddListener(levels.QuitButton);
    }

    static Button MenuButton(string name, string label, GameObject canvas)
    {
        var button = Make(name, canvas.transform, 0, 0);
        button.AddComponent<Text>().text = label;
        return button.AddComponent<Button>();
    }

    static void Game()
    {
        var projectile = ProjectilePrefab();
        var enemyProjectile = EnemyProjectilePrefab();
        var enemy = EnemyPrefab(enemyProjectile);
        var boss = BossPrefab(enemyProjectile);
        var missile = HomingMissilePrefab();
        var pickup = PickupPrefab();
        var manager = new GameObject("GameManager");
        var gm = manager.AddComponent<GameManager>();
        gm.m_enemyKillCounterName = "EnemyKillCounter";
        gm.m_humanSavedCounterName = "HumanSavedCounter";
        gm.m_resourceCounterName = "ResourceBar";
        Engine.MakePrefab(manager);

        new GameObject("Loader").AddComponent<Loader>().gameManager = manager;

        var follow = View("Main Camera", 45, 16f / 9f, "MainCamera").gameObject.AddComponent<MainCamera>();
        Camera minimapView = View("Minimap Camera", 42, 85f / 42f);
        var minimapFollow = minimapView.gameObject.AddComponent<MinimapCamera>();
        var background = Make("Background", null, 0, 0);
        background.transform.position = new Vector3(0, 0, 10);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<Background>();

        // A deep slab with its top at -42: a standing civilian already touches it, so one carried
        // off below its enemy starts no new contact, and one flown down by the player does.
        var ground = Make("Ground", null, 0, -51);
        Sprite(ground, new Color(0.3f, 0.6f, 0.2f));
        ground.AddComponent<BoxCollider2D>().size = new Vector2(2000, 18);
        Make("PlayerSpawnPoint", null, 0, 0);

        var player = Player(projectile);
        follow.player = player.transform;
        minimapFollow.player = player.transform;

        var civilians = Make("Civilians", null, 0, 0);
        for (int i = 0; i < 10; i++)
        {
            var civilian = Make("Civilian", civilians.transform, -72 + 16 * i, -41, "Humanoid");
            Sprite(civilian, new Color(0.5f, 0.8f, 1f));
            Box(civilian, 2, 3, true);
            Engine.SetField(civilian.AddComponent<CiviDataModel>(), "maxDeathHeight", -20f);
            civilian.AddComponent<CiviStateMachine>();
        }

        Canvas(player.GetComponent<PlayerDataModel>(), missile);

        var spawner = Make("EnemySpawner", null, 0, 30).AddComponent<EnemySpawner>();
        spawner.Enemy = enemy;
        spawner.Boss = boss;
        spawner.miniMapCamera = minimapView;
        Make("PickupSpawner", null, 0, 0).AddComponent<CreateOnScreen>().m_prefab = pickup;
    }

    static GameObject Player(GameObject projectile)
    {
        var player = Make("Player", null, 0, 0, "Player");
        Sprite(player, Color.white);
        player.AddComponent<Rigidbody2D>();
        Box(player, 4, 2, false);
        player.AddComponent<PlayerDataModel>();
        var shooting = player.AddComponent<Shooting>();
        player.AddComponent<PlayerStateMachine>();
        var partners = player.AddComponent<Partners>();
        player.AddComponent<FaceDirection>();

        shooting.weapon = Make("Weapon", player.transform, 3, 0);
        shooting.projectilePrefab = projectile;
        shooting.isActive = true;
        Sprite(Make("WeaponSprite", player.transform, 1.5f, 0), Color.white);
        Make("CiviPod", player.transform, 0, -3);

        var field = Make("ForceField", player.transform, 0, 0, "Shield");
        Sprite(field, new Color(0.4f, 0.6f, 1f, 0.5f));
        field.AddComponent<CircleCollider2D>().radius = 5;
        field.GetComponent<CircleCollider2D>().isTrigger = true;
        field.AddComponent<ForceField>();

        var blast = Make("MegaBlast", player.transform, 0, 0, "Shield");
        Sprite(blast, Color.white);
        var outline = blast.AddComponent<PolygonCollider2D>();
        outline.points = new[] { new Vector2(-20, -20), new Vector2(20, -20), new Vector2(20, 20), new Vector2(-20, 20) };
        outline.isTrigger = true;
        blast.AddComponent<MegaBlast>().m_colors = new Color[0];

        partners.partner = new GameObject[2];
        partners.weaponRenders = new GameObject[2];
        partners.shootingProjectiles = new[] { new Vector2(700, 60), new Vector2(700, -60) };
        for (int i = 0; i < 2; i++)
        {
            var partner = Make("Partner", player.transform, -4, i == 0 ? 4 : -4);
            Sprite(partner, new Color(1f, 0.8f, 0.4f));
            Box(partner, 2, 1, true);
            var render = Make("WeaponRender", partner.transform, 1.5f, 0);
            Sprite(render, Color.white);
            var gun = partner.AddComponent<Shooting>();
            gun.projectilePrefab = projectile;
            gun.weapon = render;
            partners.partner[i] = partner;
            partners.weaponRenders[i] = render;
        }
        return player;
    }

    static void Canvas(PlayerDataModel player, GameObject missile)
    {
        var canvas = new GameObject("Canvas");
        var skills = canvas.AddComponent<SkillController>();
        skills.PlayerDM = player;
        skills.HomingMissile = missile;
        Label(canvas, "ScoreBoard", "Score: 0");
        player.GetComponent<PlayerStateMachine>().skillPointsCounter = Label(canvas, "SkillPoints", "SkillPoints: 0");
        Label(canvas, "EnemyKillCounter", "Enemies Killed:");
        Label(canvas, "HumanSavedCounter", "Humans Saved:");
        skills.humansRemainingText = Label(canvas, "HumansRemaining", "Humans Remaining: 10");
        skills.SkillPointsInstruction = Label(canvas, "SkillPointsInstruction", "Hold Shift and press 1-5 to rank up a skill").gameObject;
        skills.SkillPointsText = Label(canvas, "SkillPointsText", "Skill point available!").gameObject;
        skills.SkillPointsInstruction.SetActive(false);
        skills.SkillPointsText.SetActive(false);
        Make("ResourceBar", canvas.transform, 0, 0).AddComponent<Image>().fillAmount = 0;

        var buttons = new Button[5];
        var ranks = new GameObject[5][];
        for (int n = 0; n < 5; n++)
        {
            var button = Make("Skill" + (n + 1) + "Button", canvas.transform, 0, 0);
            button.AddComponent<Image>();
            buttons[n] = button.AddComponent<Button>();
            button.SetActive(n == 0);
            ranks[n] = new GameObject[5];
            for (int r = 0; r < 5; r++)
            {
                ranks[n][r] = Make("Skill" + (n + 1) + "Rank" + r, canvas.transform, 0, 0);
                ranks[n][r].AddComponent<Image>();
                ranks[n][r].SetActive(false);
            }
        }
        buttons[0].onClick.AddListener(skills.OnButton1Select);
        buttons[1].onClick.AddListener(skills.OnButton2Select);
        buttons[2].onClick.AddListener(skills.OnButton3Select);
        buttons[3].onClick.AddListener(skills.OnButton4Select);
        buttons[4].onClick.AddListener(skills.OnButton5Select);
        skills.Skill1Button = buttons[0];
        skills.Skill2Button = buttons[1];
        skills.Skill3Button = buttons[2];
        skills.Skill4Button = buttons[3];
        skills.Skill5Button = buttons[4];
        skills.skill1Ranks = ranks[0];
        skills.skill2Ranks = ranks[1];
        skills.skill3Ranks = ranks[2];
        skills.skill4Ranks = ranks[3];
        skills.skill5Ranks = ranks[4];
    }

    static GameObject ProjectilePrefab()
    {
        var shot = Prefab("Projectile");
        Sprite(shot, new Color(1f, 1f, 0.3f));
        shot.AddComponent<SimpleProjectile>();
        shot.AddComponent<TrailProjectile>().trailColors = new[] { new Color(1f, 1f, 0.3f), new Color(1f, 0.6f, 0.2f) };
        shot.AddComponent<TrailRenderer>();
        shot.AddComponent<Rigidbody2D>();
        Box(shot, 1.5f, 0.5f, true);
        return shot;
    }

    static GameObject EnemyProjectilePrefab()
    {
        var shot = Prefab("EnemyProjectile");
        Sprite(shot, Color.red);
        shot.AddComponent<EnemyProjectileDataModel>();
        shot.AddComponent<Rigidbody2D>();
        Box(shot, 1, 1, true);
        return shot;
    }

    static GameObject EnemyPrefab(GameObject enemyProjectile)
    {
        var enemy = Prefab("Enemy", "Enemy");
        Sprite(enemy, EnemyColor);
        Box(enemy, 3, 3, true);
        enemy.AddComponent<EnemyControl>().attackRange = 15;
        enemy.AddComponent<EnemyShooting>().projectilePrefab = enemyProjectile;
        return enemy;
    }

    static GameObject HomingMissilePrefab()
    {
        var missile = Prefab("HomingMissile");
        Sprite(missile, new Color(1f, 0.4f, 0.1f));
        missile.AddComponent<HomingMissile>().missileSpeed = 60;
        missile.AddComponent<Rigidbody2D>();
        Box(missile, 1, 1, true);
        return missile;
    }

    static GameObject BossPrefab(GameObject enemyProjectile)
    {
        var boss = Prefab("Boss", "Enemy");
        Sprite(boss, new Color(0.6f, 0.2f, 0.8f));
        var core = boss.AddComponent<CircleCollider2D>();
        core.radius = 3;
        core.isTrigger = true;
        core.enabled = false;
        var controller = boss.AddComponent<BossController>();
        boss.AddComponent<EnemyShooting>().projectilePrefab = enemyProjectile;
        var spin = boss.AddComponent<tempbossscript>();

        var plates = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            float angle = i * 72f * System.MathF.PI / 180f;
            plates[i] = Make("Armor" + (i + 1), boss.transform, 6 * System.MathF.Cos(angle), 6 * System.MathF.Sin(angle));
            Sprite(plates[i], new Color(0.7f, 0.7f, 0.7f));
            Box(plates[i], 3, 3, true);
            Engine.SetField(plates[i].AddComponent<BossArmorDataModel>(), "theCore", controller);
        }
        var orb = Make("Orb", boss.transform, 0, 0);
        Sprite(orb, Color.white);
        var bar = Make("HealthBar", boss.transform, 0, 10);
        var health = bar.AddComponent<HealthBarManager>();
        health.healthbar = Make("Bar", bar.transform, 0, 0);
        Sprite(health.healthbar, Color.green);

        controller.Orb = orb;
        Engine.SetField(controller, "theBoss", boss);
        Engine.SetField(controller, "healthManagement", health);
        spin.Orb = orb;
        spin.bossArmor1 = plates[0];
        spin.bossArmor2 = plates[1];
        spin.bossArmor3 = plates[2];
        spin.bossArmor4 = plates[3];
        spin.bossArmor5 = plates[4];
        return boss;
    }

    static GameObject PickupPrefab()
    {
        var pickup = Prefab("Pickup");
        Sprite(pickup, new Color(1f, 0.9f, 0.2f));
        var area = pickup.AddComponent<CircleCollider2D>();
        area.radius = 2;
        area.isTrigger = true;
        pickup.AddComponent<PickupMegaBlast>().m_isTimeBased = true;
        return pickup;
    }

    static GameObject Prefab(string name, string tag = null)
    {
        var root = Make(name, null, 0, 0, tag);
        Engine.MakePrefab(root);
        return root;
    }

    static GameObject Make(string name, Transform parent, float x, float y, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Camera View(string name, float halfHeight, float aspect, string tag = null)
    {
        var camera = Make(name, null, 0, 0, tag);
        camera.transform.position = new Vector3(0, 0, -10);
        var view = camera.AddComponent<Camera>();
        view.orthographicSize = halfHeight;
        view.aspect = aspect;
        return view;
    }

    static Text Label(GameObject canvas, string name, string text)
    {
        var label = Make(name, canvas.transform, 0, 0).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Sprite(GameObject go, Color color) { go.AddComponent<SpriteRenderer>().color = color; }

    static void Box(GameObject go, float width, float height, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }
}
