// The game's two scenes, "MainMenu" and "LEVEL 1", built in code from the project's real classes
// and plain prefabs, as Unity's scene files would hold them. Sprites and clips are blank placeholders.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets._2D;

public static class Scenes
{
    public const int DefaultLayer = 0, IgnoreRaycast = 2, PlayerLayer = 8, Ground = 9, EnemyLayer = 10, Breakable = 11, BulletLayer = 12;
    static int Mask(params int[] layers) { int m = 0; foreach (int l in layers) m |= 1 << l; return m; }

    static GameObject healthBar, floatingText, speechBubble, laserLine, hit, enemyBullet, deadBoss, wreckage;
    static List<GameObject> items, notes, enemies, bosses, doors, throwables;
    static GameObject explosive, crate, healer;
    static PostProcessingProfile profile;

    public static void Register()
    {
        MakePrefabs();
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("LEVEL 1", BuildLevel);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0, string tag = "Untagged")
    {
        var go = new GameObject(name);
        go.layer = layer;
        go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Prefab(string name, int layer = 0, string tag = "Untagged")
    {
        var go = GameObject.CreatePrefab(name);
        go.layer = layer;
        go.tag = tag;
        return go;
    }

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger, float oy = 0) =>
        Add<BoxCollider2D>(go, b => { b.size = new Vector2(w, h); b.isTrigger = trigger; b.offset = new Vector2(0, oy); });

    static List<Sprite> Sprites(string name, int count)
    {
        var list = new List<Sprite>();
        for (int i = 0; i < count; i++) list.Add(Sprite.Create(name + " " + i));
        return list;
    }

