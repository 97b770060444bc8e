using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stage flow from boot, and the hero's items, on stage 2 of the example.
public class StartTests
{
	public StartTests() { World.Start(); }

	[Fact]
	public void EmptyHandsTakeAnItemAndFullHandsSwapIt()
	{
		World.Item<Item>(Item.ItemTypes.StarKey, 4, 2);
		World.Play("RR");
		CharControll hero = World.Hero;
		Assert.Equal(4, hero.charInven);
		Assert.True(hero.goldkeyForCharacter.activeSelf);

		Host.held.Add(KeyCode.RightArrow);
		for (int i = 0; i < 30 && hero.charInven == 4; i++) Host.Step();
		Assert.Equal(8, hero.charInven);
		Assert.True(hero.isStarKey && hero.starkeyForCharacter.activeSelf);
		Assert.False(hero.goldkeyForCharacter.activeSelf);
		Assert.Equal(new Vector3(4, 0, 2), GameObject.Find("GoldKey(Clone)").transform.position);
	}

	[Fact]
	public void HeartItemHealsUpToMaxHP()
	{
		World.Item<ItemHeart>(Item.ItemTypes.Heart, 2, 2).health = 2;
		World.Hero.characterHP = 2;
		World.Play("R");
		Assert.Equal(3, World.Hero.characterHP);
		Assert.Null(GameObject.Find("Heart"));
	}

	[Fact]
	public void FailingReloadsTheStageAndCountsTheTry()
	{
		World.Hero.characterHP = 0;
		World.Play("W");
		Assert.Equal("Stage2", Host.scene);
		Assert.Equal(2, GameMgr.get.tryCount[2]);
		Assert.Equal(3, World.Hero.characterHP);
	}
}
