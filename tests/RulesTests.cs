/*
 * SceneTest gives every test a prefs file in the temp folder, emptied before the test, and
 * installs the scene builder that Commands uses. Tests run one at a time because the engine state
 * and the prefs are static and shared. RulesTests calls the formula and quest functions directly,
 * with no scene loaded.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs, kept in a file of its own.</summary>
public abstract class SceneTest {
	protected SceneTest() {
		// The prefs path is read again on each access, so every Save in a test writes this file.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "PlayerPrefs.tests.txt"));
		PlayerPrefs.DeleteAll();
		Engine.buildScene = Scenes.Build;
	}

	protected static void Run(params string[] commands) {
		foreach (string command in commands) Commands.Run(command);
	}

	protected static string Text(string label) {
		return Get<UILabel>(label).text;
	}

	protected static bool Active(string name) {
		// GameObject.Find skips inactive and destroyed objects, so this is false for both, and Get
		// throws on them.
		return GameObject.Find(name) != null;
	}

	protected static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static int Pref(string key) {
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>A player who has made a character, with these PlayerPrefs.</summary>
	protected static void Player(params (string key, int value)[] prefs) {
		PlayerPrefs.SetInt("FirstTime", 1);
		foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
	}

	protected static string HoursAgo(double hours) {
		return Convert.ToString(DateTime.Now.AddHours(-hours));
	}
}

public class RulesTests : SceneTest {
	[Fact]
	public void FormulasFollowTheirWorkedExamples() {
		Assert.Equal((0, 69), (AllFunctions.xpRequiredForNextLevelPlayer(-1), AllFunctions.xpRequiredForNextLevelPlayer(0)));
		Assert.Equal((64, 45, 50), (AllFunctions.SwordDamage(0), AllFunctions.EnemyHealth(2), AllFunctions.EnemyDamage(2)));
		Assert.Equal(120, AllFunctions.CalculateItemPrice(0, 0));
		PlayerPrefs.SetInt("level", 1);
		// GetXpForKill reads the level pref, so level is set before the call.
		Assert.Equal(50, AllFunctions.GetXpForKill(4));
	}

	[Fact]
	public void QuestTypesWrapAfterSix() {
		PlayerPrefs.SetInt("QuestEnumValue", 4);
		Assert.Equal(QuestClass.Type.Level, QuestClass.GetNextEnum());
		Assert.Equal(QuestClass.Type.Defeat, QuestClass.GetNextEnum());
		// From a stored 4, two calls return Level and then Defeat and store 0 again.
		Assert.Equal(0, PlayerPrefs.GetInt("QuestEnumValue"));
	}
}
