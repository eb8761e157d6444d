/*
 * Runs one enemy in the scene. Start loads its stats from a database entry keyed by the enemy
 * type's name and scales them by the active level. Movement is handed to a BasicMovement state
 * object, which is replaced whole on every change of movement type. The class also tracks health,
 * damage, death and a fading life bar. Status effects are separate components whose kinds are
 * recorded as bit flags in DebaffOnEnemy, and AddDebaff adds a component only while its flag is
 * clear. The enemy registers with the Generator in Start and reports back in OnDestroy; cover
 * types are left out of the generated count.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BasicEnemy: MonoBehaviour
{
    public Animation EnemyAnimation;
    /// <summary>
    /// Name of the last clip started without blending; FrozenDebaff reads it to rescale and later
    /// restore that clip's speed.
    /// </summary>
    public string PlayingAnimation;
    /// <summary>
    /// Current movement state. ChangeMovementType assigns a new object, so any reference kept to
    /// the old state goes stale.
    /// </summary>
    public BasicMovement State;
    public EMovementType BasicMovementType;
    public LifeBar HealthBar;
    public bool IsTesting;


    /// <summary>
    /// Target set on contact with a fence or obstacle, which Attacking damages; UpdateFollowing
    /// also treats it as the leader to mirror while IsFollow is set.
    /// </summary>
    public BasicEnemy CollidedEnemy;
    public bool IsFollow;
    public EEnemy EnemyType;
    public bool IsDead;
    public float MovingSpeed;
    [SerializeField] float _health;
    public float Health
    {
        // Stores the value, clamps it to MaxHealth, restarts the life bar timer and shows the bar
        // at full opacity. Only the upper bound is clamped, so health can go negative, and callers
        // test for death with <= 0.
        set
        {
            _health = value;
            // UpdateLifeBar counts this down: the bar stays opaque for 0.5 s and then fades out
            // over the next 0.5 s.
            _healthTime = 0.5f;
            if (_health > MaxHealth)
            {
                _health = MaxHealth;
            }
            if (HealthBar != null)
            {
                HealthBar.UpdateAlpha(1);
            }
        }
        get
        {
            return _health;
        }
    }
    public float MaxHealth;
    public int Level;
    public float Armor;
    public float Damage;
    public float TimeToAttack;
    public bool Aggresion;
    public bool Vulnerable;
    public float UnreliableProtection;
    public float SpeedCoeff;
    public bool IsStun;
    public int ReduceArmorCount;
    public float AttackCoeff;


    /// <summary>
    /// Bit mask of EDebaff flags; AddDebaff sets a bit when it attaches that effect's component.
    /// </summary>
    public int DebaffOnEnemy;

    public int Coins;

    public bool IsBoss;

    /// <summary>
    /// Starting at -0.5 keeps the fade branch in UpdateLifeBar inactive until Health is first
    /// assigned.
    /// </summary>
    private float _healthTime = -0.5f;
    public virtual void Awake()
    {
        // Links the serialized state back to this enemy before Start replaces it, so State must
        // already be assigned when Awake runs.
        State.Enemy = this;
    }

    public virtual void Start()
    {
        // Resets the effect multipliers to neutral before the speed is first applied by
        // ChangeMovementType below.
        UnreliableProtection = 1;
        SpeedCoeff = 1;
        ReduceArmorCount = 0;
        AttackCoeff = 1;

        DBClassEntity entity = DBManager.Instance[EnemyType.ToString()];

        entity.GetValue<float>("Health", out MaxHealth, 10);
        entity.GetValue<float>("Armor", out Armor, 10);
        entity.GetValue<float>("Damage", out Damage, 10);

        entity.GetValue<float>("Speed", out MovingSpeed, 1);
		entity.GetValue<float>("TimeToAttack", out TimeToAttack, 1);

        entity.GetValue<int>("Coins", out Coins, 3);

        // With no Generator the coefficient is 0, so the scaling below reduces to the additive
        // level term.
        float coeff = Generator.Instance != null ? Generator.Instance.EnemiesLevelCoeff : 0;

		// Example: base health 10, level 50, coeff 2 gives 10 * (1 + 50/250 * 2) = 14, plus 50 *
		// 0.3 = 15, for a MaxHealth of 29. Armor is scaled the same way.
		MaxHealth = MaxHealth * (1 + LevelStatistics.ActiveLevel / 250.0f * coeff) + LevelStatistics.ActiveLevel * 0.3f;
		Armor = Armor * (1 + LevelStatistics.ActiveLevel / 250.0f * coeff) + LevelStatistics.ActiveLevel * 0.3f;

        // A zero value means no health was preset in the inspector. Writing the backing field
        // directly skips the setter, so the life bar does not flash at spawn.
        if (Health == 0)
        {
            _health = MaxHealth;
        }
        int movement = 0;
        entity.GetValue<int>("StartMovement", out movement, 0);
        // In testing mode the inspector's BasicMovementType is used instead of the database's
        // StartMovement value.
        if (IsTesting)
        {
            ChangeMovementType(BasicMovementType);
        }
        else
        {
            ChangeMovementType((EMovementType)movement);
        }
        // Records the type actually in use, so that StartAttackEnemy, Attacking and ThrowDebaff
        // can return the enemy to it.
        BasicMovementType = State.MovementType;

        if (Generator.Instance != null)
        {
            Generator.Instance.EnemiesOnLevel.Add(this);

            // Cover types are added to EnemiesOnLevel but are not counted in Generated.
            if (EnemyType != EEnemy.COVER_1 && EnemyType != EEnemy.COVER_2 && EnemyType != EEnemy.COVER_3)
            {
                Generator.Instance.Generated++;
            }
        }

    }

    /// <summary>
    /// Removes the life bar object. Every non-MAIN enemy adds a kill while a Generator exists,
    /// covers included, but only non-cover types are passed to DestroyEnemy.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (HealthBar != null)
        {
            Destroy(HealthBar.gameObject);
        }

        if (EnemyType != EEnemy.MAIN && Generator.Instance != null)
        {
            if (EnemyType != EEnemy.COVER_1 && EnemyType != EEnemy.COVER_2 && EnemyType != EEnemy.COVER_3)
            {
                Generator.Instance.DestroyEnemy(this);
            }

            LevelStatistics.Kills++;
        }
    }

    /// <summary>
    /// The current state builds its replacement. The new object starts fresh, so the speed,
    /// including SpeedCoeff, is applied again. An unknown type keeps the same state object, but its
    /// speed is still reset.
    /// </summary>
    public void ChangeMovementType(EMovementType _type)
	{
		State = State.ChangeMovementType(_type);
        State.MovingSpeed = MovingSpeed * SpeedCoeff;
	}



    public virtual void Update()
    {
        UpdateFollowing();
       

        State.Update();
        UpdateLifeBar();
    }

    /// <summary>
    /// Healer contacts are ignored, and so is anything without a BasicEnemy. An Enemy tag goes to
    /// the EnemyCollided hook. A fence or obstacle first stops movement; a cover then dies and
    /// deals its Damage to the main fence, and any other enemy locks onto the contact and switches
    /// to attack.
    /// </summary>
    public void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Healer")
        {
            return;
        }
        BasicEnemy _enemy = collider.gameObject.GetComponent<BasicEnemy>();
        if (_enemy == null)
        {
            return;
        }
		switch (collider.tag)
		{
			case "Enemy":
				{
					EnemyCollided(_enemy);
					break;
				}
			case "MainFence":
			case "Obtacle":
				{
			        // The base state's OnCompleteMoving switches to NONE, which the DEATH or
			        // ATTACK change below replaces again.
			        OnCompleteMoving();
                    if (EnemyType == EEnemy.COVER_1 || EnemyType == EEnemy.COVER_2 || EnemyType == EEnemy.COVER_3)
                    {
                        ChangeMovementType(EMovementType.DEATH);
                        IsDead = true;
                        CollidedEnemy = null;
                        MainFence.Instance.ReceiveDamage(Damage, true);
                        return;
                    }
					CollidedEnemy = _enemy;
					ChangeMovementType(EMovementType.ATTACK);

					break;
				}
            
		}
    }

    /// <summary>
    /// Both this enemy's hook and the current state are told when a BasicEnemy leaves the trigger.
    /// </summary>
    public void OnTriggerExit(Collider collider)
    {
        BasicEnemy _enemy = collider.gameObject.GetComponent<BasicEnemy>();
        if (_enemy == null)
        {
            return;
        }
        EnemyDisappear(_enemy);
        State.EnemyDisappear(_enemy);
    }

    /// <summary>
    /// Follows the enemy at a fixed offset. After the 0.5 s opaque hold, alpha is (0.5 + t) / 0.5;
    /// at t = -0.25 it is 0.5. Once t passes -0.5 alpha is no longer updated.
    /// </summary>
    public void UpdateLifeBar()
    {
        if (HealthBar == null)
        {
            return;
        }
        if (!HealthBar.enabled)
        {
            HealthBar.enabled = true;
        }
        HealthBar.SetValue(_health, MaxHealth);
        HealthBar.UpdatePosition(State._transform.position + new Vector3(0, 1.2f, -0.6f));
        _healthTime -= Time.deltaTime;
        if (_healthTime > -0.5f && _healthTime < 0)
        {
            HealthBar.UpdateAlpha((0.5f + _healthTime) / 0.5f);
        }
    }
    #region DebaffHandle

    /// <summary>
    /// True only when every bit of _type is set, so a combined flag needs all of its parts.
    /// </summary>
    public bool IsHasDebaff(EDebaff _type)
    {
        return (_type & (EDebaff)DebaffOnEnemy) == _type;
    }
    /// <summary>
    /// Compares the requested flag with those already set. If it is clear, the flag is set and a
    /// new component of that effect is added and initialised. If it is set, the component already
    /// on the object is returned instead. Types not listed return null.
    /// </summary>
    public BasicDebaff AddDebaff(EDebaff _type)
    {
        int result = (int)_type & DebaffOnEnemy;
        BasicDebaff outeffect = null;
        switch (_type)
        {
            case EDebaff.POISON:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<PoisonDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<PoisonDebaff>();
                    }

                    break;
                }
            case EDebaff.FIRE:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<FireDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<FireDebaff>();
                    }
                    break;
                }
            case EDebaff.FROZEN:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<FrozenDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<FrozenDebaff>();
                    }
                    break;
                }
            case EDebaff.STUN:
                {
                    // A dead enemy is never newly stunned; it gets whatever GetComponent finds,
                    // which is null when no stun is attached.
                    if (result != (int)_type && !IsDead)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<StunDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<StunDebaff>();
                    }
                    break;
                }
            case EDebaff.PUSH:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<PushDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<PushDebaff>();
                    }
                    break;
                }
            case EDebaff.EXTRA_DAMAGE:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<ExtraDamage>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<ExtraDamage>();
                    }
                    break;
                }
            case EDebaff.EXTRA_HEAL:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<ExtraHeal>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<ExtraHeal>();
                    }
                    break;
                }
            case EDebaff.EXTRA_SPEED:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<ExtraSpeed>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<ExtraSpeed>();
                    }
                    break;
                }
            case EDebaff.THROW:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<ThrowDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<ThrowDebaff>();
                    }
                    break;
                }
            case EDebaff.MOAT:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<MoatDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<MoatDebaff>();
                    }
                    break;
                }
            case EDebaff.LAVA:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<LavaDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<LavaDebaff>();
                    }
                    break;
                }

            case EDebaff.BURN:
                {
                    if (result != (int)_type)
                    {
                        DebaffOnEnemy |= (int)_type;
                        outeffect = gameObject.AddComponent<BurnerDebaff>();
                        outeffect.Init(this);
                    }
                    else
                    {
                        return GetComponent<BurnerDebaff>();
                    }
                    break;
                }
            
            
            
        }
        return outeffect;
    }

    /// <summary>
    /// Returns every component derived from BasicDebaff on this object, of any effect type.
    /// </summary>
    public BasicDebaff[] GetDebaffs()
    {
        return gameObject.GetComponents<BasicDebaff>();
    }

    /// <summary>
    /// POISON ticks deal the effect's full Damage and FIRE ticks deal 10% of it; other types deal
    /// nothing here. Both damaging cases play the hit animation.
    /// </summary>
    public void DebaffTick(BasicDebaff _debaff)
    {
        Debug.Log("debaffTick");
		switch (_debaff.DebaffType)
		{
            case EDebaff.POISON:
                ReceiveDamage(_debaff.Damage, true);
                break;
            case EDebaff.FIRE:
                ReceiveDamage(_debaff.Damage * 0.1f, true);
                break;
		}

    }

    #endregion

    #region basicBehaviour

    public virtual void EnemyCollided(BasicEnemy _enemy)
    {

    }

    public virtual void EnemyDisappear(BasicEnemy _enemy)
    {
    }

    /// <summary>
    /// While following, copies the leader's Working flag and any slower speed. Following stops if
    /// the leader is gone, or its speed exceeds this enemy's unmodified MovingSpeed, or it switches
    /// to a different movement type other than NONE. Example: own MovingSpeed 2 and leader speed
    /// 1.5 gives speed 1.5; a leader speed of 3 ends following.
    /// </summary>
    public virtual void UpdateFollowing()
    {
        if (!IsFollow)
        {
            return;
        }
        if (CollidedEnemy == null)
        {
            Debug.Log("Return to normal");
            State.MovingSpeed = MovingSpeed * SpeedCoeff;
            State.Working = true;
            IsFollow = false;
        }
        else
        {
            if (CollidedEnemy != null)
            {
				if (CollidedEnemy.State.Working != State.Working)
				{
					State.Working = CollidedEnemy.State.Working;

				}
				if (CollidedEnemy.State.MovingSpeed != State.MovingSpeed)
				{
                    if (CollidedEnemy.State.MovingSpeed <= MovingSpeed)
                    {
                        State.MovingSpeed = CollidedEnemy.State.MovingSpeed;
                    }
                    else
                    {
                        CollidedEnemy = null;
                        State.Working = true;
                        IsFollow = false;
                        State.MovingSpeed = MovingSpeed * SpeedCoeff;
                        return;
                    }

				}
				if (CollidedEnemy.State.MovementType != State.MovementType)
				{
					if (CollidedEnemy.State.MovementType != EMovementType.NONE)
					{
						CollidedEnemy = null;
						State.Working = true;
						IsFollow = false;

					}
					// Whether or not following ended, a differing movement type restores this
					// enemy's own speed.
					State.MovingSpeed = MovingSpeed * SpeedCoeff;
				}
            }
        }
    }

    public virtual void OnCompleteMoving()
    {
        State.OnCompleteMoving();
    }

    /// <summary>
    /// Runs once. Disabling the collider stops further trigger contacts. Effects are ended before
    /// the switch to DEATH so they can undo their changes. Coins and achievement counters are then
    /// credited.
    /// </summary>
    public virtual void OnDead()
    {
        if (IsDead)
        {
            return;
        }
        IsDead = true;
        gameObject.collider.enabled = false;
        var debaffs = GetDebaffs();
        foreach (BasicDebaff debaff in debaffs)
        {
            debaff.EndDebaff();
        }
        ChangeMovementType(EMovementType.DEATH);
        Statistics.Instance.AddCoins(Coins);


        IWAchivementManager.Instance.UpdateAchive("achive_first_blood", 1);
        IWAchivementManager.Instance.UpdateAchive("achive_killer", 1);
        IWAchivementManager.Instance.UpdateAchive("achive_destroyer", 1);
	}


    /// <summary>
    /// Returns true when the enemy is dead, either already or as a result of this hit. Experience
    /// is capped at the remaining health: health 5 and damage 8 add 5. The cast truncates
    /// fractions. The damage clip is blended rather than crossfaded, and the Health setter restarts
    /// the bar fade.
    /// </summary>
    public virtual bool ReceiveDamage(float _damage, bool _playAnim=true)
    {

        if (IsDead)
        {
            return true;
        }
        if (Health<_damage)
        {
            LevelStatistics.Expiriens += (int)Health;
        }
        else
        {
            LevelStatistics.Expiriens += (int)_damage;
        }
        
        if (_playAnim)
        {
            PlayAnimation("Damage", false, true);
        }
		Health -= _damage;
        if (Health <= 0)
        {
            OnDead();
            return true;
        }
        return false;


	}

    /// <summary>
    /// Does nothing if there is no Animation component or no clip of that name, or while a living
    /// enemy is stunned. Run and Walk clips play at SpeedCoeff * MovingSpeed and other clips at
    /// SpeedCoeff.
    /// </summary>
    public virtual void PlayAnimation(string _name, bool _fade = true, bool _blend = false)
    {
		if (EnemyAnimation == null)
		{
			return;
		}
        if (EnemyAnimation[_name] == null)
        {
            return;
        }

        if (IsStun && !IsDead)
        {
            return;
        }
		if (EnemyAnimation != null)
		{
		    if (_name.Contains("Run") || _name.Contains("Walk"))
		    {
		        EnemyAnimation[_name].speed = SpeedCoeff*MovingSpeed;
		    }
		    else
		    {
		        EnemyAnimation[_name].speed = SpeedCoeff;
		    }

            if (!_blend)
            {
                PlayingAnimation = _name;
            }
			// _fade takes precedence: with it set the clip is crossfaded; otherwise _blend blends
			// it at weight 0.9, and with neither it is played outright.
			if (_fade)
			{
				EnemyAnimation.CrossFade(_name);
			}
            else

                if (_blend)
            {
                EnemyAnimation.Blend(_name, 0.9f);

            }
            else
            {
                EnemyAnimation.Play(_name);

            }



        }
    }

    /// <summary>
    /// Restarts the current state's animation unless the enemy is in the NONE state.
    /// </summary>
    public virtual void RestoreAfterDamage()
    {

        if (State.MovementType == EMovementType.NONE)
        {
            return;
        }
        State.StartAnimation();
    }


	public virtual void ToFirstMotion()
    {
        
    }

    public virtual void ToSecondMotion()
    {
        
    }

    public virtual void OnAppear()
    {
        
    }

    public virtual void OnDisapear()
    {
    }

	/// <summary>
	/// With no target the enemy returns to its base movement, unless it is in NONE. With a target
	/// the integer Random.Range excludes 3, so the clip is Attack_1 or Attack_2.
	/// </summary>
	public virtual void StartAttackEnemy()
	{

        if (CollidedEnemy==null)
        {
            if (State.MovementType == EMovementType.NONE)
            {
                return;
            }

            ChangeMovementType(BasicMovementType);
            return;
        }
        PlayAnimation("Attack_" + UnityEngine.Random.Range(1, 3));
	}

	public virtual void Attacking()
	{
        if (CollidedEnemy == null)
        {
            if (State.MovementType != EMovementType.NONE)
            {
                ChangeMovementType(BasicMovementType);
            }
            return;
        }
        // Example: Damage 10, AttackCoeff 1 and round 20 give 10 * 1.2 = 12 damage to the target.
        CollidedEnemy.ReceiveDamage(Damage * AttackCoeff * (1 + GlobalVariables.ActiveRaund * 0.01f));
		
	}
    #endregion

    public virtual bool CheckEnemy(BasicEnemy _enemy)
    {
        return false;
    }

    public virtual void MovingToTarget()
    {
        
    }
}
