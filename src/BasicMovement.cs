/*
 * Base movement state for an enemy, and factory for the other states. BasicEnemy holds one
 * instance and replaces it through ChangeMovementType, with each new state built around the same
 * enemy. The base state does nothing per frame and shows the Idle clip.
 */
using System;
using UnityEngine;

[Serializable]
public class BasicMovement
{
    public EMovementType MovementType = EMovementType.NONE;
    public Vector3 Target;
    public Transform _transform;
    public BasicEnemy Enemy;
    public float MovingSpeed;

    public bool Working;

    /// <summary>
    /// This is the only constructor, so every state class runs it, and each new state starts by
    /// crossfading to Idle.
    /// </summary>
    public BasicMovement(BasicEnemy _root)
    {
        Enemy = _root;
        _transform = _root.transform;
        Enemy.PlayAnimation("Idle", true);
    }

    /// <summary>
    /// Returns a new object, so Working, Target and the speed are not carried over. An unknown type
    /// returns this same instance.
    /// </summary>
    public BasicMovement ChangeMovementType(EMovementType _type)
	{
	    switch (_type)
	    {
            case EMovementType.NONE:
	            return new BasicMovement(Enemy);
            case EMovementType.FORWARD:
                return new Forward(Enemy);
            case EMovementType.PINGPONG:
	            return new PingPong(Enemy);
            case EMovementType.TELEPORT:
	            return new Teleport(Enemy);
            case EMovementType.VARIABLE_MOTION:
                return new VariableMotion(Enemy);
            case EMovementType.ESCORT:
	            return new Escort(Enemy);
            case EMovementType.ATTACK:
	            return new Attack(Enemy);
            case EMovementType.DEATH:
	            return new Death(Enemy);
            case EMovementType.HORSE_FORWARD:
                return new HorseForward(Enemy);
            case EMovementType.ZIGZAG:
                return new Zigzag(Enemy);
	        default:
	            return this;
	    }
	}

    public virtual void Update()
    {
       
    }

    public virtual void EnemyCollided(BasicEnemy _enemy)
    {
    }

    public virtual void EnemyDisappear(BasicEnemy _enemy)
    {
    }

    /// <summary>
    /// Ending a movement drops the enemy into the NONE state.
    /// </summary>
    public virtual void OnCompleteMoving()
    {
        Enemy.ChangeMovementType(EMovementType.NONE);
    }

    public virtual void StartAnimation()
    {
        Enemy.PlayAnimation("Idle",true);
    }
}
