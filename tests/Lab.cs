/*
 * Builds test fixtures for the lab stage. Open registers scene 4, whose loader first walls a room
 * of the given size and then runs the caller's content, and then goes to that scene. The other
 * static helpers each create one kind of stage object with the components and field values the
 * tests rely on. Most of them give the object a child named Sprite through World.Child, which Anim
 * later looks up to read animator flags. Get and Anim go through GameObject.Find and
 * Transform.Find, so the object must exist under that exact name. Until steps the host until a
 * condition holds or a frame budget runs out.
 */
using System;
using UnityEngine;

// A walled test stage (scene 4, "Lab") reached through boot and ADLoading like any stage, and the
// scene objects that the tests place on it, as the editor held them.
public static class Lab
{
	public static void Open(Action content, int sizeX = 9, int sizeY = 6)
	{
		World.Register();
		// Room receives the full size plus the inner range 1 to sizeX-2 and 1 to sizeY-2, which is
		// 1 to 7 and 1 to 4 with the defaults. Content runs after the room, so it can look up or
		// replace the walls.
		Host.AddScene(4, "Lab", () => { World.Room(sizeX, sizeY, 1, 1, sizeX - 2, sizeY - 2); content(); });
		World.Go(4);
	}

	public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	public static Animator Anim(Component c) { return c.transform.Find("Sprite").GetComponent<Animator>(); }

	public static void Until(Func<bool> done, int frames = 500)
	{
		// done is checked before every step, so a condition that is already true costs no frames.
		// Running out of frames returns silently, so callers must assert the outcome afterwards.
		for (int i = 0; i < frames && !done(); i++) Host.Step();
	}

	public static GameObject Heart()
	{
		ItemHeart heart = World.Item<ItemHeart>(Item.ItemTypes.Heart, 0, 0);
		heart.health = 1;
		// The configured heart goes through Host.Prefab, and tests later look for its dropped
		// copies under the name Heart(Clone).
		return Host.Prefab(heart.gameObject);
	}

	public static GameObject Flame()
	{
		GameObject g = World.Effect("Flame");
		// The flame gets an Explosion component, so each copy a bomb spawns carries the blast
		// behaviour. Tests find those copies as Flame(Clone).
		g.AddComponent<Explosion>();
		World.Child(g, "Sprite", true);
		return g;
	}

	public static Monster Monster(float x, float z, float facing)
	{
		GameObject g = World.Obj("Monster", x, z, "Monster", 11, body: true);
		// facing is a yaw in degrees: 90 turns the forward vector to +x and 270 to -x, as the
		// patrol and chase tests use.
		g.transform.rotation = Quaternion.Euler(0, facing, 0);
		g.AddComponent<NavMeshAgent>();
		World.Child(g, "Sprite", true);
		return g.AddComponent<Monster>();
	}

	/// <summary>A monster that stands on its cell and never chases.</summary>
	public static Monster Guard(float x, float z)
	{
		Monster monster = Monster(x, z, 0);
		monster.romingDistance = 0;
		monster.monsterSight = 2;
		return monster;
	}

	public static ChildObject Kity(float x, float z)
	{
		GameObject g = World.Obj("Kity", x, z, "Kity", 11, trigger: true);
		World.Child(g, "Sprite", true);
		ChildObject kity = g.AddComponent<ChildObject>();
		kity.speed = 5;
		return kity;
	}

	/// <summary>
	/// The generic type lets tests attach SwitchStay as well as SwitchOnce. An AudioSource is added
	/// before the switch component because tests check audio.isPlaying on it.
	/// </summary>
	public static T Switch<T>(float x, float z) where T : SwitchOnce, new()
	{
		GameObject g = World.Obj("Switch", x, z, layer: 11, trigger: true);
		g.AddComponent<AudioSource>();
		World.Child(g, "Sprite", true);
		return g.AddComponent<T>();
	}

	public static SpawnArrow Launcher(string bulletName, float x, float z, SpawnArrow.WallDir wall)
	{
		// The bullet template is built at the origin and made a prefab, so fired copies appear as
		// bulletName(Clone).
		GameObject bullet = World.Obj(bulletName, 0, 0, body: true, size: 0.3f);
		World.Child(bullet, "Sprite", true);
		BulletProperty property = bullet.AddComponent<BulletProperty>();
		property.hitEffect = World.Effect("Hit");
		property.bulletDamage = 1;
		Host.Prefab(bullet);
		SpawnArrow launcher = new GameObject("Launcher").AddComponent<SpawnArrow>();
		launcher.transform.position = new Vector3(x, 0, z);
		launcher.bullet = bullet.transform;
		launcher.bulletSpeed = 5;
		launcher.repeatDelay = 1;
		// The tests expect a launcher on the Left wall to send bullets toward +x, and one on the
		// Right wall toward -x.
		launcher.DirectionBullet = wall;
		return launcher;
	}

	public static MoveTile Tile(MoveTile.NodeType type, float x0, float z0, float x1, float z1, params GameObject[] switchs)
	{
		GameObject g = World.Obj("MovingTile", x0, z0, "Tile", 11, trigger: true, body: true);
		World.Child(g, "Sprite", true);
		MoveTile tile = g.AddComponent<MoveTile>();
		tile.ThisNodeType = type;
		tile.tileMoveSpeed = 2;
		tile.switchs = switchs;
		// The start node is added before the end node, so the tile begins its route on the cell
		// where it was placed.
		foreach (Vector3 p in new[] { new Vector3(x0, 0, z0), new Vector3(x1, 0, z1) })
		{
			Transform node = new GameObject("Node").transform;
			node.position = p;
			tile.moveNodes.Add(node);
		}
		return tile;
	}

	public static BlankObj Hole(float x, float z)
	{
		// A hole is only a trigger with a BlankObj and has no Sprite child. The tile tests read
		// its layer to see whether it is covered.
		return World.Obj("Hole", x, z, trigger: true).AddComponent<BlankObj>();
	}
}
