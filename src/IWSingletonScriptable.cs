/*
 * Generic ScriptableObject singleton built with CreateInstance on first Instance read, and again
 * whenever the held object reads as null or destroyed.
 */
using UnityEngine;

public class IWSingletonScriptable<T> : ScriptableObject where T : IWSingletonScriptable<T>
{
	
	private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T) CreateInstance(typeof(T));
            }
            return instance;
        }
    }
	
}
