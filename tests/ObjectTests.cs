/*
 * Each test opens the lab stage with its own content callback, then drives the hero with
 * World.Play strings, Host.Step frames or Lab.Until waits. Afterwards it checks the cell
 * positions, flags, HP and animator parameters of the objects it placed. Assertions find objects
 * again by name, so names set in the callback (Ice1, Above, Bomb2) and the (Clone) suffix of
 * spawned copies are what the checks rely on. Monsters that a test needs later are captured into
 * locals from inside the callback. That works because the callback has run by the time Lab.Open
 * returns.
 */
using UnityEngine;
using Xunit;

// Stage objects I, met as a player meets them on a walled lab stage; the hero starts at (1, 1).
public class ObjectTests
{
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void PushMovesABlockOneFreeCell()
	{
		// The Block at (5, 1) leaves exactly one free cell, (4, 1), for the pushed block.
		Lab.Open(() => { World.Stage<MoveAbleBlock>(3, 1, true); World.Stage<Block>(5, 1); });
		World.Play("Rrr");
		Assert.True(Lab.Get<MoveAbleBlock>("MoveAbleBlock").moving);
		World.Play("WW");
		Assert.Equal(new Vector3(4, 0, 1), At("MoveAbleBlock"));
		// The hero steps into (3, 1), the cell the block left. The push that follows is refused
		// because the Block at (5, 1) fills the only cell ahead, so neither object moves.
		World.Play("RRr");
		World.Play("WW");
		Assert.Equal(new Vector3(4, 0, 1), At("MoveAbleBlock"));
		Assert.Equal(new Vector3(3, 0, 1), World.Hero.transform.position);
	}

	[Fact]
	public void TestMoveSlidesToTheCellBeforeTheFirstHit()
	{
		Lab.Open(() => World.Stage<TestMove>(3, 1, true));
		World.Play("Rr");
		// Starting at (3, 1), the block is expected to end on x = 7, the cell before the wall
		// column at x = 8 that the next test removes.
		Lab.Until(() => !Lab.Get<TestMove>("TestMove").moving);
		Assert.Equal(new Vector3(7, 0, 1), At("TestMove"));
	}

	[Fact]
	public void PushTowardAGapInTheWallRaisesNoError()
	{
		Lab.Open(() =>
		{
			World.Stage<IceBlock>(3, 1, true);
			World.Stage<MoveAbleBlock>(3, 2, true);
			World.Stage<TestMove>(3, 3, true);
		});
		// Switching off every StageObject at x = 8 opens the room's east edge, so pushes aim
		// toward cells beyond the stage.
		foreach (GameObject wall in GameObject.FindGameObjectsWithTag("StageObject"))
			if (wall.transform.position.x == 8) wall.SetActive(false);
		// Standard output goes to a StringWriter only while the moves run and is put back before
		// the asserts. Any text containing Exception written during the moves fails the test.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		World.Play("RrUrUrWW");
		System.Console.SetOut(console);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(new Vector3(3, 0, 1), At("IceBlock"));
		Assert.Equal(new Vector3(3, 0, 2), At("MoveAbleBlock"));
		Assert.Equal(new Vector3(4, 0, 3), At("TestMove"));
	}

	[Fact]
	public void PushReachesTheCellAtTheOrigin()
	{
		Lab.Open(() => { World.Stage<MoveAbleBlock>(1, 0, true); World.Obj("Outside", -1, 0); });
		// Only objects with a Block component in row z = 0, between x 0 and 2, are switched off.
		// This opens that stretch of the bottom wall so the block at (1, 0) has room to reach (0,
		// 0).
		foreach (GameObject wall in GameObject.FindGameObjectsWithTag("StageObject"))
			if (wall.GetComponent<Block>() && wall.transform.position.z == 0 && wall.transform.position.x >= 0 && wall.transform.position.x <= 2) wall.SetActive(false);
		World.Play("RDlWW");
		Assert.Equal(Vector3.zero, At("MoveAbleBlock"));
	}

