/*
 * Makes an enemy alternately vanish and reappear on a timer, with both durations read from the
 * enemy type's database entry and defaulting to 1 s.
 */
using UnityEngine;

/// <summary>
/// Teleport movement
/// </summary>
public class Teleport : BasicMovement {

	/// <summary>
	/// Time left until the next hide or show
	/// </summary>
	float DeltaTime;
    public bool IsHidden;

    public float WaitTime = 5.0f;
    public float ShowTime = 1.5f;

    public Teleport(BasicEnemy _root) : base(_root)
    {
        MovementType = EMovementType.TELEPORT;

        var entityDB = DBManager.Instance[Enemy.EnemyType.ToString()];

        entityDB.GetValue("TimeToHide", out WaitTime, 1.0f);
        entityDB.GetValue("TimeToShow", out ShowTime, 1.0f);

        DeltaTime = WaitTime;
        IsHidden = false;
    }

	public override void Update ()
    {
		DeltaTime -= Time.deltaTime;
        Debug.Log(DeltaTime);
		// Time left over past zero is dropped. The visible phase lasts WaitTime and the hidden
		// phase ShowTime, so with 1 and 1 the enemy hides at 1 s and reappears at 2 s.
		if(DeltaTime <= 0)
        {
            if (!IsHidden)
            {
                Enemy.OnDisapear();
                IsHidden = true;
                DeltaTime = ShowTime;
            }
            else
            {
                IsHidden = false;
                Enemy.OnAppear();
                DeltaTime = WaitTime;
            }
		}
	}
}
