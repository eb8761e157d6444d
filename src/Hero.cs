/*
 * Singleton hero component that exposes its bow and stats and tracks two achievement counters.
 * Awake registers the instance, initializes the stats, fills mana to maximum and starts mana
 * regeneration when that upgrade is unlocked. Each call to ShootCounterIncrement feeds a 3-second
 * window timed by HeroShootTimer, and enough hits inside that window trigger an achievement. Aim
 * turns the hero toward a ground point without tilting.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Hero : MonoBehaviour
{
	public static Hero Instance;
	public MeshRenderer arrowStumb;
	bool shoorTimerState = false;
	int enemyShooted = 0;
	int useMagicCount = 0;
	
	[SerializeField]
    BowController bow;
    public BowController Bow
    {
        get
        {
            return bow;
        }
    }

	[SerializeField]
    HeroStats stats;
    public HeroStats Stats
    {
        get
        {
            return stats;
        }
    }

    public int Money
    {
        get;
        set;
    }

	public bool ShoorTimerState
	{
		get
		{
			return shoorTimerState;
		}
		set
		{
			// Setting true starts a new 3-second timer coroutine. ShootCounterIncrement only sets
			// true when the state is false, so only one timer runs.
			if (value)
				StartCoroutine(HeroShootTimer());

			shoorTimerState = value;
		}
	}

	public int UseMagicCount
	{
		get
		{
			return useMagicCount;
		}
		set
		{
			useMagicCount = value;

			// The achievement fires only when the count equals exactly 10, not on later uses.
			if (useMagicCount == 10)
				IWAchivementManager.Instance.UpdateAchive("achive_magic",1);
		}
	}

    public LifeBar Mana;

    void Awake()
	{		
		Instance = this;
		stats.Init();
        stats.MP.SetMax();

        if (Upgrades.UpgradesStorage.Instance.GetItem(Upgrades.UpgradeKey.ManaRegen).IsUnlocked)
        {
            StartCoroutine(stats.MP.RegenerateMana());
        }
        
		shoorTimerState = false;
		UseMagicCount = 0;
	}
	
	void OnDestroy() {
	}


	
	public void ShootCounterIncrement()
	{
		if (!ShoorTimerState)
		{
			// The first counted shot opens the window with a count of 1. For example, calls at 0
			// s, 1 s and 2 s reach 3 on the third call, and every further call inside the window
			// fires the achievement again.
			enemyShooted = 1;
			ShoorTimerState = true;
		}
		else
		{
			enemyShooted++;
			if (enemyShooted >= 3)
			{
				IWAchivementManager.Instance.UpdateAchive("achive_fastshooting", 1);
			}
		}
	}

	IEnumerator HeroShootTimer()
	{
		float currentTime = 0;
		float targetTime = 3;

		while (currentTime < targetTime)
		{
			// Scaled deltaTime is used, so the window does not advance while Time.timeScale is 0.
			currentTime+=Time.deltaTime;
			yield return 0;
		}

		ShoorTimerState = false;
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	public void EquipBow()
	{
	}
	
	public void Aim(Vector3 dir)
	{
		// The target is flattened to the hero's height, so LookAt only rotates around the vertical
		// axis.
		dir.y = transform.position.y;
		transform.LookAt(dir);
	}
		
	public void LoadArrow()
	{
		arrowStumb.enabled = true;
	}

	private void Reload()
	{
	}
}
