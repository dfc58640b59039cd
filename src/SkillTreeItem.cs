/*
 * Reads whether one skill-tree entry is unlocked from PlayerPrefs, then every 0.6 s sets its look
 * from its own unlocked flag and that of previousItem. The color tween pulses when the entry can
 * be unlocked next, and the icon turns white once unlocked. Clicking hands the item to the
 * manager.
 */
using UnityEngine;
using System.Collections;

public class SkillTreeItem : MonoBehaviour {
	
	public SkillTreeManager manager;
	
	public bool mainSkill;
	public int id;
	public int skill;
	public bool unlocked;
	
	public int price;
	public string name = string.Empty;
	public string description = string.Empty;
	
	public UISprite iconSprite;
	public UITexture iconTexture;

	public UITweener colorAnim;
	public SkillTreeItem previousItem;
	
	void Start()
	{
		unlocked = unlockCheck();
	
		StartCoroutine(Check());
	}
	
	IEnumerator Check()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.6f);
			if(previousItem != null)
			{
				if(previousItem.unlocked && !unlocked)//prew unlock, need to unlock
				{
					colorAnim.enabled = true;
				}
				else if(unlocked && previousItem.unlocked)
				{
					colorAnim.enabled = false;
					ChangeIconColor(Color.white);	
				}
				else//main locked
				{
					colorAnim.enabled = false;
					ChangeIconColor(Color.black);	
				}
			}
			else
			{
				if(!unlocked)
				{
					colorAnim.enabled = true;
				}
				else
				{
					colorAnim.enabled = false;
					ChangeIconColor(Color.white);	
				}
			}
		}
	}
	void ChangeIconColor(Color col)
	{
		if(iconSprite != null)
		{
			iconSprite.color = col;
		}
		if(iconTexture != null)
		{
			// Only the texture swaps black for dark grey.
			if(col == Color.black)
			{
				col = new Color(0.3f,0.3f,0.3f);	 
			}
			iconTexture.color = col;	
		}
	}
	
	void OnClick()
	{
		manager.OpenInfo(this);
	}
	
	bool unlockCheck()
	{
		bool unloc = false;
		
			// The key joins tier and skill, so id 2 and skill 1 read "21skill".
			string key = id + "" + skill + "skill";
			if(PlayerPrefs.GetInt(key) == 1)
			{
				unloc = true;
			}
		return unloc;
	}
	
}
