/*
 * Runs the boot-to-stage flow. The constructor calls World.Start, and xUnit builds a new instance
 * for every test, so each test begins with its own World.Start on stage 2 with the hero at (1, 2).
 * The assembly-wide CollectionBehavior turns off parallel runs, because all test classes here
 * drive the same static Host, World and manager singletons. Field reads a field by reflection,
 * public or not, so the ad tests can inspect the banner and interstitial that AdMannager holds.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stage flow from boot, the hero and the HUD, on stage 2 of the example.
public class StartTests
{
	public StartTests() { World.Start(); }

	public static T Field<T>(object o, string name)
	{
		// GetField returns null for an unknown name, so a misspelt field fails here with a
		// NullReferenceException rather than a clear message.
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	[Fact]
	public void StageStartSpawnsTheHeroBuildsTheGridAndPlacesTheCamera()
	{
		Assert.Equal(new Vector3(1, 0, 2), World.Hero.transform.position);
		Assert.NotNull(PlayHUD.get);
		// Stage objects are parented to a grid cell named after their coordinates, here "(6, 2)".
		Assert.Equal("(6, 2)", GameObject.Find("Door_NeedKey").transform.parent.name);
		Assert.Equal(1, GameMgr.get.tryCount[2]);
		Assert.Equal(1, GameMgr.get.itemCount);
		Transform cam = GameObject.Find("Main Camera").transform;
		// The camera keeps y 200 and z 3 and follows the hero's x only within a range. A hero at x
		// 1 gives 4.5, at 5.5 gives 5.5, and at 10 is held at 6.5.
		Assert.Equal(new Vector3(4.5f, 200, 3), cam.position);
		World.Hero.transform.position = new Vector3(5.5f, 0, 2);
		Host.Step();
		Assert.Equal(new Vector3(5.5f, 200, 3), cam.position);
		World.Hero.transform.position = new Vector3(10, 0, 2);
		Host.Step();
		Assert.Equal(new Vector3(6.5f, 200, 3), cam.position);
	}

	[Fact]
	public void HeroWalksOneTileAPressUntilAWallOrAClosedDoor()
	{
		CharControll hero = World.Hero;
		Host.held.Add(KeyCode.RightArrow);
		Host.Step(3);
		Assert.True(hero.walking && hero.audio.isPlaying);
		Assert.True(hero.transform.Find("Player").Find("WalkEffect(Clone)").gameObject.activeSelf);
		Host.held.Clear();
		// Starting from (1, 2), the route ends at (5, 3).
		World.Play("WURRR");
		Assert.Equal(new Vector3(5, 0, 3), hero.transform.position);
		// From (5, 3) the R step is refused, D reaches (5, 2), and the last R is refused by the
		// locked Door_NeedKey at (6, 2). The walk sound stops once the hero stands still.
		World.Play("RDR");
		Assert.Equal(new Vector3(5, 0, 2), hero.transform.position);
		Assert.False(hero.audio.isPlaying);
		// With left and up both held, only the rounded cell (4, 3) is checked. The test leaves
		// open which key wins and whether a step is still under way.
		Host.held.Add(KeyCode.LeftArrow);
		Host.held.Add(KeyCode.UpArrow);
		World.Play("W");
		Assert.Equal(4, Mathf.RoundToInt(hero.transform.position.x));
		Assert.Equal(3, Mathf.RoundToInt(hero.transform.position.z));
	}

	[Fact]
	public void HudShowsHeartsCountsDownAndTimerItemsAddUpToTheLimit()
	{
		GameObject[] hearts = PlayHUD.get.hearts;
		Assert.All(hearts, h => Assert.True(h.activeSelf));
		World.Hero.characterHP = 1;
		Host.Step();
		Assert.True(hearts[0].activeSelf && !hearts[1].activeSelf && !hearts[2].activeSelf);

		// 58.5 plus the timer's 5 would be 63.5. The expected 60 to 60.5 shows the time limit held
		// near 60.
		World.Item<ItemTime>(Item.ItemTypes.Timer, 2, 2).timeUp = 5;
		PlayHUD.get.timelimit = 58.5f;
		World.Play("R");
		Assert.InRange(PlayHUD.get.timelimit, 60f, 60.5f);
		// A limit of 0.01 runs out within one step, and the game then moves to the ADLoading
		// scene.
		PlayHUD.get.timelimit = 0.01f;
		Host.Step();
		Assert.Equal("ADLoading", Host.scene);
	}

	[Fact]
	public void HeartItemHealsUpToMaxHP()
	{
		// Healing 2 from HP 2 stops at the maximum of 3, and the item is consumed.
		World.Item<ItemHeart>(Item.ItemTypes.Heart, 2, 2).health = 2;
		World.Hero.characterHP = 2;
		World.Play("R");
		Assert.Equal(3, World.Hero.characterHP);
		Assert.Null(GameObject.Find("Heart"));
	}

	[Fact]
	public void EmptyHandsTakeAnItemAndFullHandsSwapIt()
	{
		// The StarKey item is placed at (4, 2), two cells right of the start.
		World.Item<Item>(Item.ItemTypes.StarKey, 4, 2);
		World.Play("RR");
		CharControll hero = World.Hero;
		Assert.Equal(4, hero.charInven);
		Assert.True(hero.goldkeyForCharacter.activeSelf);

		Host.held.Add(KeyCode.RightArrow);
		// Holding right for up to 30 frames waits for the held item to change. The previous item
		// is then left as GoldKey(Clone) on (4, 2).
		for (int i = 0; i < 30 && hero.charInven == 4; i++) Host.Step();
		Assert.Equal(8, hero.charInven);
		Assert.True(hero.isStarKey && hero.starkeyForCharacter.activeSelf);
		Assert.False(hero.goldkeyForCharacter.activeSelf);
		Assert.Equal(new Vector3(4, 0, 2), GameObject.Find("GoldKey(Clone)").transform.position);
	}

	[Fact]
	public void DamageDropsTheHeldItemAndHurts()
	{
		// After two steps right the hero stands on (3, 2) holding an item, and that cell is where
		// the dropped key is expected.
		World.Play("RR");
		CharControll hero = World.Hero;
		hero.DamageHP(1);
		Assert.Equal(2, hero.characterHP);
		// Handheld.vibrations counts vibration calls, so one hit must vibrate exactly once.
		Assert.Equal(1, Handheld.vibrations);
		Assert.NotNull(GameObject.Find("HitEffect(Clone)"));
		Assert.Equal(0, hero.charInven);
		Assert.False(hero.goldkeyForCharacter.activeSelf);
		Assert.Equal(new Vector3(3, 0, 2), GameObject.Find("GoldKey(Clone)").transform.position);
	}

	[Fact]
	public void FallingHeroDiesAndTheStageReloadsWithOneMoreTry()
	{
		CharControll hero = World.Hero;
		// A y of -0.2 below the floor is enough for one step to treat the hero as fallen and kill
		// him.
		hero.transform.position = new Vector3(1, -0.2f, 2);
		Host.Step();
		Assert.Equal(Vector3.zero, hero.transform.localScale);
		Assert.Equal(0, hero.characterHP);
		World.Play("W");
		// Reloading the same scene bumps tryCount for stage 2 to 2 and restores full HP.
		Assert.Equal("Stage2", Host.scene);
		Assert.Equal(2, GameMgr.get.tryCount[2]);
		Assert.Equal(3, World.Hero.characterHP);
	}

	[Fact]
	public void EndPointClearsTheStageAndTheNextOneLoads()
	{
		GameObject boot = GameObject.Find("GameMgr");
		CharControll hero = World.Hero;
		World.Play("RRRRrRR");
		// Forcing ADOn before the last step makes clearing the stage show the interstitial exactly
		// once.
		AdMannager.get.ADOn = true;
		World.Play("R");
		Assert.True(hero.stageStop);
		Assert.Equal(1, Field<GoogleMobileAds.Api.InterstitialAd>(AdMannager.get, "interstitial").shows);
		Assert.Equal("Stage3", Host.scene);
		Assert.Equal(3, GameMgr.get.stageNum);
		Assert.Equal(1, GameMgr.get.tryCount[3]);
		// The GameMgr object found after loading Stage3 is the same one found at boot.
		Assert.Same(boot, GameObject.Find("GameMgr"));
	}

	[Fact]
	public void AdsShowTheBannerRollTheInterstitialAndKeepItUntilShown()
	{
		AdMannager ads = AdMannager.get;
		Assert.True(Field<GoogleMobileAds.Api.BannerView>(ads, "bannerView").shown);
		int on = 0;
		// Over 300 calls, ADOn is expected to come on about 100 times; the 70 to 130 window allows
		// for randomness.
		for (int i = 0; i < 300; i++) { ads.CheckAD(); if (ads.ADOn) on++; }
		Assert.InRange(on, 70, 130);
		GoogleMobileAds.Api.InterstitialAd ad = Field<GoogleMobileAds.Api.InterstitialAd>(ads, "interstitial");
		Assert.True(ad.IsLoaded());
		// The second call shows nothing more, and Creatinterstital loads a fresh ad afterwards.
		ads.LoadInterstitial();
		ads.LoadInterstitial();
		Assert.Equal(1, ad.shows);
		ads.Creatinterstital();
		Assert.True(ad.IsLoaded());
	}

	[Fact]
	public void EscapePausesTheHeroUntilPressedAgain()
	{
		// P toggles pause. While paused, an R press neither moves the hero nor lets the time limit
		// run down.
		World.Play("P");
		float time = PlayHUD.get.timelimit;
		World.Play("R");
		Assert.Equal(new Vector3(1, 0, 2), World.Hero.transform.position);
		Assert.Equal(time, PlayHUD.get.timelimit);
		World.Play("PR");
		Assert.Equal(new Vector3(2, 0, 2), World.Hero.transform.position);
	}
}
