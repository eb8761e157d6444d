/*
 * Generic component singleton: Awake stores each newly woken instance over any earlier one,
 * OnDestroy clears the slot, and the setter fills it only when empty.
 */
using UnityEngine;

public class IWSingletonMonoBehaviour<T> : IWBaseMonoBehaviour where T : IWSingletonMonoBehaviour<T>
{
	private static T instance;
	public  static T Instance
	{
		set
		{
			if(instance == null)
			{
				instance = value;
			}	
		}
		get
		{
			return instance;
		}
	}
	
	public void Awake()
	{
		instance = (T)this;
	}
	
	public void OnDestroy()
	{
		instance = null;
	}
}
