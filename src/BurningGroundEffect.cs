/*
 * Every physics step an Enemy-tagged collider stays inside the trigger, its BasicEnemy gets a BURN
 * debuff request.
 */
using System;
using UnityEngine;

public class BurningGroundEffect : MonoBehaviour {
    private void OnTriggerStay(Collider col)
    {
        if (col.tag.Equals("Enemy"))
        {
            var enemy = col.gameObject.GetComponent<BasicEnemy>();
            if(enemy != null)
                enemy.AddDebaff(EDebaff.BURN);
        }
    }
}
