using System;
using UnityEngine;

/// <summary>
/// What the Unity editor held for this game: the build list, the prefabs that Resources.Load names,
/// and the objects of each scene, built on the engine stand-in. Play presses keys as a player would.
/// </summary>
public static class World
{
	public static GameObject Obj(string name, float x, float z, string tag = "Untagged", int layer = 0, bool trigger = false, bool body = false, float size = 1f)
	{
		GameObject g = new GameObject(name) { tag = tag, layer = layer };
		g.transform.position = new Vector3(x, 0, z);
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(size, 1, size);
		box.isTrigger = trigger;
		if (body) g.AddComponent<Rigidbody>();
		return g;
	}

	public static GameObject Child(GameObject parent, string name, bool sprite = false)
	{
		GameObject c = new GameObject(name);
		c.transform.parent = parent.transform;
		c.transform.localPosition = Vector3.zero;
		if (sprite) { c.AddComponent<SpriteRenderer>(); c.AddComponent<Animator>(); }
		return c;
	}

	/// <summary>A stage object: tag StageObject, a child Sprite and a unit box.</summary>
	public static T Stage<T>(float x, float z, bool body = false, int layer = 0) where T : Component, new()
	{
		GameObject g = Obj(typeof(T).Name, x, z, "StageObject", layer, false, body);
		Child(g, "Sprite", true);
		return g.AddComponent<T>();
	}

	public static T Item<T>(Item.ItemTypes type, float x, float z) where T : Item, new()
	{
		T item = Obj(type.ToString(), x, z, "Item", 8, true, true).AddComponent<T>();
		item.itemType = type;
		return item;
	}

	public static GameObject Effect(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<DestroySprite>();
		return Host.Prefab(g);
	}

	/// <summary>A stage: StageMgr, start and end points, a ring of walls and the camera.</summary>
	public static StageMgr Room(int sizeX, int sizeY, float startX, float startZ, float endX, float endZ)
	{
		StageMgr mgr = new GameObject("StageMgr").AddComponent<StageMgr>();
		mgr.tileSizeX = sizeX;
		mgr.tileSizeY = sizeY;
		mgr.LimitTime = 60;
		mgr.spawnPoint = Obj("StartPoint", startX, startZ, layer: 11, trigger: true);
		mgr.spawnPoint.AddComponent<StartPoint>();
		Child(mgr.spawnPoint, "Sprite", true);
		mgr.endPoint = Obj("EndPoint", endX, endZ, layer: 11, trigger: true);
		mgr.endPoint.AddComponent<EndPoint>();
		Child(mgr.endPoint, "Sprite", true);
		for (int x = 0; x < sizeX; x++)
			for (int z = 0; z < sizeY; z++)
				if (x == 0 || z == 0 || x == sizeX - 1 || z == sizeY - 1) Stage<Block>(x, z);
		new GameObject("Main Camera").AddComponent<CameraPosition>();
		return mgr;
	}

	/// <summary>Registers the build list and the prefabs, as the editor's build settings held them.</summary>
	public static void Register()
	{
		Host.Reset();
		Host.AddScene(0, "Boot", () =>
		{
			GameObject boot = new GameObject("GameMgr");
			boot.AddComponent<Analytics>();
			boot.AddComponent<GameMgr>().ADVersion = true;
			boot.AddComponent<AdMannager>();
		});
		Host.AddScene(1, "ADLoading", () => new GameObject("ADLoading").AddComponent<ADLoading>());
		Host.AddScene(-1, "PlayHUD", () =>
		{
			PlayHUD hud = new GameObject("PlayHUD").AddComponent<PlayHUD>();
			hud.hearts = new GameObject[3];
			for (int i = 0; i < 3; i++) hud.hearts[i] = Child(hud.gameObject, "Heart" + i);
		});
		// Stage 2: a gold key on the floor and a key door in the wall before the end point.
		Host.AddScene(2, "Stage2", () =>
		{
			Room(12, 5, 1, 2, 8, 2);
			for (int z = 1; z < 4; z++)
				if (z != 2) Stage<Block>(6, z);
			Stage<Door_NeedKey>(6, 2, layer: 9).keyTypeNum = (int)global::Item.ItemTypes.GoldKey;
			Item<Item>(global::Item.ItemTypes.GoldKey, 3, 2);
		});
		Host.AddScene(3, "Stage3", () => Room(10, 7, 2, 2, 7, 4));

		for (Item.ItemTypes t = global::Item.ItemTypes.Torch; t <= global::Item.ItemTypes.StarKey; t++)
			Host.Prefab(Item<Item>(t, 0, 0).gameObject, "Background/Item/" + t);

		GameObject hero = Obj("Character", 0, 0, "Player", 8, body: true, size: 0.8f);
		hero.AddComponent<AudioSource>();
		Child(hero, "Mesh");
		Child(hero, "Player", true);
		Child(hero, "Dummy_Item");
		CharControll c = hero.AddComponent<CharControll>();
		c.characterHP = 3;
		c.HitEffectObj = Effect("HitEffect");
		c.walkEffectObj = Host.Prefab(new GameObject("WalkEffect"));
		GameObject[] held = new GameObject[6];
		for (int i = 0; i < 6; i++) { held[i] = Child(hero, "Held" + (i + 3)); held[i].SetActive(false); }
		c.torchForCharacter = held[0]; c.goldkeyForCharacter = held[1]; c.boxForCharacter = held[2];
		c.heartkeyForCharacter = held[3]; c.moonkeyForCharacter = held[4]; c.starkeyForCharacter = held[5];
		Host.Prefab(hero, "Character/Character");
	}

