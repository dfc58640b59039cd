// The scenes, built in code as the editor's scene files would hold them: objects, components and
// the fields the scripts read. Names, textures, clips and prefabs are blank placeholders; objects
// are named so that a player can type them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// The index into this array is the skill number used throughout: SkillTreeItem.skill, the
	/// runner's skills array and the sound clips all follow this order.
	/// </summary>
	static readonly string[] skillNames = { "Dash", "Double", "Magnet", "Shield", "Heal" };

	/// <summary>
	/// The engine calls this after clearing the old scene's objects, so an unknown name leaves an
	/// empty scene.
	/// </summary>
	public static void Build(string scene) {
		switch (scene) {
		case "Menu": Menu(); break;
		case "Customization": Customization(); break;
		case "Game": Game(false); break;
		// The tutorial is the game scene with the tutorial flag passed on to the runner's health
		// settings.
		case "Tutorial": Game(true); break;
		default: Console.WriteLine("No scene: " + scene); break;
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z end up relative to the parent. The
	/// parent setter keeps the world position, and the assignment that follows overrides it.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0) {
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Each component gets its own new, active object of that name.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component, new() {
		return Obj(name, parent).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "") {
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A button named after the method it sends to target, unless one is given.</summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string function = null) {
		UIButtonMessage button = Add<UIButtonMessage>(name, parent);
		button.target = target;
		// With no function given, the button's name is the message: Button("Left", map, d) sends
		// "Left" to the dungeon selection.
		button.functionName = function ?? name;
		return button.gameObject;
	}

	static T Tween<T>(GameObject on, float duration, GameObject receiver = null, string call = null) where T : UITweener, new() {
		T tween = on.AddComponent<T>();
		// Left disabled so it does not run until it is played. With no receiver or call, it
		// finishes silently.
		tween.enabled = false;
		tween.duration = duration;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = call;
		return tween;
	}

	static Texture Tex(string name) {
		return new Texture { name = name };
	}

	static GameObject Prefab(string name) {
		// An inactive root object, so its scripts never wake; it only serves as a template.
		return Obj(name, null, false);
	}

	static Camera Cam(string name, bool main, bool active = true) {
		Camera cam = Add<Camera>(name);
		// The MainCamera tag is what lets Camera.main find this camera.
		if (main) cam.gameObject.tag = "MainCamera";
		cam.gameObject.SetActive(active);
		return cam;
	}

	/// <summary>The player model: seven of each part, three hair colours for each hair.</summary>
	static EquipmentManager Model(string name, GameObject parent = null) {
		EquipmentManager e = Add<EquipmentManager>(name, parent);
		e.gameObject.AddComponent<Animation>();
		List<GameObject> Parts(string part) {
			// Seven children per part, named Boots0 to Boots6 and so on, all under the model.
			return Enumerable.Range(0, 7).Select(i => Obj(part + i, e.gameObject)).ToList();
		}
		e.boots = Parts("Boots");
		e.body = Parts("Body");
		e.pants = Parts("Pants");
		e.hands = Parts("Hands");
		e.head = Parts("Head");
		e.swords = Parts("Sword");
		e.hair = Parts("Hair");
		e.hairTextures = e.hair.Select(h => {
			h.AddComponent<SkinnedMeshRenderer>();
			// Each hair gets a renderer and three textures named like Hair0Colour2, one per hair
			// colour.
			return new EquipmentManager.Hair { hairTextures = Enumerable.Range(0, 3).Select(c => Tex(h.name + "Colour" + c)).ToList() };
		}).ToList();
		return e;
	}

	static void Menu() {
		// On a first run, MenuManager's Awake asks for the Customization scene, so this scene is
		// replaced at the end of its first frame.
		MenuManager menuManager = Add<MenuManager>("MenuManager");
		Camera uiCam = Cam("UICamera", false);
		// With size 1, the stub camera maps one world unit to half the screen height. The view
		// corners at ±0.5 therefore lie a quarter of the screen height from the centre.
		uiCam.orthographicSize = 1;
		GameObject mainCam = Cam("MainCamera", true).gameObject;
		GameObject mapCam = Cam("MapCamera", false, false).gameObject;
		GameObject menu = Obj("Menu");
		GameObject map = Obj("Map", null, false);
		EquipmentManager player = Model("Player");

		UIViewport viewport = Cam("ModelCamera", false).gameObject.AddComponent<UIViewport>();
		viewport.sourceCamera = uiCam;
		viewport.topLeft = Obj("ViewTopLeft", menu, true, -0.5f, 0.5f).transform;
		viewport.bottomRight = Obj("ViewBottomRight", menu, true, 0.5f, -0.5f).transform;

		// Its Awake sets the static instance and fetches an ad, so a rewarded ad is ready once the
		// scene has had its first frame.
		Add<HeyZapMine>("HeyZap");

		ChestManager chests = Add<ChestManager>("ChestManager");
		chests.manager = menuManager;
		// The three-element arrays match the three chests below. Chest i's sprite and label go to
		// index i, the same as its id.
		chests.available = new bool[3];
		chests.ui = new ChestManager.UI {
			notificationIcon = Obj("ChestNotification", menu),
			popup = Obj("ChestPopup", menu, false),
			buttons = new UISprite[3],
			labels = new UILabel[3],
			texts = new string[3]
		};
		chests.ui.rewardLabel = Label("ChestReward", chests.ui.popup);
		// Sends "DoubleReward" to ChestManager; this button and ClosePopup stay hidden with the
		// popup until it opens.
		chests.ui.doubleRewardButton = Button("DoubleReward", chests.ui.popup, chests.gameObject);
		Button("ClosePopup", chests.ui.popup, chests.gameObject);
		for (int i = 0; i < 3; i++) {
			ChestButton chest = Add<ChestButton>("Chest" + i, menu);
			chest.chestManager = chests;
			chest.id = i;
			chests.ui.buttons[i] = chest.gameObject.AddComponent<UISprite>();
			chest.gameObject.AddComponent<UIButton>();
			chests.ui.labels[i] = Label("Chest" + i + "Label", chest.gameObject);
		}

		DailyBonus bonus = Add<DailyBonus>("DailyBonus");
		bonus.notif = Obj("BonusNotification", menu);
		bonus.claimButton = Button("ClaimReward", menu, bonus.gameObject);
		bonus.closeButton = Obj("CloseBonus", menu);
		bonus.leftText = Label("BonusNext", menu);
		bonus.rewardLabel = Label("BonusReward", menu);

		DungeonSelection dungeons = Add<DungeonSelection>("DungeonSelection");
		GameObject d = dungeons.gameObject;
		dungeons.maps = new[] { "Forest", "Caves", "Swamp", "Ruins", "Volcano" }
			.Select((name, i) => new DungeonSelection.Map { name = name, levelThreshold = i * 3 }).ToArray();
		// When the 0.5 s tweens finish, they send "Rotated" and "FadeEvent" to DungeonSelection.
		// The base UITweener changes nothing visible and only delivers that message.
		dungeons.ground = Tween<TweenRotation>(Obj("Ground"), 0.5f, d, "Rotated");
		dungeons.fadeAnim = Tween<UITweener>(Obj("Fade"), 0.5f, d, "FadeEvent");
		dungeons.swipeAnim = Obj("SwipeHint", map, false);
		dungeons.menuManager = menuManager;
		dungeons.menuObj = menu;
		dungeons.mapObj = map;
		dungeons.mainCam = mainCam;
		dungeons.mapCam = mapCam;
		dungeons.player = player.gameObject;
		dungeons.ui = new DungeonSelection.UI { name = Label("DungeonName", map), levelObj = Obj("DungeonLocked", map) };
		dungeons.ui.level = Label("DungeonLevel", dungeons.ui.levelObj);
		dungeons.ui.enterButton = Button("SelectDungeon", map, d);
		// OpenMapSelection sits on the menu, but Left and Right sit under the inactive Map, so
		// they only become reachable once the map is shown.
		Button("OpenMapSelection", menu, d);
		Button("Left", map, d);
		Button("Right", map, d);

		QuestMenuManager quests = Add<QuestMenuManager>("QuestMenuManager");
		quests.dungeonManager = dungeons;
		quests.menuManager = menuManager;
		quests.ui = new QuestMenuManager.UI {
			portraits = new[] { Tex("Elder"), Tex("Smith"), Tex("Witch") },
			popup = Obj("QuestPopup", menu, false),
			notif = Obj("QuestNotification", menu)
		};
		quests.monsters = new[] { "Goblins", "Wolves", "Skeletons", "Trolls", "Dragons" };
		quests.nameWords = new QuestMenuManager.StringsForQuestName {
			adjective = new[] { "Brave", "Dark", "Swift", "Wild" },
			runWords = new[] { "Road", "Trail", "Path", "Sprint" },
			fightWords = new[] { "Hunt", "Battle", "Slayer", "War" },
			treasureWords = new[] { "Hoard", "Riches", "Loot", "Jewels" },
			random = new[] { "Legend", "Glory", "Fate", "Oath" }
		};
		// Each quest item's parts are named after it, for example Quest1Name and Quest1Coins. Its
		// Remaining label sits under NotComplete, so hiding NotComplete hides it too.
		quests.questItems = Enumerable.Range(0, 3).Select(i => {
			QuestItem q = Add<QuestItem>("Quest" + i, menu);
			string n = q.name;
			q.id = i;
			q.manager = quests;
			q.nameLabel = Label(n + "Name", q.gameObject);
			q.objectiveLabel = Label(n + "Objective", q.gameObject);
			q.coinsReward = Label(n + "Coins", q.gameObject);
			q.xpReward = Label(n + "Xp", q.gameObject);
			q.notComplete = Obj(n + "NotComplete", q.gameObject);
			q.remainingLabel = Label(n + "Remaining", q.notComplete);
			q.characterTexture = Add<UITexture>(n + "Portrait", q.gameObject);
			// Complete is sent to the quest item itself, not to the manager.
			q.completeButton = Button(n + "Complete", q.gameObject, q.gameObject, "Complete");
			return q;
		}).ToArray();

		SkillTreeManager tree = Add<SkillTreeManager>("SkillTreeManager");
		tree.ui = new SkillTreeManager.UI { infoPanel = Obj("SkillInfo", menu, false) };
		tree.ui.nameLabel = Label("SkillName", tree.ui.infoPanel);
		tree.ui.descriptionLabel = Label("SkillDescription", tree.ui.infoPanel);
		tree.ui.priceLabel = Label("SkillPrice", tree.ui.infoPanel);
		tree.ui.unlockButton = Button("Unlock", tree.ui.infoPanel, tree.gameObject);
		// Five skills with four tiers each make twenty items, named Dash0 to Heal3.
		for (int s = 0; s < skillNames.Length; s++) {
			SkillTreeItem previous = null;
			for (int t = 0; t < 4; t++) {
				SkillTreeItem item = Add<SkillTreeItem>(skillNames[s] + t, menu);
				item.manager = tree;
				// Only tier 0 is a main skill; unlocking one makes SkillTreeManager store it as
				// the skill used in runs.
				item.mainSkill = t == 0;
				// Tier and skill make up the unlock key that SkillTreeManager writes: tier 1 of
				// Shield gives "13skill".
				item.id = t;
				item.skill = s;
				// Tiers cost 1 to 4 skill points.
				item.price = t + 1;
				// This name and description are what OpenInfo shows in SkillName and
				// SkillDescription.
				item.name = skillNames[s] + " " + (t + 1);
				item.description = skillNames[s] + " tier " + (t + 1) + ".";
				item.iconSprite = item.gameObject.AddComponent<UISprite>();
				item.colorAnim = Tween<UITweener>(item.gameObject, 1);
				// Tier 0 has no previous item, so OpenInfo treats its prerequisite as met; each
				// later tier needs the one before.
				item.previousItem = previous;
				previous = item;
			}
		}
	}

	static void Customization() {
		CustomizationManager c = Add<CustomizationManager>("CustomizationManager");
		GameObject menu = Obj("CustomizationMenu");
		c.menuObj = menu;
		c.loadingObj = Obj("Loading", null, false);
		c.ui = new CustomizationManager.UI {
			guildTexture = Add<UITexture>("GuildIcon", menu),
			hairColor = Add<UITexture>("HairColour", menu),
			hair = Label("HairName", menu),
			face = Label("FaceName", menu)
		};
		c.camera = Cam("MainCamera", true).gameObject;
		// Two camera spots: a full view and a closer face view.
		c.cameraPositions = new[] { Obj("FullView", null, true, 0, 1, -4).transform, Obj("FaceView", null, true, 0, 1.6f, -1).transform };
		c.eManager = Model("Player");
		c.guilds = new[] { "Warrior", "Mage", "Rogue" }.Select(g => new CustomizationManager.Guild {
			anim = g + "Pose", icon = Tex(g), particles = Prefab(g + "Particles"), delay = 0.5f, position = Obj(g + "Spot")
		}).ToArray();
		// Seven face and hair names match the seven parts per kind that Model builds, and the
		// three colours match each hair's three textures.
		c.faceNames = new[] { "Calm", "Stern", "Smiling", "Scarred", "Bearded", "Young", "Old" };
		c.hairNames = new[] { "Short", "Long", "Braided", "Mohawk", "Bald", "Ponytail", "Curly" };
		c.hairColors = new[] { Tex("Black"), Tex("Blond"), Tex("Red") };
		// Each button sends its own name as the method to CustomizationManager.
		foreach (string method in new[] { "LeftFace", "RightFace", "LeftHair", "RightHair", "LeftColor", "RightColor", "LeftGuild", "RightGuild", "Continue" }) {
			Button(method, menu, c.gameObject);
		}
	}

	static void Game(bool tutorial) {
		GameManager manager = Add<GameManager>("GameManager");
		GameObject gameUI = Obj("GameUI");
		GameObject gameOver = Obj("GameOver", null, false);
		manager.ui = new GameManager.UI {
			gameUI = gameUI,
			coinsLabel = Label("Coins", gameUI, "0"),
			gameOver = gameOver,
			metersLabel = Label("Meters", gameOver),
			coinsGameOverLabel = Label("RunCoins", gameOver),
			scoreLabel = Label("Score", gameOver)
		};

		GameObject runner = Obj("Runner");
		runner.tag = "Player";
		// The character controller goes in before the runner script. In the stub, its Move stops
		// the runner at the ground plane y = 0.
		runner.AddComponent<CharacterController>();
		RunnerController r = runner.AddComponent<RunnerController>();
		manager.runner = r;
		r.manager = manager;
		r.offset = 2;
		// The model is a child of the runner, so it moves with it; the runner animates it through
		// r.animator.
		GameObject model = Model("Model", runner).gameObject;
		r.animator = model;
		r.attack = new RunnerController.AttackClass {
			tooWeakText = Label("TooWeak", gameUI, "Too weak!"), animations = new[] { "Slash", "Stab" }, lenght = 0.5f
		};
		// Hidden until the runner needs to show it.
		r.attack.tooWeakText.gameObject.SetActive(false);
		r.animations = new RunnerController.Animations {
			runAnim = "Run", jumpAnim = "Jump", leftRunAnim = "RunLeft", rightRunAnim = "RunRight",
			sideRot = Tween<TweenRotation>(model, 0.2f), jumpPosChange = Tween<TweenPosition>(model, 0.5f)
		};
		r.level = new RunnerController.LevelAndXp {
			xpFill = Add<UISprite>("XpFill", gameUI), xpLabel = Label("Xp", gameUI),
			xpParticles = Prefab("XpParticles"), levelUpParticles = Prefab("LevelUpParticles")
		};
		r.health = new RunnerController.Health {
			tutorial = tutorial, damageAnimName = "Damage", damageAnimLenght = 0.5f, deathAnim = "Death",
			healthLabel = Label("Health", gameUI), healthFill = Add<UISprite>("HealthFill", gameUI)
		};

		// A 1.2 by 2 by 2 box on a child of the runner, which the skill settings reach as
		// coinCollider.
		CoinDetector detector = Add<CoinDetector>("CoinDetector", runner);
		detector.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.2f, 2f, 2f);
		detector.manager = manager;
		detector.runner = r;
		// The skills array follows skillNames; there is only one icon and one glow, not one per
		// skill.
		r.skill = new RunnerController.SkillClass {
			skills = skillNames.Select(n => new RunnerController.Skill { texture = Tex(n), particles = Prefab(n + "Particles"), anim = n + "Skill" }).ToArray(),
			skillButton = Button("UseSkill", gameUI, runner),
			skillTexture = new[] { Add<UITexture>("SkillIcon", gameUI) },
			tweens = new[] { Tween<UITweener>(Obj("SkillGlow", gameUI), 0.3f) },
			delay = 0.15f,
			particleSpawn = Obj("ParticleSpawn", runner, true, 0, 1).transform,
			coinCollider = detector
		};
		// Its animation ends with the DestroyEvent.Destroy event.
		Label("Ready", gameUI, "Go!").gameObject.AddComponent<DestroyEvent>();
		// These buttons send Jump, Left, Right and Attack to the runner.
		foreach (string method in new[] { "Jump", "Left", "Right", "Attack" }) {
			Button(method, gameUI, runner);
		}

		for (int i = 0; i < 5; i++) {
			// Five coins ahead of the start, at z = 5, 8, 11, 14 and 17, half a unit up, tagged
			// Coin.
			GameObject coin = Obj("Coin" + i, null, true, 0, 0.5f, 5 + 3 * i);
			coin.tag = "Coin";
			coin.AddComponent<BoxCollider>();
		}
		int z = 20;
		foreach ((string name, int level) in new[] { ("Goblin", 1), ("Orc", 3), ("Troll", 5) }) {
			Enemy enemy = Add<Enemy>(name);
			// z grows before each use, so the enemies stand at z = 35, 50 and 65 with levels 1, 3
			// and 5.
			enemy.transform.position = new Vector3(0, 0, z += 15);
			enemy.gameObject.AddComponent<Animation>();
			enemy.level = level;
			enemy.dungeon = 0;
			enemy.deathAnim = "Die";
			enemy.attackAnim = "Strike";
			enemy.hitAnim = "Flinch";
			enemy.glow = Obj(name + "Glow", enemy.gameObject);
			// Each enemy gets its own inactive template for death particles.
			enemy.deathParticles = Prefab("DeathParticles");
		}

		// Tagged MainCamera, so Camera.main returns it in this scene.
		CameraFollow follow = Cam("GameCamera", true).gameObject.AddComponent<CameraFollow>();
		follow.transform.position = new Vector3(0, 10, -20);
		// The target is a child of the runner at (0, 3, -6), so it trails the runner; the camera
		// starts apart at (0, 10, -20).
		follow.pos = Obj("CameraTarget", runner, true, 0, 3, -6).transform;
		follow.speed = 5;

		MusicAndSoundPlayer music = Add<MusicAndSoundPlayer>("Music");
		music.source = music.gameObject.AddComponent<AudioSource>();
		music.coinClip = new AudioClip { name = "coin" };
		music.attackClip = new AudioClip { name = "attack" };
		// The clips are named dash, double, magnet, shield and heal, in skillNames order, so
		// SkillSound(skill) picks the matching one.
		music.skillClips = skillNames.Select(n => new AudioClip { name = n.ToLower() }).ToArray();
	}
}
