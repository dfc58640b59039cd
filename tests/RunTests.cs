/*
 * Loads the Game scene and checks the runner's lane changes, jumps, combat, coins, skills, xp,
 * death and camera through its RunnerController, the UI labels and the prefs. Charged sets up a
 * player whose chosen skill has its first tier, uses the skill once and waits out the recharge, so
 * every test that calls it starts with the skill ready.
 */
using UnityEngine;
using Xunit;

public class RunTests : SceneTest {
	static RunnerController Runner { get { return Get<RunnerController>("Runner"); } }

	static Vector3 Position { get { return Runner.transform.position; } }

	/// <summary>A run with this skill's first tier in use, waited out until it is charged.</summary>
	static void Charged(int skill) {
		// The pref key is tier, skill and "skill", so skill 4 gives "04skill".
		Player(("level", 4), ("skillNow", skill), ("0" + skill + "skill", 1));
		Run("load Game", "wait 0.1");
		Assert.True(Active("UseSkill"));
		Run("click UseSkill", "wait 15");
		Assert.True(Get<UITexture>("SkillIcon").fillAmount < 1);
		Run("wait 6");
		// The icon is still below full after 15 s and full after 21 s, which brackets the recharge
		// time.
		Assert.Equal(1, Get<UITexture>("SkillIcon").fillAmount);
	}

	[Fact]
	public void RunnerChangesLanesJumpsFromTheGroundAndSpeedsUp() {
		Player(("dungeon", 16));
		Run("load Game", "wait 0.1", "click Left", "click Left", "wait 1");
		// The precision argument of 1 rounds to one decimal place; two Lefts put the runner at x =
		// -2.
		Assert.Equal(-2, Position.x, 1);
		Run("click Right", "click Right", "click Right", "wait 1");
		// Three Rights from -2 end at 2, not 4, so the lanes are expected to stop at ±2.
		Assert.Equal(2, Position.x, 1);
		Assert.Equal(7, Runner.speed);

		Run("click Jump", "wait 0.4");
		float top = Position.y;
		Assert.True(top > 1);
		Run("click Jump", "wait 0.1");
		// A second Jump in the air must not lift the runner again.
		Assert.True(Position.y < top);
		Run("wait 0.5");
		Assert.Equal(0, Position.y);
		Assert.True(Position.z > 15);
	}

	[Fact]
	public void ChargingRunnerKillsWeakEnemiesAndIsHurtOtherwise() {
		Player(("eq3", 2), ("WhatMonsterToKill", 0));
		Run("load Game", "wait 0.1", "click Attack", "hit Goblin Runner");
		// With WhatMonsterToKill 0, a charged Goblin kill gives 40 xp and counts toward the quest.
		Assert.Equal((40, 1), (Pref("xp"), Pref("QuestEnemyCount")));
		Run("wait 1.1");
		Assert.False(Active("Goblin"));

		PlayerPrefs.SetInt("WhatMonsterToKill", 1);
		Run("click Attack", "hit Orc Runner", "click Attack", "hit Troll Runner");
		// The Orc adds 75 xp (40 to 115) but does not count toward the quest, while the Troll is
		// too strong to kill and does no harm while charging.
		Assert.Equal((115, 1), (Pref("xp"), Pref("QuestEnemyCount")));
		Assert.True(Active("TooWeak"));
		Assert.Equal("127/127", Text("Health"));
		Run("wait 1.1");
		Assert.False(Active("TooWeak"));

		Run("hit Troll Runner", "hit Troll Runner");
		// Two plain Troll hits take 125 of the 127 health.
		Assert.Equal("2/127", Text("Health"));
	}

	[Fact]
	public void CoinsBankAndDoubleAndMagnetLastTheirLength() {
		Charged(1);
		Run("hit CoinDetector Coin0");
		Assert.Equal((1, 1, "1"), (Pref("coins"), Pref("QuestTotalCoins"), Text("Coins")));
		Assert.False(Active("Coin0"));
		Run("click UseSkill", "hit CoinDetector Coin1", "wait 4.9", "hit CoinDetector Coin2");
		// While doubling lasts, Coin1 and Coin2 give 2 each: 1 + 2 + 2 = 5.
		Assert.Equal(5, Pref("coins"));
		Run("wait 0.2", "hit CoinDetector Coin3");
		// After 5.1 s doubling has ended, so Coin3 adds only 1.
		Assert.Equal(6, Pref("coins"));

		Charged(2);
		BoxCollider box = Get<BoxCollider>("CoinDetector");
		Run("click UseSkill");
		Assert.Equal(new Vector3(30, 8, 3), box.size);
		Run("wait 5.1");
		// The magnet widens the detector to 30×8×3 for about 5 s and then restores 1.2×2×2.
		Assert.Equal(new Vector3(1.2f, 2, 2), box.size);
	}

