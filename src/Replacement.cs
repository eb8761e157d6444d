/*
 * Serializable pairing of a scheme name with a quality value.
 */
using System;

[Serializable]
public class Replacement
{
    public string SchemeName;
    public float Quality;
}
