/*
 * Stores, as an Inspector-serialized field, the config file id that the achievement manager reads
 * achievement descriptions from.
 */
using UnityEngine;
public class IWAchivesSettings : MonoBehaviour
{
    [SerializeField]
    private string achiveDescriptionFileID;


    public string AchiveDescriptionFileId
    {
        get
        {
            return achiveDescriptionFileID;
        }

        set
        {
            achiveDescriptionFileID = value;
        }
    }
}
