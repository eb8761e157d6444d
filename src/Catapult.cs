/*
 * Siege enemy that cannot advance alone. The first enemy to collide becomes its escort and sets
 * its speed; later ones are frozen and queued in EnemiesToThrow, and a live queued enemy is
 * promoted whenever the escort is lost. It spawns escort groups on a countdown and random scheme
 * groups on a repeating invoke. At the attack line it switches to ATTACK, which nothing here
 * undoes. Each attack either loads a queued enemy onto the arm, to be thrown with a THROW debaff,
 * or loads a stone that Attacking launches at MainFence.
 */
using System.Collections.Generic;
using UnityEngine;
public class Catapult : BasicEnemy
{
    public static  Catapult Instance;
    public float PercentDistantionToAttack;
    public Transform WeaponPoint;
    public GameObject StonePrefab;
    public GameObject Stone;
    public float TimeToGenerateEscort;
	public float TimeToGenerateEnemies;
    public float DeltaTime;
    public BasicEnemy EscortEnemy;
    public List<BasicEnemy> EnemiesToThrow;
    public BasicEnemy ThrowingEnemy;
    public string[] Schemes;

    public override void Start()
    {
        base.Start();
        // Set in every Start, so it holds the most recently started catapult.
        Instance = this;
        EnemiesToThrow = new List<BasicEnemy>();
        DBManager.Instance[EnemyType.ToString()]
            .GetValue("PercentOfDistanceToAttack", out PercentDistantionToAttack, 0.75f)
            .GetValue("TimeToGenerateEscort", out TimeToGenerateEscort, 0f)
            .GetValue("TimeToGenerateEnemies", out TimeToGenerateEnemies, 2f);
        // The escort countdown starts full. TimeToGenerateEnemies serves as both the delay and the
        // period of the invoke.
        DeltaTime = TimeToGenerateEscort;
		InvokeRepeating("GenerateEnemies",TimeToGenerateEnemies,TimeToGenerateEnemies);
        Generator.Instance.GenerateGroup(Generator.Instance.GetScheme("CatapultEscort"), Generator.Instance.GetEnemyForLevel(LevelStatistics.ActiveLevel), false);
    }

    public override void OnDestroy()
    {
        // Releases everything it held: the escort and queued enemies return to their basic
        // movement type if alive, and an enemy still on the arm is set to DEATH.
        if (EscortEnemy != null)
        {
            if(!EscortEnemy.IsDead)
                EscortEnemy.ChangeMovementType(EscortEnemy.BasicMovementType);
            EscortEnemy = null;
        }
        foreach (var enemy in EnemiesToThrow)
        {
            if (!enemy.IsDead)
                enemy.ChangeMovementType(enemy.BasicMovementType);
        }
        EnemiesToThrow = new List<BasicEnemy>();
        if (ThrowingEnemy != null)
        {
            if (!ThrowingEnemy.IsDead)
                ThrowingEnemy.ChangeMovementType(EMovementType.DEATH);
            ThrowingEnemy = null;
        }
        base.OnDestroy();
    }

    public override void EnemyCollided(BasicEnemy _enemy)
    {
        Debug.Log("Entering enemy " + _enemy.EnemyType.ToString());
        // When an escort is already present, the newcomer is stopped and queued as ammunition.
        if (EscortEnemy != null)
        {
            _enemy.ChangeMovementType(EMovementType.NONE);
            EnemiesToThrow.Add(_enemy);
        }
        else
        {
            // The first arrival becomes the escort. The catapult copies its speed and moves
            // forward, or stays at NONE if it is already attacking.
            EscortEnemy = _enemy;
            MovingSpeed = _enemy.MovingSpeed;
            if (State.MovementType != EMovementType.ATTACK)
                ChangeMovementType(EMovementType.FORWARD);
            else
                ChangeMovementType(EMovementType.NONE);
        }
    }

    public override void EnemyDisappear(BasicEnemy _enemy)
    {
        Debug.Log("Disappear enemy");
        if(EscortEnemy == _enemy)
        {
            EscortEnemy.ChangeMovementType(EscortEnemy.BasicMovementType);
            EscortEnemy = null;
        }
        if(EnemiesToThrow.Contains(_enemy))
        {
            Debug.Log("In Throwing list");
            _enemy.ChangeMovementType(_enemy.BasicMovementType);
            EnemiesToThrow.Remove(_enemy);
        }
        // Without an escort the catapult halts until Update promotes a replacement.
        if(State.MovementType != EMovementType.ATTACK)
        {
            EnemyAnimation.Stop();
            ChangeMovementType(EMovementType.NONE);
        }
    }

    public void GenerateEnemies()
    {
        Generator.Instance.GenerateGroup(Generator.Instance.GetScheme(Schemes[Random.Range(0,Schemes.Length)]),Generator.Instance.GetEnemyForLevel(LevelStatistics.ActiveLevel),false);
    }

