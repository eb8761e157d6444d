using UnityEngine;

/// <summary>
/// Enemy scheme parameter
/// </summary>
[System.Serializable]
public class EnemySchemeParameter
{
    public int EnemyType;

    public Vector3 PositionPoint;
}