    static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static GameObject Spawn(GameObject prefab, Transform parent, float x, float y) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity, parent);

    static void Bar(GameObject go, float display = 0) => Add<HealthBar>(go, h => { h.healthPrefab = healthBar; h.healthDisplay = display; });

    static void MakePrefabs()
    {
        healthBar = Prefab("Health Bar");
        Add<SpriteRenderer>(healthBar, s => s.size = new Vector2(0, 0.2f));

        floatingText = Prefab("Floating Text");
        Add<Rigidbody2D>(floatingText, r => { r.gravityScale = 0; r.velocity = Vector2.up; });
        Add<TextMeshProUGUI>(Make("Text", floatingText.transform));

        speechBubble = Prefab("Speech Bubble");
        Add<SpeechBubble>(speechBubble).text = Add<TextMeshProUGUI>(Make("Text", speechBubble.transform));

        laserLine = Prefab("Laser");
        Add<LineRenderer>(laserLine);
        hit = Prefab("Hit");
        Add<SpriteRenderer>(hit);
        wreckage = Prefab("Wreckage");
        Add<SpriteRenderer>(wreckage);

        enemyBullet = Prefab("Enemy Bullet", BulletLayer);
        Add<Rigidbody2D>(enemyBullet);
        Add<CircleCollider2D>(enemyBullet, c => { c.radius = 0.2f; c.isTrigger = true; });
        Add<Animator>(enemyBullet).AddEvent("Die", "Destroy");
        Add<EnemyBullet>(enemyBullet, b => { b.height = 6; b.speed = 8; b.damage = 10; b.layerMask = Mask(PlayerLayer, Ground); });

        string[] itemNames = { "Key", "Special Key", "Ammo", "Small Medkit", "Large Medkit", "Candle", "Gun", "Medkit", "Bat" };
        items = new List<GameObject>();
        for (int id = 0; id < itemNames.Length; id++) items.Add(ItemPrefab(itemNames[id], id));
        GameObject note = ItemPrefab("Note", 0);
        Add<Note>(note, n => { n.title = "A torn page"; n.body = "The boss waits past the wall."; });
        notes = new List<GameObject> { note };

        doors = new List<GameObject>();
        string[] doorNames = { "Door", "Locked Door", "Special Door", "Disabled Door" };
        for (int id = 0; id < 4; id++)
        {
            GameObject door = Prefab(doorNames[id], IgnoreRaycast);
            Add<SpriteRenderer>(door);
            Box(door, 1, 3, true, 1.5f);
            GameObject dark = Make("Dark", door.transform, 0, 1.5f);
            Add<SpriteRenderer>(dark);
            dark.SetActive(false);
            int doorId = id;
            Add<Door>(door, d =>
            {
                d.id = doorId; d.dark = dark; d.sprites = Sprites(doorNames[doorId], 3);
                d.locked = doorId == 1 || doorId == 2; d.special = doorId == 2; d.disabled = doorId == 3;
                d.sounds = new List<AudioClip> { Clip("Door Open"), Clip("Door Locked"), Clip("Door Stuck") };
            });
            doors.Add(door);
        }

        GameObject box = Prefab("Throwable Box");
        Add<SpriteRenderer>(box);
        Add<Rigidbody2D>(box, r => r.gravityScale = 0);
        Box(box, 1, 1, false, 0.5f);
        Add<CircleCollider2D>(box, c => { c.radius = 0.6f; c.isTrigger = true; c.offset = new Vector2(0, 0.5f); });
        Add<Throwable>(box, t => t.sprites = Sprites("Box", 2));
        throwables = new List<GameObject> { box };

        explosive = DestroyablePrefab("Explosive Barrel", 20, true);
        crate = DestroyablePrefab("Crate", 40, false);
        healer = DestroyablePrefab("Boss Healer", 20, false);
        healer.tag = "BossHealer";
        healer.GetComponent<BoxCollider2D>().isTrigger = true;
        Add<BossHealer>(healer, h =>
        {
            h.amount = 1;
            h.laser = Add<LineRenderer>(Make("Beam", healer.transform));
            h.laser1 = Add<LineRenderer>(Make("Beam 1", healer.transform));
        });

        GameObject ground = EnemyPrefab("Ground Enemy", 0);
        Add<Enemy>(ground, e => { e.detectionRange = 12; e.attackDelayAmount = 1; });
        GameObject flying = EnemyPrefab("Flying Enemy", 1);
        Add<Enemy>(flying, e => { e.detectionRange = 15; e.attackDelayAmount = 0.5f; e.flying = true; e.ranged = true; e.bulletPrefab = enemyBullet; });
        enemies = new List<GameObject> { ground, flying };

        deadBoss = Prefab("Dead Boss", EnemyLayer);
        Add<SpriteRenderer>(deadBoss);
        Add<Rigidbody2D>(deadBoss, r => r.gravityScale = 0);
        Box(deadBoss, 2, 2, false, 1);
        Add<DialogGenerator>(deadBoss, d => { d.speechBubblePrefab = speechBubble; d.talkOnStart = false; });
        Add<DeadBoss>(deadBoss, d => d.dieDialog = "You have not seen the last of me.");

        GameObject boss = Prefab("Boss", EnemyLayer);
        Add<SpriteRenderer>(boss);
        Add<Rigidbody2D>(boss, r => { r.gravityScale = 0; r.mass = 70; });
        Add<Animator>(boss);
        Box(boss, 2, 2, false, 1);
        Bar(boss);
        GameObject turret = Make("Turret", boss.transform, 0, 1);
        Add<Boss>(boss, b =>
        {
            b.laserBeamPrefab = laserLine; b.laser = turret; b.speed = 0.5f; b.detectionRange = 12; b.health = 100;
            b.layerMask = Mask(PlayerLayer, Breakable); b.destroyPrefab = new List<GameObject> { deadBoss, wreckage };
            b.attacks = new List<Attack>
            {
                new Attack { type = 0, id = 0, damage = 1, spread = 5, delay = 1, amount = 1 },
                new Attack { type = 0, id = 1, damage = 1, spread = 3, delay = 1, amount = 1 },
                new Attack { type = 0, id = 2, damage = 1, spread = 3, delay = 1, amount = 1 },
            };
        });
        bosses = new List<GameObject> { boss };

        profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        profile.vignette.enabled = true;
        profile.bloom.enabled = true;
    }

    static GameObject ItemPrefab(string name, int id)
    {
        GameObject item = Prefab(name, IgnoreRaycast);
        Add<SpriteRenderer>(item);
        Box(item, 1, 1, true, 0.5f);
        Add<Item>(item, i => { i.id = id; i.name = name; i.sprites = Sprites(name, 2); i.sound = id < 2 ? 1 : 0; });
        return item;
    }

    static GameObject DestroyablePrefab(string name, int health, bool isExplosive)
    {
        GameObject go = Prefab(name, Breakable);
        Add<SpriteRenderer>(go);
        Box(go, 1, 2, false, 1);
        Add<Animator>(go).AddEvent("Explode", "Explode", "Destroy");
        Bar(go, health * 0.01f);
        Add<Destroyable>(go, d => { d.health = health; d.explosive = isExplosive; d.layerMask = Mask(DefaultLayer, PlayerLayer, EnemyLayer, Breakable); });
        return go;
    }

    static GameObject EnemyPrefab(string name, int id)
    {
        GameObject go = Prefab(name, EnemyLayer);
        Add<SpriteRenderer>(go);
        Box(go, 1, 2, false, 1);
        Add<Rigidbody2D>(go, r => r.gravityScale = 0);
        Add<Enemy>(go, e => { e.id = id; e.damage = 10; e.layerMask = Mask(PlayerLayer); e.coverMask = Mask(PlayerLayer, Ground); e.deathSound = Clip("Enemy Death"); });
        Bar(go, go.GetComponent<Enemy>().health * 0.01f);
        return go;
    }

    static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        Button b = Add<Button>(Make(name, parent));
        b.onClick.AddListener(onClick);
        return b;
    }

    static Text Label(string name, Transform parent) => Add<Text>(Make(name, parent));

    static void BuildMainMenu()
    {
        GameObject camera = Make("Main Camera", null, 0, 0, 0, "MainCamera");
        Add<Camera>(camera);
        Add<Animator>(camera);

        Add<GameManager>(Make("GameManager"), g =>
        {
            g.health = 100;
            g.playerPos = Vector3.zero;
            g.itemPrefabs = new List<GameObject>(items);
            g.notePrefabs = new List<GameObject>(notes);
            g.enemyPrefabs = new List<GameObject>(enemies);
            g.bossPrefabs = new List<GameObject>(bosses);
            g.doorPrefabs = new List<GameObject>(doors);
            g.throwablePrefabs = new List<GameObject>(throwables);
        });

        GameObject music = Make("MusicManager");
        Add<AudioSource>(music);
        Add<MusicManager>(music).tracks = new List<AudioClip> { Clip("Track A", 4), Clip("Track B", 6), Clip("Track C", 5) };

        Transform canvas = Make("Canvas").transform;
        GraphicsMenuManager graphics = Add<GraphicsMenuManager>(Make("Graphics Menu", canvas), m => m.profile = profile);
        foreach (string label in new[] { "Grain Label", "Vignette Label", "Chromatic Aberration Label", "Bloom Label" })
            graphics.text.Add(Label(label, canvas));

        Button("New", canvas, () => GameManager.control.New());
        Button("Load", canvas, () => GameManager.control.Load());
        Button("Quit", canvas, () => GameManager.control.Quit());
        Button("Grain", canvas, () => graphics.ChangeValue("grain"));
        Button("Vignette", canvas, () => graphics.ChangeValue("vignette"));
        Button("Chromatic Aberration", canvas, () => graphics.ChangeValue("chromatic aberration"));
        Button("Bloom", canvas, () => graphics.ChangeValue("bloom"));
    }

    static void BuildLevel()
    {
        GameObject player = BuildPlayer();

        GameObject camera = Make("Main Camera", null, 0, 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        Add<Camera2DFollow>(camera).target = player.transform;
        Add<Camera>(Make("Pixel Camera", camera.transform), c => { c.pixelWidth = (int)(Screen.width * 0.33f); c.pixelHeight = (int)(Screen.height * 0.33f); });

        BuildInterface();

        GameObject sound = Make("SoundManager");
        Add<SoundManager>(sound);
        var mixer = new AudioMixer { name = "Mixer" };
        mixer.current = new AudioMixerSnapshot { name = "Outside", audioMixer = mixer };
        var cave = new AudioMixerSnapshot { name = "Cave", audioMixer = mixer };

        Box(Make("Floor", null, 190, -0.55f, Ground), 440, 1, false);
        Box(Make("Cover Wall", null, 190, 0, Ground), 1, 4, false, 2);

        // Only the kinds the game saves stand under the EnvironmentLoader, which a Load rebuilds; the rest stands beside it.
        Transform level = Make("Level").transform;
        Add<EnvironmentLoader>(level.gameObject);
        for (int id = 0; id < items.Count; id++) Spawn(items[id], level, 10 + 4 * id, 0);
        Spawn(notes[0], level, 46, 0);
        for (int id = 0; id < doors.Count; id++) Spawn(doors[id], level, 52 + 4 * id, 0);
        Door farDoor = Spawn(doors[0], level, 100, 0).GetComponent<Door>();

        // As a scene's persistent listener does, the lever skips its door once a Load has destroyed it.
        GameObject lever = Make("Lever", null, 70, 0, IgnoreRaycast);
        Add<SpriteRenderer>(lever);
        Box(lever, 1, 1, true, 0.5f);
        Add<Interactable>(lever, i => { i.sprites = Sprites("Lever", 2); i.sound = 2; i.onInteract.AddListener(() => { if (farDoor) farDoor.Open(); }); });

        Spawn(throwables[0], level, 76, 0);
        Spawn(explosive, null, 84, 0);
        Spawn(crate, null, 87, 0);
        GameObject loose = Make("Loose Plank", null, 90, 0);
        Add<Rigidbody2D>(loose, r => r.gravityScale = 0);
        Box(loose, 1, 0.2f, false);

        GameObject area = Make("Sound Area", null, 110, 0, IgnoreRaycast);
        Box(area, 4, 4, true, 2);
        Add<SoundArea>(area, a => { a.clipIndex = 1; a.snapshot = cave; });
        GameObject gravel = Make("Gravel Floor", null, 120, -0.52f, Ground);
        Box(gravel, 6, 1, false);
        Add<FootstepSoundOverride>(gravel).id = 2;
        Box(Make("Low Roof", null, 133, 2, Ground), 6, 1, false);

        GameObject slab = Make("Rock Floor", null, 145, -0.6f, Ground);
        Add<PolygonCollider2D>(slab).SetPath(0, new[] { new Vector2(-3, -0.5f), new Vector2(3, -0.5f), new Vector2(3, 0.5f), new Vector2(0, -0.2f), new Vector2(-3, 0.5f) });
        Add<PolygonMesh2D>(slab);

        GameObject npc = Make("Old Man", null, 160, 0, IgnoreRaycast);
        Add<SpriteRenderer>(npc);
        Box(npc, 2, 3, true, 1.5f);
        Add<DialogGenerator>(npc, d => { d.speechBubblePrefab = speechBubble; d.useTrigger = true; d.talkOnStart = false; d.dialog = new List<string> { "Hello there.", "Mind the dark past the wall." }; });

        Spawn(enemies[0], level, 200, 0).transform.localScale = new Vector3(-1, 1, 1);
        Spawn(enemies[1], level, 230, 3).transform.localScale = new Vector3(-1, 1, 1);
        Spawn(bosses[0], level, 270, 2);
        Spawn(healer, null, 269.5f, 3.5f);
        Spawn(healer, null, 270.5f, 3.5f);

        Add<MousePos>(Make("Cursor", null), m => m.multiplier = 1);
    }

    static GameObject BuildPlayer()
    {
        GameObject player = Make("Player", null, 0, 0, PlayerLayer, "Player");
        Add<Rigidbody2D>(player, r => { r.gravityScale = 0; r.mass = 70; });
        Add<CapsuleCollider2D>(player, c => { c.size = new Vector2(0.9f, 2.3f); c.offset = new Vector2(0, 1.15f); });
        Add<Animator>(player).AddEvent("WalkingForward", "FootStep");
        var sources = new List<AudioSource>();
        for (int i = 0; i < 3; i++) sources.Add(Add<AudioSource>(Make("Audio " + i, player.transform)));

        GameObject arms = Make("Arms", player.transform, 0, 1.4f);
        GameObject shot = Make("Shot Point", arms.transform, 0.8f, 0);
        var held = new List<GameObject>();
        foreach (string name in new[] { "Held Candle", "Held Gun", "Held Medkit", "Held Bat" })
        {
            GameObject g = Make(name, arms.transform, 0.5f, 0);
            g.SetActive(false);
            held.Add(g);
        }

        Add<Player2D>(player, p =>
        {
            p.laserPrefab = laserLine; p.shotLaserPrefab = laserLine; p.hitPrefab = hit; p.textPrefab = floatingText;
            p.layerMask = Mask(Ground, EnemyLayer, Breakable, BulletLayer);
            p.roof = Mask(Ground);
            p.aimOffsetY = 1.4f;
            p.shot = shot; p.arms = arms; p.items = held; p.audioSources = sources;
            p.gunSound = Clip("Gun Shot");
            p.footstepSounds = new List<AudioClip> { Clip("Step Stone"), Clip("Step Cave"), Clip("Step Gravel") };
            p.clips = new List<AudioClip> { Clip("Pickup"), Clip("Key Pickup"), Clip("Lever") };
        });
        return player;
    }

    static void BuildInterface()
    {
        Transform canvas = Make("Canvas").transform;
        GameObject note = Make("Note Panel", canvas);
        Text title = Label("Note Title", note.transform), body = Label("Note Body", note.transform);
        GameGuiManager gui = Add<GameGuiManager>(Make("GUI", canvas), g =>
        {
            g.keysText = Label("Keys Text", canvas); g.specialKeysText = Label("Special Keys Text", canvas);
            g.health = Add<Image>(Make("Health Image", canvas));
            g.ammoText = Label("Ammo Text", canvas); g.medkitText = Label("Medkits Text", canvas);
            g.note = note; g.noteTitleText = title; g.noteBodyText = body;
        });
        GameObject hotbar = Make("Hotbar", canvas);
        gui.hideOnNoteOpen = new List<GameObject> { gui.keysText.gameObject, gui.specialKeysText.gameObject, gui.health.gameObject, gui.ammoText.gameObject, gui.medkitText.gameObject, hotbar };
        Button("Close Note", note.transform, () => GameManager.control.guiManager.CloseNote());
        note.SetActive(false);

        GameObject menu = Make("Pause Menu", canvas);
        PauseMenuManager pause = Add<PauseMenuManager>(Make("PauseMenuManager", canvas), p =>
        {
            p.PauseMenu = menu;
            p.disableOnPause = new List<GameObject>(gui.hideOnNoteOpen) { note };
        });
        Button("Save", menu.transform, () => PauseMenuManager.pauseMenuManager.Save());
        Button("Main Menu", menu.transform, () => PauseMenuManager.pauseMenuManager.MainMenu());
        menu.SetActive(false);
    }
}
