/*
 * Keeps pools of inactive prefab instances, keyed by string, so objects can be reused instead of
 * created each time. Awake makes the manager persist across scene loads and prefills one stack per
 * listed prefab. CreateObject hands out an activated instance, either popped from the stack or
 * newly instantiated. ReturnObject deactivates an instance and pushes it onto the stack named by
 * the instance's own IWPoolObject key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class IWPoolManager : MonoBehaviour
{
	#region Members (4) 

// Public Members (1) 

	public List<IWPoolObject> listPrefabsPoolObjects;

// Private Members (3) 

	private static IWPoolManager thisInstance = null;
	private Dictionary <string, Stack> allPoolObjects;
	private Transform transformPoolManager;
	#endregion Members 

	#region Properties (1) 

	public static IWPoolManager Instance 
	{ 
		get{ return thisInstance; }
		set {}
	}

	#endregion Properties 

	#region Events (2) 

	// Event Handlers (2) 
	
	private void OnDestroy()
	{
        thisInstance = null;
    }

    private void Awake() 
	{ 		
		DontDestroyOnLoad(this);
		thisInstance = this;
		transformPoolManager = transform;
		InitPool();
	}



	#endregion Events 

	#region Methods (3) 

	private void InitPool()
	{		
		allPoolObjects = new Dictionary <string, Stack>();		
		foreach(IWPoolObject objPref in listPrefabsPoolObjects)
		{
			if(objPref != null)
			{
				// Negative quantities are clamped to zero, so the prefill loop simply creates
				// nothing for them.
				if(objPref.quantity < 0)
				{
					objPref.quantity = 0;
				}
				
				// A later entry that reuses an existing key is skipped with a warning.
				if(!allPoolObjects.ContainsKey(objPref.key))	
				{
					Stack stackObject = new Stack();
					
					// An empty key falls back to the prefab name. That name is written back onto
					// the entry before the spares are made, so CreateObject's key match finds it
					// and the spares carry it back to ReturnObject.
					if(string.IsNullOrEmpty(objPref.key))
					{
                        Debug.Log(objPref.gameObject.name);
						objPref.key = objPref.gameObject.name;
						allPoolObjects.Add(objPref.gameObject.name, stackObject);
					}
					else
					{
						allPoolObjects.Add(objPref.key, stackObject);
					}					
					for(int i = 0; i < objPref.quantity; i++)
					{
						// Spare instances wait inactive under the manager at (-5,-5,-5).
						GameObject obj = (GameObject)Instantiate(objPref.gameObject, Vector3.one * -5f, Quaternion.identity);
						obj.transform.parent = transformPoolManager;
						obj.SetActive(false);
						stackObject.Push(obj.transform);
				    }
				}
				else
				{
					Debug.LogWarning("You are trying to create an object with an existing key");
				}
			}
		}
	}



	public Transform CreateObject(string key)
	{
		Transform linkObject = null;
		if(allPoolObjects.ContainsKey(key))
		{			
			// Pops only while more than one instance is stacked. With one or none left, a new
			// instance is made from the matching prefab and the stack is left as it is.
			if(allPoolObjects[key].Count > 1)
			{
				linkObject = (Transform)(allPoolObjects[key].Pop());
				linkObject.gameObject.SetActive(true);
            }
			else
			{
				foreach(IWPoolObject objPref in listPrefabsPoolObjects)
				{
					if(objPref != null)
					{
						if(objPref.key.Equals(key))
						{
                            if(key.Equals("SwapEffect"))
                                Debug.Log("Create new ob");
							GameObject obj = (GameObject)Instantiate(objPref.gameObject, Vector3.one * -5f, Quaternion.identity);
							obj.transform.parent = transformPoolManager;
							linkObject = obj.transform;
							linkObject.gameObject.SetActive(true);
							break;
						}
					}
				}
			}
		}
		else
		{			
			linkObject = null;
			Debug.LogWarning("You are trying to create a NULL-object");
		}
		return linkObject;
	}



	/// <summary>
	/// The object needs an IWPoolObject whose key is registered. It is moved back under the manager
	/// and reset, so extra instances made by CreateObject join the pool once they are returned.
	/// </summary>
	public void ReturnObject(Transform linkReturnObject)
	{
		if(linkReturnObject != null)
		{
			Transform transf = linkReturnObject;
			string key = transf.GetComponent<IWPoolObject>().key;
			transf.gameObject.SetActive(false);
			transf.parent = transformPoolManager;
			transf.localPosition = Vector3.one * -5f;
			allPoolObjects[key].Push(transf);
		}
		else
		{
			Debug.LogWarning("You return a NULL-object");
		}
	}

	#endregion Methods 
}