	[Fact]
	public void APusherTurnedSlightlyOffTheAxisStillPushes()
	{
		Lab.Open(() =>
		{
			World.Stage<MoveAbleBlock>(2, 1, true);
			World.Stage<TestMove>(2, 2, true);
			World.Stage<MoveAbleBlock>(1, 2, true).name = "Above";
		});
		// StageObjectMove is called directly with the hero's Mesh as the pusher. The expected
		// cells show each push snapped to the nearest axis: 89.9 degrees moves (2, 1) to (3, 1)
		// and slides TestMove to x = 7 along +x, and -0.1 degrees moves Above from (1, 2) to (1,
		// 3) along +z.
		Transform mesh = World.Hero.transform.Find("Mesh");
		mesh.rotation = Quaternion.Euler(0, 89.9f, 0);
		Lab.Get<MoveAbleBlock>("MoveAbleBlock").StageObjectMove(mesh);
		Lab.Get<TestMove>("TestMove").StageObjectMove(mesh);
		mesh.rotation = Quaternion.Euler(0, -0.1f, 0);
		Lab.Get<MoveAbleBlock>("Above").StageObjectMove(mesh);
		Lab.Until(() => !Lab.Get<TestMove>("TestMove").moving);
		Assert.Equal(new Vector3(3, 0, 1), At("MoveAbleBlock"));
		Assert.Equal(new Vector3(7, 0, 2), At("TestMove"));
		Assert.Equal(new Vector3(1, 0, 3), At("Above"));
	}

	[Fact]
	public void IceSlidesToTheNearestObstacleAndKillsAMonsterOnTheWay()
	{
		Monster monster = null;
		Lab.Open(() =>
		{
			// Ice1 runs along row 1 through the guard at (5, 1) and stops at x = 7. Ice2 has the
			// Block at (4, 2) directly ahead, so it never leaves (3, 2).
			World.Stage<IceBlock>(3, 1, true).name = "Ice1";
			World.Stage<IceBlock>(3, 2, true).name = "Ice2";
			World.Stage<Block>(4, 2);
			monster = Lab.Guard(5, 1);
		});
		World.Play("RrWWWWWUrW");
		Assert.Equal(new Vector3(7, 0, 1), At("Ice1"));
		Assert.Equal(new Vector3(3, 0, 2), At("Ice2"));
		Assert.True(monster.dead);
		// A null tag search means the dead monster's object has been removed by the time the waits
		// end, not just flagged dead.
		Assert.Null(GameObject.FindGameObjectWithTag("Monster"));
	}

	[Fact]
	public void WalkingOntoFireGivesFireOnce()
	{
		Lab.Open(() =>
		{
			// Both are triggers on layer 11, so the hero walks into their cells rather than being
			// stopped in front of them.
			World.Stage<Fire>(2, 1, layer: 11).collider.isTrigger = true;
			World.Stage<Torch>(3, 1, layer: 11).collider.isTrigger = true;
		});
		World.Play("R");
		Assert.True(World.Hero.isFire);
		Assert.Null(GameObject.Find("Fire"));
		World.Play("R");
		Assert.NotNull(GameObject.Find("Torch"));
	}

	[Fact]
	public void LitBombBlastsTheNineCellsAroundIt()
	{
		Monster monster = null;
		Lab.Open(() =>
		{
			World.Stage<Fire>(2, 1, layer: 11).collider.isTrigger = true;
			// Both bombs share one flame template, and every explosion copy is named Flame(Clone).
			GameObject flame = Lab.Flame();
			Bomb bomb = World.Stage<Bomb>(3, 1, true);
			bomb.boomTime = 1;
			bomb.explosionObject = flame;
			Bomb second = World.Stage<Bomb>(4, 1, true);
			second.name = "Bomb2";
			second.boomTime = 1;
			second.explosionObject = flame;
			World.Stage<DamagedBlock>(4, 2).dropItem = Lab.Heart();
			// The nine cells around the first bomb at (3, 1) span x 2 to 4 and z 0 to 2. The guard
			// at (2, 2), the Kity at (3, 2), the damaged block at (4, 2) and the second bomb at
			// (4, 1) all lie inside that area.
			monster = Lab.Guard(2, 2);
			Lab.Kity(3, 2);
		});
		Bomb first = Lab.Get<Bomb>("Bomb");
		World.Play("Rr");
		// The push into the bomb uses up the hero's fire: BombReady is set and isFire goes false.
		Assert.True(first.bombReady && Lab.Anim(first).GetBool("BombReady"));
		Assert.False(World.Hero.isFire);
		World.Play("r");
		// The loop relies on the engine's destroyed-object equality, so it ends once the first
		// bomb is destroyed.
		Lab.Until(() => first == null);
		Assert.Equal(new Vector3(3, 0, 1), first.transform.position);
		Assert.NotNull(GameObject.Find("Flame(Clone)"));
		Assert.Null(GameObject.Find("DamagedBlock"));
		Assert.Equal(new Vector3(4, 0, 2), At("Heart(Clone)"));
		Assert.Equal(2, World.Hero.characterHP);
		Assert.Equal(0, monster.monsterHP);
		Assert.True(Lab.Anim(GameObject.Find("Kity").transform).GetBool("Dead"));
		// The first blast only readies the second bomb. Bomb2 goes off during the following waits,
		// and the hero's HP must still be 2 afterwards.
		Assert.True(Lab.Anim(GameObject.Find("Bomb2").transform).GetBool("BombReady"));
		World.Play("WW");
		Assert.Null(GameObject.Find("Bomb2"));
		Assert.Null(GameObject.Find("Flame(Clone)"));
		Assert.Null(GameObject.Find("Kity"));
		Assert.Equal(2, World.Hero.characterHP);
	}

