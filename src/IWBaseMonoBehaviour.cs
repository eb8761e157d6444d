/*
 * Caches the Transform, Collider and Rigidbody on first read so later reads skip the lookup; each
 * setter replaces the cached reference, and a null or destroyed one is fetched again on the next
 * read.
 */
using UnityEngine;

public class IWBaseMonoBehaviour : MonoBehaviour
{
	private Transform cachedTransform;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
		set
		{
			cachedTransform = value;
		}
	}
	private Collider cachedCollider;

	public Collider CachedCollider
	{
		get
		{
			if (cachedCollider == null)
			{
				cachedCollider = collider;
			}
			return cachedCollider;
		}
		set
		{
			cachedCollider = value;
		}
	}
	private Rigidbody cachedRigidbody;

	public Rigidbody CachedRigidbody
	{
		get
		{
			if (cachedRigidbody == null)
			{
				cachedRigidbody = rigidbody;
			}
			return cachedRigidbody;
		}
		set
		{
			cachedRigidbody = value;
		}
	}

}
