using UnityEngine;
using System.Collections;
using System;

public class RunnerController : MonoBehaviour {

	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;	
	public GameManager manager;
	public enum SkillType {Dash,Double,Magnet,Shield,Heal};
	public SkillType skillType;
	
	public float offset;
	
	public AttackClass attack;
	
	[Serializable]
	public class AttackClass
	{
		public UILabel tooWeakText;
		public string[] animations;
		public float lenght;
		public int damage;
	}
	
	public Animations animations;
	[Serializable]
	public class Animations
	{
		public string runAnim;
		public string jumpAnim;
		public string leftRunAnim;
		public string rightRunAnim;
		public float runAnimSpeedKoef = 1;

		public TweenRotation sideRot;
		public TweenPosition jumpPosChange;
		
		public float toSideAnimSpeed = 2;
	}
	
	public LevelAndXp level;
	[Serializable]
	public class LevelAndXp
	{
		public UISprite xpFill;
		public UILabel xpLabel;
		public int lvl;
		
		public GameObject xpParticles;
		public GameObject levelUpParticles;
	}
	
	public Health health;
	[Serializable]
	public class Health
	{
		public bool tutorial;
		
		public int health;
		public int healthNow;
		
		public string damageAnimName;
		public float damageAnimLenght;
		public string deathAnim;
		
		public UILabel healthLabel;
		public UISprite healthFill;
		
	}
	
	public SkillClass skill;
	[Serializable]
	public class SkillClass
	{
		public Skill[] skills;
		public GameObject skillButton;
		public UITexture[] skillTexture;
		public UITweener[] tweens;
		public bool ready;
		public bool inUse;
		public float alpha;
		public float delay;
		public Transform particleSpawn;
		public int healPower;
		public int dashTimes;
		public bool doubleCoins;
		public int length;
		public CoinDetector coinCollider;
	}
	
	[Serializable]
	public class Skill
	{
		public Texture texture;
		public GameObject particles;
		public string anim;
	}
	
	public int increaseDelay = 20;
	
	private CharacterController controller;
	public GameObject animator;
	private float startSpeed;
	
	private Transform tr;
	
	private int skillNow;
	
	public int xpTotal;
	
	private float x=0;
	private bool jump = false;
	public bool charging= false;
	private bool invulnerable = false;
    private bool dead = false;
	
	private Vector3 moveDirection = Vector3.zero;
	
