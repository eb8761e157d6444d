/*
 * Marks a prefab for pooling with its pool key and prefill count.
 */
using UnityEngine;
using System;

[AddComponentMenu("IWPackage/Pool/IWPoolObject")]
public class IWPoolObject : MonoBehaviour
{
	#region Fields (2) 

    public String key;
	public int quantity = 1;

	#endregion Fields 
}
