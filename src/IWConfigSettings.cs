/*
 * Inspector-edited component naming the parameter groups IWConfigManager loads, each with a
 * saveable flag, plus a Resources prefix for bundled defaults and an encryption switch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[AddComponentMenu("IWPackage/Managers/IWConfigSettings")]
public class IWConfigSettings : MonoBehaviour
{
	
	
	[System.Serializable]
	public class ConfigSettings
	{		
		[SerializeField]
		private string configName;
		
		public string ConfigName {
			get {
				return configName;
			}
			set {
				configName = value;
			}
		}
		
		
		[SerializeField]
		private bool isSaveable;
		
		public bool IsSaveable {
			get {
				return isSaveable;
			}
			set {
				isSaveable = value;
			}
		}

	}
	
	
	
	[SerializeField]
	private List<ConfigSettings> configs = new List<ConfigSettings>();
	
	public List<ConfigSettings> Configs {
		get {
			return configs;
		}
		set {
			configs = value;
		}
	}
	
	/// <summary>
	/// Prepended directly to each config name, so a folder prefix needs its trailing slash.
	/// </summary>
	[SerializeField]
	private string resourcesPath = string.Empty;
	
	public string ResourcesPath {
		get {
			return resourcesPath;
		}
		set {
			resourcesPath = value;
		}
	}
	
	[SerializeField]
	private bool useEncrypting;
	
	public bool UseEncrypting {
		get {
			return useEncrypting;
		}
		set {
			useEncrypting = value;
		}
	}
	
	/// <summary>
	/// Linear scan returning the first entry whose name matches exactly, or null when none does; a
	/// null name throws NullReferenceException.
	/// </summary>
	public ConfigSettings GetConfigByName(string name)
	{  
		for (int i = 0; i < Configs.Count; i++) 
		{
			if (name.Equals (Configs [i].ConfigName)) 
			{
				return Configs [i];
			}
		}
		return null;
	}
	
	
}