	/// <summary>
	/// Returns true when any skill has its tier-0 entry set to 1 in PlayerPrefs. Keys are built as
	/// tier, then skill index, then "skill", so "0" + i checks the first tier of skill i.
	/// </summary>
	bool CheckIfAnySkillAreUnlocked()
	{
		bool ret = false;
		for(int i = 0; i < skill.skills.Length; i++)
		{
			string key = 0 + "" + i + "skill";
			if(PlayerPrefs.GetInt(key) == 1)
			{
				print("true");
				ret = true;
			}
		}
		return ret;
	}
	
	
	void Awake()
	{
		// Each dungeon step shortens the wait between speed increases by 3 seconds. At dungeon 5
		// the delay is 50 - 15 = 35 seconds. From dungeon 17 on, the value is zero or negative.
		increaseDelay = 50 - PlayerPrefs.GetInt("dungeon")*3;
		tr = transform;
		x = 0;
		attack.damage = AllFunctions.SwordDamage(PlayerPrefs.GetInt("eq4"));
		// The skill button appears only at player level 4 or above and only when at least one
		// skill is unlocked.
		if(PlayerPrefs.GetInt("level") >= 4 && CheckIfAnySkillAreUnlocked())
		{
			skill.skillButton.SetActive(true);
		}
		else
		{
			skill.skillButton.SetActive(false);	
		}
	
		health.health = AllFunctions.PlayerHealth();
		level.lvl = PlayerPrefs.GetInt("level");
		
		health.healthNow = health.health;
		health.healthLabel.text = health.healthNow + "/" + health.health;
		// Float division keeps the bar fraction from truncating to 0. With a health of 0 the
		// result is NaN.
		health.healthFill.fillAmount = health.healthNow*1.0f/health.health;
			
		controller = GetComponent<CharacterController>();
		
		//setting equipment
		animator.GetComponent<EquipmentManager>().SelectEquipment();
		
	}
	
	
	void Start () 
	{
		StartCoroutine(SkillTimer());
		// Coroutines start before the skill setup below, so SkillTimer first waits on the
		// skill.delay set in the Inspector. The value chosen here applies from its next wait.
		StartCoroutine(IncreaseSpeedTimer());
		StartCoroutine(MoveCheck());
		
		skillNow = PlayerPrefs.GetInt("skillNow");
		
		
		// Counts the unlocked tiers of the selected skill, starting at -1. The result is -1 when
		// the skill has none and 0 when only its first tier is set. Tiers are read independently,
		// so a gap still adds to the count.
		int skillLvl = -1;
		for (int i = 0; i < 5;i++)
		{
			string key = i + "" + skillNow + "skill";
			if(PlayerPrefs.GetInt(key) == 1)
			{
				skillLvl++;	
			}
		}
		print("Skill Level: " + skillLvl);
			
		
		
		
		if(skillNow == 0)
		{
			for (int i = 0; i < skill.skillTexture.Length; i++)
			{
				skill.skillTexture[i].mainTexture = skill.skills[0].texture;
			}
			skillType = SkillType.Dash;
	
			// Dash count doubles per tier: tiers 0, 1, 2 and 3 give 1, 2, 4 and 8 dashes. The
			// charge delay is then (20 - dashes) / 100, e.g. 0.18 s for 2 dashes.
			skill.dashTimes = (int)Mathf.Pow(2,skillLvl);
			skill.delay = (20-skill.dashTimes)/100.0f;
		}
		if(skillNow == 1)
		{
			for (int i = 0; i < skill.skillTexture.Length; i++)
			{
				skill.skillTexture[i].mainTexture = skill.skills[1].texture;
			}
			skillType = SkillType.Double;
			// Duration in seconds grows by 2 per tier: 4, 6, 8 and so on. At skillLvl -1 it is 2.
			skill.length = 4 + skillLvl*2;
			skill.delay = GetDelay(skillLvl);
		}
		if (skillNow == 2)
		{
			for (int i = 0; i < skill.skillTexture.Length; i++)
			{
				skill.skillTexture[i].mainTexture = skill.skills[2].texture;
			}
			skillType = SkillType.Magnet;
			skill.length = 4 + skillLvl*2;
			skill.delay = GetDelay(skillLvl);
		}
		if (skillNow == 3)
		{
			for (int i = 0; i < skill.skillTexture.Length; i++)
			{
				skill.skillTexture[i].mainTexture = skill.skills[3].texture;
			}
			skillType = SkillType.Shield;
			// Shield lasts 3 s at tier 0 and gains 1 s per tier.
			skill.length = 3 + skillLvl;
			skill.delay = GetDelay(skillLvl);
		}
		if(skillNow == 4)
		{
			for (int i = 0; i < skill.skillTexture.Length; i++)
			{
				skill.skillTexture[i].mainTexture = skill.skills[4].texture;
			}
			skillType = SkillType.Heal;
			// Tier 0 heals a flat 50. Higher tiers heal a share of max health, truncated. With 200
			// max health, tier 2 gives (int)(200 * 0.22) = 44. Any other skillLvl leaves healPower
			// and delay unchanged.
			switch(skillLvl)
			{
				case 0:
					skill.healPower = 50;
					skill.delay = 0.2f;
				break;
				case 1:
					skill.healPower = (int)(health.health * 0.15f);
					skill.delay = 0.18f;
				break;
				case 2:
					skill.healPower = (int)(health.health * 0.22f);
					skill.delay = 0.16f;
				break;
				case 3:
					skill.healPower = (int)(health.health * 0.3f);
					skill.delay = 0.14f;
				break;
			}
			print("Heal power: " +skill.healPower);
		}
	
		// KilledEnemy(0) refreshes the XP bar and label without adding XP. The stored "xpToAdd" is
		// then read, cleared and granted, so a restart cannot grant it twice.
		KilledEnemy(0);
		int xpToAddInLevel = PlayerPrefs.GetInt("xpToAdd");
		PlayerPrefs.SetInt("xpToAdd",0);
		KilledEnemy(xpToAddInLevel);
	}
	