	[Fact]
	public void HealShieldAndDashDoTheirWork() {
		Charged(4);
		Run("hit Goblin Runner", "click UseSkill");
		// The Goblin took 25, and health is still 94 right after the click; it is full only 1.5 s
		// later.
		Assert.Equal("94/119", Text("Health"));
		Run("wait 1.5", "click UseSkill");
		Assert.Equal("119/119", Text("Health"));
		Charged(4);
		Run("click UseSkill", "wait 0.8", "hit Goblin Runner", "wait 1");
		Assert.Equal(6, Runner.speed);

		Charged(3);
		Run("click UseSkill", "hit Orc Runner");
		Assert.Equal("119/119", Text("Health"));
		Run("wait 4.1", "hit Orc Runner");
		// The Orc does no harm under the shield, but after 4.1 s it takes 75 (119 to 44).
		Assert.Equal("44/119", Text("Health"));

		Charged(0);
		Run("click UseSkill", "hit Troll Runner", "hit Goblin Runner");
		Assert.Equal("119/119", Text("Health"));
		Assert.True(Active("TooWeak"));
		Assert.Equal(8, Pref("xp"));
	}

	[Fact]
	public void XpRaisesTheLevelAndQueuedXpIsGrantedOnce() {
		Player(("level", 3), ("xp", 800), ("xpToAdd", 40));
		Run("load Game", "wait 0.1");
		// Queued xp is added when the game loads: 800 + 40 = 840, and the queue is emptied.
		Assert.Equal((840, 0, 3), (Pref("xp"), Pref("xpToAdd"), Pref("level")));
		Run("click Attack", "hit Goblin Runner");
		// The Goblin's 10 xp (840 to 850) raises the level to 4, which grants 1 sp and one level
		// chest.
		Assert.Equal((850, 4, 1, 1), (Pref("xp"), Pref("level"), Pref("sp"), Pref("lvlChest")));
		Assert.Equal("850 / 1230", Text("Xp"));
		Run("load Game", "wait 0.1");
		// A second load must not add the queued xp again.
		Assert.Equal(850, Pref("xp"));
	}

	[Fact]
	public void DeathEndsTheRunAndRecordsIt() {
		Player(("QuestDistance", 500), ("QuestTotalDistance", 100));
		Run("load Game", "wait 2", "hit CoinDetector Coin0", "hit Troll Runner");
		Assert.Equal(0, Runner.health.healthNow);
		Assert.False(Active("GameUI"));
		Run("wait 1");
		int meters = int.Parse(Text("Meters").Replace(" m", ""));
		Assert.InRange(meters, 10, 14);
		// For 12 meters, for example, the score reads 13; QuestDistance stays 500, while
		// QuestTotalDistance grows by the meters run.
		Assert.Equal(((meters + 1) + "", 500, 100 + meters, meters + 1), (Text("Score"), Pref("QuestDistance"), Pref("QuestTotalDistance"), Pref("QuestScore")));
		Run("click Jump", "wait 1");
		// After death a Jump must not move the runner on, so z stays at the distance reached.
		Assert.Equal(meters, (int)Position.z);
	}

	[Fact]
	public void CameraFollowsAndDestroyEventRemovesItsObject() {
		Player();
		Run("load Game", "wait 0.1");
		Transform camera = GameObject.Find("GameCamera").transform, target = GameObject.Find("CameraTarget").transform;
		float gap = camera.position.y - target.position.y;
		Run("wait 0.5");
		// Over 0.5 s the camera is expected to close the height gap to its target.
		Assert.True(camera.position.y - target.position.y < gap);
		Run("send Ready Destroy");
		Assert.False(Active("Ready"));
	}
}
