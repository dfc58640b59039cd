/*
 * Keeps three quest slots, each saved in PlayerPrefs as XML under "Quest{slot}Num", and shows them
 * in the matching QuestItem rows. On the first run Start creates all three quests and then loads
 * them; on later runs it only loads them. Completing a quest pays its rewards and raises that
 * type's completion count, which sizes the next quest of that type. It then replaces the quest
 * with one of a type no slot holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMenuManager : MonoBehaviour {

	public DungeonSelection dungeonManager;
	public MenuManager menuManager;

	public UI ui;
	public QuestItem[] questItems;
	/// <summary>
	/// Must hold three entries before CreateQuest or LoadQuest runs, since both assign by index.
	/// </summary>
	public List<QuestClass> quests;

	public string[] monsters;
	public StringsForQuestName nameWords;
	[System.Serializable]public class UI
	{
		public Texture[] portraits;
		public GameObject popup;
		public GameObject notif;
	}
	[System.Serializable]public class StringsForQuestName
	{
		public string[] adjective;
		public string[] runWords;
		public string[] fightWords;
		public string[] treasureWords;
		public string[] random;
	}

	/// <summary>
	/// Matches by substring, so a word inside a longer word of another quest name counts as used;
	/// null or empty names are skipped.
	/// </summary>
	public bool DoesContain(string word)
	{
		bool weContain = false;
		for(int i = 0;i <quests.Count; i++)
		{
			if(!string.IsNullOrEmpty(quests[i].name))
			{
				if(quests[i].name.Contains(word))
				{
					weContain = true;
				}
			}
		}
		return weContain;
	}

	/// <summary>
	/// Draws an adjective and a word chosen by type, redrawing each until no current quest name
	/// contains it. The slot about to be replaced still holds its old name, so those words are
	/// excluded too. Coins and Score share treasureWords, both distance types use runWords, and
	/// Level falls to the random list.
	/// </summary>
	public string ReturnName(QuestClass.Type type)
	{
		string firstPart = string.Empty;
		string secondPart = string.Empty;

		firstPart = nameWords.adjective[Random.RandomRange(0,nameWords.adjective.Length)];
		while(DoesContain(firstPart))
		{
			firstPart = nameWords.adjective[Random.RandomRange(0,nameWords.adjective.Length)];
		}
		switch(type)
		{
		case QuestClass.Type.Coins:
			secondPart = nameWords.treasureWords[Random.RandomRange(0,nameWords.treasureWords.Length)];
			while(DoesContain(secondPart))
			{
				secondPart = nameWords.treasureWords[Random.RandomRange(0,nameWords.treasureWords.Length)];
			}
			break;
		case QuestClass.Type.Score:
			secondPart = nameWords.treasureWords[Random.RandomRange(0,nameWords.treasureWords.Length)];
			while(DoesContain(secondPart))
			{
				secondPart = nameWords.treasureWords[Random.RandomRange(0,nameWords.treasureWords.Length)];
			}
			break;
		case QuestClass.Type.Defeat:
			secondPart = nameWords.fightWords[Random.RandomRange(0,nameWords.fightWords.Length)];
			while(DoesContain(secondPart))
			{
				secondPart = nameWords.fightWords[Random.RandomRange(0,nameWords.fightWords.Length)];
			}
			break;
		case QuestClass.Type.Distance:
			secondPart = nameWords.runWords[Random.RandomRange(0,nameWords.runWords.Length)];
			while(DoesContain(secondPart))
			{
				secondPart = nameWords.runWords[Random.RandomRange(0,nameWords.runWords.Length)];
			}
			break;
		case QuestClass.Type.TotalDistance:
			secondPart = nameWords.runWords[Random.RandomRange(0,nameWords.runWords.Length)];
			while(DoesContain(secondPart))
			{
				secondPart = nameWords.runWords[Random.RandomRange(0,nameWords.runWords.Length)];
			}
			break;
		default:
			secondPart = nameWords.random[Random.RandomRange(0,nameWords.random.Length)];
			while(DoesContain(secondPart))
			{
				secondPart = nameWords.random[Random.RandomRange(0,nameWords.random.Length)];
			}
			break;
		}
		return firstPart + " " + secondPart;
	}	
	void Start () 
	{
		// The placeholders give CreateQuest and LoadQuest an element to replace; their default
		// type is Defeat, so on the first run Defeat already counts as being in the list.
		quests = new List<QuestClass>();
		for(int i = 0;i<3;i++)
		{
			quests.Add(new QuestClass());
		}


		// The flag is set and saved before creation, so the creation branch runs only while the
		// stored flag is 0.
		if(PlayerPrefs.GetInt("QuestsFirstTime")==0)
		{
			PlayerPrefs.SetInt("QuestsFirstTime",1);
			PlayerPrefs.Save();

			print("Quests Created");
			for(int i=0;i<3;i++)
			{
				CreateQuest(i);
			}

			for(int i=0;i<3;i++)
			{
				LoadQuest(i);
			}
		}
		else
		{
			for(int i=0;i<3;i++)
			{
				LoadQuest(i);
			}
		}


	}
	public void Complete(int id)
	{
		ui.notif.SetActive(false);

		// XP goes into a pending total in PlayerPrefs rather than being applied here.
		int xp = PlayerPrefs.GetInt("xpToAdd");
		xp+=quests[id].xpReward;
		PlayerPrefs.SetInt("xpToAdd",xp);

		AllFunctions.AddCoins(quests[id].coinsReward);

		// This per-type count sets CreateQuest's thresholds and rewards, so each completed Coins
		// quest makes the next Coins quest larger.
		string numberToIncrease = "questNumber" + quests[id].type.ToString();
		int numbersCompleted = PlayerPrefs.GetInt(numberToIncrease);
		numbersCompleted++;
		PlayerPrefs.SetInt(numberToIncrease,numbersCompleted);

		ui.popup.SetActive(true);
		// The completed quest is still in its slot at this point, so its own type is skipped when
		// the replacement is picked.
		CreateQuest(id);
		// All three are reloaded so another quest that is already complete shows its alert again.
		for(int i=0;i<3;i++)
		{
			LoadQuest(i);
		}
		Invoke("ClosePopup",1);
	}
	void ClosePopup()
	{
		ui.popup.SetActive(false);
	}

		/// <summary>
		/// Checks every slot, including one about to be replaced.
		/// </summary>
		bool IsSameTypeQuestInTheList(QuestClass.Type type)
	{
		bool questContains = false;
		for(int i = 0;i<quests.Count;i++)
		{
			if(quests[i].type == type)
			{
				questContains = true;
			}
		}
		return questContains;
	}

	public void LoadQuest(int id)
	{
		// CreateQuest must have saved this slot first, because LoadQuest does not create a quest
		// when the key is empty.
		string savedName = "Quest" + id + "Num";
		QuestClass loadedData = QuestClass.Deserialize(PlayerPrefs.GetString(savedName));
		quests[id] = loadedData;
		questItems[id].nameLabel.text = loadedData.name;
		questItems[id].objectiveLabel.text = loadedData.objective;

		questItems[id].characterTexture.mainTexture = ui.portraits[loadedData.character];
		if(loadedData.coinsReward>0)
		{
			questItems[id].coinsReward.gameObject.SetActive(true);
			questItems[id].coinsReward.text = loadedData.coinsReward + string.Empty;

		}
		else
		{
			questItems[id].coinsReward.gameObject.SetActive(false);
		}
		if(loadedData.xpReward>0)
		{
			questItems[id].xpReward.gameObject.SetActive(true);
			questItems[id].xpReward.text = loadedData.xpReward + " xp";
			
		}
		else
		{
			questItems[id].xpReward.gameObject.SetActive(false);
		}
		


		// Progress comes from the counter that CreateQuest reset for this type, except for Level,
		// which uses the menu's current level.
		int progress = 0;
		switch(loadedData.type)
		{
		case QuestClass.Type.Coins:
			progress = PlayerPrefs.GetInt("QuestTotalCoins");
			break;
		case QuestClass.Type.Defeat:
			progress = PlayerPrefs.GetInt("QuestEnemyCount");
			break;
		case QuestClass.Type.Distance:
			progress = PlayerPrefs.GetInt("QuestDistance");
			break;
		case QuestClass.Type.TotalDistance:
			progress = PlayerPrefs.GetInt("QuestTotalDistance");
			break;
		case QuestClass.Type.Level:
			progress = menuManager.level;
			break;
		case QuestClass.Type.Score:
			progress = PlayerPrefs.GetInt("QuestScore");
			break;
		default:
			break;
		}

		// When progress reaches the threshold, the row shows its complete button and the shared
		// alert is switched on.
		if(progress>=loadedData.threshold)
		{
			questItems[id].completeButton.SetActive(true);
			ui.notif.SetActive(true);
			questItems[id].notComplete.SetActive(false);

		}
		else
		{
			// For Level the count shown is one more than menuManager.level: level 2 with threshold
			// 5 shows "3 / 5".
			if(loadedData.type == QuestClass.Type.Level)
			{
				progress++;
			}
			questItems[id].completeButton.SetActive(false);
			questItems[id].notComplete.SetActive(true);
			questItems[id].remainingLabel.text = progress + " / " + loadedData.threshold;

		}

	}
	/// <summary>
	/// Takes the next type in the saved rotation. If a slot already holds that type, the method
	/// calls itself, which moves the rotation on once more. Thresholds and rewards grow with how
	/// many quests of that type have been completed.
	/// </summary>
	public void CreateQuest(int id)
	{
		QuestClass tempClass = new QuestClass();
		string description = string.Empty;

		tempClass.type = QuestClass.GetNextEnum();
		print(tempClass.type);
		if(IsSameTypeQuestInTheList(tempClass.type))
		{
			CreateQuest(id);
			return;
		}
		string numberToLoad = "questNumber" + tempClass.type.ToString();

		int questNumber = PlayerPrefs.GetInt(numberToLoad);

		// Portraits rotate across created quests: this quest takes the saved index, and the next
		// index, wrapped to zero at portraits.Length, is saved.
		int characterId = PlayerPrefs.GetInt("characterId");
		tempClass.character = characterId;
		characterId++;
		if(characterId>=ui.portraits.Length)
		{
			characterId = 0;
		}
		PlayerPrefs.SetInt("characterId",characterId);
		
		float threshold = 0;
		// Each case resets its type's progress counter, so the quest counts only from now on. With
		// two completions (questNumber 2): Coins (2+1)^2*25 = 225, Defeat 9*5 = 45, Distance 9*50
		// = 450, TotalDistance (2+1)^4*80 = 6480, Score (2+1)^3*200 = 5400.
		switch(tempClass.type)
		{
		case QuestClass.Type.Coins:
			PlayerPrefs.SetInt("QuestTotalCoins",0);
			threshold = Mathf.Pow(questNumber+1,2)*25f;
			tempClass.threshold = (int)threshold;
			description = "Collect " + tempClass.threshold + " coins.";
			tempClass.coinsReward = AllFunctions.QuestCoinReward(questNumber);
			tempClass.xpReward = 0;
			break;
		case QuestClass.Type.Defeat:
			PlayerPrefs.SetInt("QuestEnemyCount",0);
			threshold = Mathf.Pow(questNumber+1,2)*5f;
			tempClass.threshold = (int)threshold;
			// The monster kind is also saved under WhatMonsterToKill and names the target in the
			// description.
			int whatType = dungeonManager.InWhatDungeonCanWeGo();
			tempClass.whichOfType = whatType;
			PlayerPrefs.SetInt("WhatMonsterToKill",whatType);
			description = "Kill " + tempClass.threshold + " " + monsters[whatType];
			tempClass.coinsReward = AllFunctions.QuestCoinReward(questNumber);
			tempClass.xpReward = AllFunctions.QuestXpReward(questNumber);
			break;
		case QuestClass.Type.Distance:
			PlayerPrefs.SetInt("QuestDistance",0);
			threshold = Mathf.Pow(questNumber+1,2)*50f;
			tempClass.threshold = (int)threshold;
			description = "Run " + tempClass.threshold + " meters.";
			tempClass.xpReward = AllFunctions.QuestXpReward(questNumber);
			tempClass.coinsReward = 0;
			break;
		case QuestClass.Type.TotalDistance:
			PlayerPrefs.SetInt("QuestTotalDistance",0);
			threshold = Mathf.Pow(questNumber+1,4)*80f;
			tempClass.threshold = (int)threshold;
			description = "Run total " + tempClass.threshold + " meters.";
			tempClass.xpReward = AllFunctions.QuestXpReward(questNumber);
			tempClass.coinsReward = 0;
			break;
		case QuestClass.Type.Level:
			// Level targets the map after index questNumber; when no such map exists, another type
			// is tried instead.
			if(questNumber+1<dungeonManager.maps.Length)
			{
				tempClass.threshold = dungeonManager.maps[questNumber+1].levelThreshold;

				description = "Reach "+dungeonManager.maps[questNumber+1].name+".";
				tempClass.coinsReward = AllFunctions.QuestCoinReward(questNumber);
				tempClass.xpReward = 0;
			}
			else
			{
				CreateQuest(id);
				return;
			}

			break;
		case QuestClass.Type.Score:
			PlayerPrefs.SetInt("QuestScore",0);
			threshold = Mathf.Pow(questNumber+1,3)*200f;
			tempClass.threshold = (int)threshold;
			description = "Score " + tempClass.threshold + " points.";
			tempClass.coinsReward = AllFunctions.QuestCoinReward(questNumber);
			tempClass.xpReward = AllFunctions.QuestXpReward(questNumber);
			break;
		default:
			break;
		}
		
		tempClass.name = ReturnName(tempClass.type);
		tempClass.objective = description;

		string savedName = "Quest" + id + "Num";
		string dataToSave = tempClass.Serialize();
		PlayerPrefs.SetString(savedName,dataToSave);
		// The list is updated along with PlayerPrefs, so later IsSameTypeQuestInTheList and
		// DoesContain calls see this quest.
		quests[id] = tempClass;
		PlayerPrefs.Save();
	}
}
