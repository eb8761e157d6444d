/*
 * Serializable named set of enemy placements, with random-generation flag, quality value and area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyScheme
{
    public string Name;

    public List<EnemySchemeParameter> Enemies;

    public bool UseInRandomGenerating;
    public float SchemeQuality;

    public Vector2 Area = Vector2.one;
}
