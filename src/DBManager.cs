/*
 * Loads data.xml; fileName must be set before Load reads it.
 */
using UnityEngine;

public class DBManager : DBManagerBase
{
    public static DBManager Instance;

    public override void Awake()
    {
        fileName = "data.xml";

        Instance = this;
        Load();
    }

}
