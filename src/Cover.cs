/*
 * Movable cover that latches onto the first colliding enemy whose type is listed in CanCover. On
 * each UpdateFollowing call it then copies that enemy's speed and Working flag. When its partner
 * is gone or dead, it halts in place. Reaching the end of its move destroys it, and so does
 * touching a MAIN enemy, after it deals its Damage to MainFence.
 */
using UnityEngine;
using System.Collections.Generic;
public class Cover : BasicEnemy
{
    public List<EEnemy> CanCover;

    public override void Start()
    {
        base.Start();
        PlayAnimation("Walk", true, false);
        // Sampling applies the Walk pose at once.
        EnemyAnimation.Sample();
    }

    public override void EnemyCollided(BasicEnemy _enemy)
    {
        if (_enemy == null)
            return;
        if (_enemy.EnemyType == EEnemy.MAIN)
        {
            MainFence.Instance.ReceiveDamage(Damage, true);
            Destroy(gameObject);
            return;
        }
        // Keeps only one partner; later collisions are ignored.
        if (CollidedEnemy != null)
            return;

        if (CanCover.Contains(_enemy.EnemyType))
        {
            Debug.Log("Cover");
            CollidedEnemy = _enemy;
            MovingSpeed = _enemy.MovingSpeed;
            ChangeMovementType(EMovementType.FORWARD);
            IsFollow = true;
        }
    }

    public override void UpdateFollowing()
    {
        if(!IsFollow)
            return;
        
        if (IsDead)
            return;
        // Halting sets speed 0 and Working true and clears IsFollow, so later calls return early.
        if (CollidedEnemy == null)
        {
            Debug.Log("Return to normal");
            State.MovingSpeed = 0;
            State.Working = true;
            IsFollow = false;
            ChangeMovementType(EMovementType.NONE);
            EnemyAnimation.Stop();
        }
        else
        {
            if (CollidedEnemy.IsDead)
            {
                State.MovingSpeed = 0;
                State.Working = true;
                IsFollow = false;
                ChangeMovementType(EMovementType.NONE);
                EnemyAnimation.Stop();
                return;
            }
            // Each value is compared first and written only when it differs.
            if(CollidedEnemy.State.MovingSpeed != State.MovingSpeed)
            {
                State.MovingSpeed = CollidedEnemy.State.MovingSpeed;
            }
            if(CollidedEnemy.State.Working != State.Working)
            {
                State.Working = CollidedEnemy.State.Working;
            }
        }
    }

    public override void OnCompleteMoving()
    {
        Destroy(gameObject);
    }

    public override void PlayAnimation(string _name, bool _fade = true, bool _blend = false)
    {
        // Maps every death variant to the single Death clip.
        if (_name.Contains("Death"))
            _name = "Death";
        base.PlayAnimation(_name, _fade, _blend);
    }
}
