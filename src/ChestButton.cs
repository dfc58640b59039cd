/*
 * Forwards a UI click to chestManager.Open with this button's chest id.
 */
using UnityEngine;

public class ChestButton : MonoBehaviour {
	public ChestManager chestManager;
	public int id;

	public void OnClick()
    {
		chestManager.Open(id);

	}
}
