/*
 * Forwards trigger enter and exit events on its sphere collider to OnEnter and OnExit, passing the
 * other object's BasicEnemy component, which may be null.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(SphereCollider))]
public class HealingSphere : MonoBehaviour
{
	
	public Action<BasicEnemy> OnEnter;
	public Action<BasicEnemy> OnExit;
	
	
	public void OnTriggerEnter(Collider _col)
	{
		if(OnEnter != null)OnEnter(_col.gameObject.GetComponent<BasicEnemy>());
	}
	
	public void OnTriggerExit(Collider _col)
	{
		if(OnExit != null)OnExit(_col.gameObject.GetComponent<BasicEnemy>());
	}
}
