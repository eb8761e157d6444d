/*
 * A footman whose Vulnerable flag is on during the Walk motion, and off during Run and after its
 * move completes.
 */
using UnityEngine;

public class Footman_3 : Footman
{
    public override void ToFirstMotion()
    {
        PlayAnimation("Walk", true, false);
        Vulnerable = true;
    }

    public override void ToSecondMotion()
    {
        PlayAnimation("Run", true, false);
        Vulnerable = false;
    }

    public override void OnCompleteMoving()
    {
        base.OnCompleteMoving();
        Vulnerable = false;
    }
}
