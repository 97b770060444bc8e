/*
 * Each test opens the lab stage, places switches, doors, traps, tiles or belts in the content
 * callback, and then plays inputs or steps frames. It checks layers, trigger flags, animator
 * booleans and positions. Many objects are linked only through their switchs array of GameObjects,
 * so a test turns an object on or off by moving the hero onto a switch or by setting isSwitchOn
 * directly. The last two tests check drawing rather than play: the grid gizmo lines and each
 * sprite's sortingOrder.
 */
using UnityEngine;
using Xunit;

// Stage objects II: switches, doors, traps, tiles, belts, the grid and depth, on the lab stage.
public class SystemTests
{
	[Fact]
	public void SwitchesLatchReleaseOrFollowTheirMonster()
	{
		Monster monster = null;
		Lab.Open(() =>
		{
			// Once, at (2, 1), latches and stays on after the hero walks away. Stay, at (3, 1), is
			// on only while something stands on it.
			Lab.Switch<SwitchOnce>(2, 1).name = "Once";
			Lab.Switch<SwitchStay>(3, 1).name = "Stay";
			monster = Lab.Guard(5, 3);
			monster.gameObject.AddComponent<SwitchMon>();
			World.Stage<MoveAbleBlock>(5, 2, true);
		});
		SwitchOnce once = Lab.Get<SwitchOnce>("Once"), stay = Lab.Get<SwitchOnce>("Stay");
		SwitchMon mon = monster.GetComponent<SwitchMon>();
		World.Play("RR");
		Assert.True(once.isSwitchOn && stay.isSwitchOn && once.audio.isPlaying);
		Assert.True(Lab.Anim(once).GetBool("SwitchOn"));
		// A pressed switch sprite is drawn on the Default sorting layer, and a released one goes
		// back to Object.
		Assert.Equal("Default", once.transform.Find("Sprite").renderer.sortingLayerName);
		World.Play("R");
		Assert.True(once.isSwitchOn);
		Assert.False(stay.isSwitchOn || Lab.Anim(stay).GetBool("SwitchOn"));
		Assert.Equal("Object", stay.transform.Find("Sprite").renderer.sortingLayerName);
		Assert.False(mon.isSwitchOn);
		// Even after monsterHP has reached 0, SwitchMon stays off. It turns on only two frames
		// after the extra DamageMonster(1) call.
		World.Play("u");
		Lab.Until(() => monster.monsterHP == 0, 200);
		Assert.False(mon.isSwitchOn);
		monster.DamageMonster(1);
		Host.Step(2);
		Assert.True(mon.isSwitchOn);
	}

	[Fact]
	public void DoorsFollowTheirSwitchesOrTheirMonsters()
	{
		Monster monster = null;
		Lab.Open(() =>
		{
			GameObject sw = Lab.Switch<SwitchOnce>(2, 1).gameObject;
			Door door = World.Stage<Door>(3, 1, layer: 9);
			door.switchs = new[] { sw };
			door.autoClose = true;
			// secondDoor is a prefab built from a Door staged at the origin. The test expects it
			// to reappear as SecondDoor(Clone) on the open door's cell once the hero has passed
			// through.
			door.secondDoor = Host.Prefab(World.Stage<Door>(0, 0).gameObject);
			door.secondDoor.name = "SecondDoor";
			Door inverse = World.Stage<Door>(3, 3, layer: 9);
			inverse.name = "Inverse";
			inverse.switchs = new[] { sw };
			inverse.inverseSwitch = true;
			World.Stage<Door>(3, 4, layer: 9).name = "None";
			monster = Lab.Guard(6, 3);
			World.Stage<Door_KillMonster>(6, 2, layer: 9).switchs = new[] { monster.gameObject };
		});
		Door shut = Lab.Get<Door>("Door"), inv = Lab.Get<Door>("Inverse"), none = Lab.Get<Door>("None"), kill = Lab.Get<Door>("Door_KillMonster");
		Assert.True(shut.gameObject.layer == 9 && !shut.collider.isTrigger && !Lab.Anim(shut).GetBool("DoorOpen"));
		Assert.True(inv.doorOpen && inv.collider.isTrigger && Lab.Anim(inv).GetBool("DoorOpen"));
		Assert.Equal(9, inv.gameObject.layer);
		// The first R puts the hero on the switch at (2, 1). The shut door opens, the inverse door
		// closes, and the door with no switches stays on layer 9.
		World.Play("R");
		Assert.True(shut.gameObject.layer == 11 && shut.collider.isTrigger && Lab.Anim(shut).GetBool("DoorOpen"));
		Assert.True(!inv.doorOpen && !inv.collider.isTrigger && inv.gameObject.layer == 11);
		Assert.True(!none.doorOpen && none.gameObject.layer == 9);
		World.Play("R");
		Assert.Equal(new Vector3(3, 0, 1), World.Hero.transform.position);
		// Going from (3, 1) on to (4, 1) makes the autoClose door vanish and the second door
		// appear on layer 9 at (3, 1).
		World.Play("R");
		Assert.Null(GameObject.Find("Door"));
		Assert.Equal(new Vector3(3, 0, 1), GameObject.Find("SecondDoor(Clone)").transform.position);
		Assert.Equal(9, GameObject.Find("SecondDoor(Clone)").layer);

		// After HP is set to 0, the kill door still stays shut through 40 frames. It is only found
		// open after the following World.Play("W").
		monster.monsterHP = 0;
		Host.Step(40);
		Assert.Equal(9, kill.gameObject.layer);
		World.Play("W");
		Assert.True(kill.doorOpen && kill.gameObject.layer == 11);
	}