	[Fact]
	public void TreasureBoxOpensAndDropsItsItem()
	{
		Lab.Open(() => World.Stage<TreasureBox>(3, 1).dropItem = (GameObject)Resources.Load("Background/Item/GoldKey"));
		World.Play("Rr");
		TreasureBox box = Lab.Get<TreasureBox>("TreasureBox");
		Assert.True(Lab.Anim(box).GetBool("OpenBox"));
		Assert.False(box.collider.enabled);
		Assert.Equal(new Vector3(3, 0, 1), At("GoldKey(Clone)"));
		World.Play("W");
		Assert.Null(GameObject.Find("TreasureBox"));
	}

	[Fact]
	public void KeyDoorOpensOnlyForItsKey()
	{
		Lab.Open(() =>
		{
			SwitchOnce sw = Lab.Switch<SwitchOnce>(2, 1);
			Door_NeedKey door = World.Stage<Door_NeedKey>(3, 1, layer: 9);
			// keyTypeNum 4 is matched against the hero's charInven. The hero stands on the door's
			// switch at (2, 1) before any key is tried.
			door.keyTypeNum = 4;
			door.switchs = new[] { sw.gameObject };
		});
		Door_NeedKey door = Lab.Get<Door_NeedKey>("Door_NeedKey");
		CharControll hero = World.Hero;
		World.Play("R");
		Assert.True(Lab.Get<SwitchOnce>("Switch").isSwitchOn);
		// Holding item 8 leaves the door on layer 9 and keeps the item in hand.
		hero.ChangeItemUI(8);
		World.Play("r");
		Assert.Equal(9, door.gameObject.layer);
		Assert.Equal(8, hero.charInven);
		// The matching item 4 moves the door to layer 11 and empties the hand, and the step after
		// that puts the hero on the door's cell (3, 1).
		hero.ChangeItemUI(4);
		World.Play("rR");
		Assert.Equal(11, door.gameObject.layer);
		Assert.Equal(0, hero.charInven);
		Assert.Equal(new Vector3(3, 0, 1), hero.transform.position);
	}

	[Fact]
	public void MonsterPatrolsAndTurnsBackAtItsEndsAndAtStageObjects()
	{
		Monster free = null, blocked = null;
		Lab.Open(() =>
		{
			// free starts at (2, 4) facing +x with the default roaming range. blocked starts at
			// (2, 2) with range 4, but the Block at (4, 2) lies two cells ahead of it.
			free = Lab.Monster(2, 4, 90);
			blocked = Lab.Monster(2, 2, 90);
			blocked.romingDistance = 4;
			World.Stage<Block>(4, 2);
			free.monsterSight = blocked.monsterSight = 2;
		});
		float farthest = 0, blockedFarthest = 0, nearest = 9;
		for (int i = 0; i < 110; i++)
		{
			Host.Step();
			farthest = System.Math.Max(farthest, free.transform.position.x);
			blockedFarthest = System.Math.Max(blockedFarthest, blocked.transform.position.x);
			// nearest is only recorded once the free monster has reached x = 5, so it measures how
			// far back it walks, not where it started.
			if (farthest > 4.99f) nearest = System.Math.Min(nearest, free.transform.position.x);
			// By step 75 the free monster must have turned round and face -x.
			if (i == 75) Assert.Equal(-1f, free.transform.forward.x, 3);
		}
		Assert.Equal(5f, farthest, 3);
		Assert.Equal(2f, nearest, 3);
		Assert.InRange(blockedFarthest, 3f, 3.1f);
	}

