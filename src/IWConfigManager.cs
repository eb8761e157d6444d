/*
 * Loads the named parameter groups listed in IWConfigSettings into IWConfig objects and writes
 * them back as JSON text files under the persistent data path, optionally AES-encrypted. On first
 * Instance read it creates itself, loads its settings and runs InitParameters, which takes each
 * group from its saved file when present, else from a bundled TextAsset, else from an empty table
 * that is written out at once when saveable. Callers fetch a group with GetConfig, edit it in
 * place and persist it with SaveConfig, ForceSaveConfig or SaveConfigs; OnDestroy saves everything
 * and drops the instance so the next read reloads from disk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public class IWConfigManager : ScriptableObject
{


	private static IWConfigManager instance = null;
	public  static IWConfigManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = ScriptableObject.CreateInstance<IWConfigManager>();
				// Settings must be assigned before InitParameters runs, since it reads
				// UseEncrypting and ResourcesPath from them.
				instance.ConfigSettings =  IWSingletonScriptable<IWResourcesManager>.Instance.Load<IWConfigSettings>("iw/config.res");
                instance.InitParameters(instance.ConfigSettings.Configs);
			}
			return instance;
		}
	}
	
	private string relativePath;
	private IWConfigSettings configSettings;
	
	public IWConfigSettings ConfigSettings {
		get {
			return configSettings;
		}
		set {
			configSettings = value;
		}
	}
	
	private Hashtable parametersGroups;
	/// <summary>
	/// Appended to every group path, both for reading and writing.
	/// </summary>
	private string extention = ".txt";
	
	/// <summary>
	/// Saving comes before the instance is cleared, so edits made during the session reach disk.
	/// </summary>
	void OnDestroy()
	{
		SaveConfigs ();
		instance = null;
	}
	
	/// <summary>
	/// An empty list returns false with parametersGroups still null, so GetConfig and the save
	/// methods then return null or false; a name listed twice makes Hashtable.Add throw
	/// ArgumentException.
	/// </summary>
	public bool InitParameters(List<IWConfigSettings.ConfigSettings> configs)
	{		
		relativePath = UnityEngine.Application.persistentDataPath + "/";	
		if (configs.Count == 0)
		{
			return false;
		}		
		
		parametersGroups = new Hashtable(configs.Count);
		foreach (IWConfigSettings.ConfigSettings config in configs)
		{
			string path = relativePath+ config.ConfigName;	
			// With encryption on, the file name is the numeric string from EncodeString, so the
			// same group maps to a different file than when encryption is off.
			if (configSettings.UseEncrypting)
			{
				path =  relativePath + IWEncrypting.EncodeString(config.ConfigName);
			}				
			if(File.Exists(path+extention))
			{	
				string jsonString = string.Empty;
				if (configSettings.UseEncrypting)
				{					
					using (FileStream sourceStream = new FileStream (path+extention, FileMode.Open, FileAccess.Read))
					{
						int streamLength = System.Convert.ToInt32(sourceStream.Length);
						byte[] values = new byte[streamLength];
						sourceStream.Read(values,0,streamLength);					
						
						sourceStream.Close();					
						jsonString = IWEncrypting.DecryptString(values);
					}
				}
				else 
				{					
					StreamReader sr = new StreamReader(path+extention, UTF8Encoding.UTF8);	
					jsonString = sr.ReadToEnd();				
					sr.Close();
				}			
				
				
				// The decoded JSON must be an object at top level, since anything else fails this
				// cast.
				Hashtable jsonParameters = (Hashtable)IWMiniJSON.jsonDecode(jsonString);				
				IWConfig parametersGroupe = new IWConfig(jsonParameters);
				parametersGroupe.IsSaveable = config.IsSaveable;				
				parametersGroups.Add(config.ConfigName,parametersGroupe);
			}			
			else 
			{
				// The prefix and name are joined without a separator, so a prefix of Configs/ and
				// a name of game load the asset at Configs/game.
				TextAsset  jsonStringData = Resources.Load(configSettings.ResourcesPath+config.ConfigName,typeof(TextAsset)) as TextAsset;
				if(jsonStringData == null)
				{		
					// Writing the empty table now means the next launch finds the file and takes
					// the first branch instead.
					Hashtable jsonParameters = new Hashtable(1);
					if (config.IsSaveable)
					{
						string json = IWMiniJSON.jsonEncode(jsonParameters);
						if (configSettings.UseEncrypting)
						{
							byte[] values = IWEncrypting.EncryptString(json);
							FileStream sourceStream = new FileStream (path+extention, FileMode.Create, FileAccess.ReadWrite);														
							sourceStream.Write(values,0,values.Length);							
							sourceStream.Close();							
						}
						else 
						{				
							StreamWriter sw = new StreamWriter(path+extention, false, UTF8Encoding.UTF8);								
							sw.Write(json);				
							sw.Close();						
						}	
					}
					IWConfig parametersGroupe = new IWConfig(jsonParameters);
					parametersGroupe.IsSaveable = config.IsSaveable;					
					parametersGroups.Add(config.ConfigName,parametersGroupe);
				}
				else 
				{
					// Bundled defaults are not copied to disk here; they reach the file only when
					// the group is later saved.
					UTF8Encoding utf = new UTF8Encoding();
					string  jsonString  = utf.GetString(jsonStringData.bytes);
									
					Hashtable jsonParameters = (Hashtable)IWMiniJSON.jsonDecode(jsonString);
					IWConfig parametersGroupe = new IWConfig(jsonParameters);					
					parametersGroupe.IsSaveable = config.IsSaveable;						
					parametersGroups.Add(config.ConfigName,parametersGroupe);
				}
			}		
		}		
		return true;
	}
	
	
	/// <summary>
	/// Encoding and decoding through JSON gives a copy detached from the passed config, so later
	/// edits to either one do not reach the other; the stored copy keeps the default IsSaveable of
	/// true.
	/// </summary>
	public IWConfig ReplaceConfig(string groupeID, IWConfig gameParametersGroupe)
	{
		string jsonString = IWMiniJSON.jsonEncode(gameParametersGroupe.ParametersContainer);			
		Hashtable jsonParameters = (Hashtable)IWMiniJSON.jsonDecode(jsonString);		
		IWConfig parametersGroupe = new IWConfig(jsonParameters);					
		
		if(!parametersGroups.ContainsKey(groupeID))
		{	
			parametersGroups.Add(groupeID,parametersGroupe);
		}
		else 
		{			
			parametersGroups[groupeID] = parametersGroupe;
		}
		return parametersGroupe;
	}
	
	
	public IWConfig GetConfig(string groupeID)
	{
		if (parametersGroups == null)
		{
			return null;
		}
		if(parametersGroups.ContainsKey(groupeID))
		{	
			return (parametersGroups[groupeID] as IWConfig);
		}
		return null;
	}
	
	/// <summary>
	/// Returns true for any known group even when IsSaveable is false and nothing is written;
	/// FileMode.Create and the non-appending writer both replace earlier file contents.
	/// </summary>
	public bool SaveConfig(string groupeID)
	{		
		if (parametersGroups == null)
		{
			return false;
		}
		if(parametersGroups.ContainsKey(groupeID))
		{	
			IWConfig config = (parametersGroups[groupeID] as IWConfig);
			
			if(config.IsSaveable)
			{				
				string path = relativePath+ groupeID;	
				if (configSettings.UseEncrypting)
				{
					path =  relativePath + IWEncrypting.EncodeString(groupeID);
				}					
				string json = IWMiniJSON.jsonEncode(config.ParametersContainer);							
				
				if (configSettings.UseEncrypting)
				{					
					byte[] values = IWEncrypting.EncryptString(json);
					FileStream sourceStream = new FileStream (path+extention, FileMode.Create, FileAccess.ReadWrite);														
					sourceStream.Write(values,0,values.Length);
					sourceStream.Close();					
				}
				else 
				{
					StreamWriter sw = new StreamWriter(path+extention, false, UTF8Encoding.UTF8);								
					sw.Write(json);				
					sw.Close();						
				}				
				
			}			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same write path as SaveConfig but ignores IsSaveable, so groups marked unsaveable can still
	/// be stored.
	/// </summary>
	public bool ForceSaveConfig(string groupeID)
	{		
		if (parametersGroups == null)
		{
			return false;
		}
		
		if(parametersGroups.ContainsKey(groupeID))
		{	
			IWConfig config = (parametersGroups[groupeID] as IWConfig);
											
			string path = relativePath+ groupeID;	
			if (configSettings.UseEncrypting)
			{
				path = relativePath + IWEncrypting.EncodeString(groupeID);
			}			
			
			string json = IWMiniJSON.jsonEncode(config.ParametersContainer);							
			
			if (configSettings.UseEncrypting)
			{					
				byte[] values = IWEncrypting.EncryptString(json);
				FileStream sourceStream = new FileStream (path+extention, FileMode.Create, FileAccess.ReadWrite);														
				sourceStream.Write(values,0,values.Length);
				sourceStream.Close();					
			}
			else 
			{
				StreamWriter sw = new StreamWriter(path+extention, false, UTF8Encoding.UTF8);								
				sw.Write(json);				
				sw.Close();						
			}				
					
			return true;
		}
		return false;
	}
	
	
	public bool SaveConfigs()
	{
		if (parametersGroups == null)
		{
			return false;
		}		
		// The loop only reads the table, so enumerating Keys stays valid while SaveConfig runs.
		foreach (string groupeId in parametersGroups.Keys) 
		{
			IWConfig config = (parametersGroups[groupeId] as IWConfig);
			if(config.IsSaveable)
			{
				SaveConfig (groupeId);
			}
		}
		return true;
	}

	public bool ResetParameters(string groupeID)
	{
		if (parametersGroups == null)
		{
			return false;
		}
		if(parametersGroups.ContainsKey(groupeID))
		{				
			IWConfig configGroupe = (parametersGroups[groupeID] as IWConfig);			
			// Replacing the container keeps the same IWConfig object, so holders of it see the
			// empty table, while children made earlier still hold the old nested tables.
			configGroupe.ParametersContainer = new Hashtable();			
			SaveConfig(groupeID);			
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// An existing id returns the stored group unchanged, ignoring isSaveable; a new group stays in
	/// memory until a save writes it.
	/// </summary>
	public IWConfig AddConfig(string groupeID, bool isSaveable)
	{
		Hashtable parameters = new Hashtable();
		IWConfig configGroupe = new IWConfig(parameters);		
		configGroupe.IsSaveable = isSaveable;
		if (parametersGroups == null)
		{
			parametersGroups = new Hashtable();
		}
		if(!parametersGroups.ContainsKey(groupeID))
		{	
			parametersGroups.Add(groupeID,configGroupe);			
			return configGroupe;
		}
		return (IWConfig)parametersGroups[groupeID];
	}
	
	public void LogConfig(IWConfig config)
	{
		Hashtable parameters = config.ParametersContainer;
		if(parameters != null)
		{
			foreach (string key in parameters.Keys) 
			{
				
			}
		}
	}
	
}
