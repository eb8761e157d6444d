/*
 * Base for the lava and moat rows; it caches the object's own collider in Awake.
 */
using UnityEngine;

public class RowController : MonoBehaviour 
{
	private Collider currentAreaCollider;

	void Awake()
	{
		currentAreaCollider = GetComponent<Collider>();
	}
}