	[Fact]
	public void TrapsStopForTheirSwitchesOrTakeTurnsAndHurtWhileActive()
	{
		Lab.Open(() =>
		{
			// The switch trap at (3, 3) stops once its switch at (2, 1) is on. The timer trap at
			// (3, 1) is on for 0.8 s, off for 1 s, and hurts every 0.5 s while active.
			GameObject sw = Lab.Switch<SwitchOnce>(2, 1).gameObject;
			Trap bySwitch = World.Stage<Trap>(3, 3, layer: 11);
			bySwitch.name = "SwitchTrap";
			bySwitch.switchs = new[] { sw };
			Trap timer = World.Stage<Trap>(3, 1, layer: 11);
			timer.switchType = Trap.SwitchType.Timer;
			timer.trapOffTime = 1;
			timer.trapOnTime = 0.8f;
			timer.repeatDemageTime = 0.5f;
			timer.collider.isTrigger = bySwitch.collider.isTrigger = true;
		});
		Trap trap = Lab.Get<Trap>("SwitchTrap");
		CharControll hero = World.Hero;
		Assert.True(trap.collider.enabled && !Lab.Anim(trap).GetBool("SwitchOff"));
		World.Play("RR");
		Assert.True(!trap.collider.enabled && Lab.Anim(trap).GetBool("SwitchOff"));
		Assert.Equal(3, hero.characterHP);
		var hits = new System.Collections.Generic.List<int>();
		// With the hero standing on the timer trap at (3, 1), 100 frames must bring exactly two
		// hits, 25 to 28 frames apart.
		for (int i = 0; i < 100; i++)
		{
			int hp = hero.characterHP;
			Host.Step();
			if (hero.characterHP < hp) hits.Add(i);
		}
		Assert.Equal(2, hits.Count);
		Assert.InRange(hits[1] - hits[0], 25, 28);
	}

	[Fact]
	public void RotatingTrapSpinsAndHurtsUntilItsSwitchesAreOn()
	{
		Lab.Open(() =>
		{
			GameObject sw = Lab.Switch<SwitchOnce>(1, 2).gameObject;
			// The trap's child fire starts at (4, 3), one cell east of the pivot at (3, 3), so it
			// sweeps the cells around the trap as the pivot turns.
			RotateTrap trap = World.Stage<RotateTrap>(3, 3, layer: 9);
			trap.gameObject.AddComponent<Animator>();
			trap.animationSpeed = 0.9f;
			trap.switchs = new[] { sw };
			GameObject pivot = World.Child(trap.gameObject, "Pivot");
			GameObject fire = World.Obj("TrapFire", 4, 3, layer: 11, trigger: true);
			fire.transform.parent = pivot.transform;
			fire.AddComponent<SpriteRenderer>();
			fire.AddComponent<Animator>();
			fire.AddComponent<RotateTrapPivot>();
		});
		Transform pivot = GameObject.Find("RotateTrap").transform.Find("Pivot");
		float before = pivot.localEulerAngles.y;
		Host.Step(25);
		// The modulo keeps the expected angle in 0 to 360, the range localEulerAngles reports.
		Assert.Equal((before + 45) % 360, pivot.localEulerAngles.y, 1);
		// The hero goes from (1, 1) to (3, 2), below the trap and in the fire's sweep, and must
		// lose exactly one HP.
		World.Play("RRU");
		Lab.Until(() => World.Hero.characterHP < 3, 250);
		Assert.Equal(2, World.Hero.characterHP);
		// The route ends on the switch at (1, 2). The spin must then stop on a multiple of 90
		// degrees and stay there.
		World.Play("DLLU");
		Host.Step(100);
		float angle = pivot.localEulerAngles.y;
		Assert.Equal(0, angle % 90, 2);
		Host.Step(10);
		Assert.Equal(angle, pivot.localEulerAngles.y);
		Assert.True(GameObject.Find("TrapFire").GetComponent<Animator>().GetBool("SwitchOff"));
	}