	public static void Start()
	{
		Register();
		Go(2);
	}

	/// <summary>Loads the boot scene, then the stage through ADLoading, as the title screen would.</summary>
	public static void Go(int stage)
	{
		Application.LoadLevel(0);
		Host.Step();
		GameMgr.get.stageNum = stage;
		Application.LoadLevel("ADLoading");
		WaitForStage();
	}

	public static CharControll Hero { get { return StageMgr.get ? StageMgr.get.playerGO.GetComponent<CharControll>() : null; } }

	static void WaitForStage()
	{
		for (int i = 0; i < 500 && (Hero == null || Host.scene == "ADLoading"); i++) Host.Step();
		Host.Step();
	}

	/// <summary>
	/// Each press is held until the hero's step ends: L R U D walk, l r u d act that way (with
	/// Space), P is Escape, W waits one second.
	/// </summary>
	public static void Play(string moves, Action<string> status = null)
	{
		foreach (char m in moves)
		{
			KeyCode arrow = Arrow(char.ToUpper(m));
			if (m == 'W') Host.Step(50);
			else if (m == 'P') Press(KeyCode.Escape, 1);
			else if (char.IsLower(m))
			{
				// The arrow turns the hero to face the object, then Space, pressed while it is held,
				// acts on it in the next physics step.
				Host.held.Add(arrow);
				Host.Step();
				Host.held.Add(KeyCode.Space);
				Host.Step();
				Host.held.Remove(arrow);
				Host.held.Remove(KeyCode.Space);
				Host.Step(2);
			}
			else if (arrow != KeyCode.None)
			{
				Host.held.Add(arrow);
				for (int i = 0; i < 10 && Hero && !Hero.walking; i++) Host.Step();
				Host.held.Remove(arrow);
				for (int i = 0; i < 100 && Hero && Hero.walking; i++) Host.Step();
				Host.Step(2);
			}
			WaitForStage();
			if (status != null) status(Status());
		}
	}

	static void Press(KeyCode key, int frames)
	{
		Host.held.Add(key);
		Host.Step(frames);
		Host.held.Remove(key);
		Host.Step();
	}

	static KeyCode Arrow(char m)
	{
		return m == 'L' ? KeyCode.LeftArrow : m == 'R' ? KeyCode.RightArrow : m == 'U' ? KeyCode.UpArrow : m == 'D' ? KeyCode.DownArrow : KeyCode.None;
	}

	public static string Status()
	{
		CharControll h = Hero;
		if (h == null) return Host.scene;
		Vector3 p = h.transform.position;
		int tries;
		GameMgr.get.tryCount.TryGetValue(GameMgr.get.stageNum, out tries);
		return string.Format("{0} try {1} cell ({2}, {3}) HP {4}/{5} inven {6} time {7:F1} kities {8}", Host.scene, tries,
			Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.z), h.characterHP, h.maxHP, h.charInven, PlayHUD.get.timelimit, StageMgr.get.foundKity);
	}
}
