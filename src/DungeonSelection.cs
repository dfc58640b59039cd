/*
 * Switches between the main menu and a dungeon map behind a fade, then lets the player turn a
 * ground platform through five dungeons set 72 degrees apart. fromWhat records which half of the
 * fade is running. On the first FadeEvent call, it swaps the menu and map objects, cameras and
 * player, then plays the fade back. The second call finishes the transition and enables rotation
 * when arriving on the map. Arrow keys or quick horizontal swipes call Left or Right, which tween
 * the platform and refresh the name, level requirement and enter button.
 */
using UnityEngine;
using System;

public class DungeonSelection : MonoBehaviour {

	public UI ui;

	public enum menuToMap {
		menu, tarpinisfromMenu, map, tarpinisfromMap
	};
	/// <summary>
	/// menu and map mean a fade out is starting from that screen; the tarpinis values mean the fade
	/// back in is playing after the swap.
	/// </summary>
	public menuToMap fromWhat;

	[Serializable]
	public class Map {
		public string name;
		public int levelThreshold;
	}
	public Map [] maps;

	public int id;

	public bool canRotate = false;

	public TweenRotation ground;

	public GameObject swipeAnim;

	public MenuManager menuManager;

	Vector2 fingerStartPos = Vector2.zero;
	float fingerStartTime;
	/// <summary>
	/// A touch counts as a swipe only if it travels more than 50 pixels in under 0.5 seconds.
	/// </summary>
	float minSwipeDist = 50f;
	float maxSwipeTime = 0.5f;
	bool isSwipe;

	[Serializable]
	public class UI {
		public UILabel name;
		public UILabel level;
		public GameObject levelObj;
		public GameObject enterButton;
	}

	public UITweener fadeAnim;

	public GameObject menuObj;
	public GameObject mapObj;

	public GameObject mainCam;
	public GameObject mapCam;

	public GameObject player;

	public void OpenMapSelection() {
		fromWhat = menuToMap.menu;
		fadeAnim.PlayForward ();
	}

	void Start() {
		player.GetComponent<EquipmentManager> ().SelectEquipment ();
		id = PlayerPrefs.GetInt ("dungeon");
		print ("dungeon: " + id);
		// Puts the saved dungeon in front, matching Right's -72 step; for example, id 2 gives -144
		// degrees.
		ground.transform.eulerAngles = new Vector3(0f, id * -72, 0f);
	}

	public void FadeEvent() {
		if(fromWhat == menuToMap.menu) {
			fromWhat = menuToMap.tarpinisfromMenu;
			menuObj.SetActive (false);
			mapObj.SetActive (true);
			fadeAnim.PlayReverse ();
			
			mainCam.SetActive(false);
			mapCam.SetActive(true);
			
			player.SetActive(false);
		}
		else if(fromWhat == menuToMap.map) {
			fromWhat = menuToMap.tarpinisfromMap;
			menuObj.SetActive (true);
			mapObj.SetActive (false);
			fadeAnim.PlayReverse ();
			
			mainCam.SetActive(true);
			mapCam.SetActive(false);
			
			player.SetActive(true);
		}
		else if(fromWhat == menuToMap.tarpinisfromMenu) {
			fromWhat = menuToMap.map;
			OpenedMapSelection();
		}
		else if(fromWhat == menuToMap.tarpinisfromMap) {
			fromWhat = menuToMap.menu;
		}
	}

	/// <summary>
	/// Setting fromWhat to map makes the next FadeEvent switch back to the menu.
	/// </summary>
	public void SelectDungeon() {
		canRotate = false;
		PlayerPrefs.SetInt ("dungeon", id);
		fromWhat = menuToMap.map;
		fadeAnim.PlayForward ();
	}

	public void OpenedMapSelection() {
		canRotate = true;
		swipeAnim.SetActive (true);
		UpdateUI ();
	}

	public void UpdateUI() {
		ui.name.text = maps [id].name;
		int level = menuManager.level+1;
		if(maps [id].levelThreshold > level) {
			ui.level.text = "You need to reach level "+maps [id].levelThreshold+" to enter.";
			ui.levelObj.SetActive(true);
			ui.enterButton.SetActive(false);
		}
		else {
			ui.levelObj.SetActive(false);
			ui.enterButton.SetActive(true);
		}
	}

	/// <summary>
	/// Counts the maps whose threshold is met, minus one, so it returns -1 if none are met. The
	/// result equals the highest unlocked index only when thresholds ascend. Example with
	/// thresholds 1, 3, 5, 7, 9 and level 4: two maps pass, so it returns 1.
	/// </summary>
	public int InWhatDungeonCanWeGo() {
		int level = menuManager.level+1;
		int id = -1;
		for (int i=0; i< maps.Length; i++) {
			if(level >= maps[i].levelThreshold) {
				id ++;
			}
		}
		return id;
	}

	public void Right() {
		// Rotation input stays off until Rotated is called, so a new turn can't start mid-tween.
		// The wrap at 4 assumes five maps.
		canRotate = false;
		id ++;
		if (id > 4) {
			id = 0;
		}
		// The tween starts from the current angle, so repeated turns accumulate instead of
		// snapping back.
		ground.from = new Vector3 (0f, ground.transform.eulerAngles.y, 0f);
		ground.to = new Vector3 (0f, ground.transform.eulerAngles.y - 72f, 0f);

		ground.ResetToBeginning ();
		ground.PlayForward ();
		UpdateUI ();

	}
	public void Left() {
		canRotate = false;
		id --;
		if (id < 0) {
			id = 4;
		}
		ground.from = new Vector3 (0f, ground.transform.eulerAngles.y, 0f);
		ground.to = new Vector3 (0f, ground.transform.eulerAngles.y + 72f, 0f);

		ground.ResetToBeginning ();
		ground.PlayForward ();
		UpdateUI ();
	}

	public void Rotated() {
		canRotate = true;
	}
	
	void Update () {

		if (canRotate) {

			if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				Left ();
			}
			
			if (Input.GetKeyDown (KeyCode.RightArrow)) {
				Right ();
			}

			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					switch (touch.phase) {
					case TouchPhase.Began:
						/* this is a new touch */
						isSwipe = true;
						fingerStartTime = Time.time;
						fingerStartPos = touch.position;
						break;
						
					case TouchPhase.Canceled:
						/* The touch is being canceled */
						isSwipe = false;
						break;
						
					case TouchPhase.Ended:
						
						float gestureTime = Time.time - fingerStartTime;
						float gestureDist = (touch.position - fingerStartPos).magnitude;
						
						if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist) {
							Vector2 direction = touch.position - fingerStartPos;
							Vector2 swipeType = Vector2.zero;
							
							if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) {
								swipeType = Vector2.right * Mathf.Sign(direction.x);
							} else {
								swipeType = Vector2.up * Mathf.Sign(direction.y);
							}
							
							// Swiping right turns the platform with Left and swiping left with
							// Right; vertical swipes do nothing.
							if (swipeType.x != 0.0f) {
								if (swipeType.x > 0.0f) {
									Left ();
								} else {
									Right ();
								}
							}
						}
						break;
					}
				}
			}
		}
	}
}
