/*
 * Keeps one list of alternative models per body slot and shows a single entry in each. SelectItem
 * hides every model in a list and enables the one at id, capped at 6. SelectEquipment applies
 * choices saved in PlayerPrefs, with eq0 to eq4 feeding hands, boots, pants, body and swords. Hair
 * textures are stored per style, then per color.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipmentManager : MonoBehaviour {

	[Serializable]
	public class Hair {
		public List<Texture> hairTextures;
	}

	public List<GameObject> boots;
	public List<GameObject> body;
	public List<GameObject> pants;
	public List<GameObject> hands;
	public List<GameObject> hair;
	public List<GameObject> head;
	public List<GameObject> swords;

	public List<Hair> hairTextures;

	public void SelectItem(int id, List<GameObject> list) {
		if (list == swords) {
			if (id > 6) {
				id = 6;
			}
		}
		else {
			if (id > 6) {
				id = 6;
			}
		}
		for (int i=0; i< list.Count; i++) {
			list[i].SetActive(false);
		}
		list [id].SetActive (true);
	}
	
	[ContextMenu("SelectZero")]
	void SelectZero () {
		
		SelectItem (0, hair);
		SelectItem (0, head);
		SelectHairTexture (0, 2);
		SelectItem (0, body);
		SelectItem (0, boots);
		SelectItem (0, pants);
		SelectItem (0, hands);
		SelectItem (0, swords);
	}

	public void SelectHairTexture(int hairID, int textureID) {
		// Both indices must be in range: hairID in both hair and hairTextures, and textureID among
		// that style's colors.
		hair [hairID].GetComponent<SkinnedMeshRenderer> ().material.mainTexture = hairTextures [hairID].hairTextures [textureID];
		print ("Set hair");
	}
	
	public void SelectEquipment () {
		SelectItem (PlayerPrefs.GetInt ("hairStyle"), hair);
		SelectItem (PlayerPrefs.GetInt ("face"), head);
		SelectHairTexture (PlayerPrefs.GetInt ("hairStyle"), PlayerPrefs.GetInt ("hairColor") );

		SelectItem (PlayerPrefs.GetInt ("eq3"), body);
		SelectItem (PlayerPrefs.GetInt ("eq1"), boots);
		SelectItem (PlayerPrefs.GetInt ("eq2"), pants);
		SelectItem (PlayerPrefs.GetInt ("eq0"), hands);

		SelectItem (PlayerPrefs.GetInt ("eq4"), swords);
	}

}
