/*
 * Loads waves.xml into named records, exposed through a static Instance.
 */
using UnityEngine;

public class WavesDBManager : DBManagerBase
{
    public static WavesDBManager Instance;

    public override void Awake()
    {
        fileName = "waves.xml";

        Instance = this;
        Load();
    }
}
