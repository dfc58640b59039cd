/*
 * Static game-balance formulas for XP, health, damage, quests, chests and shop prices, most scaled
 * by the player level stored under the PlayerPrefs key "level". Coins persist under "coins"
 * through the Coins property, and ChestReward records its payout in lastReward so DoubleReward can
 * pay it once more.
 */
using UnityEngine;

public class AllFunctions : MonoBehaviour {
    /// <summary>
    /// Set by ChestReward and zeroed by DoubleReward, so a second DoubleReward call adds nothing.
    /// </summary>
    static public int lastReward = 0;

    //Player
    static public int xpRequiredForNextLevelPlayer(int lvl){
		// Negative levels skip the formula and yield 0; level 0 gives 0.8^1.6*100 ≈ 69.98,
		// truncated to 69.
		float xpRequired = 0;
		if(lvl >= 0)
			xpRequired = Mathf.Pow(lvl + 0.8f, 1.6f) * 100;
		return (int)xpRequired;
	}
	static public int PlayerHealth(){
        int armorStats = 67 + PlayerPrefs.GetInt("level") * 13;
        armorStats += PlayerPrefs.GetInt("eq3") * 30 + PlayerPrefs.GetInt("eq1") * 10 + PlayerPrefs.GetInt("eq2") * 20 + PlayerPrefs.GetInt("eq0") * 10;

        return armorStats;

    }

    //Earn
    static public int GetXpForKill(int enemylevel){
		int mylvl = PlayerPrefs.GetInt("level");
		// Float division keeps the fraction: an enemy at level 4 against player level 1 gives
		// 5/2*20 = 50 XP.
		float xpgot = (enemylevel + 1f) / (mylvl + 1f) * 20;
		Debug.Log("XP : " + xpgot);
		return (int)xpgot;
	}
	static public int RewardedAdReward(){

		int mylvl = PlayerPrefs.GetInt("level");
		float xpgot = Mathf.Pow(2,1f + (mylvl + 1f) / 6) * 100;
		int ret = (int)xpgot;
		Debug.Log("Reward: " + ret);
		return ret;
	}

	//Sword
	static public int SwordDamage(int swordId){
        return (int)(Mathf.Pow(swordId + 2f, 1.7f) * 20);
	}

	//Enemy
	static public int EnemyHealth(int level){
        return (level + 1)* 15;
	}
	static public int EnemyDamage(int level){
		return level * 25;
	}

    //Quest
    static public int QuestCoinReward(int questID)
    {
        int reward = (PlayerPrefs.GetInt("level") + 1) * 30 + (questID + 1) * 100;
        return reward;
    }
    static public int QuestXpReward(int questID)
    {
        int reward = (PlayerPrefs.GetInt("level") + 1) * 5 + (questID + 1) * 25;
        return reward;
    }

    //Chest
    static public float CoinChance ()
    {
        return 0.5f;
    }
    static public float EnemyObstacleChance()
    {
        return 0.5f;
    }
    static public int ChestReward(int chestID)
    {
        // The integer overload excludes the upper bound, so chest 0 rolls 2 to 14 before the level
        // multiplier.
        int reward = Random.RandomRange((chestID + 1) * 2, (chestID + 1) * 15);
        reward *= (PlayerPrefs.GetInt("level") + 1);

        lastReward = reward;        
        AddCoins(reward);
        return reward;
    }
    static public void DoubleReward()
    {
        AddCoins(lastReward);
        lastReward = 0;
    }
    static public void AddCoins(int value)
    {
        Coins = PlayerPrefs.GetInt("coins") + value;
    }

    //Shop
    static public int CalculateItemPrice(int id, int lvl){
		
		// Item 0 at level 0 costs 2^1*60 = 120.
		float price = Mathf.Pow(2 + lvl / 9.0f + id / 9.0f,1 + id / 3.0f + lvl * 0.8f) * 60;
		Debug.Log("Price F " + price);
		int ret = (int)price;
		Debug.Log("Price " + ret);

		return ret;
	}

    //General
    static public int Coins
    {
        get
        {
            return PlayerPrefs.GetInt("coins");
        }
        set
        {
            // Save writes the new balance to disk on every change.
            PlayerPrefs.SetInt("coins", value);
            PlayerPrefs.Save();
        }
    }
}
