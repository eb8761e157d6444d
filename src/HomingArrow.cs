using UnityEngine;
using Upgrades;

/// <summary>
/// Homing arrow that pursues the enemy.
/// </summary>
public class HomingArrow : ArrowBase
{
    private Transform target;

    /// <summary>
    /// Initialize the "arrow" component.
    /// </summary>
    protected override void Start()
	{
	    base.Start();
    }

   /// <summary>
   /// Called once per frame.
   /// </summary>
    protected override void Update()
    {
        if(isShooted && target != null)
        {
            trans.LookAt(target);
            trans.eulerAngles = new Vector3(0f, trans.eulerAngles.y, 0f);
        }
    }
}
