/*
 * A mine that damages an enemy touching its trigger, spawns an explosion effect and then hides and
 * disarms itself for 10 seconds before re-arming.
 */
using UnityEngine;
using System.Collections;

public class MineController : MonoBehaviour 
{
	private const float TIME_TO_RESSURECT = 10.0f;
	public Transform mineBoomEffectPrefab;

	void OnTriggerStay(Collider col)
	{
		if (col.tag.Equals("Enemy"))
		{
			BasicEnemy enemy = col.gameObject.GetComponent<BasicEnemy>();
			
			if (enemy != null)
			{
				// The fixed 100 damage is applied with the second argument true.
				enemy.ReceiveDamage(100.0f, true);
				Transform boom = Instantiate(mineBoomEffectPrefab) as Transform;
				boom.position = transform.position;

				// The collider is disabled inside the coroutine, so further OnTriggerStay calls
				// stop until the mine re-arms.
				StartCoroutine(TemporaryDisableMine());
			}
		}
	}

	private IEnumerator TemporaryDisableMine()
	{
		renderer.enabled = false;
		// Only direct children are hidden, and each one is expected to have a renderer.
		for (int i=0; i<transform.childCount; i++)
		{
			transform.GetChild(i).renderer.enabled = false;
		}
		collider.enabled = false;

		// The wait uses scaled time, so it does not advance while Time.timeScale is 0.
		yield return new WaitForSeconds(TIME_TO_RESSURECT);

		renderer.enabled = true;
		for (int i=0; i<transform.childCount; i++)
		{
			transform.GetChild(i).renderer.enabled = true;
		}
		collider.enabled = true;
	}
}
