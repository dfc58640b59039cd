/*
 * Holds the widgets of one quest row and passes its complete button to the manager, with id as the
 * quest slot index.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour {

	public int id;
	public QuestMenuManager manager;
	public UILabel nameLabel;
	public UILabel objectiveLabel;
	public UILabel coinsReward;
	public UILabel xpReward;
	public UILabel remainingLabel;
	public UITexture characterTexture;

	public GameObject completeButton;
	public GameObject notComplete;

	public void Complete()
	{
		manager.Complete(id);
	}
}
