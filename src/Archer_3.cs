/*
 * Archer variant with a two-step reload: the arrow is spawned at HandPoint, moved to WeaponPoint
 * for Reload, then fired with no range check. Its Phase machine mirrors Archer's but ends by
 * calling RegisterShoot, a hook for subclasses. While idle, its movement goes through
 * CheckCanAttack, which adds a two-unit dead band around the attack line.
 */
using UnityEngine;
public class Archer_3 : Archer
{
    public Transform HandPoint;
        
    public override void Update ()
    {
        UpdateLifeBar ();
        if (IsDead)
        {
            State.Update ();
            return;
        }
        if (Phase != EPhase.NONE)
        {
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
                        Arrow = (GameObject)Instantiate (ArrowPrefab);
                        Arrow.transform.parent = HandPoint;
                        Arrow.transform.localPosition = Vector3.zero;
                        Arrow.transform.localEulerAngles = Vector3.zero;
                        Arrow.GetComponent<BulletController> ().Damage = Damage;
                        EnemyAnimation.Play ("ArrowToArcher");
                        Phase = EPhase.RELOAD_OUT;
                    }
                    break;
                case EPhase.RELOAD_OUT:
                    if (!EnemyAnimation.isPlaying)
                    {
                        // Reparents the arrow created in RELOAD_IN, so this phase depends on that
                        // one having run first.
                        Arrow.transform.parent = WeaponPoint;
                        EnemyAnimation.Play ("Reload");
                        Phase = EPhase.ATTACK_IN;
                    }
                    break;
                case EPhase.ATTACK_IN:
                    if (!EnemyAnimation.isPlaying)
                    {
                        // Fires every time, unlike Archer, which checks the distance before
                        // releasing.
                        Arrow.transform.parent = null;
                        Arrow.rigidbody.AddForce (-Vector3.forward * Power, ForceMode.Impulse);
                        EnemyAnimation.Play ("AfterShoot");
                        Phase = EPhase.ATTACK_OUT;
                    }
                    break;
                case EPhase.ATTACK_OUT:
                    EnemyAnimation.CrossFade ("Idle");
                    RegisterShoot ();
                    Phase = EPhase.NONE;
                    break;
            }
        }
        else
            CheckCanAttack();
    }
    public override void StartAttackEnemy()
    {
        IsShooted = true;
        EnemyAnimation.CrossFade("TakeArrow");
        Phase = EPhase.RELOAD_IN;
    }

    protected virtual void CheckCanAttack()
    {
        if (State.MovementType == EMovementType.FORWARD)
        {
            // Example with ZPoint 40 and threshold 0.75, so the line is at z 30: a walking archer
            // switches to ATTACK once z drops under 28, and only goes back to FORWARD once z
            // reaches 32, so it does not flip back and forth near the line. The frame that
            // switches skips base.Update.
            if ((transform.position.z + 2) / Generator.Instance.ZPoint >= PercentDistantionToAttack)
                base.Update();
            else
                ChangeMovementType(EMovementType.ATTACK);
        }
        else
        {
            if ((transform.position.z - 2) / Generator.Instance.ZPoint < PercentDistantionToAttack)
                base.Update();
            else
                ChangeMovementType(EMovementType.FORWARD);
        }
    }
    /// <summary>
    /// Empty hook called when a shot's ATTACK_OUT phase ends; Boss_3 overrides it.
    /// </summary>
    protected virtual void RegisterShoot()
    {
        return;
    }
}
