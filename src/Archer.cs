/*
 * Ranged enemy that walks forward until the ratio of its z position to Generator.Instance.ZPoint
 * falls below a threshold, then fires arrows through a phase machine. StartAttackEnemy opens the
 * sequence. Each Update advances Phase only once the current clip has stopped playing: ReloadIn
 * spawns an arrow, ReloadToAttack and AttackIn follow, the arrow is released, then AttackOut is
 * replaced by Idle. While Phase is NONE, movement is left to the base update.
 */
using UnityEngine;
public class Archer : BasicEnemy
{
    public float PercentDistantionToAttack;
    public GameObject ArrowPrefab;
    public GameObject Arrow;
    public Transform WeaponPoint;
    public float Power = 1;
        
    public enum EPhase
    {
        NONE,
        RELOAD_IN,
        RELOAD_OUT,
        ATTACK_IN,
        ATTACK_OUT
    }
    public EPhase Phase;
    bool isShooted;
    public bool IsShooted 
    {
        get { return isShooted; }
        set { isShooted = value; }
    }

    public override void Start ()
    {
        base.Start();
        // The threshold is loaded per enemy type, with 0.75 passed as the default. For example, a
        // ZPoint of 40 puts the attack line at z 30.
        DBManager.Instance[EnemyType.ToString()].GetValue("PercentOfDistanceToAttack", out PercentDistantionToAttack, 0.75f);
        Phase = EPhase.NONE;
        IsShooted = false;
    }

    public override bool ReceiveDamage(float _damage, bool _playAnim = true)
    {
        // Counts toward the achievement when this hit is enough to kill an archer that has not yet
        // begun an attack, since IsShooted is only set in StartAttackEnemy.
        if (Health <= _damage && !IsShooted)
        {
            IWAchivementManager.Instance.UpdateAchive("achive_fastshooting", 1);
        }

        // Hit animations play only while no shot is in progress, so damage during a shot does not
        // replace the clip that the phases wait on.
        return base.ReceiveDamage(_damage, (Phase == EPhase.NONE)? true : false);
    }


    public override void Update ()
    {
        UpdateLifeBar();
        if (IsDead)
        {
            State.Update();
            return;
        }
        if (Phase != EPhase.NONE)
        {
            // A Once wrap mode abandons the shot: the phase resets to NONE without firing.
            if (EnemyAnimation.wrapMode == WrapMode.Once)
            {
                Phase = EPhase.NONE;
                return;
            }
            switch (Phase)
            {
                case EPhase.RELOAD_IN:
                    if (!EnemyAnimation.isPlaying)
                    {
                        // The arrow rides the weapon point with zeroed local offset and rotation,
                        // and carries this archer's Damage.
                        Arrow = (GameObject)Instantiate(ArrowPrefab);
                        Arrow.transform.parent = WeaponPoint;
                        Arrow.transform.localPosition = Vector3.zero;
                        Arrow.transform.localEulerAngles = Vector3.zero;
                        Arrow.GetComponent<BulletController>().Damage = Damage;
                        EnemyAnimation.Play("ReloadToAttack");
                        Phase = EPhase.RELOAD_OUT;
                    }
                    break;
                case EPhase.RELOAD_OUT:
                    if (!EnemyAnimation.isPlaying)
                    {
                        EnemyAnimation.Play("AttackIn");
                        Phase = EPhase.ATTACK_IN;
                    }
                    break;
                case EPhase.ATTACK_IN:
                    if (!EnemyAnimation.isPlaying)
                    {
                        if (Arrow != null)
                        {
                            Arrow.transform.parent = null;
                            // Fires only if the archer is still inside the attack range; otherwise
                            // the arrow is destroyed. The impulse points along -z and is scaled by
                            // Power.
                            if (transform.position.z/Generator.Instance.ZPoint < PercentDistantionToAttack)
                                Arrow.rigidbody.AddForce(-Vector3.forward*Power, ForceMode.Impulse);
                            else
                                Destroy(Arrow);
                        }
                        EnemyAnimation.Play("AttackOut");
                        Phase = EPhase.ATTACK_OUT;
                    }
                    break;
                case EPhase.ATTACK_OUT:
                    // Crossfades straight to Idle on the first frame of this phase rather than
                    // waiting for AttackOut to finish.
                    EnemyAnimation.CrossFade("Idle");
                    Phase = EPhase.NONE;
                    break;
            }
        }
        else
        {
            // Example: z 20 with ZPoint 40 gives 0.5, which is below the default 0.75, so the
            // archer switches to ATTACK. ChangeMovementType is only called when the type actually
            // changes.
            if (transform.position.z / Generator.Instance.ZPoint < PercentDistantionToAttack)
            {
                if (State.MovementType != EMovementType.ATTACK)
                    ChangeMovementType(EMovementType.ATTACK);
            }
            else if (State.MovementType != EMovementType.FORWARD)
                ChangeMovementType(EMovementType.FORWARD);
            base.Update();
        }
    }
    public override void StartAttackEnemy()
    {
        IsShooted = true;
        EnemyAnimation.CrossFade("ReloadIn");
        Phase = EPhase.RELOAD_IN;
    }
}
