/*
 * Drives the Menu scene through command strings and checks the labels, active objects and
 * PlayerPrefs ints that result. The tests cover character creation, chests, the daily bonus, the
 * dungeon map, quests, the skill tree and a player's first start. Each test starts from the
 * cleared prefs that SceneTest sets up, and later steps build on the prefs that earlier steps
 * leave. One test also starts the built program as a separate process to check that quests survive
 * a restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {
	[Fact]
	public void CharacterCreationSavesTheCharacterAndStartsTheTutorial() {
		// A new player who keeps the character shown and continues at once.
		Run("load Menu", "click Continue");
		// Pref reads 0 both for a missing key and for a saved 0, so this holds whether or not
		// Continue wrote these keys.
		Assert.Equal((0, 0), (Pref("hairStyle"), Pref("face")));

		// Clears the first pass's prefs so the second load is a new player again, now with eq3 and
		// coins set beforehand.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("eq3", 3);
		PlayerPrefs.SetInt("coins", 10);
		Run("load Menu", "wait 0.1");
		Assert.Equal(("Calm", "Short"), (Text("FaceName"), Text("HairName")));
		Assert.Equal(("Blond", "Warrior"), (Get<UITexture>("HairColour").mainTexture.name, Get<UITexture>("GuildIcon").mainTexture.name));

		Run("click RightFace", "click LeftHair", "click LeftColor", "click RightGuild");
		Assert.Equal(("Old", "Long"), (Text("FaceName"), Text("HairName")));
		Assert.Equal(("Red", "Rogue"), (Get<UITexture>("HairColour").mainTexture.name, Get<UITexture>("GuildIcon").mainTexture.name));
		Assert.Equal("Hair1Colour2", Get<SkinnedMeshRenderer>("Hair1").material.mainTexture.name);

		Run("click Continue", "wait 0.1");
		// Continue is expected to raise coins from 10 to 35 and set eq3 from 3 back to 0,
		// alongside the chosen hair, face and colour.
		Assert.Equal((1, 6, 2, 1, 0, 35), (Pref("hairStyle"), Pref("face"), Pref("hairColor"), Pref("FirstTime"), Pref("eq3"), Pref("coins")));
		// The tutorial's runner is not hurt.
		Run("hit Troll Runner");
		// Health shows current over maximum, so 67/67 after the hit means it cost nothing.
		Assert.Equal("67/67", Text("Health"));
	}

	[Fact]
	public void ChestsOpenWhenReadyAndPay() {
		Player(("level", 1), ("coins", 100));
		Run("load Menu", "wait 0.1");
		Assert.StartsWith("Next in", Text("Chest0Label"));
		Assert.Equal("Next available \n on level 3.", Text("Chest1Label"));
		Run("click Chest0");
		// Chest0 is not ready yet, so clicking it must not open the popup.
		Assert.False(Active("ChestPopup"));

		// 0.06 hours is 3.6 minutes, so the start time is moved that far back and Chest0 is
		// expected to read Open after the next second.
		PlayerPrefs.SetString("dateStartedGameSimple", HoursAgo(0.06));
		Run("wait 1");
		Assert.Equal("Open", Text("Chest0Label"));
		Run("click Chest0");
		int reward = int.Parse(Text("ChestReward"));
		Assert.InRange(reward, 4, 28);
		// The reward must be even and paid at once; a reward of 12, for example, gives 112 coins.
		Assert.Equal((0, 100 + reward), (reward % 2, Pref("coins")));
		Assert.True(Active("DoubleReward"));
		Run("click DoubleReward");
		// Doubling pays the reward once more: with 12 the label reads "12 x2" and coins reach 124.
		Assert.Equal((reward + " x2", 100 + 2 * reward), (Text("ChestReward"), Pref("coins")));
		Run("wait 4");
		// The pattern accepts either 2 or 3 minutes, since the exact time left depends on when the
		// test runs.
		Assert.Matches("^Next in \n [23] min", Text("Chest0Label"));
		Assert.False(Active("ChestPopup"));

		PlayerPrefs.SetInt("lvlChest", 1);
		PlayerPrefs.SetString("dateStartedGameAds", HoursAgo(0.04));
		Run("wait 1", "click Chest1");
		// Opening Chest1 is expected to reset lvlChest to 0 and add its own reward on top of the
		// earlier total.
		Assert.Equal((0, 100 + 2 * reward + int.Parse(Text("ChestReward"))), (Pref("lvlChest"), Pref("coins")));
		int coins = Pref("coins");
		Run("click Chest2");
		Assert.Equal(coins + int.Parse(Text("ChestReward")), Pref("coins"));
		// Chest2 pays, but no double offer is shown for it.
		Assert.False(Active("DoubleReward"));
	}

	[Fact]
	public void DailyBonusGrowsWithTheStreakAndStartsOverAfterAGap() {
		Player(("level", 2));
		Run("load Menu", "wait 0.1");
		Assert.Equal("250", Text("BonusReward"));
		Run("click ClaimReward");
		Assert.Equal((250, 1), (Pref("coins"), Pref("daysInRow")));
		Assert.StartsWith("Next in \n 23 h", Text("BonusNext"));
		Assert.False(Active("ClaimReward"));
		Assert.True(Active("CloseBonus"));

		PlayerPrefs.SetString("PlayDate", HoursAgo(25));
		Run("load Menu", "wait 0.1");
		// A PlayDate 25 hours back counts as the next day in a row, so the bonus rises to 400 and
		// coins reach 250 + 400 = 650.
		Assert.Equal("400", Text("BonusReward"));
		Run("click ClaimReward");
		Assert.Equal((650, 2), (Pref("coins"), Pref("daysInRow")));

		PlayerPrefs.SetString("PlayDate", HoursAgo(49));
		Run("load Menu", "wait 0.1");
		// After a 49-hour gap the streak drops to 0 and the bonus falls back to 250.
		Assert.Equal(("250", 0), (Text("BonusReward"), Pref("daysInRow")));
		Assert.True(Active("ClaimReward"));
	}

	[Fact]
	public void DungeonMapTurnsAndSelectsAnOpenDungeon() {
		Player(("level", 2));
		Run("load Menu", "click OpenMapSelection", "wait 1.2");
		Assert.False(Active("Menu"));
		Assert.True(Active("MapCamera"));
		Assert.Equal("Forest", Text("DungeonName"));
		Run("click Right", "key RightArrow", "wait 0.6");
		Assert.Equal("Caves", Text("DungeonName"));
		// The precision argument of 1 compares the yaw rounded to one decimal place.
		Assert.Equal(-72, Get<Transform>("Ground").eulerAngles.y, 1);
		Run("key RightArrow", "wait 0.6");
		// The third dungeon needs level 6, so a level-2 player gets no select button.
		Assert.Equal("You need to reach level 6 to enter.", Text("DungeonLevel"));
		Assert.False(Active("SelectDungeon"));
		Run("swipe 100 0", "wait 0.6");
		Assert.Equal("Caves", Text("DungeonName"));
		Run("key LeftArrow", "wait 0.6", "click Left", "wait 0.6");
		Assert.Equal("Volcano", Text("DungeonName"));
		Run("swipe -100 10", "wait 0.6", "swipe -100 0", "wait 0.6");
		Assert.False(Active("DungeonLocked"));
		Run("click SelectDungeon", "wait 1.2");
		Assert.Equal(1, Pref("dungeon"));
		Assert.True(Active("Menu"));
		Assert.False(Active("Map"));
	}

	[Fact]
	public void QuestsShowProgressAndCompletedOnesAreReplaced() {
		Player();
		Run("load Menu", "wait 0.1");
		Assert.Equal(("Run 50 meters.", "Collect 25 coins.", "Run total 80 meters."), (Text("Quest0Objective"), Text("Quest1Objective"), Text("Quest2Objective")));
		Assert.Equal(("0 / 50", "0 / 25", "130"), (Text("Quest0Remaining"), Text("Quest1Remaining"), Text("Quest1Coins")));
		Assert.False(Active("Quest0Complete"));

		PlayerPrefs.SetInt("QuestDistance", 60);
		Run("load Menu", "wait 0.1");
		Assert.True(Active("Quest0Complete"));
		Assert.False(Active("Quest1Complete"));

		Run("click Quest0Complete");
		// Claiming the distance quest queues 30 xp and moves on to the next distance quest.
		Assert.Equal((30, 1), (Pref("xpToAdd"), Pref("questNumberDistance")));
		Assert.Equal("Score 200 points.", Text("Quest0Objective"));
		Assert.True(Active("QuestPopup"));
		Run("wait 1");
		Assert.False(Active("QuestPopup"));

		PlayerPrefs.SetInt("QuestTotalCoins", 25);
		Run("load Menu", "click Quest1Complete");
		Assert.Equal(130, Pref("coins"));
		Assert.Equal(("Reach Caves.", "1 / 3"), (Text("Quest1Objective"), Text("Quest1Remaining")));

		// A restart of the program shows the same quests.
		Process program = Process.Start(new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true });
		program.StandardInput.WriteLine("show");
		// Closing standard input ends the input after the one command, and ReadToEnd before
		// WaitForExit keeps a full output pipe from blocking the child.
		program.StandardInput.Close();
		string shown = program.StandardOutput.ReadToEnd();
		program.WaitForExit();
		Assert.Contains("Quest0Objective: Score 200 points.", shown);
		Assert.Contains("Quest1Objective: Reach Caves.", shown);
	}

	[Fact]
	public void SkillsUnlockInTierOrderForSkillPoints() {
		Player(("sp", 4));
		Run("load Menu", "click Shield1");
		Assert.Equal(("Shield 2", "2 sp"), (Text("SkillName"), Text("SkillPrice")));
		Assert.False(Active("Unlock"));
		Run("click Shield0", "click Unlock");
		// Shield0 costs 1 sp, so 4 drops to 3.
		Assert.Equal((3, 1, 3), (Pref("sp"), Pref("03skill"), Pref("skillNow")));
		Run("click Heal0", "click Unlock", "click Shield1", "click Unlock");
		// Shield1 costs 2 sp, so the drop from 3 to 0 leaves 1 for Heal0.
		Assert.Equal((0, 1, 4), (Pref("sp"), Pref("13skill"), Pref("skillNow")));
		Run("click Shield2");
		Assert.False(Active("Unlock"));
		Run("wait 0.7");
		// After 0.7 s the unlocked tier is drawn white, while a tier two steps past what is
		// unlocked stays black.
		Assert.Equal(Color.white, Get<UISprite>("Shield1").color);
		Assert.Equal(Color.black, Get<UISprite>("Shield3").color);
	}

	[Fact]
	public void MenuStartSendsNewPlayersToCustomizationAndShowsTheModel() {
		Run("load Menu", "wait 0.1");
		Assert.True(Active("CustomizationManager"));
		// With no FirstTime pref the menu is expected to send the player to customization and
		// record the start date used by the ad chest.
		Assert.NotEqual("", PlayerPrefs.GetString("dateStartedGameAds"));

		Player(("eq3", 2), ("hairStyle", 1), ("hairColor", 2));
		Run("load Menu", "wait 0.1");
		Assert.True(Active("Body2"));
		Assert.False(Active("Body0"));
		Assert.Equal("Hair1Colour2", Get<SkinnedMeshRenderer>("Hair1").material.mainTexture.name);
		Camera viewport = Get<Camera>("ModelCamera");
		// Rect is a record struct, so this compares all four floats exactly.
		Assert.Equal((new Rect(0.35f, 0.25f, 0.3f, 0.5f), 0.5f), (viewport.rect, viewport.orthographicSize));
	}
}