	[Fact]
	public void MovingTilesFollowTheirNodesStopForSwitchesAndCoverHoles()
	{
		Lab.Open(() =>
		{
			// The hero starts on this SwitchStay at (1, 1), so the tile that lists it is stopped
			// until the hero walks off.
			GameObject sw = Lab.Switch<SwitchStay>(1, 1).gameObject;
			Lab.Tile(MoveTile.NodeType.ONCE, 2, 2, 4, 2).name = "Once";
			Lab.Tile(MoveTile.NodeType.LOOP, 2, 3, 4, 3).name = "Loop";
			Lab.Tile(MoveTile.NodeType.PINGPONG, 2, 4, 4, 4).name = "Pingpong";
			World.Item<Item>(Item.ItemTypes.Box, 3, 3);
			// Stopped runs from (6, 2) to (6, 4) and begins over the hole, with the MoveAbleBlock
			// resting on it.
			Lab.Tile(MoveTile.NodeType.PINGPONG, 6, 2, 6, 4, sw).name = "Stopped";
			Lab.Hole(6, 2);
			World.Stage<MoveAbleBlock>(6, 2, true);
		});
		Transform once = GameObject.Find("Once").transform, loop = GameObject.Find("Loop").transform, ping = GameObject.Find("Pingpong").transform;
		Transform stopped = GameObject.Find("Stopped").transform;
		// One step is enough for the tile to cover the hole, which then reads layer 11, and to
		// take the block as its child.
		Host.Step();
		Assert.Equal(11, GameObject.Find("Hole").layer);
		Assert.Same(stopped, GameObject.Find("MoveAbleBlock").transform.parent);
		float loopLast = loop.position.x, pingLast = ping.position.x, pingNearest = 9;
		bool loopJumped = false, pingReached = false;
		for (int i = 0; i < 110; i++)
		{
			Host.Step();
			// A loop tile goes back from its last node to its first in one step, so x falling from
			// above 3.9 to below 2.1 marks the wrap.
			loopJumped |= loopLast > 3.9f && loop.position.x < 2.1f;
			// A ping-pong tile must never jump: each step moves it less than 0.05.
			Assert.True(System.Math.Abs(ping.position.x - pingLast) < 0.05f);
			// The exact comparison needs the tile to land precisely on its end node at x = 4.
			pingReached |= ping.position.x == 4;
			if (pingReached) pingNearest = System.Math.Min(pingNearest, ping.position.x);
			loopLast = loop.position.x; pingLast = ping.position.x;
		}
		Assert.Equal(new Vector3(4, 0, 2), once.position);
		Assert.True(loopJumped);
		Assert.Equal(2f, pingNearest, 3);
		Assert.Same(loop, GameObject.Find("Box").transform.parent);
		// Leaving the switch lets Stopped move. The hole it uncovers goes back to layer 9, while
		// the block keeps riding at the tile's position.
		World.Play("RWW");
		Assert.Equal(9, GameObject.Find("Hole").layer);
		Assert.Equal(stopped.position, GameObject.Find("MoveAbleBlock").transform.position);
		// Back on the switch, the tile stops. It must settle on a whole z and x = 6, not part-way
		// between cells.
		World.Play("L");
		Lab.Until(() => stopped.position.z == Mathf.Round(stopped.position.z));
		Host.Step();
		Assert.Equal(stopped.position, new Vector3(6, 0, Mathf.Round(stopped.position.z)));
	}

