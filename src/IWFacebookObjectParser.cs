/*
 * Follows a dot-separated key path through nested Dictionary<string, object> data, returning the
 * final value, or null when a key is missing or a step lands on something that is not a
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class  IWFacebookObjectParser
{
	public static object GetObjectFormJson(string path, object objectData)
	{
		if (objectData is Dictionary<string, object>)
		{
			// For path a.b on {a:{b:1}} the loop returns 1; on {a:2} the second step finds a
			// number, logs warnings and returns null.
			string[] parameters = path.Split(new char[]{'.'});			
			object foundData = objectData;
			foreach (string parameterKey in parameters)
			{
				if (foundData is Dictionary<string, object>)
				{
					Dictionary<string, object> currentFoundDictionnary = (foundData as Dictionary<string, object>);
					if (currentFoundDictionnary.ContainsKey(parameterKey))
					{
						foundData = currentFoundDictionnary[parameterKey];
					}
					else
					{
						return null;
					}
				}
				else
				{
					Debug.LogWarning("error in json path");
					Debug.LogWarning(path);
					Prime31.Utils.logObject(objectData);
					return null;
				}
			}
			return foundData;
		}
		else
		{
			Debug.Log("object format parse facebook!");
			Prime31.Utils.logObject (objectData);
			return null;
		}
	}
	
	
}
