using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class IWAchivementManager : ScriptableObject
{

    public delegate void AchiveDelegate(IWAchive achive);
    public delegate void AchiveUpdateDelegate(IWAchive achive, int points);

    public const string CURRENT_POINTS_ID = "CurrentPoints";
    public const string TARGET_POINTS_ID = "TargetPoints";
    public const string IS_ACHIVED_ID = "IsAchived";
    public const string REMOTE_ID = "RemoteID";
    public const string ID = "ID";
    public const string ACHIVES_GROUP = "AchiveList";

    /// <summary>
    /// Dispatched when achive completed
    /// </summary>
    public event AchiveDelegate AchiveCompletedEvent;
    /// <summary>
    /// Dispatched when achive updated
    /// </summary>
    public event AchiveUpdateDelegate AchiveUpdateEvent;


    private IWAchivesSettings achivesSettings;

    public IWAchivesSettings AchivesSettings
    {
        get
        {
            return achivesSettings;
        }

        set
        {
            achivesSettings = value;
        }
    }

    /// <summary>
    /// Container with parameters loades from file
    /// </summary>
    private IWConfig achivesContainer;
    /// <summary>
    /// Wrappers for achives
    /// </summary>
    public Dictionary<string, IWAchive> achives;
    /// <summary>
    /// Map between achive Id and Config container 
    /// </summary>
    public Dictionary<string, Hashtable> achivesMap;

    private static IWAchivementManager instance;


    public static IWAchivementManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ScriptableObject.CreateInstance<IWAchivementManager>();
                instance.AchivesSettings = IWSingletonScriptable<IWResourcesManager>.Instance.Load<IWAchivesSettings>("iw/achives.res");
                instance.Init();
            }
            return instance;
        }
        private set
        {

        }
    }

    /// <summary>
    /// Loads achives description from file
    /// </summary>
    public void Init()
    {
        


        achivesContainer = IWConfigManager.Instance.GetConfig(this.AchivesSettings.AchiveDescriptionFileId);
    
 
        ArrayList achiveContainerMap = achivesContainer.GetParameterAsArray(ACHIVES_GROUP);


        achivesMap = new Dictionary<string, Hashtable>(achiveContainerMap.Count);
        achives = new Dictionary<string, IWAchive>(achiveContainerMap.Count);
 
 
        //Parse all achives container
        for (int i = 0; i < achiveContainerMap.Count; i++)
        {
            Hashtable map = (Hashtable)achiveContainerMap[i];
            IWConfig achiveConfig = new IWConfig(map);

            IWAchive achive = new IWAchive();

            achive.AchiveId = achiveConfig.GetParameterAsString(ID);
            achive.CurrentPoints = achiveConfig.GetParameterAsInt(CURRENT_POINTS_ID);
            achive.TargetPoints = achiveConfig.GetParameterAsInt(TARGET_POINTS_ID);
            achive.IsAchived = achiveConfig.GetParameterAsInt(IS_ACHIVED_ID) != 0 ? true : false;

            IWConfig remoteConfig = achiveConfig.GetParameterAsConfig(REMOTE_ID);
            achive.RemoteId = new Dictionary<string, string>();

            foreach (string id in remoteConfig.ParametersContainer.Keys)
            {
                achive.RemoteId.Add(id, remoteConfig.GetParameterAsString(id));
            }

            achives.Add(achive.AchiveId, achive);
            achivesMap.Add(achive.AchiveId, map);

        }
    }

    public void LogAllAchives()
    {
        Debug.Log("Achives:");
     
        foreach (string acive in achives.Keys)
        {
            Debug.Log(acive);
        }

        Debug.Log("********************");

    }


    public void ReloadAchiveLocal(IWAchive achive, int points)
    {
        //Update achive local
        if (achive.TargetPoints > points)
        {
            achive.CurrentPoints = points;
        }
        else
        {
            achive.IsAchived = true;
            achive.CurrentPoints = achive.TargetPoints;
            //dispatch complete event
            if (AchiveCompletedEvent != null)
            {
                AchiveCompletedEvent.Invoke(achive);
            }
        }
        //Save achive locally , do not report
        SaveAchive(achive);

    }

    public bool UpdateAchive(IWAchive achive, int points)
    {
        if (!achive.IsAchived)
        {
            //Update achive local
            if (achive.TargetPoints > achive.CurrentPoints + points)
            {
                achive.CurrentPoints += points;
            }
            else
            {
                achive.IsAchived = true;
                achive.CurrentPoints = achive.TargetPoints;

                //dispatch complete event
                if (AchiveCompletedEvent != null)
                {
                    AchiveCompletedEvent.Invoke(achive);
                }
            }
            
            //Save achive locally and remote
            return ReportAchive(achive, points);


        }
        return true;

    }

   
    /// <summary>
    /// Updates achive with specified achive id and reports to remote
    /// </summary>
    /// <param name="achiveID"></param> Achive id
    /// <param name="points"></param> Amount of points to update
    public bool UpdateAchive(string achiveID, int points)
    {
        IWAchive achive = GetAchiveByID(achiveID);
        return UpdateAchive(achive, points);


    }
    /// <summary>
    /// Reports Achive,Saves achive locally and dispatches update event
    /// </summary>
    /// <param name="achive"></param> Achive to report
     /// <param name="points"></param> Current amount of points achive has
     public bool ReportAchive(IWAchive achive, int points)
     {
         if (AchiveUpdateEvent != null)
         {
             AchiveUpdateEvent.Invoke(achive, points);
         }
         return SaveAchive(achive);

     }

    /// <summary>
    /// Saves achive changes to container
    /// </summary>
    public bool SaveAchive(IWAchive achive)
    {
        Hashtable map = achivesMap[achive.AchiveId];

        if (map != null)
        {
            map[CURRENT_POINTS_ID] = achive.CurrentPoints;
            map[TARGET_POINTS_ID] = achive.TargetPoints;
            map[IS_ACHIVED_ID] = achive.IsAchived ? 1 : 0;
            return true;
        }

        return false;
        
    }

    /// <summary>
    /// Finds Achive in map by ID
    /// </summary>
    public IWAchive GetAchiveByID(string achiveID)
    {
        if (achives.ContainsKey(achiveID))
        {
            return achives[achiveID];
        }

        return null;
    }

    public IWAchive GetAchiveByRemoteID(string remoteid)
    {
        IWAchive achive = null;

        foreach (IWAchive ach in Achives.Values)
        {
            foreach (string rId in ach.RemoteId.Values)
            {
                if (rId == remoteid)
                {
                    achive = ach;
                }
            }
            
        }

        return achive;

    }


    /// <summary>
    /// Gets amount of loaded achives
    /// </summary>
    public int CountAchives
    {
        get
        {
            return achives.Count;
        }
        private set
        {

        }
    }

    /// <summary>
    /// Acces to all achives
    /// </summary>
    public Dictionary<string, IWAchive> Achives
    {
        get
        {
            return achives;
        }
    }


    /// <summary>
    /// Dynamically add achive to collections and config container. 
    /// </summary>
    public void AddAchive(IWAchive achive)
    {
        Hashtable map = new Hashtable();

        ArrayList achiveContainerMap = achivesContainer.GetParameterAsArray(ACHIVES_GROUP);

        achiveContainerMap.Add(map);
        achives.Add(achive.AchiveId, achive);
        achivesMap.Add(achive.AchiveId, map);

        map.Add(ID, achive.AchiveId);
        map.Add(CURRENT_POINTS_ID, achive.CurrentPoints);
        map.Add(TARGET_POINTS_ID, achive.TargetPoints);
        map.Add(IS_ACHIVED_ID, 0);

        IWConfig remoteIdConfig = new IWConfig(new Hashtable());

        foreach (string id in achive.RemoteId.Keys)
        {
            remoteIdConfig.SetParameterAsString(id, achive.RemoteId[id]);
        }

        map.Add(REMOTE_ID, remoteIdConfig.ParametersContainer);

        


    }
    /// <summary>
    /// Dynamically remove achive from config container and collections
    /// </summary>
     public void DeleteAchive(IWAchive achive)
    {
        ArrayList achiveContainerMap = achivesContainer.GetParameterAsArray(ACHIVES_GROUP);

        Hashtable map = achivesMap[achive.AchiveId];

        achiveContainerMap.Remove(map);
        achives.Remove(achive.AchiveId);
        achivesMap.Remove(achive.AchiveId);
    }
	 
}
