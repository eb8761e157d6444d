/*
 * Wraps a Hashtable of decoded JSON with typed getters and setters, keeping the table by reference
 * so every write lands in the caller's table and shows through any other holder of it. Getters
 * fall back to an empty string, 0, null or a supplied default when there is no table or the key is
 * absent, and setters report false only when there is no table. Nested objects come back as new
 * IWConfig wrappers around the inner Hashtable, so edits through a child change the parent's data
 * too.
 */
using UnityEngine;
using System.Collections;

public class IWConfig
{
	
	/// <summary>
	/// Defaults to true; IWConfigManager checks it before SaveConfig writes the group to disk.
	/// </summary>
	private bool isSaveable = true;
	private Hashtable parametersHashTable;
	public  IWConfig (Hashtable parametersHashTable)
	{
		this.parametersHashTable = parametersHashTable;
	}
	
	
	public Hashtable ParametersContainer
	{
		get {
			return parametersHashTable;
		}
		set {
			parametersHashTable = value;
		}
	}

	
	public bool IsSaveable 
	{
		get {
			return isSaveable;
		}
		set {
			isSaveable = value;
		}
	}
	
	#region GetParametersValue
	/// <summary>
	/// A present key whose value is not a string yields null rather than the empty string, because
	/// of the as cast.
	/// </summary>
	public string GetParameterAsString(string parameterkey)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return (parametersHashTable [parameterkey] as string);
			}			
		}
		return string.Empty;
	}
	/// <summary>
	/// Convert.ToInt32 accepts boxed numbers and numeric strings; a double rounds to nearest even,
	/// so 2.5 gives 2 and 3.5 gives 4, a stored null gives 0, and a non-numeric string throws
	/// FormatException.
	/// </summary>
	public int GetParameterAsInt(string parameterkey)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return System.Convert.ToInt32 (parametersHashTable [parameterkey]);
			}			
		}
		return 0;
	}	
	public float GetParameterAsFloat(string parameterkey)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return System.Convert.ToSingle (parametersHashTable [parameterkey]);
			}			
		}
		return 0;
	}
	
	/// <summary>
	/// The cast throws InvalidCastException when the stored value is not an ArrayList, while a
	/// stored null returns null.
	/// </summary>
	public ArrayList GetParameterAsArray(string parameterkey)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return (ArrayList)parametersHashTable [parameterkey];
			}			
		}
		return null;
	}
	
	
	/// <summary>
	/// The default is used only when the key is absent; a present non-string value still returns
	/// null.
	/// </summary>
	public string GetParameterAsString(string parameterkey, string defaultValue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return (parametersHashTable [parameterkey] as string);
			}			
		}
		return defaultValue;
	}
	public int GetParameterAsInt(string parameterkey, int defaultValue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return System.Convert.ToInt32 (parametersHashTable [parameterkey]);
			}			
		}
		return defaultValue;
	}	
	public float GetParameterAsFloat(string parameterkey, float defaultValue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return System.Convert.ToSingle (parametersHashTable [parameterkey]);
			}			
		}
		return defaultValue;
	}
	
	public ArrayList GetParameterAsArray(string parameterkey, ArrayList defaultValue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				return (ArrayList)parametersHashTable [parameterkey];
			}			
		}
		return defaultValue;
	}
	
	
	/// <summary>
	/// The child wraps the same nested Hashtable, not a copy, so its setters edit this table's
	/// data; a value that is not a Hashtable makes the cast throw.
	/// </summary>
	public IWConfig GetParameterAsConfig(string parameterkey)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				IWConfig config = new IWConfig((Hashtable)parametersHashTable [parameterkey]);
				return config;
			}			
		}
		return null;
	}
	#endregion
	
	#region SetParametersValue
	
	
	/// <summary>
	/// Branching on ContainsKey avoids Hashtable.Add, which throws ArgumentException on an existing
	/// key.
	/// </summary>
	public bool SetParameterAsString(string parameterkey, string parametervalue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				parametersHashTable [parameterkey] = parametervalue;
			}	
			else
			{
				parametersHashTable.Add(parameterkey, parametervalue);
			}
			return true;
		}
		return false;
	}
	public bool SetParameterAsInt(string parameterkey, int parametervalue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				parametersHashTable [parameterkey] = parametervalue;
			}	
			else
			{
				parametersHashTable.Add(parameterkey, parametervalue);
			}
			return true;
		}
		return false;
	}
	public bool SetParameterAsFloat(string parameterkey, float parametervalue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				parametersHashTable [parameterkey] = parametervalue;
			}	
			else
			{
				parametersHashTable.Add(parameterkey, parametervalue);
			}
			return true;
		}
		return false;
	}
	
	public bool SetParameterAsArray(string parameterkey, ArrayList parametervalue)
	{
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				parametersHashTable [parameterkey] = parametervalue;
			}	
			else
			{
				parametersHashTable.Add(parameterkey, parametervalue);
			}
			return true;
		}
		return false;
	}
	
	
	
	/// <summary>
	/// Returns a wrapper for the nested table under the key, first adding an empty table when the
	/// key is absent, and null when this config has no table at all; writing the same table back
	/// leaves the entry unchanged.
	/// </summary>
	public IWConfig SetParameterAsConfig(string parameterkey)
	{
		IWConfig config = null;
		if (parametersHashTable != null)
		{
			if (parametersHashTable.ContainsKey (parameterkey))
			{
				config = new IWConfig((Hashtable)parametersHashTable [parameterkey]);
				parametersHashTable [parameterkey] = config.ParametersContainer;
			}	
			else
			{
				config = new IWConfig(new Hashtable());
				parametersHashTable.Add(parameterkey, config.ParametersContainer);
			}
		}
		return config;
	}
	#endregion
}
