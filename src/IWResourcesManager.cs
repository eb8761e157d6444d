using UnityEngine;

public class IWResourcesManager : IWSingletonScriptable<IWResourcesManager>
{
	/// <summary>
	/// Loads the prefab at a resources path and returns its component of type T.
	/// </summary>
	public T Load<T>(string path) where T : Component
	{
		GameObject prefab = (GameObject)Resources.Load(path, typeof(GameObject));
		if (prefab == null)
		{
			Debug.LogWarning("iw : no resource " + path);
			return null;
		}
		return prefab.GetComponent<T>();
	}
}
