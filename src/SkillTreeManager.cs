using UnityEngine;
using System;

public class SkillTreeManager : MonoBehaviour {

	public UI ui;

	SkillTreeItem item;

	[Serializable]
	public class UI {
		public GameObject infoPanel;
		public UILabel nameLabel;
		public UILabel descriptionLabel;
		public UILabel priceLabel;
		public GameObject unlockButton;
	}

	/// <summary>
	/// The unlock button shows only when the item is locked, the previous tier (if any) is
	/// unlocked and there are enough skill points.
	/// </summary>
	public void OpenInfo(SkillTreeItem item) {
		this.item = item;
		ui.infoPanel.SetActive (true);
		ui.nameLabel.text = item.name;
		ui.descriptionLabel.text = item.description;
		ui.priceLabel.text = item.price + " sp";

		bool previousUnlocked = item.previousItem == null || item.previousItem.unlocked;
		ui.unlockButton.SetActive (!item.unlocked && previousUnlocked && PlayerPrefs.GetInt ("sp") >= item.price);
	}

	/// <summary>
	/// Writes the same id + skill + "skill" key that SkillTreeItem and RunnerController read. A
	/// main skill becomes the one used in runs.
	/// </summary>
	public void Unlock() {
		PlayerPrefs.SetInt ("sp", PlayerPrefs.GetInt ("sp") - item.price);
		PlayerPrefs.SetInt (item.id + "" + item.skill + "skill", 1);
		item.unlocked = true;
		if (item.mainSkill) {
			PlayerPrefs.SetInt ("skillNow", item.skill);
		}
		PlayerPrefs.Save ();
		ui.unlockButton.SetActive (false);
	}
}