	[Fact]
	public void MonsterChasesTheHeroItSeesAndBothGetHurtByTheBump()
	{
		Monster monster = null;
		Lab.Open(() =>
		{
			monster = Lab.Monster(5, 1, 270);
			monster.monsterSight = 0.5f;
			// After the hero's first R step to (2, 1), the monster at (5, 1) is 3 cells away,
			// inside rocateDistance 3.5, and faces that way (270 degrees).
			monster.rocateDistance = 3.5f;
			monster.romingDistance = 4;
			monster.dropItem = Lab.Heart();
		});
		World.Play("R");
		Lab.Until(() => monster.dead);
		Assert.Equal(4f, monster.GetComponent<NavMeshAgent>().speed);
		Assert.Equal(2, World.Hero.characterHP);
		Assert.InRange(World.Hero.transform.position.x, 1.1f, 1.3f);
		Assert.NotNull(GameObject.Find("Heart(Clone)"));
		// The Dead animator flag is only checked one frame after dead becomes true.
		Host.Step();
		Assert.True(Lab.Anim(monster).GetBool("Dead"));
		World.Play("W");
		Assert.Null(GameObject.FindGameObjectWithTag("Monster"));
	}

	[Fact]
	public void MonsterTrapKillsTheMonsterThatStepsOnIt()
	{
		Monster monster = null;
		Lab.Open(() =>
		{
			// The hero pushes the trap from (3, 1) to (4, 1). Only after it turns into a trigger
			// can the monster walking in from (7, 1) at speed 1 die on it.
			World.Stage<MonsterTrap>(3, 1, true);
			monster = Lab.Monster(7, 1, 270);
			monster.monsterSpeed = 1;
			monster.rocateDistance = 3;
		});
		MonsterTrap trap = Lab.Get<MonsterTrap>("MonsterTrap");
		World.Play("Rr");
		Lab.Until(() => trap.collider.isTrigger);
		Assert.Equal(new Vector3(4, 0, 1), trap.transform.position);
		Lab.Until(() => monster.dead);
		Assert.Equal(0, monster.monsterHP);
		Assert.True(Lab.Anim(trap).GetBool("Die"));
		World.Play("W");
		Assert.Null(GameObject.Find("MonsterTrap"));
		Assert.Null(GameObject.FindGameObjectWithTag("Monster"));
	}

	[Fact]
	public void RescuedKitiesFollowInAChainAndAPushedBlockKillsAFreeOne()
	{
		Lab.Open(() =>
		{
			// The two R steps from (1, 1) cross the Kities at (2, 1) and (3, 1). The Kity at (5,
			// 2) stays free in the path of the IceBlock pushed from (3, 2).
			Lab.Kity(2, 1);
			Lab.Kity(3, 1);
			World.Stage<IceBlock>(3, 2, true);
			Lab.Kity(5, 2);
		});
		World.Play("RR");
		Assert.Equal(2, StageMgr.get.foundKity);
		World.Play("LUrW");
		// Rescued Kities are looked up as kity1 and kity2, and the chain must keep each of them
		// 0.2 to 0.3 behind the one ahead.
		Transform kity1 = GameObject.Find("kity1").transform, kity2 = GameObject.Find("kity2").transform;
		Assert.InRange(Vector3.Distance(kity1.position, World.Hero.transform.position), 0.2f, 0.3f);
		Assert.InRange(Vector3.Distance(kity2.position, kity1.position), 0.2f, 0.3f);
		World.Play("WWW");
		// The pushed ice slides right into the free Kity, so no object named Kity is left.
		Assert.Null(GameObject.Find("Kity"));
	}

	[Fact]
	public void LaunchersFireAwayFromTheirWallUntilASwitchIsOn()
	{
		Lab.Open(() =>
		{
			// Arrow1 crosses row 3 from x = 1 toward the east wall past the guard at (3, 3).
			// Arrow2 fires from (5, 1) toward -x at the hero standing on (1, 1).
			Lab.Launcher("Arrow1", 1, 3, SpawnArrow.WallDir.Left);
			Lab.Launcher("Arrow2", 5, 1, SpawnArrow.WallDir.Right);
			SpawnArrow held = Lab.Launcher("Arrow3", 1, 4, SpawnArrow.WallDir.Left);
			// The MoveAbleBlock placed on this switch at (7, 4) keeps it on from the start, so no
			// Arrow3 copy may appear in any of the 60 frames.
			held.switchs = new[] { Lab.Switch<SwitchOnce>(7, 4).gameObject };
			World.Stage<MoveAbleBlock>(7, 4, true);
			Monster monster = Lab.Guard(3, 3);
		});
		float farthest = 0;
		for (int i = 0; i < 60; i++)
		{
			Host.Step();
			GameObject arrow = GameObject.Find("Arrow1(Clone)");
			if (arrow) farthest = System.Math.Max(farthest, arrow.transform.position.x);
			Assert.Null(GameObject.Find("Arrow3(Clone)"));
		}
		Assert.InRange(farthest, 6.5f, 7.5f);
		Assert.Equal(2, World.Hero.characterHP);
		Assert.NotNull(GameObject.Find("Hit(Clone)"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Monster"));
	}
}