	[Fact]
	public void HeroRidesATileOverAHoleAndStepsOffOnAWholeCell()
	{
		Lab.Open(() =>
		{
			// Holes sit at (3, 1), on the tile's route, and at (1, 2), directly above the hero's
			// start.
			Lab.Tile(MoveTile.NodeType.PINGPONG, 2, 1, 5, 1).tileMoveSpeed = 1;
			Lab.Hole(3, 1);
			Lab.Hole(1, 2);
		});
		CharControll hero = World.Hero;
		Transform tile = GameObject.Find("MovingTile").transform;
		// U from (1, 1) would step into the hole at (1, 2), so the hero must stay put.
		World.Play("U");
		Assert.Equal(new Vector3(1, 0, 1), hero.transform.position);
		World.Play("R");
		// The hero is expected to ride the tile as its child without gravity until x passes 4.7.
		Lab.Until(() => tile.position.x > 4.7f);
		Assert.Same(tile, hero.transform.parent);
		Assert.False(hero.GetComponent<Rigidbody>().useGravity);
		Assert.Equal(tile.position, hero.transform.position);
		Assert.Equal(9, GameObject.Find("Hole").layer);
		// Stepping up from the moving tile unparents the hero, turns gravity back on and puts him
		// on the whole cell (5, 2).
		World.Play("U");
		Assert.Null(hero.transform.parent);
		Assert.True(hero.GetComponent<Rigidbody>().useGravity);
		Assert.Equal(new Vector3(5, 0, 2), hero.transform.position);
	}

	[Fact]
	public void DamagedTileGivesWayAfterTheHeroLandsOnIt()
	{
		Lab.Open(() =>
		{
			GameObject g = World.Obj("DamagedTile", 2, 1);
			// The collider spans y -0.8 to -0.4, below the hero's walking level, so it does not
			// block the step onto the tile.
			g.GetComponent<BoxCollider>().center = new Vector3(0, -0.6f, 0);
			g.GetComponent<BoxCollider>().size = new Vector3(1, 0.4f, 1);
			World.Child(g, "Sprite", true);
			g.AddComponent<DamagedTile>().delayTime = 1;
		});
		DamagedTile tile = Lab.Get<DamagedTile>("DamagedTile");
		World.Play("RR");
		Assert.True(tile.collider.enabled);
		// With delayTime 1, the collider must be gone within the following 30 frames.
		Host.Step(30);
		Assert.False(tile.collider.enabled);
		Assert.True(Lab.Anim(tile).GetBool("OnPlayer"));
	}

	[Fact]
	public void RunningBeltCarriesTheHeroAndBlocksOneCellPast()
	{
		Lab.Open(() =>
		{
			// Holding right moves the hero onto the belt at (2, 1), where he loses control, and
			// the belt carries him on to (3, 1), where control returns.
			Belt(2, 1, MovingBelt.MoveDirection.Right);
			Belt(3, 3, MovingBelt.MoveDirection.Up);
			// The block at x 3.2 overlaps the Up belt at (3, 3) and is expected to end snapped
			// onto (3, 4).
			World.Stage<MoveAbleBlock>(3.2f, 3, true);
			// This belt has inverseSwitch set and no switches, so it stands still: its block stays
			// on (5, 3) and its animator speed is 0.
			Belt(5, 3, MovingBelt.MoveDirection.Up).inverseSwitch = true;
			World.Stage<MoveAbleBlock>(5, 3, true).name = "Resting";
		});
		CharControll hero = World.Hero;
		Host.held.Add(KeyCode.RightArrow);
		Lab.Until(() => !hero.controlEnable);
		Host.held.Clear();
		Host.held.Add(KeyCode.UpArrow);
		Lab.Until(() => hero.controlEnable);
		Assert.Equal(new Vector3(3, 0, 1), hero.transform.position);
		Assert.Equal(new Vector3(3, 0, 4), GameObject.Find("MoveAbleBlock").transform.position);
		Assert.Equal(new Vector3(5, 0, 3), GameObject.Find("Resting").transform.position);
		Assert.Equal(0, Lab.Anim(GameObject.Find("Belt5").transform).speed);
	}