	/// <summary>
	/// Returns the seconds between charge steps. There are 100 steps of 0.01, so a 0.15 delay fills
	/// the skill in about 15 s. Any tier outside 0..2, including -1, falls back to 0.15.
	/// </summary>
	public float GetDelay(int i)
	{
		float ret = 0;
		switch(i)
		{
		case 0:ret = 0.15f; break;
		case 1:ret = 0.12f; break;
		case 2:ret = 0.10f; break;
		default:ret = 0.15f; break;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Heal, Magnet, Double and Shield stop the runner by setting speed to 0. The speed in effect
	/// when the skill starts is saved in the shared startSpeed field and restored afterwards.
	/// </summary>
	IEnumerator Heal()
	{
		startSpeed = speed;
		speed = 0;
		skill.inUse = true;
	
		animator.animation.CrossFade(skill.skills[4].anim, 0.2f);
		if(skill.skills[4].particles != null)
		{
			Instantiate(skill.skills[4].particles, skill.particleSpawn.position, Quaternion.identity);
		}
		
		health.healthNow += skill.healPower;
		// Clamps the healed value to max health so the bar never passes full.
		if(health.healthNow >= health.health) health.healthNow = health.health;
		health.healthLabel.text = health.healthNow + "/" + health.health;
		health.healthFill.fillAmount = health.healthNow*1.0f/health.health;
	    
		yield return new WaitForSeconds(animator.animation[skill.skills[4].anim].length);
		speed = startSpeed;
		if(!dead)
		{
			animator.animation.Play(animations.runAnim, PlayMode.StopAll);
			animator.animation[animations.runAnim].speed = speed * animations.runAnimSpeedKoef;
		}
		skill.inUse = false;
	}
	
	IEnumerator Magnet()
	{
		// The empty GameObject gives Destroy a valid target at the end when no particle prefab is
		// set.
		GameObject particles = new GameObject();
		
		startSpeed = speed;
		speed = 0;
		skill.inUse = true;
		skill.coinCollider.MagnetSwitch(true);
		animator.animation.CrossFade(skill.skills[2].anim, 0.2f);
		if(skill.skills[2].particles != null)
		{
			Destroy(particles);
			particles = Instantiate(skill.skills[2].particles, skill.particleSpawn.position, Quaternion.identity) as GameObject;
			particles.transform.parent = transform;
		}
		yield return new WaitForSeconds(animator.animation[skill.skills[2].anim].length);
		speed = startSpeed;
		if(!dead)
		{
			animator.animation.Play(animations.runAnim, PlayMode.StopAll);
			animator.animation[animations.runAnim].speed = speed * animations.runAnimSpeedKoef;
		}
	
		// The magnet stays on for skill.length seconds after the animation ends, while running at
		// normal speed.
		yield return new WaitForSeconds(skill.length);
		skill.coinCollider.MagnetSwitch(false);
		Destroy(particles);
		skill.inUse = false;
	}
	
	IEnumerator Dash()
	{
		GameObject particles = null;
		startSpeed = speed;
		speed = speed*2;
		skill.inUse = true;
		charging = true;
		invulnerable = true;
		
		// The dash animation plays dashTimes times at double speed with invulnerability. Each
		// pass's particles are destroyed when the pass ends.
		for (int i = 0;i < skill.dashTimes;i++)
		{
			if(skill.skills[0].particles != null)
			{
				particles = Instantiate(skill.skills[0].particles, skill.particleSpawn.position, Quaternion.identity) as GameObject;
				particles.transform.parent = transform;
			}
			
			
			animator.animation.CrossFade(skill.skills[0].anim, 0.2f);
			yield return new WaitForSeconds(animator.animation[skill.skills[0].anim].length);
			Destroy(particles);
		}
		print("Dash for ended");
		speed = startSpeed;
		if(!dead)
		{
			animator.animation.Play(animations.runAnim, PlayMode.StopAll);
			animator.animation[animations.runAnim].speed = speed * animations.runAnimSpeedKoef;
		}
		Destroy(particles);
		skill.inUse = false;
		charging = false;
		invulnerable = false;
	}
	
	IEnumerator Double()
	{
		startSpeed = speed;
		speed = 0;
		skill.inUse = true;
		skill.doubleCoins = true;
		GameObject particles = new GameObject();
		
		animator.animation.CrossFade(skill.skills[1].anim, 0.2f);
		// Particles spawn 70% of the way through the animation, and the remaining 30% is waited
		// out before running resumes.
		yield return new WaitForSeconds(animator.animation[skill.skills[1].anim].length*0.7f);
		
		if(skill.skills[1].particles != null)
		{
			Destroy(particles);
			particles = Instantiate(skill.skills[1].particles, skill.particleSpawn.position, Quaternion.identity) as GameObject;
			particles.transform.parent = transform;
		}
		
		yield return new WaitForSeconds(animator.animation[skill.skills[1].anim].length*0.3f);
		speed = startSpeed;
		if(!dead)
		{
			animator.animation.Play(animations.runAnim, PlayMode.StopAll);
			animator.animation[animations.runAnim].speed = speed * animations.runAnimSpeedKoef;
		}
	
		yield return new WaitForSeconds(skill.length);
		Destroy(particles);
		skill.inUse = false;
		skill.doubleCoins = false;
	}
	
	IEnumerator Shield()
	{
		startSpeed = speed;
		speed = 0;
		skill.inUse = true;
		invulnerable = true;
		
		
		
		GameObject particles = new GameObject();
		
		animator.animation.CrossFade(skill.skills[3].anim, 0.2f);
		yield return new WaitForSeconds(animator.animation[skill.skills[3].anim].length*0.5f);
		
		if(skill.skills[3].particles != null)
		{
			Destroy(particles);
			particles = Instantiate(skill.skills[3].particles, skill.particleSpawn.position, Quaternion.identity) as GameObject;
			particles.transform.parent = transform;
			particles.transform.localPosition = Vector3.zero;
		}
		yield return new WaitForSeconds(animator.animation[skill.skills[3].anim].length*0.5f);
		speed = startSpeed;
		if(!dead)
		{
			animator.animation[animations.runAnim].speed = speed * animations.runAnimSpeedKoef;
			animator.animation.Play(animations.runAnim, PlayMode.StopAll);
		}
		
		yield return new WaitForSeconds(skill.length);
		Destroy(particles);
		skill.inUse = false;
		invulnerable = false;
	}
	
	public void UseSkill()
	{
		// A skill fires only when fully charged, and not while invulnerable (shield, dash, damage)
		// or during an attack or dash.
		if(skill.ready && !invulnerable && !charging)
		{
			for (int i = 0; i < skill.tweens.Length; i++)
			{
				skill.tweens[i].ResetToBeginning();
				skill.tweens[i].PlayForward();
			}
			
			
			skill.alpha = 0;
			skill.ready = false;
			skill.skillTexture[0].fillAmount = skill.alpha;
			if(skillType == SkillType.Dash) StartCoroutine(Dash());
			if(skillType == SkillType.Double) StartCoroutine(Double());
			if(skillType == SkillType.Magnet) StartCoroutine(Magnet());
			if(skillType == SkillType.Shield) StartCoroutine(Shield());
			if(skillType == SkillType.Heal) StartCoroutine(Heal());
			
			if(MusicAndSoundPlayer.instance != null)MusicAndSoundPlayer.instance.SkillSound(skillNow);
		}
	}
	
	public void KilledEnemy(int xp)
	{
		int xpNow = PlayerPrefs.GetInt("xp");
		
		if(level.xpParticles != null && xp > 0)
		{
			GameObject target = Instantiate(level.xpParticles, skill.particleSpawn.position, Quaternion.identity) as GameObject;
			target.transform.parent = transform;
			target.transform.localPosition = Vector3.zero;
		}
		
		// One grant is capped at 1.1 times the current level's requirement, so a large grant
		// raises the level at most once.
		if(xp > AllFunctions.xpRequiredForNextLevelPlayer(level.lvl))
		{
			xp = (int)(AllFunctions.xpRequiredForNextLevelPlayer(level.lvl) * 1.1f);	
		}
		
		xpTotal += xp;
		xpNow += xp;
		print("Got XP :  " + xp + "Now we have xp: " + xpNow + " For next level we need : " +AllFunctions.xpRequiredForNextLevelPlayer(level.lvl) );
		// Only one level-up is handled per call. From level 4 on, each level-up also awards one
		// skill point.
		if(xpNow > AllFunctions.xpRequiredForNextLevelPlayer(level.lvl))
		{
			level.lvl++;
			
			if(level.levelUpParticles != null)
			{
				GameObject target = Instantiate(level.levelUpParticles, skill.particleSpawn.position, Quaternion.identity) as GameObject;
				target.transform.parent = transform;
				target.transform.localPosition = Vector3.zero;
			}
			
			PlayerPrefs.SetInt("level", level.lvl);
			if(level.lvl >= 4)
			{
				int sp = PlayerPrefs.GetInt("sp");
				sp++;
				PlayerPrefs.SetInt("sp",sp);
			}
			
			PlayerPrefs.SetInt("lvlChest",1);
			print("LevelUp");
		}
		
		PlayerPrefs.SetInt("xp", xpNow);
		// The bar shows progress between the previous and the current threshold. For example,
		// thresholds 100 and 250 with 160 XP give (160 - 100) / 150 = 0.4.
		float progress = xpNow - AllFunctions.xpRequiredForNextLevelPlayer(level.lvl-1);
		float levelRange = AllFunctions.xpRequiredForNextLevelPlayer(level.lvl) - AllFunctions.xpRequiredForNextLevelPlayer(level.lvl-1);
		level.xpFill.fillAmount = progress/levelRange;
		if(level.xpLabel != null)
		{
			level.xpLabel.text = xpNow + " / " + AllFunctions.xpRequiredForNextLevelPlayer(level.lvl);
		}
	}
	
	IEnumerator SkillTimer()
	{
		while (true)
		{
			// Charging pauses while a skill is active, so the charge time is added after the
			// skill's duration.
			yield return new WaitForSeconds(skill.delay);
			if(!skill.ready && !skill.inUse)
			{
				skill.alpha += 0.01f;
				if(skill.alpha >= 1)
				{
					skill.ready = true;
					skill.alpha = 1;
					for (int i = 0; i < skill.tweens.Length; i++)
					{
						skill.tweens[i].ResetToBeginning();
						skill.tweens[i].PlayForward();
					}
					
				}
				skill.skillTexture[0].fillAmount = skill.alpha;
			}
		}
	}
	
	IEnumerator IncreaseSpeedTimer()
	{
		while (!dead)
		{
			// Speed rises by 1 every increaseDelay seconds until death.
			yield return new WaitForSeconds(increaseDelay);
			speed += 1;
		}
	}
	
	
	public void TooWeak()
	{
		StartCoroutine(TooWeakTextCor());
	}
	
	IEnumerator TooWeakTextCor()
	{
		attack.tooWeakText.gameObject.SetActive(true);
		yield return new WaitForSeconds(1);
		attack.tooWeakText.gameObject.SetActive(false);
	}
	
	
	void Update () 
	{
		if(!dead)
		{
			Move();
		}
#if UNITY_EDITOR
		if (Input.GetKeyDown(KeyCode.L))
		{
		KilledEnemy(500);
		}
#endif
	}
	
	IEnumerator MoveCheck()
	{
		while (!dead)
		{
			yield return new WaitForSeconds(0.05f);
			// Every 0.05 s the run animation is restored if nothing is playing, the runner is
			// grounded and no attack or dash is active.
			if(!animator.animation.isPlaying && controller.isGrounded && !charging)
			{
				animator.animation.CrossFade(animations.runAnim, 0.5f);
				animator.animation[animations.runAnim].speed = speed * animations.runAnimSpeedKoef;
			}
		}
	
	}
	
	void Move()
	{
	
		if (controller.isGrounded) 
		{
			moveDirection = new Vector3(0,0,1);
			moveDirection = tr.TransformDirection(moveDirection);
			moveDirection *=  speed;
		}
		
		// The jump flag lasts one frame. It is cleared after Move, and gravity then pulls
		// moveDirection.y down each frame.
		if(jump)
		{
			moveDirection.y = jumpSpeed;
		}
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
		
		// Lateral movement eases toward the lane x instead of using the controller, closing about
		// 10 * deltaTime of the gap per frame.
		tr.position = Vector3.Lerp(tr.position, new Vector3(x, tr.position.y, tr.position.z),Time.deltaTime*10);
		jump = false;
	}

	public void Jump()
	{	
		if(controller.isGrounded && !dead)
		{
			jump = true;
			animator.animation.CrossFade(animations.jumpAnim, 0.2f);
			animations.jumpPosChange.ResetToBeginning();
			animations.jumpPosChange.PlayForward();
		}
		
	}
	
	public void Left()
	{	
		if(!dead)
		{
			// The lean tween is skipped when already in the leftmost lane. x is clamped to
			// [-offset, offset], giving three lanes.
			if(x != -offset )
			{
				animations.sideRot.to.y = -30;
				animations.sideRot.ResetToBeginning();
				animations.sideRot.PlayForward();
			}
			
			x -= offset;
			if( x <= -offset) x = -offset;
		}
	}
	
	
	public void Right()
	{	
		if(!dead)
		{
			if(x != offset)
			{
				animations.sideRot.to.y = 30;
				animations.sideRot.ResetToBeginning();
				animations.sideRot.PlayForward();
			}
			
			x += offset;
			if( x >= offset) x = offset;
		}
	}
	
	IEnumerator PlayRunAnim(float length)
	{
		yield return new WaitForSeconds(length);
		animator.animation.Play(animations.runAnim, PlayMode.StopAll);
	}
	
	
	public void Attack()
	{
		if(!dead)
		{
			// charging blocks skill use and the idle check in MoveCheck until the attack finishes.
			charging = true;
			print("Attack");
			StartCoroutine(AttackAnim());	
		}
	}
	
	IEnumerator AttackAnim()
	{
		int rnd = UnityEngine.Random.Range(0, attack.animations.Length);
		animator.animation.CrossFade(attack.animations[rnd], 0.2f, PlayMode.StopAll);
		
			yield return new WaitForSeconds(0.2f);
		if(MusicAndSoundPlayer.instance != null)MusicAndSoundPlayer.instance.AttackSound();
		
		
		yield return new WaitForSeconds(attack.lenght);
		charging = false;
		if(!dead)
		{
			animator.animation.CrossFade(animations.runAnim, 0.5f);
		}
	}
	
	public void Hit(int damage, bool enemy)
	{
		
		if(!invulnerable && !health.tutorial)
		{
			if(enemy)
			{
				health.healthNow -= damage;
				print("Hit: "+damage);
			}
			else
			{
				// Non-enemy hits deal half of max health plus 10, truncated. At 100 max health
				// that is 60, so two such hits kill.
				health.healthNow -= (int)(health.health*0.5f + 10);
			}
			
			if(health.healthNow <= 0)
			{
				health.healthNow = 0;
			}
			
			health.healthLabel.text = health.healthNow + "/" + health.health;
			health.healthFill.fillAmount = health.healthNow*1.0f/health.health;
			
			StartCoroutine(DamageAnim());
		}
		else if(health.tutorial && !invulnerable)
		{
			StartCoroutine(DamageAnim());
		}
	}
	
	IEnumerator DamageAnim()
	{
		if(health.healthNow > 0)
		{
			// After a hit the runner stays invulnerable for 70% of the damage animation plus 1 s,
			// running at speed 3 during the animation part.
			invulnerable = true;
			
			animator.animation.CrossFade(health.damageAnimName, 0.2f);
			
			// The speed before the hit is kept apart from startSpeed, which a skill in use holds. If
			// that skill had stopped the runner and let it run again meanwhile, its speed stays.
			float hitSpeed = speed;
			speed = 3;
			yield return new WaitForSeconds(health.damageAnimLenght*0.7f);
			if(hitSpeed > 0 || speed == 3) speed = hitSpeed;
			
			animator.animation.CrossFade(animations.runAnim, 0.5f);
			yield return new WaitForSeconds(1);
			invulnerable = false;
		}
		else
		{
			manager.ui.gameUI.SetActive(false);
			dead = true;
			
			invulnerable = true;
			animator.animation.CrossFade(health.deathAnim, 0.2f, PlayMode.StopAll);
			speed = 0;
			
			print("GameOver");
			
			// Game over is called at 90% of the death animation so the screen appears before the
			// clip ends.
			yield return new WaitForSeconds(animator.animation[health.deathAnim].length*0.9f);
			manager.GameOver();
		}
	}
	
}
