using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs, kept in a file of its own.</summary>
public abstract class SceneTest {
	protected SceneTest() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "PlayerPrefs.tests.txt"));
		PlayerPrefs.DeleteAll();
		Engine.buildScene = Scenes.Build;
	}

	protected static void Run(params string[] commands) {
		foreach (string command in commands) Commands.Run(command);
	}

	protected static string Text(string label) {
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}

	protected static bool Active(string name) {
		return GameObject.Find(name) != null;
	}
}

public class RulesTests : SceneTest {
	[Fact]
	public void FormulasFollowTheirWorkedExamples() {
		Assert.Equal(0, AllFunctions.xpRequiredForNextLevelPlayer(-1));
		Assert.Equal(69, AllFunctions.xpRequiredForNextLevelPlayer(0));
		Assert.Equal(20, AllFunctions.GetXpForKill(0));
		Assert.Equal(64, AllFunctions.SwordDamage(0));
		Assert.Equal(45, AllFunctions.EnemyHealth(2));
		Assert.Equal(50, AllFunctions.EnemyDamage(2));
		Assert.Equal(120, AllFunctions.CalculateItemPrice(0, 0));
		Assert.Equal(130, AllFunctions.QuestCoinReward(0));
		Assert.Equal(30, AllFunctions.QuestXpReward(0));
		PlayerPrefs.SetInt("level", 1);
		Assert.Equal(50, AllFunctions.GetXpForKill(4));
		Assert.Equal(160, AllFunctions.QuestCoinReward(0));
	}

	[Fact]
	public void QuestSurvivesXmlAndTypesWrapAfterSix() {
		QuestClass quest = new QuestClass { name = "Dark Road", type = QuestClass.Type.Score, threshold = 200, coinsReward = 130 };
		QuestClass back = QuestClass.Deserialize(quest.Serialize());
		Assert.Equal(("Dark Road", QuestClass.Type.Score, 200, 130), (back.name, back.type, back.threshold, back.coinsReward));

		PlayerPrefs.SetInt("QuestEnumValue", 4);
		Assert.Equal(QuestClass.Type.Level, QuestClass.GetNextEnum());
		Assert.Equal(QuestClass.Type.Defeat, QuestClass.GetNextEnum());
		Assert.Equal(0, PlayerPrefs.GetInt("QuestEnumValue"));
	}
}