	[Fact]
	public void StoppedBeltGivesTheHeroBackControlAndRunningAgainCarriesHimOn()
	{
		SwitchOnce sw = null;
		Lab.Open(() =>
		{
			sw = Lab.Switch<SwitchOnce>(7, 4);
			Belt(2, 1, MovingBelt.MoveDirection.Right).switchs = new[] { sw.gameObject };
		});
		CharControll hero = World.Hero;
		Host.held.Add(KeyCode.RightArrow);
		Lab.Until(() => !hero.controlEnable);
		Host.held.Clear();
		// The switch flag is set directly; two frames later the stopped belt must have handed
		// control back.
		sw.isSwitchOn = true;
		Host.Step(2);
		Assert.True(hero.controlEnable);
		// Turning the belt back on carries the hero from where he was left to x = 3.
		sw.isSwitchOn = false;
		Lab.Until(() => hero.transform.position.x == 3);
		Assert.Equal(new Vector3(3, 0, 1), hero.transform.position);
	}

	static MovingBelt Belt(float x, float z, MovingBelt.MoveDirection direction)
	{
		// The name is built from x, so the belt at x = 5 is found as Belt5.
		MovingBelt belt = World.Obj("Belt" + x, x, z, layer: 11, trigger: true).AddComponent<MovingBelt>();
		World.Child(belt.gameObject, "Sprite", true);
		belt.moveSpeed = 2;
		belt.moveDirection = direction;
		return belt;
	}

	[Fact]
	public void StageGridIsDrawnShiftedByHalfATile()
	{
		Lab.Open(() => { });
		Host.DrawGizmos();
		// 140 is 2 × 10 × 7. The two sample lines run the full height and width from -0.5 to 8.5
		// and 5.5, half a tile off the cell centres of the default 9 by 6 room. Setting tileSizeY
		// to 0 draws nothing.
		Assert.Equal(2 * 10 * 7, Gizmos.lines.Count);
		Assert.Contains(System.Tuple.Create(new Vector3(-0.5f, 0, -0.5f), new Vector3(-0.5f, 0, 5.5f)), Gizmos.lines);
		Assert.Contains(System.Tuple.Create(new Vector3(-0.5f, 0, 5.5f), new Vector3(8.5f, 0, 5.5f)), Gizmos.lines);
		StageMgr.get.tileSizeY = 0;
		Host.DrawGizmos();
		Assert.Empty(Gizmos.lines);
	}

	[Fact]
	public void SpritesDrawByRowWithEachKindsOffset()
	{
		Lab.Open(() =>
		{
			World.Stage<MoveAbleBlock>(4, 2, true);
			Lab.Monster(5, 3, 0).romingDistance = 0;
			World.Stage<Trap>(6, 2).switchs = new GameObject[0];
			Lab.Kity(2, 4);
			Lab.Launcher("Arrow", 1, 3, SpawnArrow.WallDir.Left);
			RotateTrap rotate = World.Stage<RotateTrap>(6, 4);
			rotate.gameObject.AddComponent<Animator>();
			GameObject fire = World.Child(World.Child(rotate.gameObject, "Pivot"), "TrapFire", true);
			fire.transform.localPosition = new Vector3(0, 0, -1);
		});
		// The flame copy is placed at (3, 0, 2) after the stage is built, and two steps let every
		// renderer update its order.
		Object.Instantiate(Lab.Flame(), new Vector3(3, 0, 2), Quaternion.identity);
		Host.Step(2);
		int Order(string name) { return GameObject.Find(name).transform.Find("Sprite").renderer.sortingOrder; }
		// The expected orders fit 1000 − 10 × z plus a per-kind offset. The block at z 2 gets 980
		// and the trap 981. The monster at z 3 gets 971, the arrow 973, and the fire at local z -1
		// from (6, 4) gets 970. The Kity at z 4 gets 963, the flame at z 2 gets 983, and the hero
		// at z 1 gets 992.
		Assert.Equal(980, Order("MoveAbleBlock"));
		Assert.Equal(971, Order("Monster"));
		Assert.Equal(981, Order("Trap"));
		Assert.Equal(992, World.Hero.transform.Find("Player").renderer.sortingOrder);
		Assert.Equal(963, Order("Kity"));
		Assert.Equal(973, Order("Arrow(Clone)"));
		Assert.Equal(983, Order("Flame(Clone)"));
		Assert.Equal(970, GameObject.Find("TrapFire").renderer.sortingOrder);
	}
}
