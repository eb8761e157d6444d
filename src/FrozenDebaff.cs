/*
 * Slow effect with a duration of 4. Init alone changes no speeds: setting FrozenCoeff multiplies
 * SpeedCoeff and the state speed and rescales the clip now playing. EndDebaff divides these back
 * and restores the saved clip speed. Example: SpeedCoeff 1 and coeff 0.75 give 0.75, and a Walk
 * clip plays at 0.75 * MovingSpeed.
 */
using UnityEngine;

public class FrozenDebaff : BasicDebaff
{
    private float _savedAnimationSpeed;

    [SerializeField]
    private float _coeff=0.75f;

    public float FrozenCoeff
    {
        get { return _coeff;}
        set
        {
            _coeff = value;
            Enemy.SpeedCoeff *= FrozenCoeff;
            Enemy.State.MovingSpeed *= FrozenCoeff;

            // Saved before the change so that EndDebaff can restore it; PlayingAnimation must name
            // a clip in EnemyAnimation.
            _savedAnimationSpeed = Enemy.EnemyAnimation[Enemy.PlayingAnimation].speed;
            if (Enemy.PlayingAnimation.Contains("Run")||Enemy.PlayingAnimation.Contains("Walk"))
            {
                Enemy.EnemyAnimation[Enemy.PlayingAnimation].speed = Enemy.SpeedCoeff*Enemy.MovingSpeed;
            }
            else
            {
                Enemy.EnemyAnimation[Enemy.PlayingAnimation].speed = Enemy.SpeedCoeff ;
            }
        }
    }

    public override void Init(BasicEnemy _enemy)
    {
        base.Init(_enemy);
        DebaffType = EDebaff.FROZEN;
        DebaffTick = -1f;
        DebaffTime = 4;
        Damage = 0;
    }

    public override void EndDebaff()
    {
        base.EndDebaff();
        Enemy.SpeedCoeff /= FrozenCoeff;
        Enemy.State.MovingSpeed /= FrozenCoeff;
        Enemy.EnemyAnimation[Enemy.PlayingAnimation].speed = _savedAnimationSpeed;
    }
}