    public override void Update()
    {
        if(IsDead)
        {
            CancelInvoke("GenerateEnemies");
            base.Update();
            return;
        }
        // Promotes the first live queued enemy to escort and removes it from the queue; the break
        // keeps the loop from continuing over the shifted list after RemoveAt.
        if (EscortEnemy == null || EscortEnemy.IsDead)
        {
            EscortEnemy = null;
            if(EnemiesToThrow.Count >= 1)
            {
                for (int i = 0;i<EnemiesToThrow.Count;i++)
                {
                    if (EnemiesToThrow[i] != null && !EnemiesToThrow[i].IsDead)
                    {
                        EscortEnemy = EnemiesToThrow[i];
                        EscortEnemy.ChangeMovementType(EMovementType.FORWARD);
                        MovingSpeed = EscortEnemy.MovingSpeed;
                        if (State.MovementType != EMovementType.ATTACK)
                            ChangeMovementType(EMovementType.FORWARD);
                        else
                            ChangeMovementType(EMovementType.NONE);
                        EnemiesToThrow.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        // Example: with TimeToGenerateEscort at 5, a CatapultEscort group spawns every 5 seconds,
        // counted down frame by frame.
        DeltaTime = DeltaTime - Time.deltaTime;
        if(DeltaTime <= 0)
        {
            Generator.Instance.GenerateGroup(Generator.Instance.GetScheme("CatapultEscort"), Generator.Instance.GetEnemyForLevel(LevelStatistics.ActiveLevel), false);
            DeltaTime = TimeToGenerateEscort;
        }

        if(State.MovementType != EMovementType.ATTACK)
        {
            // Uses a fixed 30 rather than ZPoint. With the default 0.75 it keeps moving while z is
            // above 22.5; after that it stops its animation, switches to ATTACK and freezes the
            // escort.
            if (transform.position.z/30 > PercentDistantionToAttack)
            {	
                base.Update();
            }
            else
            {
                EnemyAnimation.Stop();
                ChangeMovementType(EMovementType.ATTACK);
                if(EscortEnemy != null)
                {
                    EscortEnemy.ChangeMovementType(EMovementType.NONE);
                }
            }
        }
        else
            base.Update();
    }

    public override void PlayAnimation(string _name, bool _fade = true, bool _blend = false)
    {
        // Maps every death variant to the single Death clip.
        if (_name.Contains("Death"))
            _name = "Death";
        base.PlayAnimation(_name, _fade, _blend);
    }

    public override void StartAttackEnemy()
    {
        Debug.Log("Attack");
        // No attack happens when the fence is dead or there is no live escort, so nothing is
        // loaded onto the arm.
        if(MainFence.Instance.IsDead)
        {
            return;
        }
        if (EscortEnemy == null)
        {
            return;
        }
        if (EscortEnemy.IsDead)
            return;
        ThrowingEnemy = null;
        // Picks the first live queued enemy and removes it from the queue, so Update cannot
        // promote it to escort while it sits on WeaponPoint. If there is none, a stone is loaded
        // instead.
        foreach (var enemy in EnemiesToThrow)
        {
            if (enemy != null && !enemy.IsDead)
            {
                ThrowingEnemy = enemy;
                break;
            }
        }
        if (ThrowingEnemy != null)
        {
            Debug.Log("Throw");
            ThrowingEnemy.transform.parent = WeaponPoint;
            ThrowingEnemy.transform.localPosition = Vector3.zero;
            EnemiesToThrow.Remove(ThrowingEnemy);
        }
        else
        {
            GeneratedStone();
        }
        PlayAnimation("Attack", true, false);
    }

    public override void Attacking()
    {
        if (ThrowingEnemy == null)
        {
            if (Stone != null)
            {
                Stone.transform.parent = null;
                Stone.GetComponent<BulletController>().Damage = Damage;
                // Applies an impulse of 25 toward the fence raised by 2 units. Example: a stone at
                // (0,3,20) aimed at a fence at the origin gets the normalized direction of
                // (0,-1,-20).
                Stone.rigidbody.AddForce((MainFence.Instance.transform.position-Stone.transform.position+new Vector3(0,2,0)).normalized*25,ForceMode.Impulse);
            }
        }
        else
        {
            ThrowingEnemy.transform.parent = Generator.Instance.transform; 
            // The enemy is reparented to the generator and given a THROW debaff from its current
            // position to z 15 at y -1, on the same x.
            ThrowDebaff throwDeb = (ThrowDebaff)ThrowingEnemy.AddDebaff(EDebaff.THROW);
            throwDeb.StartPoint = ThrowingEnemy.transform.position;
            throwDeb.EndPoint = new Vector3(throwDeb.StartPoint.x, -1, 15);
            
            ThrowingEnemy = null;
        }
    }

    public void GeneratedStone()
    {
        // Parented to WeaponPoint, so it follows the arm until Attacking detaches it.
        Stone = (GameObject)Instantiate(StonePrefab,WeaponPoint.position,WeaponPoint.rotation);
        Stone.transform.parent = WeaponPoint;
    }
}
