/*
 * The wall enemies attack, reachable through the static Instance. Start reads health and armor
 * from configuration, adds 20 health per Wall upgrade level, scales armor by EnemyCoeff and binds
 * the life panel bar. An unlocked Masonry upgrade can ignore a hit. Its death stops generation,
 * shows the game over screen and destroys every child of the Generator.
 */
using UnityEngine;
using Upgrades;


public class MainFence : BasicEnemy
{

	public static MainFence Instance;

	private UpgradeItem masonryItem;
	private UpgradeItem fortWallItem;

	public override void Awake ()
	{
		Instance = this;
		base.Awake ();
	}
	
	public override void Start ()
	{	
		DBClassEntity conf = DBManager.Instance[EnemyType.ToString()];
		conf.GetValue("Health",out MaxHealth,10F);
		conf.GetValue("Armor",out Armor,10F);
		int start = 0;
		conf.GetValue("StartMovement",out start,0);

		fortWallItem = Upgrades.UpgradesStorage.Instance.GetItem(UpgradeKey.Wall);
		masonryItem = Upgrades.UpgradesStorage.Instance.GetItem(UpgradeKey.Masonry);
		if(fortWallItem.IsUnlocked)
		{
			// Example: Wall level 3 adds 60 to MaxHealth.
			MaxHealth += 20f * fortWallItem.CurrentLevel;
		}
		Armor *= GlobalVariables.EnemyCoeff;
		HealthBar = LifePanel.Instance.Life;
		
		Health = MaxHealth;
		ChangeMovementType(EMovementType.NONE);
		BasicMovementType = State.MovementType;
	}

	public override bool ReceiveDamage (float _damage, bool _playAnim = true)
	{
		if(masonryItem.IsUnlocked)
		{
			float damageProcVal = Random.Range(0f,1f);
			// The Masonry value is a percent: a value of 15 blocks the hit when the roll is at
			// most 0.15.
			if(damageProcVal <= (masonryItem.upgradesValues[masonryItem.CurrentLevel] * 0.01f))
			{
				return false;
			}
		}
		return base.ReceiveDamage (_damage, _playAnim);
	}
	
	public override void Update ()
	{	
		UpdateLifeBar();
	}
	
	
	public override void OnDead ()
	{	
		Generator.Instance.CanGenerate = false;
	
		if(MagicSkillController.Instance.isMagicActivated)
			MagicSkillController.Instance.LaunchMagic();

		WindowsController.Instance.ShowGameOverScreen();
		
		foreach(Transform child in Generator.Instance.transform)
		{
			Destroy(child.gameObject);
		}

		Generator.Instance.ClearGenerator();
		
		Destroy(gameObject);
	}
}
