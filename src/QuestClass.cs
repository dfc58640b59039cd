/*
 * Holds one quest's data and stores it as XML text through a single shared XmlSerializer:
 * Serialize writes the public fields to a string and Deserialize reads such a string back.
 * GetNextEnum steps through the quest types in declaration order and keeps its position in
 * PlayerPrefs between calls.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

[System.Serializable]

public class QuestClass {

	public enum Type {
		Defeat, Distance, Coins, TotalDistance, Score, Level
	};

	public string name = "Epic Journey";
	public string objective;
	public int character;
	public Type type;
	public int whichOfType;
	public int threshold;
	public int coinsReward;
	public int xpReward;


	private static XmlSerializer serializer = new XmlSerializer(typeof(QuestClass));
	
	public string Serialize() 
	{
		StringBuilder builder = new StringBuilder();
		serializer.Serialize(XmlWriter.Create(builder), this);
		return builder.ToString();
	}
	
	public static QuestClass Deserialize(string serializedData) 
	{
		return serializer.Deserialize(new StringReader(serializedData)) as QuestClass;
	}

	public static Type GetRandomEnum()
	{
		System.Array values = System.Enum.GetValues(typeof(Type));
		return (Type)values.GetValue(UnityEngine.Random.Range(0,values.Length));
		
	}

	public static Type GetNextEnum()
	{

		int savedEnum = PlayerPrefs.GetInt("QuestEnumValue");
		savedEnum++;
		// Six is the number of Type members, so after Level (index 5) the saved position wraps
		// back to Defeat.
		if(savedEnum>=6)
		{
			savedEnum = 0;
		}
		System.Array values = System.Enum.GetValues(typeof(Type));
		Type next = (Type)values.GetValue(savedEnum);
		PlayerPrefs.SetInt("QuestEnumValue",savedEnum);
		return next;

	}
}
